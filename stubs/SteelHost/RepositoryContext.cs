// Stand-in for the steel host's repository library's data-access contract (part 018's material repository implements
// it): repositories of entities selected by criteria, their contexts and the manager that hands them out, and the
// criteria the repository is asked with (by a property's value, one entity or many, or all); and the design
// database's material record (ASDataObjects).
using System;
using System.Collections.Generic;
using System.Linq;

namespace ASRepository
{
    public interface IRepositoryContext
    {
    }

    /// <summary>What selects entities of a repository.</summary>
    public interface ICriteria<T>
    {
    }

    /// <summary>What selects one entity of a repository.</summary>
    public interface ISingleSelectCriteria<T>
    {
    }

    public interface IRepository<T> : IDisposable where T : class
    {
        IRepositoryContext Context { get; }

        void Add(T entity);

        void AddRange(IEnumerable<T> entity);

        void Remove(T entity);

        void RemoveRange(IEnumerable<T> entities);

        void SaveChanges();

        T Select(ISingleSelectCriteria<T> criteria);

        IQueryable<T> Select(ICriteria<T> criteria);
    }

    /// <summary>Hands out the repositories of a kind of database, and their contexts.</summary>
    public interface IDatabaseContextManager
    {
        IRepositoryContext GetContext<T>(Dictionary<string, string> contextParams) where T : class;

        IRepository<T> GetRepository<T>() where T : class;

        void BuildRepository();

        void DistroyRepository();

        IDatabase GetDatabase();
    }
}

namespace ASRepository.Criteria
{
    /// <summary>The entity whose property of the name has the value.</summary>
    public class SingleSelByPropValue<T, V> : ISingleSelectCriteria<T>
    {
        public SingleSelByPropValue(string propName, V value)
        {
            PropName = propName;
            Value = value;
        }

        public string PropName { get; }

        public V Value { get; }
    }

    /// <summary>The entities whose property of the name has the value.</summary>
    public class SelByPropValue<T, V> : ICriteria<T>
    {
        public SelByPropValue(string propName, V value)
        {
            PropName = propName;
            Value = value;
        }

        public string PropName { get; }

        public V Value { get; }
    }

    /// <summary>All entities.</summary>
    public class SelectAll<T> : ICriteria<T>
    {
    }
}

namespace ASDataObjects.AstorBase
{
    /// <summary>A material of the design database: its key and name, group, strengths (N/mm²), Young's modulus
    /// (N/mm²), weight (kg/mm³) and hatch pattern.</summary>
    public class Material
    {
        public int Group { get; set; }

        public string Key { get; set; }

        public string RunName { get; set; }

        public double Fu { get; set; }

        public double Fy { get; set; }

        public double E { get; set; }

        public double weight { get; set; }

        public string HatchPattern { get; set; }
    }
}
