/// <summary>
/// Values for the action key, each request paired with its completion results. PlayerServer accepts
/// play, edit, nodeinfo, executenode and save in full requests, and clean only as a message whose
/// single key is action.
/// </summary>
public class PlayerItemValues
{
    // action
    public const string Play = "play";
    public const string PlayCompletedOk = "success";
    public const string PlayCompletedWithErrors = "errors";
    public const string WorkspaceError = "workspaceerror";

    public const string Edit = "edit";
    public const string EditCompleted = "editcompleted";

    public const string NodeInfo = "nodeinfo";
    public const string NodeInfoCompleted = "nodeinfocompleted";

    public const string ExecuteNode = "executenode";
    public const string NodeExecuted = "nodeexecuted";

    public const string Clean = "clean";
    public const string CleanCompletedOk = "cleanok";

    public const string Save = "save";
    public const string SaveOk = "saveok";
    public const string SaveFailed = "savefailed";
}
