namespace GenerativeDesign.Dynamo.Interfaces.Validation
{
    /// <summary>
    /// What a graph check found; each names one issue (or an input or output found) of a graph.
    /// </summary>
    public enum PropertyEnum
    {
        ExportName,
        ExportUnresolvedNodes,
        ExportUnresolvedCustomNodes,
        ExportNodesInErrorState,
        MissingInputs,
        MissingOutputs,
        ExportStepSizeValues,
        DuplicateInputs,
        DuplicateOutputs,
        ExportUnsupportedOutputs,
        ExportUnsupportedInputs,
        ExportActiveGateEnabledNodes,
        NeedsCaching,
        ImpossibleNodes,
        DuplicateFileReferenceNames,
        InputEvaluation,
        OutputEvaluation
    }
}
