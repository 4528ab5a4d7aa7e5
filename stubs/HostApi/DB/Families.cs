// Stand-in for the host API: levels, family documents, families loaded into a project, their types (symbols)
// and placed instances, mass floors (level data of a mass instance) and moving placed elements.
// A family document is made empty in memory (the template is not read); loading it into a project adds a
// Family named as the family document and one FamilySymbol ("Family": the family's id, "Faces": the faces of the
// family document's imported content). A placed instance keeps its location in "X", "Y", "Z" and its rotation
// about the vertical in "Rotation" (radians); one placed along a curve keeps its end in "EndX", "EndY", "EndZ", its level
// in "Level" and its structural type in "StructuralType".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public class Level : Element
    {
        public static Level Create(Document document, double elevation)
        {
            var level = document.AddElement(new Level());
            level.Properties["Elevation"] = elevation;
            return level;
        }

        public double Elevation => Properties.TryGetValue("Elevation", out var e) && e != null ? System.Convert.ToDouble(e) : 0.0;
    }

    public class Family : Element
    {
        public ElementId FamilyCategoryId => IdProperty("FamilyCategory");

        public ISet<ElementId> GetFamilySymbolIds()
        {
            return new HashSet<ElementId>(Document.Elements.OfType<FamilySymbol>().Where(s => s.IdProperty("Family").IntegerValue == Id.IntegerValue).Select(s => s.Id));
        }
    }

    public class FamilySymbol : ElementType
    {
        /// <summary>The name of its family.</summary>
        public string FamilyName => Document.GetElement(IdProperty("Family"))?.Name;

        public bool IsActive => Properties.ContainsKey("Active");

        public void Activate() { Properties["Active"] = true; }
    }

    /// <summary>The level data of a mass instance (a mass floor): "Mass" and "Level" ids.</summary>
    public class MassLevelData : Element
    {
    }

    public static class MassInstanceUtils
    {
        public static ElementId AddMassLevelDataToMassInstance(Document document, ElementId massInstanceId, ElementId levelId)
        {
            if (!(document.GetElement(massInstanceId) is FamilyInstance) || !(document.GetElement(levelId) is Level))
                throw new ArgumentException("A mass instance and a level of the document are needed.");
            var data = document.AddElement(new MassLevelData());
            data.Properties["Mass"] = massInstanceId.IntegerValue;
            data.Properties["Level"] = levelId.IntegerValue;
            return data.Id;
        }
    }

    public static class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementId, XYZ translation)
        {
            Element e = document.GetElement(elementId);
            foreach (var c in new[] { Tuple.Create("X", translation.X), Tuple.Create("Y", translation.Y), Tuple.Create("Z", translation.Z) })
                e.Properties[c.Item1] = Convert.ToDouble(e.Properties[c.Item1]) + c.Item2;
        }

        /// <summary>Rotates a placed instance about a vertical axis.</summary>
        public static void RotateElement(Document document, ElementId elementId, Line axis, double angle)
        {
            XYZ c = axis.GetEndPoint(0), d = axis.GetEndPoint(1) - c;
            if (Math.Abs(d.X) > 1e-9 || Math.Abs(d.Y) > 1e-9) throw new ArgumentException("The axis is not vertical.");
            Element e = document.GetElement(elementId);
            double x = Convert.ToDouble(e.Properties["X"]) - c.X, y = Convert.ToDouble(e.Properties["Y"]) - c.Y, a = d.Z > 0 ? angle : -angle;
            e.Properties["X"] = c.X + x * Math.Cos(a) - y * Math.Sin(a);
            e.Properties["Y"] = c.Y + x * Math.Sin(a) + y * Math.Cos(a);
            e.Properties["Rotation"] = Convert.ToDouble(e.Properties["Rotation"]) + a;
        }
    }

    public partial class Document
    {
        private static int families;

        public Creation.Document Create => new Creation.Document(this);

        public Family LoadFamily(Document targetDocument)
        {
            if (!IsFamilyDocument) throw new InvalidOperationException("Only a family document can be loaded.");
            var family = targetDocument.AddElement(new Family { Name = Title });
            var symbol = targetDocument.AddElement(new FamilySymbol { Name = Title });
            symbol.Properties["Family"] = family.Id.IntegerValue;
            symbol.Properties["Faces"] = Elements.Sum(e => e.Properties.TryGetValue("Faces", out var n) ? Convert.ToInt32(n) : 0);
            return family;
        }

        internal static Document NewFamily(string templateFileName)
        {
            return new Document { Title = Path.GetFileNameWithoutExtension(templateFileName) + (++families), IsFamilyDocument = true };
        }
    }
}

namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { NonStructural, Beam, Column }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public class Document
    {
        private readonly DB.Document document;

        internal Document(DB.Document document) { this.document = document; }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, StructuralType structuralType)
        {
            if (!symbol.IsActive) throw new ArgumentException("The family symbol is not active.");
            var instance = document.AddElement(new FamilyInstance { Name = symbol.Name });
            instance.Properties["Symbol"] = symbol.Id.IntegerValue;
            instance.Properties["X"] = location.X;
            instance.Properties["Y"] = location.Y;
            instance.Properties["Z"] = location.Z;
            instance.Properties["Rotation"] = 0.0;
            return instance;
        }

        /// <summary>An instance placed along the curve (from its start, "X".., to its end, "EndX"..), on the level.</summary>
        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            if (!symbol.IsActive) throw new ArgumentException("The family symbol is not active.");
            var instance = document.AddElement(new FamilyInstance { Name = symbol.Name });
            XYZ start = curve.GetEndPoint(0), end = curve.GetEndPoint(1);
            instance.Properties["Symbol"] = symbol.Id.IntegerValue;
            instance.Properties["X"] = start.X;
            instance.Properties["Y"] = start.Y;
            instance.Properties["Z"] = start.Z;
            instance.Properties["EndX"] = end.X;
            instance.Properties["EndY"] = end.Y;
            instance.Properties["EndZ"] = end.Z;
            if (level != null) instance.Properties["Level"] = level.Id.IntegerValue;
            instance.Properties["StructuralType"] = structuralType.ToString();
            return instance;
        }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    using Autodesk.Revit.DB;

    public partial class Application
    {
        /// <summary>The folder of the family templates: the host's folder.</summary>
        public string FamilyTemplatePath => AppDomain.CurrentDomain.BaseDirectory;

        public Document NewFamilyDocument(string templateFileName) { return Document.NewFamily(templateFileName); }
    }
}
