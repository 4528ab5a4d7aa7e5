/// <summary>
/// String constants naming node kinds, from plain edits, toggles, sliders and choice lists to
/// paths, lengths and watch displays, plus a marker for unsupported ones.
/// </summary>
public class PlayerItemNodeTypeValues
{
    // types
    public const string Unsupported = "unsupported";
    public const string Edit = "edit";
    public const string String = "string";
    public const string Bool = "bool";
    public const string Slider = "slider";
    public const string Selector = "selector";
    public const string Dropdown = "dropdown";
    public const string Length = "length";
    public const string Filename = "filename";
    public const string Directory = "directory";
    public const string Watch = "watch";
}
