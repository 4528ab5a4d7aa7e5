/*
 * Records a change to a custom joint's template or inputs. The record holds the template name, the
 * template file path, the input parts with one point for each, the joint origin and an element id.
 * Its serialized layout, its ownership of the points and its Dispose behaviour match those of the
 * custom joint creation record. Execute passes the data to
 * ChangesFromRvtImpl.CustomJointTypeOrInputChanged. ReportChanges marks the joint itself for a
 * hard change and marks its input parts for a feature change.
 */
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.Revit.DB;
using Autodesk.SteelConnectionsDB.Utils;
using Autodesk.SteelConnectionsDB.Worksharing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Autodesk.SteelConnectionsDB
{
    internal class ChangeInfo_CustomJointTypeOrInputChange : ChangeInfo_BasicChange
    {
        string _templateName = "";
        string _templateDWGFullFilePath = "";
        /// <summary>
        /// Each entry pairs an input part's Guid with its point. The Guids are reported as changed
        /// features.
        /// </summary>
        List<Tuple<Guid, Point3d>> _jointInputInformation = null;
        Point3d _jointOrigin = null;
        /// <summary>
        /// This id is written as its 4-byte integer value after all the other payload fields.
        /// </summary>
        ElementId _schId = ElementId.InvalidElementId;

        private bool disposedValue = false;

        /// <summary>
        /// Used by the factory. The payload stays null until SetFrom reads it.
        /// </summary>
        public ChangeInfo_CustomJointTypeOrInputChange() : base(SteelElementChangeType.kCustomJointTypeOrInputChanged, null)
        { }

        /// <summary>
        /// After copying, the caller's list and origin references are set to null. From then on
        /// this object owns the points and disposes them.
        /// </summary>
        public ChangeInfo_CustomJointTypeOrInputChange(Guid targetSteelElementId, string templateName, string templateDWGFullFilePath, ref List<Tuple<Guid, Point3d>> jointInputInformation, ref Point3d jointOrigin, ElementId schId) : base(SteelElementChangeType.kCustomJointTypeOrInputChanged, targetSteelElementId)
        {
            _templateName = templateName;
            _templateDWGFullFilePath = templateDWGFullFilePath;
            _jointInputInformation = jointInputInformation;
            jointInputInformation = null;
            _jointOrigin = jointOrigin;
            jointOrigin = null;
            _schId = schId;
        }

        public override string Description
        {
            get
            {
                return Autodesk.SteelConnectionsDB.Properties.Resources.ChangeInfo_JointTypeOrInputChange;
            }
        }

        /// <summary>
        /// The base record comes first. Then come two length-prefixed UTF-16 strings, whose prefix
        /// is the byte count, so "AB" gets 4. Then the input count, each Guid with its point, the
        /// origin and the element id follow in this order, which SetFrom relies on.
        /// </summary>
        internal override void SaveTo(MemoryStream ms)
        {
            base.SaveTo(ms);
            byte[] asBytes = UnicodeEncoding.Unicode.GetBytes(_templateName);
            ms.Write(BitConverter.GetBytes(asBytes.Count()), 0, 4);
            ms.Write(asBytes, 0, asBytes.Count());
            asBytes = UnicodeEncoding.Unicode.GetBytes(_templateDWGFullFilePath);
            ms.Write(BitConverter.GetBytes(asBytes.Count()), 0, 4);
            ms.Write(asBytes, 0, asBytes.Count());
            ms.Write(BitConverter.GetBytes(_jointInputInformation.Count), 0, 4);

            foreach (var entry in _jointInputInformation)
            {
                ms.Write(entry.Item1.ToByteArray(), 0, 16);
                entry.Item2.SaveTo(ms);
            }
            _jointOrigin.SaveTo(ms);
            ms.Write(BitConverter.GetBytes(this._schId.IntegerValue), 0, 4);

        }

        /// <summary>
        /// This mirrors SaveTo field by field. nIdx comes out just past the element id, so a caller
        /// reading further records continues from there.
        /// </summary>
        internal override void SetFrom(byte[] buff, ref int nIdx)
        {
            if (buff == null)
            {
                return;
            }

            base.SetFrom(buff, ref nIdx);
            int len = BitConverter.ToInt32(buff, nIdx);
            nIdx += 4;
            _templateName = UnicodeEncoding.Unicode.GetString(buff, nIdx, len);
            nIdx += len;
            len = BitConverter.ToInt32(buff, nIdx);
            nIdx += 4;
            _templateDWGFullFilePath = UnicodeEncoding.Unicode.GetString(buff, nIdx, len);
            nIdx += len;
            byte[] elemIdAsByteArray = new byte[16];
            _jointInputInformation = new List<Tuple<Guid, Point3d>>();
            int count = BitConverter.ToInt32(buff, nIdx);
            nIdx += 4;
            for (int j = 0; j < count; j++)
            {
                // The scratch array is reused for each Guid, since each new Guid copies the 16
                // bytes.
                System.Array.Copy(buff, nIdx, elemIdAsByteArray, 0, 16);
                nIdx += 16;
                _jointInputInformation.Add(Tuple.Create(new Guid(elemIdAsByteArray), SteelModelUtilities.DeserializePoint3d(buff, ref nIdx)));
            }
            _jointOrigin = SteelModelUtilities.DeserializePoint3d(buff, ref nIdx);

            int schId = BitConverter.ToInt32(buff, nIdx);
            nIdx += 4;
            this._schId = new ElementId(schId);

        }

        internal override bool Execute(Document doc)
        {
            // The element id is passed along with the first target Guid. An empty target set gives
            // Guid.Empty.
            return ChangesFromRvtImpl.CustomJointTypeOrInputChanged(doc, this._schId, TargetSteelElementIds.FirstOrDefault<Guid>(), _jointInputInformation, _jointOrigin, _templateName, _templateDWGFullFilePath);
        }

        /// <summary>
        /// The joint is reported as a hard change first, and then its input parts are reported as
        /// feature changes.
        /// </summary>
        internal override void ReportChanges(RegenClosure rc)
        {
            rc.AddChangedItems(TargetSteelElementIds, RegenInfo.eRegenReason.kHardChange);

            List<Guid> partGuidsList = new List<Guid>();

            foreach (var entry in _jointInputInformation)
                partGuidsList.Add(entry.Item1);

            rc.AddChangedItems(partGuidsList, RegenInfo.eRegenReason.kHardFeatureChanged);
        }

        /// <summary>
        /// The points are released only when disposing is true. The references are nulled either
        /// way, and base.Dispose is called each time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (null != _jointOrigin)
                        _jointOrigin.Dispose();

                    if ( _jointInputInformation != null )
                    {
                        foreach (var entry in _jointInputInformation)
                        {
                            if (null != entry.Item2)
                                entry.Item2.Dispose();
                        }

                        _jointInputInformation.Clear();
                    }
                }
                _jointOrigin = null;
                _jointInputInformation = null;
                disposedValue = true;
            }
            base.Dispose(disposing);
        }

    }
}
