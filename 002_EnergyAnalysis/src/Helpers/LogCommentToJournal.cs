using Autodesk.Revit.UI;

namespace EnergyAnalysis.Helpers
{
    /// <summary>Writes the add-in's messages as comments into the host's journal.</summary>
    public class LogCommentToJournal
    {
        private readonly UIApplication m_uiApp;

        public LogCommentToJournal(UIApplication uiApp)
        {
            m_uiApp = uiApp;
        }

        public void LogException(string message)
        {
            m_uiApp.Application.WriteJournalComment("EnergyAnalysis: " + message, true);
        }
    }
}
