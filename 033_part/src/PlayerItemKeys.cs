/// <summary>
/// JSON keys a client uses in an item request; PlayerServer reads them from a flat string-to-string
/// dictionary.
/// </summary>
public class PlayerItemKeys
{
    public const string Id = "id";
    public const string Path = "path";
    public const string FileContents = "filecontents";
    public const string Action = "action";
    public const string Result = "result";
    public const string ResultDetails = "resultdetails";
    public const string ResultGraph = "resultgraph";
    public const string NodeDetails = "nodedetails";
    public const string ActionNeeded = "actionneeded";
    public const string NodeToExecute = "nodetoexecuteid";
    public const string DependencyPath = "dependencypath";
    public const string IgnoreInputs = "ignoreinputs";
    public const string DbModeOnly = "dbmodeonly";

    /// <summary>
    /// A request with more than eight keys makes no item, e.g. one with nine keys is dropped.
    /// </summary>
    public const int MaxKeysAccepted = 8;
}
