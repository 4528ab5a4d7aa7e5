namespace RFAToAXMAddon.Properties
{
    using System.Resources;

    /// <summary>
    /// The add-in's texts, looked up in StringResources.resx.
    /// </summary>
    internal class StringResources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("RFAToAXMAddon.Properties.StringResources", typeof(StringResources).Assembly)); }
        }

        internal static string ExportSettingsFailureText => ResourceManager.GetString("ExportSettingsFailureText");

        internal static string ExportSettingsFailureTitle => ResourceManager.GetString("ExportSettingsFailureTitle");

        internal static string ExportSettingsSuccessText => ResourceManager.GetString("ExportSettingsSuccessText");

        internal static string ExportSettingsSuccessTitle => ResourceManager.GetString("ExportSettingsSuccessTitle");

        internal static string LaunchFormItDlgCmdLink1Main => ResourceManager.GetString("LaunchFormItDlgCmdLink1Main");

        internal static string LaunchFormItDlgCmdLink1Support => ResourceManager.GetString("LaunchFormItDlgCmdLink1Support");

        internal static string LaunchFormItDlgCmdLink2Main => ResourceManager.GetString("LaunchFormItDlgCmdLink2Main");

        internal static string LaunchFormItDlgCmdLink2Support => ResourceManager.GetString("LaunchFormItDlgCmdLink2Support");

        internal static string LaunchFormItDlgFooter => ResourceManager.GetString("LaunchFormItDlgFooter");

        internal static string LaunchFormItDlgInstruction => ResourceManager.GetString("LaunchFormItDlgInstruction");

        internal static string LaunchFormItDlgTitle => ResourceManager.GetString("LaunchFormItDlgTitle");

        internal static string LaunchFormItMsgConnectionErrorContent => ResourceManager.GetString("LaunchFormItMsgConnectionErrorContent");

        internal static string LaunchFormItMsgConnectionErrorInstruction => ResourceManager.GetString("LaunchFormItMsgConnectionErrorInstruction");

        internal static string LaunchFormItMsgConnectionErrorTitle => ResourceManager.GetString("LaunchFormItMsgConnectionErrorTitle");

        internal static string LaunchFormItMsgExportErrorContent => ResourceManager.GetString("LaunchFormItMsgExportErrorContent");

        internal static string LaunchFormItMsgExportErrorInstruction => ResourceManager.GetString("LaunchFormItMsgExportErrorInstruction");

        internal static string LaunchFormItMsgExportErrorTitle => ResourceManager.GetString("LaunchFormItMsgExportErrorTitle");

        internal static string LaunchFormItMsgImportEditModeWarningContent => ResourceManager.GetString("LaunchFormItMsgImportEditModeWarningContent");

        internal static string LaunchFormItMsgImportErrorContent => ResourceManager.GetString("LaunchFormItMsgImportErrorContent");

        internal static string LaunchFormItMsgImportErrorInstruction => ResourceManager.GetString("LaunchFormItMsgImportErrorInstruction");

        internal static string LaunchFormItMsgImportErrorTitle => ResourceManager.GetString("LaunchFormItMsgImportErrorTitle");

        internal static string LaunchFormItMsgImportFormIt => ResourceManager.GetString("LaunchFormItMsgImportFormIt");

        internal static string LaunchFormItMsgImportWarningContent => ResourceManager.GetString("LaunchFormItMsgImportWarningContent");

        internal static string LaunchFormItMsgImportWarningInstruction => ResourceManager.GetString("LaunchFormItMsgImportWarningInstruction");

        internal static string LaunchFormItMsgImportWarningTitle => ResourceManager.GetString("LaunchFormItMsgImportWarningTitle");

        internal static string LaunchFormItMsgInstallContent => ResourceManager.GetString("LaunchFormItMsgInstallContent");

        internal static string LaunchFormItMsgInstallFooter => ResourceManager.GetString("LaunchFormItMsgInstallFooter");

        internal static string LaunchFormItMsgInstallInstruction => ResourceManager.GetString("LaunchFormItMsgInstallInstruction");

        internal static string LaunchFormItMsgInstallTitle => ResourceManager.GetString("LaunchFormItMsgInstallTitle");

        internal static string LaunchFormItMsgVersionContent => ResourceManager.GetString("LaunchFormItMsgVersionContent");

        internal static string LaunchFormItMsgVersionInstruction => ResourceManager.GetString("LaunchFormItMsgVersionInstruction");

        internal static string LaunchFormItMsgVersionTitle => ResourceManager.GetString("LaunchFormItMsgVersionTitle");
    }
}
