using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ResultsExplorer.Sdx
{
    /// <summary>
    /// A point or direction of the results description.
    /// </summary>
    public class SdxXyz : SdxItem
    {
        public SdxXyz(SdxItem parent, string nodeName) : base(parent, nodeName)
        {
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public static SdxXyz Create(double x, double y, double z)
        {
            SdxXyz xyz = new SdxXyz(null, "xyz");
            xyz.Set(x, y, z);
            return xyz;
        }

        public void Set(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public void Set(SdxXyz xyz)
        {
            Set(xyz.X, xyz.Y, xyz.Z);
        }

        /// <summary>
        /// A point is valid when its coordinates are numbers.
        /// </summary>
        public override bool IsValid()
        {
            return !double.IsNaN(X) && !double.IsNaN(Y) && !double.IsNaN(Z);
        }

        public static SdxXyz operator -(SdxXyz xyz)
        {
            return Create(-xyz.X, -xyz.Y, -xyz.Z);
        }
    }

    /// <summary>
    /// The local coordinate system of a model item: its origin and three axes.
    /// </summary>
    public class SdxLcs : SdxItem
    {
        public SdxLcs(SdxItem parent, string nodeName) : base(parent, nodeName)
        {
            Origin = new SdxXyz(this, "org");
            BasisX = new SdxXyz(this, "x");
            BasisY = new SdxXyz(this, "y");
            BasisZ = new SdxXyz(this, "z");
        }

        public SdxXyz Origin { get; private set; }
        public SdxXyz BasisX { get; private set; }
        public SdxXyz BasisY { get; private set; }
        public SdxXyz BasisZ { get; private set; }

        public static SdxLcs Create(SdxItem parent)
        {
            return new SdxLcs(parent, "lcs");
        }

        /// <summary>
        /// The global system: the identity axes at the origin.
        /// </summary>
        public static SdxLcs Global(SdxItem parent)
        {
            SdxLcs lcs = Create(parent);
            lcs.BasisX.Set(1, 0, 0);
            lcs.BasisY.Set(0, 1, 0);
            lcs.BasisZ.Set(0, 0, 1);
            return lcs;
        }
    }

    /// <summary>
    /// A node of the analytical model, in metres.
    /// </summary>
    public class SdxNode : SdxXyz
    {
        public SdxNode(SdxItem parent, string nodeName) : base(parent, nodeName)
        {
        }

        public int Id { get; set; }
        public int IdRevit { get; set; }
        public int IdRobot { get; set; }
        public int IdRelative { get; set; }

        public static SdxNode Create(SdxItem parent)
        {
            return new SdxNode(parent, "node");
        }
    }

    /// <summary>
    /// A load case or load combination of the document.
    /// </summary>
    public class SdxLoadCase : SdxItem
    {
        public SdxLoadCase(SdxItem parent, string nodeName) : base(parent, nodeName)
        {
        }

        public ElementId Id { get; set; }
        public string Name { get; set; }
        public bool IsEnvelope { get; set; }
        public bool IsCombination { get; set; }
        public bool IsNotEmpty { get; set; }

        public static SdxLoadCase Create(SdxItem parent)
        {
            return new SdxLoadCase(parent, "case");
        }
    }

    /// <summary>
    /// A model element with results: its ids, local system and the results it shows.
    /// </summary>
    public class SdxModelItem : SdxItem
    {
        public SdxModelItem(SdxItem parent, string nodeName) : base(parent, nodeName)
        {
            Result = new SdxDictionary<int, SdxResultItemInfo>(this, "res", GetMemberInfo<SdxResultItemInfo, int>(p => p.IdPhysical).Name);
        }

        public int IdRevit { get; set; }
        public ElementId IdRevitMy { get; set; }
        public SdxLcs Lcs { get; set; }
        public SdxDictionary<int, SdxResultItemInfo> Result { get; private set; }

        public static SdxModelItem Create(SdxItem parent)
        {
            return new SdxModelItem(parent, "elem");
        }
    }

    /// <summary>
    /// One result that a model item shows, and how it is drawn on it.
    /// </summary>
    public class SdxResultItemInfo : SdxItem
    {
        public SdxResultItemInfo(SdxItem parent, string nodeName) : base(parent, nodeName)
        {
            Direction = new SdxXyz(this, "dir");
        }

        public int IdPhysical { get; set; }
        public SdxData.EPhysical Physical { get; set; }
        public string PhysicalName { get; set; }
        public SdxData.EDisplaType DisplayType { get; set; }
        public SdxXyz Direction { get; private set; }
        public bool IsVector { get; set; }
        public bool IsDeformation { get; set; }

        public static SdxResultItemInfo Create(SdxItem parent)
        {
            return new SdxResultItemInfo(parent, "res");
        }
    }

    /// <summary>
    /// The smallest and largest value of a result in one load case.
    /// </summary>
    public class SdxExtreme : SdxItem
    {
        public SdxExtreme(SdxItem parent, string nodeName) : base(parent, nodeName)
        {
        }

        public ElementId IdLoadCase { get; set; }
        public double MinValue { get; set; }
        public double Max { get; set; }

        public static SdxExtreme Create(SdxItem parent)
        {
            return new SdxExtreme(parent, "ext");
        }
    }

    /// <summary>
    /// A result type of the header: its physical quantity, measure and extremes per load case.
    /// </summary>
    public class SdxResultInfo : SdxItem
    {
        public SdxResultInfo(SdxItem parent, string nodeName) : base(parent, nodeName)
        {
            LoadCaseExtremes = new SdxDictionary<ElementId, SdxExtreme>(this, "ext", GetMemberInfo<SdxExtreme, ElementId>(p => p.IdLoadCase).Name);
        }

        public int IdPhysical { get; set; }
        public SdxData.EPhysical Physical { get; set; }
        public string PhysicalName { get; set; }
        public int MeasureType { get; set; }
        public bool HasEnvelope { get; set; }
        public SdxDictionary<ElementId, SdxExtreme> LoadCaseExtremes { get; private set; }

        public static SdxResultInfo Create(SdxItem parent)
        {
            return new SdxResultInfo(parent, "res");
        }
    }

    /// <summary>
    /// A unit of a measure and its multiplier from the stored values.
    /// </summary>
    public class SdxUnitInfo : SdxItem
    {
        public SdxUnitInfo(SdxItem parent, string nodeName) : base(parent, nodeName)
        {
        }

        public string Name { get; set; }
        public double Multiplier { get; set; }

        public static SdxUnitInfo Create(SdxItem parent)
        {
            return new SdxUnitInfo(parent, "unit");
        }
    }

    /// <summary>
    /// A measure (a kind of quantity), its units and the range of the values of its results.
    /// </summary>
    public class SdxMeasureUnits : SdxList<SdxUnitInfo>
    {
        public SdxMeasureUnits(SdxItem parent, string nodeName) : base(parent, nodeName)
        {
        }

        public int Measure { get; set; }
        public ForgeTypeId MeasureUnitType { get; set; }
        public ForgeTypeId DisplayUnitType { get; set; }
        public double MinValue { get; set; } = double.PositiveInfinity;
        public double MaxValue { get; set; } = double.NegativeInfinity;

        /// <summary>The names of its units, in order.</summary>
        public IEnumerable<string> Keys
        {
            get
            {
                foreach (SdxUnitInfo unit in this)
                    yield return unit.Name;
            }
        }

        /// <summary>Its unit of that name.</summary>
        public SdxUnitInfo this[string name]
        {
            get
            {
                foreach (SdxUnitInfo unit in this)
                    if (unit.Name == name)
                        return unit;
                throw new KeyNotFoundException(name);
            }
        }

        public static SdxMeasureUnits Create(SdxItem parent)
        {
            return new SdxMeasureUnits(parent, "meas");
        }
    }

    /// <summary>
    /// The result tree shown in the dialog: groups of measures of physical results.
    /// </summary>
    public class SdxTreeGroup : SdxList<SdxTreeMeasure>
    {
        public SdxTreeGroup(SdxItem parent, string nodeName) : base(parent, nodeName)
        {
        }

        public SdxData.EGroup Group { get; set; }
    }

    public class SdxTreeMeasure : SdxList<SdxTreePhysical>
    {
        public SdxTreeMeasure(SdxItem parent, string nodeName) : base(parent, nodeName)
        {
        }

        public SdxData.EMeasure Measure { get; set; }
    }

    public class SdxTreePhysical : SdxItem
    {
        public SdxTreePhysical(SdxItem parent, string nodeName) : base(parent, nodeName)
        {
        }

        public SdxData.EPhysical Physical { get; set; }
        public string PhysicalName { get; set; }
    }
}
