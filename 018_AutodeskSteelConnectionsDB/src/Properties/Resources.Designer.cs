// The strongly typed accessor of Resources.resx.
namespace Autodesk.SteelConnectionsDB.Properties
{
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.SteelConnectionsDB.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>Looks up a localized string similar to Delete steel elements.</summary>
        internal static string ChangeInfo_BasicChange_Delete { get { return ResourceManager.GetString("ChangeInfo_BasicChange_Delete"); } }

        /// <summary>Looks up a localized string similar to Check the connection design.</summary>
        internal static string ChangeInfo_BasicChange_JointDesignModuleCheck { get { return ResourceManager.GetString("ChangeInfo_BasicChange_JointDesignModuleCheck"); } }

        /// <summary>Looks up a localized string similar to Presize the connection.</summary>
        internal static string ChangeInfo_BasicChange_JointDesignModulePresize { get { return ResourceManager.GetString("ChangeInfo_BasicChange_JointDesignModulePresize"); } }

        /// <summary>Looks up a localized string similar to Undefined steel change.</summary>
        internal static string ChangeInfo_BasicChange_Undefined { get { return ResourceManager.GetString("ChangeInfo_BasicChange_Undefined"); } }

        /// <summary>Looks up a localized string similar to Create a connection.</summary>
        internal static string ChangeInfo_CreateJoint { get { return ResourceManager.GetString("ChangeInfo_CreateJoint"); } }

        /// <summary>Looks up a localized string similar to Change the connection type or input.</summary>
        internal static string ChangeInfo_JointTypeOrInputChange { get { return ResourceManager.GetString("ChangeInfo_JointTypeOrInputChange"); } }

        /// <summary>Looks up a localized string similar to The steel connections engine could not be loaded. Steel connections are not available in this session.</summary>
        internal static string RvtExtWarning_ASEngineFailedToLoad { get { return ResourceManager.GetString("RvtExtWarning_ASEngineFailedToLoad"); } }

        /// <summary>Looks up a localized string similar to Steel connections.</summary>
        internal static string RvtExtWarning_TaskDlgTitle { get { return ResourceManager.GetString("RvtExtWarning_TaskDlgTitle"); } }
    }
}
