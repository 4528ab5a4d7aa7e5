/// <summary>
/// Keys used in generic JSON messages: the process id and document name.
/// </summary>
public class PlayerGenericKeys
{
    // process id key
    public const string ProcessId = "pid";

    public const string DocName = "docname";    
}
