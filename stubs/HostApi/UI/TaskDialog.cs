// Stand-in for the host API: a task dialog prints its text and returns its default result: the default
// button where one is set, else the first command link, else Ok or else Yes where it is among its buttons, else Close.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.UI
{
    [Flags]
    public enum TaskDialogCommonButtons { None = 0, Ok = 1, Yes = 2, No = 4, Cancel = 8, Close = 32 }

    public enum TaskDialogResult { Ok = 1, Cancel = 2, Yes = 6, Close = 8, CommandLink1 = 1001, CommandLink2 = 1002 }

    public enum TaskDialogCommandLinkId { CommandLink1 = 1001, CommandLink2 = 1002 }

    public enum TaskDialogIcon { TaskDialogIconInformation, TaskDialogIconWarning }

    public class TaskDialog
    {
        private readonly List<KeyValuePair<TaskDialogCommandLinkId, string>> commandLinks = new List<KeyValuePair<TaskDialogCommandLinkId, string>>();

        public TaskDialog(string title) { Title = title; }

        public string Title { get; set; }
        public string Id { get; set; }
        public string MainInstruction { get; set; }
        public string MainContent { get; set; }
        public string FooterText { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; }
        public TaskDialogResult DefaultButton { get; set; }
        public TaskDialogIcon MainIcon { get; set; }
        public bool TitleAutoPrefix { get; set; } = true;

        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            return new TaskDialog(title) { MainInstruction = mainInstruction }.Show();
        }

        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent) { AddCommandLink(id, mainContent, null); }

        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent, string supportingText)
        {
            commandLinks.Add(new KeyValuePair<TaskDialogCommandLinkId, string>(id, mainContent + (string.IsNullOrEmpty(supportingText) ? "" : " (" + supportingText + ")")));
        }

        /// <summary>The stand-in keeps no "do not show again" choices: the dialog always shows.</summary>
        public void EnableDoNotShowAgain(string dialogId, bool enable, string text) { }

        public TaskDialogResult Show()
        {
            Console.WriteLine("[dialog] " + Title);
            foreach (string text in new[] { MainInstruction, MainContent }.Concat(commandLinks.Select(l => l.Key + ": " + l.Value)).Concat(new[] { FooterText }))
                if (!string.IsNullOrEmpty(text)) Console.WriteLine("[dialog] " + text);
            if (DefaultButton != 0) return DefaultButton;
            if (commandLinks.Count > 0) return (TaskDialogResult)commandLinks[0].Key;
            return CommonButtons.HasFlag(TaskDialogCommonButtons.Ok) ? TaskDialogResult.Ok
                : CommonButtons.HasFlag(TaskDialogCommonButtons.Yes) ? TaskDialogResult.Yes : TaskDialogResult.Close;
        }
    }
}
