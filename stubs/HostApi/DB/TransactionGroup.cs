// Stand-in for the host API: a transaction group; a rollback (or a dispose without one) puts back the elements, their
// names and properties as they were at its start, undoing the transactions committed within it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class TransactionGroup : IDisposable
    {
        private readonly Document document;
        private Dictionary<Element, KeyValuePair<string, Dictionary<string, object>>> undo;

        public TransactionGroup(Document document) { this.document = document; }

        public TransactionStatus Start(string name)
        {
            if (undo != null) throw new InvalidOperationException("The transaction group has already started.");
            undo = document.Elements.ToDictionary(e => e, e => new KeyValuePair<string, Dictionary<string, object>>(e.Name, new Dictionary<string, object>(e.Properties)));
            return TransactionStatus.Started;
        }

        public TransactionStatus RollBack()
        {
            if (undo == null) throw new InvalidOperationException("The transaction group has not started.");
            foreach (var e in document.Elements.Where(e => !undo.ContainsKey(e)).ToList()) document.RemoveElement(e.Id);
            foreach (var kept in undo)
            {
                if (document.GetElement(kept.Key.Id) != kept.Key) document.AddElement(kept.Key);
                kept.Key.Name = kept.Value.Key;
                kept.Key.Properties.Clear();
                foreach (var p in kept.Value.Value) kept.Key.Properties[p.Key] = p.Value;
            }
            undo = null;
            return TransactionStatus.RolledBack;
        }

        public void Dispose()
        {
            if (undo != null) RollBack();
        }
    }
}
