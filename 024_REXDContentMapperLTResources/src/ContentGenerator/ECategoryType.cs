namespace REX.ContentGenerator.Families
{
    /// <summary>
    /// The kinds of content that are mapped: database sections, materials and rebars.
    /// </summary>
    public enum ECategoryType
    {
        Section,
        Material,
        Rebar
    }
}
