// Stand-in for the host API: unit and spec identifiers, and unit conversion. Values are kept in the
// host's internal units: feet for length, kg·ft/s² for force, radians for angles.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ForgeTypeId
    {
        public ForgeTypeId() { TypeId = ""; }

        public ForgeTypeId(string typeId) { TypeId = typeId ?? ""; }

        public string TypeId { get; }

        public bool Empty() { return TypeId.Length == 0; }

        /// <summary>Whether both name the same unit or spec, whatever their versions ("unit:meters-1.0.1").</summary>
        internal bool NameEquals(ForgeTypeId other) { return TypeId.Split('-')[0] == other.TypeId.Split('-')[0]; }

        public override bool Equals(object obj) { return obj is ForgeTypeId other && other.TypeId == TypeId; }

        public override int GetHashCode() { return TypeId.GetHashCode(); }

        public override string ToString() { return TypeId; }

        public static bool operator ==(ForgeTypeId a, ForgeTypeId b) { return ReferenceEquals(a, b) || (!(a is null) && a.Equals(b)); }

        public static bool operator !=(ForgeTypeId a, ForgeTypeId b) { return !(a == b); }
    }

    public static class SpecTypeId
    {
        public static ForgeTypeId Length => new ForgeTypeId("spec:length");
        public static ForgeTypeId Area => new ForgeTypeId("spec:area");
        public static ForgeTypeId Angle => new ForgeTypeId("spec:angle");
        public static ForgeTypeId Force => new ForgeTypeId("spec:force");
        public static ForgeTypeId LinearForce => new ForgeTypeId("spec:linearForce");
        public static ForgeTypeId Moment => new ForgeTypeId("spec:moment");
        public static ForgeTypeId LinearMoment => new ForgeTypeId("spec:linearMoment");
        public static ForgeTypeId Stress => new ForgeTypeId("spec:stress");
        public static ForgeTypeId ReinforcementArea => new ForgeTypeId("spec:reinforcementArea");
        public static ForgeTypeId ReinforcementAreaPerUnitLength => new ForgeTypeId("spec:reinforcementAreaPerUnitLength");
        public static ForgeTypeId Custom => new ForgeTypeId("spec:custom");
        public static ForgeTypeId Stationing => new ForgeTypeId("spec:stationing");
    }

    public static class UnitTypeId
    {
        public static ForgeTypeId Custom => new ForgeTypeId("unit:custom");
        public static ForgeTypeId Meters => new ForgeTypeId("unit:meters");
        public static ForgeTypeId Millimeters => new ForgeTypeId("unit:millimeters");
        public static ForgeTypeId Feet => new ForgeTypeId("unit:feet");
        public static ForgeTypeId StationingMeters => new ForgeTypeId("unit:stationingMeters");
        public static ForgeTypeId FeetFractionalInches => new ForgeTypeId("unit:feetFractionalInches");
        public static ForgeTypeId Radians => new ForgeTypeId("unit:radians");
        public static ForgeTypeId Degrees => new ForgeTypeId("unit:degrees");
        public static ForgeTypeId Newtons => new ForgeTypeId("unit:newtons");
        public static ForgeTypeId Kips => new ForgeTypeId("unit:kips");
        public static ForgeTypeId Kilonewtons => new ForgeTypeId("unit:kilonewtons");
        public static ForgeTypeId KilonewtonMeters => new ForgeTypeId("unit:kilonewtonMeters");
        public static ForgeTypeId NewtonMeters => new ForgeTypeId("unit:newtonMeters");
        public static ForgeTypeId KipFeet => new ForgeTypeId("unit:kipFeet");
        public static ForgeTypeId NewtonMetersPerMeter => new ForgeTypeId("unit:newtonMetersPerMeter");
        public static ForgeTypeId KipFeetPerFoot => new ForgeTypeId("unit:kipFeetPerFoot");
        public static ForgeTypeId NewtonsPerMeter => new ForgeTypeId("unit:newtonsPerMeter");
        public static ForgeTypeId KilogramsForcePerMeter => new ForgeTypeId("unit:kilogramsForcePerMeter");
        public static ForgeTypeId KipsPerFoot => new ForgeTypeId("unit:kipsPerFoot");
        public static ForgeTypeId NewtonsPerSquareMeter => new ForgeTypeId("unit:newtonsPerSquareMeter");
        public static ForgeTypeId KipsPerSquareFoot => new ForgeTypeId("unit:kipsPerSquareFoot");
        public static ForgeTypeId SquareMeters => new ForgeTypeId("unit:squareMeters");
        public static ForgeTypeId SquareFeet => new ForgeTypeId("unit:squareFeet");
        public static ForgeTypeId SquareInches => new ForgeTypeId("unit:squareInches");
        public static ForgeTypeId SquareCentimeters => new ForgeTypeId("unit:squareCentimeters");
        public static ForgeTypeId SquareMillimeters => new ForgeTypeId("unit:squareMillimeters");
        public static ForgeTypeId CubicMillimeters => new ForgeTypeId("unit:cubicMillimeters");
        public static ForgeTypeId MillimetersToTheFourthPower => new ForgeTypeId("unit:millimetersToTheFourthPower");
        public static ForgeTypeId SquareMetersPerMeter => new ForgeTypeId("unit:squareMetersPerMeter");
        public static ForgeTypeId SquareInchesPerFoot => new ForgeTypeId("unit:squareInchesPerFoot");
    }

    public static class UnitUtils
    {
        private const double Foot = 0.3048, Newton = 1 / Foot, Kip = 4448.2216152605 * Newton;

        // One unit expressed in internal units.
        private static readonly Dictionary<string, double> factors = new Dictionary<string, double>
        {
            { UnitTypeId.Meters.TypeId, 1 / Foot },
            { UnitTypeId.Millimeters.TypeId, 0.001 / Foot },
            { UnitTypeId.Feet.TypeId, 1 },
            { UnitTypeId.StationingMeters.TypeId, 1 / Foot },
            { UnitTypeId.FeetFractionalInches.TypeId, 1 },
            { UnitTypeId.Radians.TypeId, 1 },
            { UnitTypeId.Degrees.TypeId, Math.PI / 180 },
            { UnitTypeId.Newtons.TypeId, Newton },
            { UnitTypeId.Kips.TypeId, Kip },
            { UnitTypeId.Kilonewtons.TypeId, 1000 * Newton },
            { UnitTypeId.KilonewtonMeters.TypeId, 1000 * Newton / Foot },
            { UnitTypeId.NewtonMeters.TypeId, Newton / Foot },
            { UnitTypeId.KipFeet.TypeId, Kip },
            { UnitTypeId.NewtonMetersPerMeter.TypeId, Newton },
            { UnitTypeId.KipFeetPerFoot.TypeId, Kip },
            { UnitTypeId.NewtonsPerMeter.TypeId, Newton * Foot },
            { UnitTypeId.KilogramsForcePerMeter.TypeId, 9.80665 * Newton * Foot },
            { UnitTypeId.KipsPerFoot.TypeId, Kip },
            { UnitTypeId.NewtonsPerSquareMeter.TypeId, Newton * Foot * Foot },
            { UnitTypeId.KipsPerSquareFoot.TypeId, Kip },
            { UnitTypeId.SquareMeters.TypeId, 1 / (Foot * Foot) },
            { UnitTypeId.SquareFeet.TypeId, 1 },
            { UnitTypeId.SquareInches.TypeId, 1 / 144.0 },
            { UnitTypeId.SquareCentimeters.TypeId, 1e-4 / (Foot * Foot) },
            { UnitTypeId.SquareMillimeters.TypeId, 1e-6 / (Foot * Foot) },
            { UnitTypeId.CubicMillimeters.TypeId, 1e-9 / (Foot * Foot * Foot) },
            { UnitTypeId.MillimetersToTheFourthPower.TypeId, 1e-12 / (Foot * Foot * Foot * Foot) },
            { UnitTypeId.SquareMetersPerMeter.TypeId, 1 / Foot },
            { UnitTypeId.SquareInchesPerFoot.TypeId, 1 / 144.0 },
        };

        public static bool IsUnit(ForgeTypeId id) { return id != null && factors.ContainsKey(id.TypeId); }

        public static double ConvertToInternalUnits(double value, ForgeTypeId unit) { return value * Factor(unit); }

        public static double ConvertFromInternalUnits(double value, ForgeTypeId unit) { return value / Factor(unit); }

        public static double Convert(double value, ForgeTypeId from, ForgeTypeId to) { return value * Factor(from) / Factor(to); }

        private static double Factor(ForgeTypeId unit)
        {
            if (!IsUnit(unit)) throw new ArgumentException("Not a unit: " + unit);
            return factors[unit.TypeId];
        }
    }
}
