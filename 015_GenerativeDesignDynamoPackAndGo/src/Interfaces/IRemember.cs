namespace GenerativeDesign.Dynamo.Interfaces
{
    /// <summary>
    /// A node that remembers data between runs; clearing the study's cached data empties its cache.
    /// </summary>
    public interface IRemember
    {
        string Cache { get; set; }
    }
}
