namespace GenerativeDesign.Dynamo.PackAndGo.Enums
{
    /// <summary>
    /// How a study's missing dependencies are resolved: not at all, loaded from the study's folder for this
    /// session, or copied into the user's folders and loaded from there.
    /// </summary>
    public enum DependenciesResolveType
    {
        None,
        Transient,
        Permanent
    }
}
