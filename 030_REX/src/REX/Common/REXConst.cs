using System;
using Autodesk.REX.Framework;

namespace REX.Common
{
	/// <summary>
	/// Shared names used as registry value names, folder names, file names and parameter keys, so
	/// renaming a value breaks data already written under the old name.
	/// </summary>
	internal static class REXConst
	{
		#region Product Info
		public const string REX_Name = "Extensions";
		public const string REX_NameInternal = "REX_Extensions";
		public const long ENG_ResDefaultLanguage = 1;
		public const string ENG_ResDefaultCulture = "en-US";
		#endregion Product Info

		#region REX file
		/// <summary>
		/// File extensions are given without the leading dot.
		/// </summary>
		public const string REXFileExtensionName = "rxd";
		public const string REXFileExtensionNameTemp = "rxt";
		#endregion REX file

		#region Service REX Channel
		/// <summary>
		/// Port and mutex name are stored as strings.
		/// </summary>
		public const string SRV_ChannelPort = "9191";
		public const string SRV_MutexName = "REX.Service";
		#endregion Service REX Channel

		#region Monitor keys

		/// <summary>
		/// Keys under which journaling module name and data are stored.
		/// </summary>
		public struct Journaling
		{
			public const string ModuleName = "REXJournalingModuleName";
			public const string ModuleData = "REXJournalingModuleData";
		}
		
		#endregion Monitor keys

		#region Shared keys
		public static string ENG_DedicatedCompatibileVersionName { get { return REXVersionControl.ENG_DedicatedCompatibileVersionName; } }

		public static string ENG_DedicatedVersionName { get { return REXVersionControl.ENG_DedicatedVersionName; } }

		/// <summary>
		/// Same lookup as in REXVersionControl for the "civil3d" product; when Platform is set,
		/// ProgId is returned as is.
		/// </summary>
		public static string REX_Civil3DProgIdApp
		{
			get
			{
				REXConfigurationProduct rcp = REXVersionControl.GetConfigurationProduct(REXInterfaceType.Civil3D);

				if (rcp == null || String.IsNullOrEmpty(rcp.Platform))
					return "AeccXUiLand.AeccApplication.8.0";

				return rcp.ProgId;
			}
		}

		public static string REX_RCadConnection { get { return REXVersionControl.REX_RCadConnection; } }
		#endregion

		#region The REX registry keys
		//System Key
		public const string ENG_RegKey = "SOFTWARE\\Autodesk";
		/// <summary>
		/// Registry path seen by 32-bit code on 64-bit Windows.
		/// </summary>
		public const string ENG_RegKey64 = "SOFTWARE\\Wow6432Node\\Autodesk";

		//REX Key
		public const string ENG_RegKeyREX = "Extensions";


		//Engine Key
		public const string ENG_RegKeyValLang = "Language";
		public const string ENG_RegKeyCultureInfo = "CultureInfo";
		public const string ENG_RegKeyVersionName = "VersionName";
		public const string ENG_RegKeyVal = "Engine";
		public const string ENG_RegKeyVersion = "Version";

		//Product Key and its values
		public const string ENG_RegKeyValDir = "Directories";
		public const string ENG_RegKeyValContexts = "Contexts";
		public const string ENG_RegKeyValUserMod = "UserModules";
		public const string ENG_RegKeyValMod = "Modules";
		public const string ENG_RegKeyValDoc = "Documents";
		public const string ENG_RegKeyValRoot = "Root";
		public const string ENG_RegKeyValProducts = "Products";
		public const string ENG_RegKeyValFramework = "Framework";
		public const string ENG_RegKeyValExtensions = "Extensions";
		#endregion

		#region Local files access
		public const string ENG_LocConfiguration = "Configuration";
		public const string ENG_LocAssemblyCache = "AssemblyCache";
		public const string ENG_LocAssemblies = "Assemblies";
		public const string ENG_LocFoundation = "Foundation";
		public const string ENG_LocComponents = "Components";
		public const string ENG_LocInterop = "Interop";
		public const string ENG_LocModulesShared = "Shared";
		public const string ENG_LocModulesSharedASD = "Shared.ASD";
		public const string ENG_LocModulesSharedRobot = "Shared.Robot";
		public const string ENG_LocModulesSharedRevit = "Shared.Revit";
		public const string ENG_UserLocationBase = "Autodesk\\REX";
        public const string ENG_UserLocationModules = "Autodesk\\Extensions";

        public const string ENG_FileModulesConfiguration = "REX.xml";
		public const string ENG_FileSettings = "settings.xml";
		public const string ENG_FilePreferences = "preferences.xml";
		public const string ENG_FileUnitsPrefix = "units";
		#endregion

		#region Interface GUIDs

		/// <summary>
		/// COM interface ids stored in braced string form.
		/// </summary>
		public const string AREX_Application = "{491DBB1B-1739-40BB-914B-A750A2A87BB0}";
		public const string AREX_Application_2015 = "{BAB78A1C-56DF-430E-A3EF-E31C887F175E}";


		#endregion

		#region Application names

		public const string REX_RevitName = "Revit";
		public const string REX_RevitSubNameStructure = "Structure";
		public const string REX_RevitSubNameArchitecture = "Architecture";
		public const string REX_RevitSubNameMEP = "MEP";
		/// <summary>
		/// Empty sub name, so composing a name with it adds nothing.
		/// </summary>
		public const string REX_RevitSubNameOneBox = "";
		public const string REX_ESOPName = "ESOP";
		public const string REX_RCadName = "RCad";
		public const string REX_ASDName = "ASD";
		public const string REX_RobotName = "Robot";
		public const string REX_CBSProName = "CBSPro";
		public const string REX_Civil3DName = "Civil3D";
		public const string REX_InventorName = "Inventor";

		#endregion

		#region Product Attributes

		public const string ENG_ProductXML = "product.xml";

		//Trademark
		public const string REX_ProductTrademarksFile = "REX_ProductTrademarksFile";

		//Resource
		public const string REX_ProductResIcon = "REX_Icon"; // used images
		public const string REX_ProductDataSubscriptionIcon = "SubscriptionIcon"; // used overlay icon

		//Resource
		public const string REX_ProductAboutHTML = "REX_ProductAboutHTML";
		public const string REX_ProductSupportAbout = "REX_ProductSupportAbout";                                                                                     
		public const string REX_ProductResAbout = "REX_AboutBitmap";  

		//Data
		public const string REX_ProductDataName = "REX_ProductName";
		public const string REX_ProductDataSubName = "REX_ProductSubName";
		public const string REX_ProductDataSubNameDefault = "REX_ProductSubNameDefault";

		public const string REX_ProductDataURL = "REX_URL";
		public const string REX_ProductDataFeedbackURL = "REX_FeedbackURL";
		public const string REX_ProductDataURLDesc = "REX_URLDescription";

		public const string REX_ProductRefObject = "REX_ProductObject";

		//Options in specific order
		public const string REX_Options = "REX_Options";
		/// <summary>
		/// Options are read in a fixed order, so entries must not be reordered.
		/// </summary>
		public const string REX_Options_Subscription = "subscription";
		public const string REX_Language = "REX_Language";

		//Additional version name (controlled)
		public const string REX_AdditionalVersionName = "REX_AdditionalVersionName";

		//Resource
		public const string REX_Bitmap_About = "REX_Bitmap_About";

		//Data
		public const string REX_ProductDataBitmap_16 = "REX_Bitmap_16";
		public const string REX_ProductDataBitmap_32 = "REX_Bitmap_32";

		//Levels
		public const string REX_LevelsRefresh = "REFRESH";

		public const string REX_ManagerCommand_Hide = "ManagerCommand_Hide";
		
		#endregion Product Attributes

		#region Parameters

		public const string REX_ParametersName = "Extensions.Parameters";
		public const string ENG_SystemRefParent = "REX_Parent";
		public const string ENG_SystemRefParentCurrent = "REX_ParentCurrent";
		public const string ENG_SystemRefRunContext = "REX_RunContext";
		public const string ENG_SystemRefVerifySelection = "REX_VerifySelection";
		public const string ENG_SystemRefNoUI = "REX_NoUI";
		public const string ENG_SystemRefTemplatePath = "REX_TemplatePath";

		public const string ENG_SystemNoMessageForOverwrite = "REX_NoMessageForOverwrite";

		public const string REX_ProductVersion = "ProductVersion";

		public const string REX_RevitObjectElements = "Elements";
		public const string REX_RevitObjectCommandData = "ExternalCommandData";
		public const string REX_RevitDataMessage = "Message";
		public const string REX_RevitObjectUpdaterData = "UpdaterData";

		public const string REX_Civil3DObject = "Civil3DApplication";
		public const string REX_Civil3DACadObject = "Civil3DACadApplication";
		public const string REX_Civil3DWorkspace = "Civil 3D";

		public const string REX_RCadObject = "RCad";
		public const string REX_RCadACadObject = "RCadACad";
		public const string REX_RCadRootObject = "RCadRoot";

		public const string REX_RCadDataBaseBar  = "bar_rex.mdb";
		public const string REX_RCadDataBaseBarImperial = "bar_rex_imperial.mdb";

		public const string REX_RobotApplicationObject = "RobotApplication";
		public const string REX_RobotRnfProjectObject = "RobotRnfProjectObject";

		public const string REX_InventorApplicationObject = "InventorApplication";

		public const string REX_RootObject = "RootObject";

		public const string RCT_Geom_Mode = "RCT:GEOM";
		public const string RCT_Reinf_Mode = "RCT:REINF";

		public const string RCT_Geom_Dim_Fixed_Enabled = "RCT:FIXED_ON";
		public const string RCT_Geom_Dim_Fixed_Disabled = "RCT:FIXED_OFF";


		/// <summary>
		/// Run context names passed with a Run call; the RCad operations use "ASD" prefixed values,
		/// which must stay as they are.
		/// </summary>
		public struct RunContext
		{
            // Studio

            public const string Civil3D            = "Civil3D";
            public const string Inventor           = "Inventor";
            public const string RCad               = "RCad";
            public const string Robot              = "Robot";
            public const string Revit              = "Revit";

            public const string ESOP               = "ESOP";
            public const string CBS                = "CBSPro";

            // Shared
            public const string OperationClear     = "OperationClear";
			public const string OperationUpdate    = "OperationUpdate";
            public const string OperationEditTemplate = "OperationEditTemplate";

            // RCad
            public const string RCadCreate         = "ASDCreate";
			public const string RCadModify         = "ASDModify";
			public const string RCadMcopy          = "ASDMcopy";
			public const string RCadUpdate         = "ASDUpdate";
			public const string RCadGenerate       = "ASDGenerate";
			public const string RCadFormwork       = "ASDFormwork";
			public const string RCadCreate3d	   = "ASDCreate3d";
			public const string RCadCreate3dShape  = "ASDCreate3dShape";
			public const string RCadCreateShape    = "ASDCreateShape";


			// Query operations
			public const string QueryUserInterface = "UserInterface";
			public const string QueryAPIInterface = "APIInterface";
		}

		#region RegionalSettings

		public struct RegionalSettings
		{
			// Represents command's name
			public const string Data_CommandDescription = "CommandDescription";
			
			// Represents command's image
			public const string Data_CommandImage = "CommandImage";
		}

		#endregion RegionalSettings

		#endregion Parameters

		#region Extension Plugin

        public const string ENG_ResModuleDescription = "REX_ModuleDescription";
        public const string ENG_ResVersionInfo = "REX_VersionInfo";

		public const string REX_InteractiveCommandQuery = "REX_InteractiveCommandQuery";
		public const string REX_InteractiveCommandCall = "REX_InteractiveCommandCall";
		#endregion



		#region Units

		public const string ENG_UnitDataId = "Id";
		public const string ENG_UnitDataIdInterface = "IdInterface";
		public const string ENG_UnitData = "Data";
		public const string ENG_UnitDataSuffix = "Suffix";
		public const string ENG_Units = "Units";
		public const string ENG_InterfaceUnits = "InterfaceUnits";

		#endregion Units
	}


#if false // REXFileProperties is built from part 025 (025_REXCommon/src/REXFileProperties.cs)
	/// <summary>
	/// Version parts kept as strings; Version must match Major, Minor, Patch and Compilation joined
	/// with dots.
	/// </summary>
	internal class REXFileProperties
	{
		public const string Major = "2022";
		public const string Minor = "0";
		public const string Patch = "1";
		public const string Compilation = "4743";
		public const string Version = "2022.0.1.4743";
		public const string Company = "Autodesk, Inc.";
		public const string Copyright = "© 2020 Autodesk, Inc. All rights reserved.";
		public const string Trademark = "Autodesk, Inc.";
	}
#endif
}
