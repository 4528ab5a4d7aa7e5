/*
 * Declares the COM-visible contracts between a host application and the extension loader. Loader
 * interfaces initialize against a host object and window handle, then run an extension or hand one
 * back by name and context. The extension interface covers creation, running, commands, events,
 * status and closing. Remover, modifier and manager interfaces act on an application name, version
 * name and host object, and a units interface formats and parses values. Each public interface and
 * enum carries a fixed Guid that COM clients bind to, so changing a Guid, a member signature or
 * member order breaks already-built clients.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Channels;
using REX.Common;
using Autodesk.REX.Framework;
using System.Resources;

namespace Autodesk.REX.Loader
{
    /// <summary>
    /// Short application keys; note that ASD maps to "rcad", not "asd".
    /// </summary>
    struct AppNames
    {
        public const string Common = "common";
        public const string ASD = "rcad";
        public const string Robot = "robot";
    }

    [ComVisible(true), Guid("2F2A93E7-AA18-4247-8D1E-C611BFE43AE8")]
    public interface IRexLoader
    {
        /// <summary>
        /// root is passed by ref, so the callee can replace the caller's object; the window handle
        /// travels as an int.
        /// </summary>
        int Init(ref object root, int appHWND, string appName);
        int Run(string name, string context);
        void Dispose();
    }

    /// <summary>
    /// Same three members as IRexLoader under a different Guid; COM clients tell the two apart by
    /// Guid alone.
    /// </summary>
    [ComVisible(true), Guid("67A79D25-6605-451B-9D72-83F93C35FA78")]
	public interface IRexLoaderCOM
    {
        int Init(ref object root, int appHWND, string appName);
        int Run(string name, string context);
        void Dispose();
    }

    [ComVisible(true), Guid("3AA69E17-2E70-4863-A07A-65FBF3A85913")]
    public interface IRexLoaderEx
    {
        /// <summary>
        /// Hands back the COM form of the extension, not IRexExtension.
        /// </summary>
        IRexExtensionCOM Extension(string name, string context);
    }

    [ComVisible(true), Guid("3DB0C2FF-186E-4C83-B741-0E0228C1D922")]
	public interface IRexLoaderExCOM
	{
		IRexExtensionCOM Extension(string name, string context);
	}



	[ComVisible(true), Guid("2B9E3FED-6525-4C8C-980A-6882913C0D01")]
    public interface IRexApplicationProxy
    {
        object ApplicationObject { get; set; }
    }

    [ComVisible(true), Guid("725C59A6-6921-4F3B-BF4A-ED5872BF7642")]
    public interface IRexExtension
    {
        bool Create(bool Modal, bool Control);
        bool Run();
        object Control();
        object Command(object Command);
        /// <summary>
        /// Pairs a fixed command code with a free-form payload, while Command takes an untyped
        /// object only.
        /// </summary>
        object StandardCommand(IRexExtensionCommand Command, object CommandObject);
        IRexExtensionStatus Status();
        object Event(object Event);
        object StandardEvent(IRexExtensionEvent Event, object EventObject);
        void Close();
    }

    [ComVisible(true), Guid("E63F2374-5EA4-4AED-9FB0-CA2A986763DD")]
    public interface IRexExtensionCOM
    {
        bool Create(bool Modal, bool Control);
        bool Run();
        object Control();
        object Command(object Command);
        object StandardCommand(IRexExtensionCommand Command, object CommandObject);
        IRexExtensionStatus Status();
        object Event(object Event);
        object StandardEvent(IRexExtensionEvent Event, object EventObject);
        void Close();
    }

    /// <summary>
    /// Explicit values keep the numbers COM callers see stable; Status jumps to 20, leaving 9 to 19
    /// unassigned.
    /// </summary>
    [ComVisible(true), Guid("56465ACB-7E98-4489-94EA-CE02DC4066A9")]
    public enum IRexExtensionCommand : int
    {
        Apply = 1,
        OK = 2,
        Run = 3,
        Close = 4,
        Help = 5,
        About = 6,
        Command = 7,
        Query = 8,
        Status = 20
    }

    /// <summary>
    /// Codes start at 1, so 0 names no event.
    /// </summary>
    [ComVisible(true), Guid("2543A6B9-BBF1-48FA-8DCF-EDB2CDF211A0")]
    public enum IRexExtensionEvent : int
    {
        Code = 1,
        PreferencesChanged = 2
    }

    /// <summary>
    /// None is 0, the value an unset IRexExtensionStatus holds.
    /// </summary>
    [ComVisible(true), Guid("4A84F129-FEDB-4AEB-905B-F6A75D3E7C6D")]
    public enum IRexExtensionStatus : int
    {
        None = 0,
        Visible = 1,
        Hidden = 2,
        Closed = 3,
        Busy = 4
    }

    [ComVisible(true), Guid("629031A8-9CFD-4B14-8907-D952D5133D52")]
    public interface IRexRemover
    {
        void Remove(string ApplicationName, string VersionName, object Application);
    }

    [ComVisible(true), Guid("1A0AAB3A-1036-4DAF-8164-2FB6B70C30A3")]
    public interface IRexModifier
    {
        void Modify(string ApplicationName, string VersionName, object Application);
    }

    [ComVisible(true), Guid("D8C400DF-E437-49C0-8548-3B4B31ED105E")]
    public interface IRexManager
    {
        void Show(string ApplicationName, string VersionName, object Application);
    }

    [ComVisible(true), Guid("15AF6721-4D28-4E08-A899-65D6554C62CD")]
    public interface IRexManagerEx
    {
        // Returns all the manageable REX extensions
        object[] Extensions(string ApplicationName, string VersionName, object Application);
    }

    [ComVisible(true), Guid("91D8C6C9-B25B-49CD-A232-111059B5F566")]
    public interface IRexExtensionModule
    {
        string Name { get; }
        string Description { get; }
        string FullDescription { get; }

        string CategoryName { get; }
        string CategoryDescription { get; }

        string ImageLargePath { get; }
        string ImagePath { get; }
        long ImageLarge { get; }
        long Image { get; }

        string VersionName { get; }
        string ProductContextName { get; }
        string Version { get; } // The extension version number

        string FullPath { get; }

        bool IsExternal { get; }

        bool Run(string context);
    }


	[ComVisible(true), Guid("AB1FC276-3DF6-4FF6-9C4A-8F5016BDD813")]
	public interface IUnitsCOM
	{
		string Format(double Value, UnitsFormatTypes Format, bool Exponential, double Precision, double Power);
		double Value(string FormatedValue, UnitsFormatTypes Format);
	}

	/// <summary>
	/// Text is 0, so an unset format value means Text.
	/// </summary>
	[ComVisible(true), Guid("3E01B845-A82E-4451-B917-29D28F892368")]
	public enum UnitsFormatTypes
	{
		Text = 0,
		Decimal = 1,
		ImperialFractionalInches = 2,
		ImperialFractionalFeetInches = 3
	};


	/// <summary>
	/// Internal, so not exported through COM; Success is 0 and every failure code is negative, so a
	/// result below 0 marks failure.
	/// </summary>
	internal enum LoaderResults : int
    {
        Success = 0,
        Error = -1,
        ModuleNotExists = -2,
        ModuleLoadError = -3,
        ModuleCreateError = -4
    }
}
