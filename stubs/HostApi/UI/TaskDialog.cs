// Stand-in for the host API: a task dialog prints its text and returns its default result.
using System;

namespace Autodesk.Revit.UI
{
    [Flags]
    public enum TaskDialogCommonButtons { None = 0, Ok = 1, Yes = 2, No = 4 }

    public enum TaskDialogResult { Ok = 1, Close = 8, Yes = 6 }

    public enum TaskDialogIcon { TaskDialogIconInformation, TaskDialogIconWarning }

    public class TaskDialog
    {
        public TaskDialog(string title) { Title = title; }

        public string Title { get; set; }
        public string Id { get; set; }
        public string MainInstruction { get; set; }
        public string MainContent { get; set; }
        public string FooterText { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; }
        public TaskDialogIcon MainIcon { get; set; }
        public bool TitleAutoPrefix { get; set; } = true;

        public TaskDialogResult Show()
        {
            Console.WriteLine("[dialog] " + Title);
            if (!string.IsNullOrEmpty(MainInstruction)) Console.WriteLine("[dialog] " + MainInstruction);
            if (!string.IsNullOrEmpty(MainContent)) Console.WriteLine("[dialog] " + MainContent);
            if (!string.IsNullOrEmpty(FooterText)) Console.WriteLine("[dialog] " + FooterText);
            // The default result is the first common button's: Ok, else Yes.
            return CommonButtons.HasFlag(TaskDialogCommonButtons.Ok) ? TaskDialogResult.Ok : CommonButtons.HasFlag(TaskDialogCommonButtons.Yes) ? TaskDialogResult.Yes : TaskDialogResult.Close;
        }
    }
}
