namespace GenerativeDesign.Dynamo.Interfaces.Validation
{
    /// <summary>
    /// One finding of a graph check.
    /// </summary>
    public interface IEvaluationResult
    {
        PropertyEnum Status { get; }
    }

    /// <summary>
    /// A finding on one node; two results of the same status and node id are the same finding.
    /// </summary>
    public class NodeEvaluationResult : IEvaluationResult
    {
        public NodeEvaluationResult(PropertyEnum status, string id, string name)
        {
            Status = status;
            Id = id;
            Name = name;
        }

        public PropertyEnum Status { get; }

        public string Id { get; }

        public string Name { get; set; }

        public override bool Equals(object obj)
        {
            return obj is NodeEvaluationResult other && other.Status == Status && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Status.GetHashCode() ^ (Id?.GetHashCode() ?? 0);
        }
    }

    /// <summary>
    /// A finding on the nodes that share one name.
    /// </summary>
    public class DuplicateNameNodeEvaluationResult : IEvaluationResult
    {
        public DuplicateNameNodeEvaluationResult(PropertyEnum status, string name)
        {
            Status = status;
            Name = name;
        }

        public PropertyEnum Status { get; }

        public string Name { get; }
    }

    /// <summary>
    /// A finding on the whole graph; two results of the same status are the same finding.
    /// </summary>
    public class GraphEvaluationResult : IEvaluationResult
    {
        public GraphEvaluationResult(PropertyEnum status)
        {
            Status = status;
        }

        public PropertyEnum Status { get; }

        public override bool Equals(object obj)
        {
            return obj is GraphEvaluationResult other && other.Status == Status;
        }

        public override int GetHashCode()
        {
            return Status.GetHashCode();
        }
    }
}
