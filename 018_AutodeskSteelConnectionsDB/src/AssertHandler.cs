/*
 * Posts assertion messages to Revit as debug info when error messages are enabled in
 * SteelDwgSettingsManager, and drops them otherwise.
 */
using Autodesk.AdvanceSteel.DevUtilities;
using System;


namespace Autodesk.SteelConnectionsDB
{
  internal class AssertHandler : IAssertHnd
  {
    #region Member Variables

    /// <summary>
    /// Static, so it is shared by all instances; it is incremented once per posted message.
    /// </summary>
    static int DummyCounter = 0;

    #endregion // Member Variables

    #region IAssertHnd Interface

    public void Assert(string strMessage, string strFile, uint nLine)
    {
      if (!SteelDwgSettingsManager.Instance.EnableErrorMessages)
      {
        return;
      }
      try
      {
        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo("SteelConnectionsCore: " + strMessage + " on Actual line: " + nLine, "SteelCore", DateTime.Now.ToShortTimeString(), DummyCounter++, strFile);
      }
      catch (Exception e)
      {
        // An exception from posting is caught here and reported through SCAssert instead of
        // propagating to the caller.
        SCAssert.Assert(false, e, "Steel Connections", String.Empty, 24, @"E:\Ship\2022_px64\RevitAdditions\Source\Addins\SteelConnections\Source\SteelConnectionsDB\Audit\AssertHandler.cs");
      }
    }

    #endregion // IAssertHnd Interface
  }
}
