using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace ResultsExplorer.Sdx
{
    /// <summary>
    /// A node of the results description tree: it knows its parent and the name of its node
    /// (e.g. "s_case", "s_elem").
    /// </summary>
    public abstract class SdxItem
    {
        protected SdxItem(SdxItem parent, string nodeName)
        {
            Parent = parent;
            NodeName = nodeName;
        }

        public SdxItem Parent { get; private set; }

        public string NodeName { get; private set; }

        public virtual bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// The member (field or property) that the expression reads, e.g. p => p.IdRevit.
        /// </summary>
        public static MemberInfo GetMemberInfo<T, TResult>(Expression<Func<T, TResult>> expression)
        {
            System.Linq.Expressions.Expression body = expression.Body;
            if (body is UnaryExpression unary)
            {
                body = unary.Operand;
            }
            return ((MemberExpression)body).Member;
        }
    }

    /// <summary>
    /// An item that can be written in several formats; the header of a results set is one.
    /// </summary>
    public abstract class SdxMultiFormatItem : SdxItem
    {
        protected SdxMultiFormatItem(SdxItem parent, string nodeName) : base(parent, nodeName)
        {
        }
    }

    /// <summary>
    /// A list node of the tree; ListChanged is raised on each change of the list.
    /// </summary>
    public class SdxList<T> : SdxItem, IList<T>
    {
        private readonly List<T> items = new List<T>();

        public SdxList(SdxItem parent, string nodeName) : base(parent, nodeName)
        {
        }

        public event Action ListChanged;

        public T this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; ListChanged?.Invoke(); }
        }

        public int Count { get { return items.Count; } }

        public bool IsReadOnly { get { return false; } }

        public void Add(T item)
        {
            items.Add(item);
            ListChanged?.Invoke();
        }

        public void Clear()
        {
            items.Clear();
            ListChanged?.Invoke();
        }

        public bool Contains(T item) { return items.Contains(item); }

        public void CopyTo(T[] array, int arrayIndex) { items.CopyTo(array, arrayIndex); }

        public int IndexOf(T item) { return items.IndexOf(item); }

        public void Insert(int index, T item)
        {
            items.Insert(index, item);
            ListChanged?.Invoke();
        }

        public bool Remove(T item)
        {
            bool removed = items.Remove(item);
            if (removed) ListChanged?.Invoke();
            return removed;
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
            ListChanged?.Invoke();
        }

        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>
    /// A dictionary node of the tree whose items are keyed by one of their own members, named by
    /// keyMemberName.
    /// </summary>
    public class SdxDictionary<TKey, TValue> : SdxItem, IEnumerable<KeyValuePair<TKey, TValue>>
    {
        private readonly Dictionary<TKey, TValue> items = new Dictionary<TKey, TValue>();

        public SdxDictionary(SdxItem parent, string nodeName, string keyMemberName) : base(parent, nodeName)
        {
            KeyMemberName = keyMemberName;
        }

        public string KeyMemberName { get; private set; }

        public TValue this[TKey key]
        {
            get { return items[key]; }
            set { items[key] = value; }
        }

        public int Count { get { return items.Count; } }

        public ICollection<TKey> Keys { get { return items.Keys; } }

        public ICollection<TValue> Values { get { return items.Values; } }

        /// <summary>
        /// Adds the item under the value of its key member; an item of the same key is replaced.
        /// </summary>
        public void Add(TValue item)
        {
            MemberInfo member = typeof(TValue).GetMember(KeyMemberName)[0];
            object key = member is PropertyInfo property ? property.GetValue(item) : ((FieldInfo)member).GetValue(item);
            items[(TKey)key] = item;
        }

        public bool ContainsKey(TKey key) { return items.ContainsKey(key); }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() { return items.GetEnumerator(); }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }
}
