/*
 * Holds one recorded change as a change type plus a set of target steel element Guids. SaveTo
 * writes it as a flat binary record, and SetFrom reads the same layout back while moving a shared
 * index along. Execute applies the change to a Revit document, and ReportChanges tells a
 * RegenClosure which items to regenerate. Subclasses call the base SaveTo and SetFrom first, so
 * their own fields follow the base record in the same buffer.
 */
using Autodesk.Revit.DB;
using Autodesk.SteelConnectionsDB.Worksharing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.SteelConnectionsDB
{
    internal class ChangeInfo_BasicChange : IDisposable
    {
        private SteelElementChangeType _changeType;
        /// <summary>
        /// This can be null when a constructor is given a null set. It is replaced by SetFrom.
        /// </summary>
        private HashSet<Guid> _targetSteelElementIds;
        private bool disposedValue = false;

        /// <summary>
        /// Wraps a single target id in a new one-element set.
        /// </summary>
        public ChangeInfo_BasicChange(SteelElementChangeType changeType, Guid targetSteelElementId)
        {
            _changeType = changeType;
            _targetSteelElementIds = new HashSet<Guid>() { targetSteelElementId };
        }

        /// <summary>
        /// Keeps the caller's set instance as it is, including null.
        /// </summary>
        public ChangeInfo_BasicChange(SteelElementChangeType changeType, HashSet<Guid> targetSteelElementIds)
        {
            _changeType = changeType;
            _targetSteelElementIds = targetSteelElementIds;
        }

        public SteelElementChangeType ChangeType
        {
            get { return _changeType; }
        }

        public HashSet<Guid> TargetSteelElementIds
        {
            get { return _targetSteelElementIds; }
        }

        public virtual string Description
        {
            get
            {
                switch (ChangeType)
                {
                    case SteelElementChangeType.kDelete:
                        return Autodesk.SteelConnectionsDB.Properties.Resources.ChangeInfo_BasicChange_Delete;
                    default:
                        return Autodesk.SteelConnectionsDB.Properties.Resources.ChangeInfo_BasicChange_Undefined;
                }
            }
        }


        /// <summary>
        /// The layout is a 4-byte change type, a 4-byte id count, then 16 bytes per Guid. For
        /// example, two ids take 4 + 4 + 32 = 40 bytes. SetFrom must read in exactly this order.
        /// </summary>
        internal virtual void SaveTo(System.IO.MemoryStream ms)
        {
            ms.Write(BitConverter.GetBytes((int)_changeType), 0, 4);

            //save elements ids
            ms.Write(BitConverter.GetBytes((int)_targetSteelElementIds.Count), 0, 4);

            foreach (var elemId in _targetSteelElementIds)
            {
                ms.Write(elemId.ToByteArray(), 0, 16);
            }
        }

        /// <summary>
        /// nIdx is shared with the overrides in the subclasses. On return it points just past the
        /// base record, where the subclass fields begin. A null buffer leaves both the object and
        /// the index unchanged.
        /// </summary>
        internal virtual void SetFrom(byte[] buff, ref int nIdx)
        {
            if (buff == null)
            {
                return;
            }

            int i = BitConverter.ToInt32(buff, nIdx);
            nIdx += 4;
            _changeType = (SteelElementChangeType)i;

            //now get elements ids
            _targetSteelElementIds = new HashSet<Guid>();

            int n = BitConverter.ToInt32(buff, nIdx);
            nIdx += 4;

            // One scratch array is reused for every Guid. This works because each Guid copies the
            // 16 bytes when it is built.
            byte[] elemIdAsByteArray = new byte[16];

            for (int j = 0; j < n; j++)
            {
                System.Array.Copy(buff, nIdx, elemIdAsByteArray, 0, 16);
                nIdx += 16;
                _targetSteelElementIds.Add(new Guid(elemIdAsByteArray));
            }
        }

        /// <summary>
        /// Only kDelete does anything here: it passes every target id to the model manager and
        /// reports true. Any other type returns false. Subclasses override this for their own
        /// types.
        /// </summary>
        internal virtual bool Execute(Document doc)
        {
            bool retVal = false;

            switch (ChangeType)
            {
                case SteelElementChangeType.kDelete:
                    {
                        Autodesk.SteelConnectionsDB.SteelModelManager.Instance.AssociatedRvtElementsDeleted(doc, _targetSteelElementIds.ToList<Guid>());
                        retVal = true;
                    }
                    break;

                default:
                    {
                       
                    }
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Deleted targets are reported as erased. Any other type reaching the base asserts, so
        /// each subclass with its own type has to override this.
        /// </summary>
        internal virtual void ReportChanges(RegenClosure rc)
        {
            switch (ChangeType)
            {
                case SteelElementChangeType.kDelete:
                    {
                        rc.AddChangedItems(TargetSteelElementIds, RegenInfo.eRegenReason.kErased);
                    }
                    break;
                default:
                    {
                        SCAssert.Assert(false, "Unhandled closure for change type: " + ChangeType);
                    }
                    break;
            }
        }

        /// <summary>
        /// The base holds no resources. It only records that disposal has happened, and subclasses
        /// keep their own flags.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        ~ChangeInfo_BasicChange()
        {
            // Do not change this code. Put clean-up code in Dispose(bool disposing) above.
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put clean-up code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
