using System;

namespace GenerativeDesign.Dynamo.PackAndGo.Studies
{
    public enum ExportStatus
    {
        Failed,
        Completed
    }

    /// <summary>
    /// The outcome of a study export: its status, a message, and the folder the study was exported to.
    /// </summary>
    public struct StudyExportResult
    {
        public ExportStatus Status { get; private set; }

        public string Message { get; private set; }

        public string Directory { get; private set; }

        public static StudyExportResult Failed(Exception exception)
        {
            return new StudyExportResult { Status = ExportStatus.Failed, Message = exception?.Message };
        }

        public static StudyExportResult Completed(string message, string directory)
        {
            return new StudyExportResult { Status = ExportStatus.Completed, Message = message, Directory = directory };
        }
    }
}
