// Stand-in for the host API: structural connections. A connection handler joins the elements referenced when it was
// made ("ConnectedElements", its input points in "InputPoints") and is of a connection handler type, which carries
// the connection's guid ("ConnectionGuid"), its family name ("FamilyName") and category, its input points' descriptions,
// and byte data stored with it (base64): its detailed parameters ("DetailedParameters"), its ranges of applicability
// ("RangesOfApplicability") and, for a custom connection, its template's data ("CustomConnectionTemplateData") with the
// template's unique id and data hash ("CustomConnectionTemplateUniqueId", "CustomConnectionTemplateDataHash"), all in
// the elements' properties.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralConnectionCodeCheckingStatus { NoText, Ok, Fails }

    /// <summary>What changed in a steel element, for the regeneration of its graphics.</summary>
    public enum SteelElementRegenChangeType { RemoveRegenDataTask, GraphicsUpdate }

    public class StructuralConnectionHandler : Element
    {
        /// <summary>Where the connection is: its location point.</summary>
        public XYZ GetOrigin() { return (Location as LocationPoint)?.Point ?? XYZ.Zero; }

        public IList<ElementId> GetConnectedElementIds()
        {
            return Properties.TryGetValue("ConnectedElements", out var ids) && !string.IsNullOrEmpty(ids as string)
                ? ((string)ids).Split(',').Select(id => new ElementId(int.Parse(id))).ToList() : new List<ElementId>();
        }

        /// <summary>The handler's parameters come from its steel connection rather than from its type.</summary>
        public bool OverrideTypeParams
        {
            get { return Properties.TryGetValue("OverrideTypeParams", out var value) && value is bool b && b; }
            set { Properties["OverrideTypeParams"] = value; }
        }
    }

    public class StructuralConnectionHandlerType : ElementType
    {
        public Guid ConnectionGuid => Properties.TryGetValue("ConnectionGuid", out var guid) && guid != null ? Guid.Parse(guid.ToString()) : Guid.Empty;

        public static StructuralConnectionHandlerType Create(Document doc, string name, Guid connectionGuid, string familyName, ElementId categoryId)
        {
            return Create(doc, name, connectionGuid, familyName, categoryId, new List<ConnectionInputPointInfo>());
        }

        public static StructuralConnectionHandlerType Create(Document doc, string name, Guid connectionGuid, string familyName, ElementId categoryId, IList<ConnectionInputPointInfo> inputPointInfos)
        {
            var type = doc.AddElement(new StructuralConnectionHandlerType { Name = name });
            type.Properties["ConnectionGuid"] = connectionGuid.ToString();
            type.Properties["FamilyName"] = familyName;
            type.Properties["Category"] = categoryId.IntegerValue;
            type.Properties["InputPoints"] = string.Join(";", inputPointInfos.Select(i => i.Text + "," + i.InputMemberIndex + "," + i.RestrictionType));
            return type;
        }

        public string FamilyName => Properties.TryGetValue("FamilyName", out var name) ? name as string : null;

        /// <summary>Stores the buffer's bytes as the type's detailed parameters, in place of those it had.</summary>
        public void SetDetailedParameters(IntPtr buffer, int size, bool merge)
        {
            SetBytes("DetailedParameters", buffer, size);
        }

        public int GetRangesOfApplicabilityBufferSize() { return GetBytes("RangesOfApplicability").Length; }

        /// <summary>Copies the ranges (at most size bytes) into the buffer.</summary>
        public void GetRangesOfApplicabilityBuffer(IntPtr buffer, int size) { CopyBytes("RangesOfApplicability", buffer, size); }

        public void SetRangesOfApplicabilityBuffer(IntPtr buffer, int size) { SetBytes("RangesOfApplicability", buffer, size); }

        public bool GetCustomConnectionTemplateUniqueId(ref Guid uniqueId) { return GetGuid("CustomConnectionTemplateUniqueId", ref uniqueId); }

        public bool GetCustomConnectionTemplateDataHash(ref Guid hash) { return GetGuid("CustomConnectionTemplateDataHash", ref hash); }

        public int GetCustomConnectionTemplateDataSize() { return GetBytes("CustomConnectionTemplateData").Length; }

        public void GetCustomConnectionTemplateData(IntPtr buffer, int size) { CopyBytes("CustomConnectionTemplateData", buffer, size); }

        private byte[] GetBytes(string name)
        {
            return Properties.TryGetValue(name, out var data) && data != null ? Convert.FromBase64String(data.ToString()) : new byte[0];
        }

        private void CopyBytes(string name, IntPtr buffer, int size)
        {
            byte[] bytes = GetBytes(name);
            Marshal.Copy(bytes, 0, buffer, Math.Min(size, bytes.Length));
        }

        private void SetBytes(string name, IntPtr buffer, int size)
        {
            var bytes = new byte[size];
            Marshal.Copy(buffer, bytes, 0, size);
            Properties[name] = Convert.ToBase64String(bytes);
        }

        private bool GetGuid(string name, ref Guid value)
        {
            if (!Properties.TryGetValue(name, out var text) || text == null || !Guid.TryParse(text.ToString(), out var guid)) return false;
            value = guid;
            return true;
        }
    }

    /// <summary>A point that a connection takes as input: where it is and the steel object it stands for.</summary>
    public class ConnectionInputPoint
    {
        public ConnectionInputPoint(XYZ point, Guid uniqueId) { Point = point; UniqueId = uniqueId; }

        public XYZ Point { get; }

        public Guid UniqueId { get; }
    }

    /// <summary>What a connection type asks for an input point: the text shown, the input member it lies on and how it is restricted.</summary>
    public class ConnectionInputPointInfo
    {
        public ConnectionInputPointInfo(string text, int inputMemberIndex, int restrictionType)
        {
            Text = text; InputMemberIndex = inputMemberIndex; RestrictionType = restrictionType;
        }

        public string Text { get; }

        public int InputMemberIndex { get; }

        public int RestrictionType { get; }
    }
}
