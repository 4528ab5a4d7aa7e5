using System;
using System.IO;
using GenerativeDesign.Dynamo.PackAndGo.Studies;

namespace GenerativeDesign.Dynamo.PackAndGo.Interfaces
{
    /// <summary>
    /// Tracks the study (graph file) of the current workspace and exports it with its dependencies.
    /// </summary>
    public interface IStudiesManager
    {
        EventHandler<Study> CurrentStudyChanged { get; set; }

        Study GetCurrentStudy();

        StudyExportResult Export(Study study, DirectoryInfo target, bool clearCachedData, bool fileDependencyPacking);
    }
}
