namespace RFAToAXMAddon.Properties
{
    using System.Globalization;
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

        internal static CultureInfo Culture { get; set; }

        internal static string ExportSettingsFailureText => ResourceManager.GetString("ExportSettingsFailureText", Culture);

        internal static string ExportSettingsFailureTitle => ResourceManager.GetString("ExportSettingsFailureTitle", Culture);

        internal static string ExportSettingsSuccessText => ResourceManager.GetString("ExportSettingsSuccessText", Culture);

        internal static string ExportSettingsSuccessTitle => ResourceManager.GetString("ExportSettingsSuccessTitle", Culture);

        internal static string LaunchFormItDlgCmdLink1Main => ResourceManager.GetString("LaunchFormItDlgCmdLink1Main", Culture);

        internal static string LaunchFormItDlgCmdLink1Support => ResourceManager.GetString("LaunchFormItDlgCmdLink1Support", Culture);

        internal static string LaunchFormItDlgCmdLink2Main => ResourceManager.GetString("LaunchFormItDlgCmdLink2Main", Culture);

        internal static string LaunchFormItDlgCmdLink2Support => ResourceManager.GetString("LaunchFormItDlgCmdLink2Support", Culture);

        internal static string LaunchFormItDlgFooter => ResourceManager.GetString("LaunchFormItDlgFooter", Culture);

        internal static string LaunchFormItDlgInstruction => ResourceManager.GetString("LaunchFormItDlgInstruction", Culture);

        internal static string LaunchFormItDlgTitle => ResourceManager.GetString("LaunchFormItDlgTitle", Culture);

        internal static string LaunchFormItMsgConnectionErrorContent => ResourceManager.GetString("LaunchFormItMsgConnectionErrorContent", Culture);

        internal static string LaunchFormItMsgConnectionErrorInstruction => ResourceManager.GetString("LaunchFormItMsgConnectionErrorInstruction", Culture);

        internal static string LaunchFormItMsgConnectionErrorTitle => ResourceManager.GetString("LaunchFormItMsgConnectionErrorTitle", Culture);

        internal static string LaunchFormItMsgExportErrorContent => ResourceManager.GetString("LaunchFormItMsgExportErrorContent", Culture);

        internal static string LaunchFormItMsgExportErrorInstruction => ResourceManager.GetString("LaunchFormItMsgExportErrorInstruction", Culture);

        internal static string LaunchFormItMsgExportErrorTitle => ResourceManager.GetString("LaunchFormItMsgExportErrorTitle", Culture);

        internal static string LaunchFormItMsgImportEditModeWarningContent => ResourceManager.GetString("LaunchFormItMsgImportEditModeWarningContent", Culture);

        internal static string LaunchFormItMsgImportErrorContent => ResourceManager.GetString("LaunchFormItMsgImportErrorContent", Culture);

        internal static string LaunchFormItMsgImportErrorInstruction => ResourceManager.GetString("LaunchFormItMsgImportErrorInstruction", Culture);

        internal static string LaunchFormItMsgImportErrorTitle => ResourceManager.GetString("LaunchFormItMsgImportErrorTitle", Culture);

        internal static string LaunchFormItMsgImportFormIt => ResourceManager.GetString("LaunchFormItMsgImportFormIt", Culture);

        internal static string LaunchFormItMsgImportWarningContent => ResourceManager.GetString("LaunchFormItMsgImportWarningContent", Culture);

        internal static string LaunchFormItMsgImportWarningInstruction => ResourceManager.GetString("LaunchFormItMsgImportWarningInstruction", Culture);

        internal static string LaunchFormItMsgImportWarningTitle => ResourceManager.GetString("LaunchFormItMsgImportWarningTitle", Culture);

        internal static string LaunchFormItMsgInstallContent => ResourceManager.GetString("LaunchFormItMsgInstallContent", Culture);

        internal static string LaunchFormItMsgInstallFooter => ResourceManager.GetString("LaunchFormItMsgInstallFooter", Culture);

        internal static string LaunchFormItMsgInstallInstruction => ResourceManager.GetString("LaunchFormItMsgInstallInstruction", Culture);

        internal static string LaunchFormItMsgInstallTitle => ResourceManager.GetString("LaunchFormItMsgInstallTitle", Culture);

        internal static string LaunchFormItMsgVersionContent => ResourceManager.GetString("LaunchFormItMsgVersionContent", Culture);

        internal static string LaunchFormItMsgVersionInstruction => ResourceManager.GetString("LaunchFormItMsgVersionInstruction", Culture);

        internal static string LaunchFormItMsgVersionTitle => ResourceManager.GetString("LaunchFormItMsgVersionTitle", Culture);
    }
}
