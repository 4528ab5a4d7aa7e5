namespace GenerativeDesign.Dynamo.PackAndGo.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("GenerativeDesign.Dynamo.PackAndGo.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You do not have write access to the folder..
        /// </summary>
        internal static string Exception_Unauthorized_DirectoryWriteAccess {
            get {
                return ResourceManager.GetString("Exception_Unauthorized_DirectoryWriteAccess");
            }
        }
    }
}
