/*
 * Records the creation of a custom joint from a template. The record holds the template name, the
 * template file path, the input parts with one point for each, the joint origin and an element id.
 * The constructor takes ownership of the caller's point objects, and Dispose releases them. SaveTo
 * and SetFrom add this payload after the base record. Execute passes it to
 * ChangesFromRvtImpl.CreateCustomJoint, and ReportChanges marks the input parts for regeneration.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.SteelConnectionsDB.Utils;
using System.Text;
using Autodesk.SteelConnectionsDB.Worksharing;

namespace Autodesk.SteelConnectionsDB
{
    internal class ChangeInfo_CreateCustomJoint : ChangeInfo_BasicChange
    {
        string _templateName = "";
        string _templateDWGFullFilePath = "";
        /// <summary>
        /// Each entry pairs an input part's Guid with its point. The part Guids are what
        /// ReportChanges reports.
        /// </summary>
        List<Tuple<Guid, Point3d>> _jointInputInformation = null;
        Point3d _jointOrigin = null;
        /// <summary>
        /// This id is serialized as its 4-byte integer value and rebuilt from that value in
        /// SetFrom.
        /// </summary>
        ElementId _schId = ElementId.InvalidElementId;
        private bool disposedValue = false;

        /// <summary>
        /// Used by the factory. The lists and points stay null until SetFrom fills them.
        /// </summary>
        public ChangeInfo_CreateCustomJoint() : base(SteelElementChangeType.kCreateCustomJoint, null)
        {}

        /// <summary>
        /// The ref parameters are set to null after their values are copied. This leaves only this
        /// object holding the points, and Dispose later releases them.
        /// </summary>
        public ChangeInfo_CreateCustomJoint(Guid targetSteelElementId, string templateName, string templateDWGFullFilePath, ref List<Tuple<Guid, Point3d>> jointInputInformation, ref Point3d jointOrigin, ElementId schId) : base(SteelElementChangeType.kCreateCustomJoint, targetSteelElementId)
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
                return Autodesk.SteelConnectionsDB.Properties.Resources.ChangeInfo_CreateJoint;
            }
        }

        /// <summary>
        /// After the base record come the template name and path, each as a 4-byte byte count
        /// followed by UTF-16 bytes. A name of 3 characters, for example, writes a length of 6.
        /// Next come the input count, then each Guid followed by its point, then the origin, then
        /// the element id.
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
        /// This reads the fields in the same order SaveTo writes them. DeserializePoint3d moves
        /// nIdx past each point, so the next Guid is read from the right offset.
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
            // len counts bytes, not characters, which matches the byte count SaveTo writes.
            _templateName = UnicodeEncoding.Unicode.GetString(buff,nIdx, len);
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
            // Only the first target id is used. FirstOrDefault gives Guid.Empty when the set is
            // empty.
            return ChangesFromRvtImpl.CreateCustomJoint(doc, TargetSteelElementIds.FirstOrDefault<Guid>(), _schId, _jointInputInformation, _jointOrigin, _templateName, _templateDWGFullFilePath);
        }

        /// <summary>
        /// Only the input parts are reported, as feature changes. The joint's own target id is not
        /// added here.
        /// </summary>
        internal override void ReportChanges(RegenClosure rc)
        {
            List<Guid> partGuidsList = new List<Guid>();

            foreach (var entry in _jointInputInformation)
                partGuidsList.Add(entry.Item1);

            rc.AddChangedItems(partGuidsList, RegenInfo.eRegenReason.kHardFeatureChanged);
        }

        /// <summary>
        /// Managed disposal disposes the origin and every input point. The fields are nulled on
        /// either path. The own flag stops a second pass, and the base runs after that.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (null != _jointOrigin)
                        _jointOrigin.Dispose();

                    if (_jointInputInformation != null)
                    {
                        foreach (var entry in _jointInputInformation)
                        {
                            if (null != entry.Item2)
                                entry.Item2.Dispose();
                        }

                        _jointInputInformation.Clear();
                    }
                }

                _jointInputInformation = null;
                _jointOrigin = null;
                disposedValue = true;
            }
            base.Dispose(disposing);
        }

    }
}
