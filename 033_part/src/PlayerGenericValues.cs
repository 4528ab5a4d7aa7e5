/// <summary>
/// String values for generic messages: document states, requests shown before a run, and the busy
/// rejection reason.
/// </summary>
public class PlayerGenericValues
{
    // document
    public const string UnsavedDoc = "unsaved";   //host document is not saved yet
    public const string NoDocument = "nulldoc";

    public const string CloseHostBeforeRun = "closehost";
    public const string ReviewInputsBeforeRun = "reviewinputs";
    
    // failure reason
    public const string HostIsBusy = "busy";
}
