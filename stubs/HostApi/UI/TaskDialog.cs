// Stand-in for the host API: a task dialog prints its text and returns its default result.
using System;

namespace Autodesk.Revit.UI
{
    [Flags]
    public enum TaskDialogCommonButtons { None = 0, Ok = 1, Yes = 2, No = 4, Cancel = 8, Retry = 16, Close = 32 }

    public enum TaskDialogResult { None = 0, Ok = 1, Cancel = 2, Retry = 4, Yes = 6, No = 7, Close = 8 }

    public enum TaskDialogIcon { TaskDialogIconNone, TaskDialogIconWarning, TaskDialogIconError, TaskDialogIconInformation, TaskDialogIconShield }

    public class TaskDialog
    {
        public TaskDialog(string title) { Title = title; }

        public string Title { get; set; }
        public string Id { get; set; }
        public string MainContent { get; set; }
        public string FooterText { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; }
        public TaskDialogIcon MainIcon { get; set; }
        public bool TitleAutoPrefix { get; set; } = true;

        public TaskDialogResult Show()
        {
            Console.WriteLine("[dialog] " + Title);
            if (!string.IsNullOrEmpty(MainContent)) Console.WriteLine("[dialog] " + MainContent);
            if (!string.IsNullOrEmpty(FooterText)) Console.WriteLine("[dialog] " + FooterText);
            if (CommonButtons.HasFlag(TaskDialogCommonButtons.Ok)) return TaskDialogResult.Ok;
            if (CommonButtons.HasFlag(TaskDialogCommonButtons.Yes)) return TaskDialogResult.Yes;
            if (CommonButtons.HasFlag(TaskDialogCommonButtons.No)) return TaskDialogResult.No;
            if (CommonButtons.HasFlag(TaskDialogCommonButtons.Cancel)) return TaskDialogResult.Cancel;
            if (CommonButtons.HasFlag(TaskDialogCommonButtons.Retry)) return TaskDialogResult.Retry;
            return TaskDialogResult.Close;
        }
    }
}
