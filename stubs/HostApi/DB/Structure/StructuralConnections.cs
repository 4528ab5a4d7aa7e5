// Stand-in for the host API: structural connections. A connection handler joins the elements referenced when it was
// made ("ConnectedElements", its input points in "InputPoints") and is of a connection handler type, which carries
// the connection's guid ("ConnectionGuid"), its family name and category, its input points' descriptions and the
// detailed parameters stored with it (base64 in "DetailedParameters"), all in the elements' properties.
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

        /// <summary>Stores the buffer's bytes as the type's detailed parameters, in place of those it had.</summary>
        public void SetDetailedParameters(IntPtr buffer, int size, bool merge)
        {
            var bytes = new byte[size];
            Marshal.Copy(buffer, bytes, 0, size);
            Properties["DetailedParameters"] = Convert.ToBase64String(bytes);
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
