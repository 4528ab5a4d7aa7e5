/// <summary>
/// Holds the result text, its details and an optional graph from running an item.
/// </summary>
public class PlayerItemExecutionResult
{
    public PlayerItemExecutionResult()
    { }

    public string Result { get; set; }
    public string ResultDetails { get; set; }
    public string ResultGraph { get; set; }

}
