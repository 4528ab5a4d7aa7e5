// Stand-in for the host API: the project's location. The document's active project location (an element
// it holds, made when first asked for) keeps the shared position of the model's origin ("EastWest",
// "NorthSouth", "Elevation", "Angle"); its total transform takes shared coordinates to the model's.
// The survey point is an element of the document too.
using System;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Instance : Element
    {
        public virtual Transform GetTotalTransform() { return Transform.Identity; }
    }

    public class ProjectPosition
    {
        public ProjectPosition(double eastWest, double northSouth, double elevation, double angle)
        {
            EastWest = eastWest; NorthSouth = northSouth; Elevation = elevation; Angle = angle;
        }

        public double EastWest { get; }
        public double NorthSouth { get; }
        public double Elevation { get; }
        public double Angle { get; }
    }

    public class ProjectLocation : Instance
    {
        private double Value(string name) { return Properties.TryGetValue(name, out var v) && v != null ? Convert.ToDouble(v) : 0.0; }

        /// <summary>Sets the shared position of a model point (here only the model's origin).</summary>
        public void SetProjectPosition(XYZ point, ProjectPosition position)
        {
            if (!point.IsZeroLength()) throw new Exceptions.ArgumentException("Only the origin's position can be set.", "point");
            Properties["EastWest"] = position.EastWest;
            Properties["NorthSouth"] = position.NorthSouth;
            Properties["Elevation"] = position.Elevation;
            Properties["Angle"] = position.Angle;
        }

        /// <summary>From shared coordinates to the model's: less the origin's position, then turned back by the angle.</summary>
        public override Transform GetTotalTransform()
        {
            double a = -Value("Angle");
            var turn = Transform.Identity;
            turn.BasisX = new XYZ(Math.Cos(a), Math.Sin(a), 0);
            turn.BasisY = new XYZ(-Math.Sin(a), Math.Cos(a), 0);
            var shift = Transform.Identity;
            shift.Origin = new XYZ(-Value("EastWest"), -Value("NorthSouth"), -Value("Elevation"));
            return turn.Multiply(shift);
        }
    }

    public class BasePoint : Element
    {
        public bool Clipped
        {
            set { Properties["Clipped"] = value; }
        }

        public static BasePoint GetSurveyPoint(Document document)
        {
            return document.Elements.OfType<BasePoint>().FirstOrDefault() ?? document.AddElement(new BasePoint { Name = "Survey Point", Clipped = true });
        }
    }

    public partial class Document
    {
        public ProjectLocation ActiveProjectLocation =>
            Elements.OfType<ProjectLocation>().FirstOrDefault() ?? AddElement(new ProjectLocation { Name = "Internal" });
    }
}

namespace Autodesk.Revit.Creation
{
    /// <summary>The host application's factory of new objects.</summary>
    public class Application
    {
        public DB.ProjectPosition NewProjectPosition(double eastWest, double northSouth, double elevation, double angle)
        {
            return new DB.ProjectPosition(eastWest, northSouth, elevation, angle);
        }
    }
}
