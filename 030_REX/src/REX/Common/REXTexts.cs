using Autodesk.REX.Framework;

namespace REX.Common
{
    /// <summary>
    /// The constants are resource keys, not display text; the text is looked up through
    /// GetSystemText.
    /// </summary>
    internal static class REXTexts
    {
        /// <summary>
        /// Key text string for the REX RSA server authentication/authorization process failure.
        /// </summary>
        public const string REXRSAProtectionFail = "REXRSAProtectionFail";

        /// <summary>
        /// Key text string for the REX RSA server incompatible version response message
        /// </summary>
        public const string REXMainContextBadVersion = "REXMainContextBadVersion";

        /// <summary>
        /// Key text string for the REX RSA server context not available response message
        /// </summary>
        public const string REXMainContextNotSupported = "REXMainContextNotSupported";

        /// <summary>
        /// Key text string for the Revit add-in binding file progress report
        /// </summary>
        public const string REXProgressLoad = "REXProgressLoad";

        /// <summary>
        /// Key text string for the Revit add-in binding file progress report
        /// </summary>
        public const string REXParametersBinding = "REXParametersBinding";

        /// <summary>
        /// Key text string for the new base template file version dialog message
        /// </summary>
        public const string REXMessageNewerExtensionData = "REXMessageNewerExtensionData";

        /// <summary>
        /// Key text string for the REX library migration dialog message
        /// </summary>
        public const string REXLevelLow = "REXLevelLow";

        /// <summary>
        /// Key text string for the REX library migration dialog message
        /// </summary>
        public const string REXLevelHi = "REXLevelHi";

        /// <summary>
        /// Key text string for the REX library migration dialog message
        /// </summary>
        public const string REXLevelFree = "REXLevelFree";

        /// <summary>
        /// Key text string for the application initialization in eStruct
        /// </summary>
        public const string REXInitialization = "REXInitialization";

        /// <summary>
        /// Key text string for the file extension in eStruct ASD
        /// </summary>
        public const string REXFileFilter = "REXFileFilter";

        /// <summary>
        /// Key text string for the file extension in eStruct ASD
        /// </summary>
        public const string REXErrorFileFilter = "REXErrorFileFilter";

        /// <summary>
        /// Requires a non-null system with resources loaded.
        /// </summary>
        public static string GetSystemText(IREXSystem System, string TextName)
        {
            return System.Resources.Text(TextName);
        }
	}
}
