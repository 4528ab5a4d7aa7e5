namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    /// <summary>
    /// This interface wraps IUI C++ interface. Provide user interface interactions.
    /// </summary>
    public interface IUI
    {
        /// <summary>
        /// Asks user to acquire a 3d point from scene - point picking
        /// </summary>
        /// <param name="bWithRubberBand"> specifies whether to use rubber band</param>
        /// <param name="ptRubberStart"> start point for rubber band </param>
        /// <param name="bRubberStartPtInWCS"> specifies whether start point for rubber band is specified in WCS </param>
        /// <param name="bResPointInWCS"> specifies whether picked point is in WCS</param>
        /// <param name="nPrompt"> string table id to use as the prompt</param>
        /// <param name="errCode"> status of the operation </param>
        /// <returns> picked 3d point </returns>
        Geometry.Point3d AcquirePoint(bool bWithRubberBand, Geometry.Point3d ptRubberStart, bool bRubberStartPtInWCS,
          bool bResPointInWCS, int nPrompt, out eUIErrorCodes errCode);
        /// <summary>
        /// Asks user to acquire a double value.
        /// </summary>
        /// <param name="errCode"> status of the operation </param>
        /// <param name="nPrompt"> string table id to use as the prompt</param>
        /// <returns> distance, which user typed </returns>
        double AcquireDistance(int nPrompt, out eUIErrorCodes errCode);
        /// <summary>
        /// Asks user to acquire a double value.
        /// </summary>
        /// <param name="errCode"> status of the operation </param>
        /// <param name="nPrompt"> string table id to use as the prompt</param>
        /// <returns> user typed double value </returns>
        double AcquireDouble(int nPrompt, out eUIErrorCodes errCode);
        /// <summary>
        /// Asks user to give an integer value.
        /// </summary>
        /// <param name="errCode"> status of the operation </param>
        /// <param name="nPrompt"> string table id to use as the prompt</param>
        /// <returns> user typed integer </returns>
        int AcquireInteger(int nPrompt, out eUIErrorCodes errCode);
        /// <summary>
        /// Asks user to give a string value.
        /// </summary>
        /// <param name="errCode"> status of the operation </param>
        /// <param name="nPrompt"> string table id to use as the prompt</param>
        /// <returns> user typed string </returns>
        string AcquireUserOption(int nPrompt, out eUIErrorCodes errCode);
        /// <summary>
        /// Asks user to give a yes or no value.
        /// </summary>
        /// <param name="errCode"> status of the operation </param>
        /// <param name="nPrompt"> string table id to use as the prompt</param>
        /// <returns> user typed string </returns>
        bool AcquireYesOrNo(int nPrompt, out eUIErrorCodes errCode);
        /// <summary>
        /// Asks the user to pick object.
        /// </summary>
        /// <param name="errCode"> status of the operation </param>
        /// <param name="nPrompt"> string table id to use as the prompt</param>
        /// <param name="bSingleClick"> needs only single click to select </param>
        /// <returns> acquired object ID </returns>
        CADAccess.FilerObject SelectObject(int nPrompt, bool bSingleClick, out eUIErrorCodes errCode);
        /// <summary>
        /// Asks the user to pick object.
        /// </summary>
        /// <param name="errCode"> status of the operation </param>
        /// <param name="nPrompt"> string table id to use as the prompt</param>
        /// <returns> acquired object ID </returns>
        CADAccess.FilerObject AcquireSingleObjectWithPoint( int nPrompt, out eUIErrorCodes errCode, out Geometry.Point3d pickPoint);
        /// <summary>
        /// Asks the user to pick object.
        /// </summary>
        /// <param name="errCode"> status of the operation </param>
        /// <param name="nPrompt"> string table id to use as the prompt</param>
        /// <returns> acquired object ID </returns>
        CADAccess.FilerObject AcquireSingleObjectWithKeywords( int nPrompt, out eUIErrorCodes errCode);
        /// <summary>
        /// Asks the user to pick object and give the information which end of beam has been picked.
        /// </summary>
        /// <param name="errCode"> status of the operation </param>
        /// <param name="nPrompt"> string table id to use as the prompt</param>
        /// <param name="beamEnd"> end of the beam </param>
        /// <returns> acquired object ID </returns>
        CADAccess.FilerObject AcquireBeamWithEnd( int nPrompt, out eUIErrorCodes errCode, out Modelling.Beam.eEnd beamEnd);
        /// <summary>
        /// Asks user to give a set of objects
        /// </summary>
        /// <param name="errCode"> status of the operation </param>
        /// <param name="nPrompt"> string table id to use as the prompt</param>
        /// <returns> array of object ID´s selected</returns>
        CADAccess.FilerObject[] SelectObjects(int nPrompt, out eUIErrorCodes errCode);
        /// <summary>
        /// Shows a prompt
        /// </summary>
        /// <param name="nPrompt"> string table id to use as the prompt</param>
        void PrintMessage(int nPrompt);
        /// <summary>
        /// Print arbitrary message on cmd window
        /// </summary>
        /// <param name="message"> message to be displayed</param>
        void PrintStringMessage(string message);
        /// <summary>
        /// Sets specified keywords for the following acquire method.
        /// </summary>
        /// <param name="keywords"> string table ids for the keywords </param>
        void SetKeywords(ref int[] keywords);
        /// <summary>
        /// Return the string table id of the selected keyword as last action
        /// </summary>
        /// <returns> string Id selected as last action</returns>
        int GetSelectedKeyword();
        /// <summary>
        /// Clears the class filters for acquire methods
        /// </summary>
        void ClearClassFilter();
        /// <summary>
        /// Gets the actual user coordinate system
        /// </summary>
        /// <returns> UCS in WCS </returns>
        Geometry.Matrix3d GetUCS();
        /// <summary>
        /// Enables switching on silent mode
        /// Be carefull - you must not use any of the UI methods. Call initializeFromTool of IRule instead
        /// </summary>
        /// <param name="bSilent"> true to set silen mode, false to set UI mode</param>
        void DoItSilently(bool bSilent);

        /// <summary>
        /// Returns true if rule is initialized silently.
        /// </summary>
        /// <returns> true if rule is initialized silently.</returns>
        bool IsSilentMode();
        /// <summary>
        /// Filter of used classes
        /// </summary>
        CADAccess.IClassTypeFilter ClassFilter { get; }
        /// <summary>
        /// Drivers
        /// </summary>
        CADAccess.FilerObject[] Drivers { get; }
        /// <summary>
        /// Driver points
        /// </summary>
        Geometry.Point3d[] DriversPoints { get; }
    }
    /// <summary>
    /// Describes the error codes produced by the user interface request methods.
    /// </summary>
    public enum eUIErrorCodes
    {
        /// <summary>
        /// No error and the request has completed normally.
        /// </summary>
        kUINormal = 0,
        /// <summary>
        /// Some error has occurred or the request could not be file.
        /// </summary>
        kUIError = (kUINormal + 1),
        /// <summary>
        /// The user has cancelled the request.
        /// </summary>
        kUICancel = (kUIError + 1),
        /// <summary>
        /// The user has rejected the request.
        /// </summary>
        kUIRejected = (kUICancel + 1),
        /// <summary>
        /// A keyword was entered.
        /// </summary>
        kUIKwd = (kUIRejected + 1),
        /// <summary>
        /// The user provided too much input.
        /// </summary>
        kUIInputTruncated = (kUIKwd + 1),
        /// <summary>
        /// The user has terminated command and no result was provided
        /// </summary>
        kUINoResult = (kUIInputTruncated + 1)
    }
}
