// Stand-in for the steel host's DWG library enabler: the working DWG database of the current document, and undo
// over a DWG database in groups (a group keeps the database's objects as they were when it was started; undoing it
// puts them back), on the family's native object core.
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADLink.Database;

namespace Autodesk.AdvanceSteel.ASRealDWGLoader
{
    public sealed unsafe class ASRealDWGEnabler
    {
        private readonly Dictionary<CoreDatabase, List<CoreTransaction>> m_undo = new Dictionary<CoreDatabase, List<CoreTransaction>>();
        private readonly Dictionary<CoreDatabase, CoreTransaction> m_open = new Dictionary<CoreDatabase, CoreTransaction>();

        public ASRealDWGEnabler(Database defaultDb, bool bUndoEnabled)
        {
            if (bUndoEnabled)
            {
                EnableUndo(defaultDb);
            }
        }

        private static CoreDatabase Core(Database db)
        {
            return NativeCore.Get<CoreDatabase>(db.Native);
        }

        /// <summary>Makes the database the current document's working database.</summary>
        public void SetCurrentDatabase(Database db)
        {
            CoreDocument.Current.Database = Core(db);
        }

        public bool EnableUndo(Database db)
        {
            CoreDatabase core = Core(db);
            if (!m_undo.ContainsKey(core))
            {
                m_undo[core] = new List<CoreTransaction>();
            }
            return true;
        }

        /// <summary>Opens an undo group on the database; false when its undo is not enabled or a group is open.</summary>
        public bool MarkUndoStart(Database db)
        {
            CoreDatabase core = Core(db);
            if (!m_undo.ContainsKey(core) || m_open.ContainsKey(core))
            {
                return false;
            }
            m_open[core] = new CoreTransaction(core);
            return true;
        }

        /// <summary>Closes the open undo group; false when none is open.</summary>
        public bool MarkUndoEnd(Database db)
        {
            CoreDatabase core = Core(db);
            CoreTransaction group;
            if (!m_open.TryGetValue(core, out group))
            {
                return false;
            }
            m_open.Remove(core);
            m_undo[core].Add(group);
            return true;
        }

        /// <summary>Undoes the last closed groups, latest first; false when there are fewer.</summary>
        public bool Undo(Database db, int nSteps)
        {
            List<CoreTransaction> groups;
            if (!m_undo.TryGetValue(Core(db), out groups) || groups.Count < nSteps)
            {
                return false;
            }
            for (int i = 0; i < nSteps; i++)
            {
                groups[groups.Count - 1].Abort();
                groups.RemoveAt(groups.Count - 1);
            }
            return true;
        }
    }
}
