using System.Linq;
using System.Threading;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI.Events;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The part's start (manifest Autodesk.SteelConnectionsDB.addin): registers the host's own force provider, which
  /// reads member end forces from the analytical model, and keeps each document's attached steel model in step with
  /// the document: loaded when the document opens (when it holds one), saved into it when it is saved, closed with
  /// it, and its queued tasks run when the host is idle. All of it is undone again at shutdown.
  /// </summary>
  public class SteelConnectionsDBApplication : IExternalDBApplication
  {
    private readonly RevitForceProviderAddIn _revitForces = new RevitForceProviderAddIn();

    public ExternalDBApplicationResult OnStartup(ControlledApplication application)
    {
      SteelModelManager.MainThreadId = Thread.CurrentThread.ManagedThreadId;
      ForceProviderAddInManager.GetInstance().RegisterAddIn(_revitForces);
      application.Idling += OnIdling;
      application.DocumentOpened += OnDocumentOpened;
      application.DocumentSaving += OnDocumentSaving;
      application.DocumentSavingAs += OnDocumentSavingAs;
      application.DocumentClosing += OnDocumentClosing;
      return ExternalDBApplicationResult.Succeeded;
    }

    public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
    {
      application.Idling -= OnIdling;
      application.DocumentOpened -= OnDocumentOpened;
      application.DocumentSaving -= OnDocumentSaving;
      application.DocumentSavingAs -= OnDocumentSavingAs;
      application.DocumentClosing -= OnDocumentClosing;
      ForceProviderAddInManager.GetInstance().DeregisterAddIn(_revitForces);
      return ExternalDBApplicationResult.Succeeded;
    }

    /// Runs the queued tasks of each attached model; asks to be raised again at once while tasks remain.
    private void OnIdling(object sender, IdlingEventArgs e)
    {
      bool bRaiseAgain = false;
      foreach (Document doc in SteelModelManager.Instance.AttachedModels.Keys.ToList())
      {
        bool bRaiseWithoutDelay;
        SteelModelManager.Instance.Idling(doc, out bRaiseWithoutDelay);
        bRaiseAgain |= bRaiseWithoutDelay;
      }
      if (bRaiseAgain)
      {
        e.SetRaiseWithoutDelay();
      }
    }

    /// Loads the steel model the document holds, if any.
    private void OnDocumentOpened(object sender, DocumentOpenedEventArgs e)
    {
      string strExtModelId;
      string strFilePath;
      if (SteelModelManager.Instance.GetAttachmentFileInfo(e.Document, out strExtModelId, out strFilePath))
      {
        SteelModelSyncState.DuringOpen = true;
        SteelModelManager.Instance.LoadAttachedModel(e.Document, SteelModelFlavour.AttachFull, 0, null);
        SteelModelSyncState.DuringOpen = false;
      }
    }

    private void OnDocumentSaving(object sender, DocumentSavingEventArgs e)
    {
      SteelModelManager.Instance.SaveAttachedModel(e.Document);
    }

    private void OnDocumentSavingAs(object sender, DocumentSavingAsEventArgs e)
    {
      SteelModelManager.Instance.SaveAttachedModel(e.Document);
    }

    private void OnDocumentClosing(object sender, DocumentClosingEventArgs e)
    {
      SteelModelSyncState.DuringClose = true;
      SteelModelManager.Instance.CloseAttachedModel(e.Document);
      if (SteelModelSyncState.HasStateFor(e.Document))
      {
        SteelModelSyncState.Remove(e.Document);
      }
      SteelModelSyncState.DuringClose = false;
    }
  }
}
