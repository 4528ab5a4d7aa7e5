/*
 * Describes one graph node as shown to a user: names, value, display text, choices and a numeric
 * range kept as strings.
 */
using System.Collections.Generic;


public class PlayerItemNode
{
    /// <summary>
    /// A new node counts as valid and needing no action until told otherwise.
    /// </summary>
    public PlayerItemNode()
    {
        ActionNeeded = false;
        IsValid = true;
    }

    public string Id { get; set; }
    public string Name { get; set; }
    public string NickName { get; set; }
    public string Value { get; set; }
    public string Type { get; set; }
    public string InfoText { get; set; }
    public string ExtraInfoText { get; set; }
    public List<string> ChoiceList { get; set; }

    public string Min { get; set; }
    public string Max { get; set; }
    public string Step { get; set; }
    public bool IsInt { get; set; }
    public bool IsValid { get; set; }
    public bool ActionNeeded { get; set; }
}
