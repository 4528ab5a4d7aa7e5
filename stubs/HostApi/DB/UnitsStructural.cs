// Stand-in for the host API: more units (structural, angle, area, volume, energy, currency) and what each
// measures, so that a schema field tells the units it can take. Factors are one unit in internal units, as in
// Units.cs.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static partial class SpecTypeId
    {
        public static ForgeTypeId Displacement => new ForgeTypeId("spec:displacement");
        public static ForgeTypeId Rotation => new ForgeTypeId("spec:rotation");
        public static ForgeTypeId AreaForce => new ForgeTypeId("spec:areaForce");
        public static ForgeTypeId Volume => new ForgeTypeId("spec:volume");
        public static ForgeTypeId Currency => new ForgeTypeId("spec:currency");
        public static ForgeTypeId MassDensity => new ForgeTypeId("spec:massDensity");
    }

    public static partial class UnitTypeId
    {
        public static ForgeTypeId Centimeters => new ForgeTypeId("unit:centimeters");
        public static ForgeTypeId Decimeters => new ForgeTypeId("unit:decimeters");
        public static ForgeTypeId Inches => new ForgeTypeId("unit:inches");
        public static ForgeTypeId FractionalInches => new ForgeTypeId("unit:fractionalInches");
        public static ForgeTypeId MetersCentimeters => new ForgeTypeId("unit:metersCentimeters");
        public static ForgeTypeId Dekanewtons => new ForgeTypeId("unit:dekanewtons");
        public static ForgeTypeId Kilonewtons => new ForgeTypeId("unit:kilonewtons");
        public static ForgeTypeId Meganewtons => new ForgeTypeId("unit:meganewtons");
        public static ForgeTypeId PoundsForce => new ForgeTypeId("unit:poundsForce");
        public static ForgeTypeId KilogramsForce => new ForgeTypeId("unit:kilogramsForce");
        public static ForgeTypeId TonnesForce => new ForgeTypeId("unit:tonnesForce");
        public static ForgeTypeId DekanewtonsPerMeter => new ForgeTypeId("unit:dekanewtonsPerMeter");
        public static ForgeTypeId KilonewtonsPerMeter => new ForgeTypeId("unit:kilonewtonsPerMeter");
        public static ForgeTypeId MeganewtonsPerMeter => new ForgeTypeId("unit:meganewtonsPerMeter");
        public static ForgeTypeId KipsPerInch => new ForgeTypeId("unit:kipsPerInch");
        public static ForgeTypeId PoundsForcePerFoot => new ForgeTypeId("unit:poundsForcePerFoot");
        public static ForgeTypeId TonnesForcePerMeter => new ForgeTypeId("unit:tonnesForcePerMeter");
        public static ForgeTypeId Pascals => new ForgeTypeId("unit:pascals");
        public static ForgeTypeId Kilopascals => new ForgeTypeId("unit:kilopascals");
        public static ForgeTypeId Megapascals => new ForgeTypeId("unit:megapascals");
        public static ForgeTypeId Bars => new ForgeTypeId("unit:bars");
        public static ForgeTypeId Atmospheres => new ForgeTypeId("unit:atmospheres");
        public static ForgeTypeId MillimetersOfMercury => new ForgeTypeId("unit:millimetersOfMercury");
        public static ForgeTypeId InchesOfMercury32DegreesFahrenheit => new ForgeTypeId("unit:inchesOfMercury32DegreesFahrenheit");
        public static ForgeTypeId InchesOfWater60DegreesFahrenheitPer100Feet => new ForgeTypeId("unit:inchesOfWater60DegreesFahrenheitPer100Feet");
        public static ForgeTypeId DekanewtonsPerSquareMeter => new ForgeTypeId("unit:dekanewtonsPerSquareMeter");
        public static ForgeTypeId KilonewtonsPerSquareMeter => new ForgeTypeId("unit:kilonewtonsPerSquareMeter");
        public static ForgeTypeId MeganewtonsPerSquareMeter => new ForgeTypeId("unit:meganewtonsPerSquareMeter");
        public static ForgeTypeId KilonewtonsPerSquareCentimeter => new ForgeTypeId("unit:kilonewtonsPerSquareCentimeter");
        public static ForgeTypeId NewtonsPerSquareMillimeter => new ForgeTypeId("unit:newtonsPerSquareMillimeter");
        public static ForgeTypeId KilogramsPerCubicMeter => new ForgeTypeId("unit:kilogramsPerCubicMeter");
        public static ForgeTypeId KilonewtonsPerSquareMillimeter => new ForgeTypeId("unit:kilonewtonsPerSquareMillimeter");
        public static ForgeTypeId PoundsForcePerSquareInch => new ForgeTypeId("unit:poundsForcePerSquareInch");
        public static ForgeTypeId PoundsForcePerSquareFoot => new ForgeTypeId("unit:poundsForcePerSquareFoot");
        public static ForgeTypeId KipsPerSquareInch => new ForgeTypeId("unit:kipsPerSquareInch");
        public static ForgeTypeId KilogramsForcePerSquareMeter => new ForgeTypeId("unit:kilogramsForcePerSquareMeter");
        public static ForgeTypeId TonnesForcePerSquareMeter => new ForgeTypeId("unit:tonnesForcePerSquareMeter");
        public static ForgeTypeId DekanewtonMeters => new ForgeTypeId("unit:dekanewtonMeters");
        public static ForgeTypeId KilonewtonMeters => new ForgeTypeId("unit:kilonewtonMeters");
        public static ForgeTypeId MeganewtonMeters => new ForgeTypeId("unit:meganewtonMeters");
        public static ForgeTypeId KilogramForceMeters => new ForgeTypeId("unit:kilogramForceMeters");
        public static ForgeTypeId TonneForceMeters => new ForgeTypeId("unit:tonneForceMeters");
        public static ForgeTypeId PoundForceFeet => new ForgeTypeId("unit:poundForceFeet");
        public static ForgeTypeId DekanewtonMetersPerMeter => new ForgeTypeId("unit:dekanewtonMetersPerMeter");
        public static ForgeTypeId KilonewtonMetersPerMeter => new ForgeTypeId("unit:kilonewtonMetersPerMeter");
        public static ForgeTypeId MeganewtonMetersPerMeter => new ForgeTypeId("unit:meganewtonMetersPerMeter");
        public static ForgeTypeId KilogramForceMetersPerMeter => new ForgeTypeId("unit:kilogramForceMetersPerMeter");
        public static ForgeTypeId TonneForceMetersPerMeter => new ForgeTypeId("unit:tonneForceMetersPerMeter");
        public static ForgeTypeId PoundForceFeetPerFoot => new ForgeTypeId("unit:poundForceFeetPerFoot");
        public static ForgeTypeId DegreesMinutes => new ForgeTypeId("unit:degreesMinutes");
        public static ForgeTypeId Gradians => new ForgeTypeId("unit:gradians");
        public static ForgeTypeId Acres => new ForgeTypeId("unit:acres");
        public static ForgeTypeId Hectares => new ForgeTypeId("unit:hectares");
        public static ForgeTypeId CubicMeters => new ForgeTypeId("unit:cubicMeters");
        public static ForgeTypeId CubicCentimeters => new ForgeTypeId("unit:cubicCentimeters");
        public static ForgeTypeId CubicFeet => new ForgeTypeId("unit:cubicFeet");
        public static ForgeTypeId CubicInches => new ForgeTypeId("unit:cubicInches");
        public static ForgeTypeId CubicYards => new ForgeTypeId("unit:cubicYards");
        public static ForgeTypeId Liters => new ForgeTypeId("unit:liters");
        public static ForgeTypeId UsGallons => new ForgeTypeId("unit:usGallons");
        public static ForgeTypeId SquareCentimetersPerMeter => new ForgeTypeId("unit:squareCentimetersPerMeter");
        public static ForgeTypeId SquareMillimetersPerMeter => new ForgeTypeId("unit:squareMillimetersPerMeter");
        public static ForgeTypeId SquareFeetPerFoot => new ForgeTypeId("unit:squareFeetPerFoot");
        public static ForgeTypeId Joules => new ForgeTypeId("unit:joules");
        public static ForgeTypeId KilowattHours => new ForgeTypeId("unit:kilowattHours");
        public static ForgeTypeId Calories => new ForgeTypeId("unit:calories");
        public static ForgeTypeId Kilocalories => new ForgeTypeId("unit:kilocalories");
        public static ForgeTypeId BritishThermalUnits => new ForgeTypeId("unit:britishThermalUnits");
        public static ForgeTypeId Therms => new ForgeTypeId("unit:therms");
        public static ForgeTypeId Currency => new ForgeTypeId("unit:currency");
        public static ForgeTypeId RatioTo1 => new ForgeTypeId("unit:ratioTo1");
    }

    public enum DisplayUnit { METRIC, IMPERIAL }

    public static partial class UnitUtils
    {
        private const double PoundForce = 4.4482216152605 * Newton, KilogramForce = 9.80665 * Newton;

        // What each unit measures (the specs it can show).
        private static readonly Dictionary<string, string[]> measures = new Dictionary<string, string[]>();

        static UnitUtils()
        {
            Add(UnitTypeId.Centimeters, 0.01 / Foot, new[] { SpecTypeId.Length.TypeId, SpecTypeId.Displacement.TypeId });
            Add(UnitTypeId.Decimeters, 0.1 / Foot, new[] { SpecTypeId.Length.TypeId, SpecTypeId.Displacement.TypeId });
            measures[UnitTypeId.Millimeters.TypeId] = new[] { SpecTypeId.Length.TypeId, SpecTypeId.Displacement.TypeId };
            Add(UnitTypeId.Inches, 1 / 12.0, new[] { SpecTypeId.Length.TypeId, SpecTypeId.Displacement.TypeId });
            Add(UnitTypeId.FractionalInches, 1 / 12.0, new[] { SpecTypeId.Length.TypeId, SpecTypeId.Displacement.TypeId });
            Add(UnitTypeId.MetersCentimeters, 1 / Foot, new[] { SpecTypeId.Length.TypeId, SpecTypeId.Displacement.TypeId });
            Add(UnitTypeId.Dekanewtons, 10 * Newton, new[] { SpecTypeId.Force.TypeId });
            Add(UnitTypeId.Kilonewtons, 1e3 * Newton, new[] { SpecTypeId.Force.TypeId });
            Add(UnitTypeId.Meganewtons, 1e6 * Newton, new[] { SpecTypeId.Force.TypeId });
            Add(UnitTypeId.PoundsForce, PoundForce, new[] { SpecTypeId.Force.TypeId });
            Add(UnitTypeId.KilogramsForce, KilogramForce, new[] { SpecTypeId.Force.TypeId });
            Add(UnitTypeId.TonnesForce, 1e3 * KilogramForce, new[] { SpecTypeId.Force.TypeId });
            Add(UnitTypeId.DekanewtonsPerMeter, 10 * Newton * Foot, new[] { SpecTypeId.LinearForce.TypeId });
            Add(UnitTypeId.KilonewtonsPerMeter, 1e3 * Newton * Foot, new[] { SpecTypeId.LinearForce.TypeId });
            Add(UnitTypeId.MeganewtonsPerMeter, 1e6 * Newton * Foot, new[] { SpecTypeId.LinearForce.TypeId });
            Add(UnitTypeId.KipsPerInch, 12 * Kip, new[] { SpecTypeId.LinearForce.TypeId });
            Add(UnitTypeId.PoundsForcePerFoot, PoundForce, new[] { SpecTypeId.LinearForce.TypeId });
            measures[UnitTypeId.KilogramsForcePerMeter.TypeId] = new[] { SpecTypeId.LinearForce.TypeId };
            Add(UnitTypeId.TonnesForcePerMeter, 1e3 * KilogramForce * Foot, new[] { SpecTypeId.LinearForce.TypeId });
            Add(UnitTypeId.Pascals, Newton * Foot * Foot, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.Kilopascals, 1e3 * Newton * Foot * Foot, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.Megapascals, 1e6 * Newton * Foot * Foot, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.Bars, 1e5 * Newton * Foot * Foot, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.Atmospheres, 101325 * Newton * Foot * Foot, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.MillimetersOfMercury, 133.322387415 * Newton * Foot * Foot, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.InchesOfMercury32DegreesFahrenheit, 3386.389 * Newton * Foot * Foot, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.InchesOfWater60DegreesFahrenheitPer100Feet, 249.08891 * Newton * Foot * Foot, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.DekanewtonsPerSquareMeter, 10 * Newton * Foot * Foot, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.KilonewtonsPerSquareMeter, 1e3 * Newton * Foot * Foot, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.MeganewtonsPerSquareMeter, 1e6 * Newton * Foot * Foot, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.KilonewtonsPerSquareCentimeter, 1e7 * Newton * Foot * Foot, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.NewtonsPerSquareMillimeter, 1e6 * Newton * Foot * Foot, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.KilonewtonsPerSquareMillimeter, 1e9 * Newton * Foot * Foot, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.PoundsForcePerSquareInch, 144 * PoundForce, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.PoundsForcePerSquareFoot, PoundForce, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.KipsPerSquareInch, 144 * Kip, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.KilogramsForcePerSquareMeter, KilogramForce * Foot * Foot, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.TonnesForcePerSquareMeter, 1e3 * KilogramForce * Foot * Foot, new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId });
            Add(UnitTypeId.DekanewtonMeters, 10 * Newton / Foot, new[] { SpecTypeId.Moment.TypeId });
            Add(UnitTypeId.KilonewtonMeters, 1e3 * Newton / Foot, new[] { SpecTypeId.Moment.TypeId });
            Add(UnitTypeId.MeganewtonMeters, 1e6 * Newton / Foot, new[] { SpecTypeId.Moment.TypeId });
            Add(UnitTypeId.KilogramForceMeters, KilogramForce / Foot, new[] { SpecTypeId.Moment.TypeId });
            Add(UnitTypeId.TonneForceMeters, 1e3 * KilogramForce / Foot, new[] { SpecTypeId.Moment.TypeId });
            Add(UnitTypeId.PoundForceFeet, PoundForce, new[] { SpecTypeId.Moment.TypeId });
            Add(UnitTypeId.DekanewtonMetersPerMeter, 10 * Newton, new[] { SpecTypeId.LinearMoment.TypeId });
            Add(UnitTypeId.KilonewtonMetersPerMeter, 1e3 * Newton, new[] { SpecTypeId.LinearMoment.TypeId });
            Add(UnitTypeId.MeganewtonMetersPerMeter, 1e6 * Newton, new[] { SpecTypeId.LinearMoment.TypeId });
            Add(UnitTypeId.KilogramForceMetersPerMeter, KilogramForce, new[] { SpecTypeId.LinearMoment.TypeId });
            Add(UnitTypeId.TonneForceMetersPerMeter, 1e3 * KilogramForce, new[] { SpecTypeId.LinearMoment.TypeId });
            Add(UnitTypeId.PoundForceFeetPerFoot, PoundForce, new[] { SpecTypeId.LinearMoment.TypeId });
            measures[UnitTypeId.Degrees.TypeId] = new[] { SpecTypeId.Angle.TypeId, SpecTypeId.Rotation.TypeId };
            Add(UnitTypeId.DegreesMinutes, Math.PI / 180, new[] { SpecTypeId.Angle.TypeId, SpecTypeId.Rotation.TypeId });
            Add(UnitTypeId.Gradians, Math.PI / 200, new[] { SpecTypeId.Angle.TypeId, SpecTypeId.Rotation.TypeId });
            Add(UnitTypeId.Acres, 43560, new[] { SpecTypeId.Area.TypeId, SpecTypeId.ReinforcementArea.TypeId });
            Add(UnitTypeId.Hectares, 1e4 / (Foot * Foot), new[] { SpecTypeId.Area.TypeId, SpecTypeId.ReinforcementArea.TypeId });
            Add(UnitTypeId.CubicMeters, 1 / (Foot * Foot * Foot), new[] { SpecTypeId.Volume.TypeId });
            Add(UnitTypeId.CubicCentimeters, 1e-6 / (Foot * Foot * Foot), new[] { SpecTypeId.Volume.TypeId });
            measures[UnitTypeId.CubicMillimeters.TypeId] = new[] { SpecTypeId.Volume.TypeId };
            Add(UnitTypeId.CubicFeet, 1, new[] { SpecTypeId.Volume.TypeId });
            Add(UnitTypeId.CubicInches, 1 / 1728.0, new[] { SpecTypeId.Volume.TypeId });
            Add(UnitTypeId.CubicYards, 27, new[] { SpecTypeId.Volume.TypeId });
            Add(UnitTypeId.Liters, 1e-3 / (Foot * Foot * Foot), new[] { SpecTypeId.Volume.TypeId });
            Add(UnitTypeId.UsGallons, 231 / 1728.0, new[] { SpecTypeId.Volume.TypeId });
            Add(UnitTypeId.SquareCentimetersPerMeter, 1e-4 / Foot, new[] { SpecTypeId.ReinforcementAreaPerUnitLength.TypeId });
            Add(UnitTypeId.SquareMillimetersPerMeter, 1e-6 / Foot, new[] { SpecTypeId.ReinforcementAreaPerUnitLength.TypeId });
            Add(UnitTypeId.SquareFeetPerFoot, 1, new[] { SpecTypeId.ReinforcementAreaPerUnitLength.TypeId });
            // The energy units get no spec here, so Measures is false for every spec; in Revit
            // these units are valid for the energy spec.
            Add(UnitTypeId.Joules, 1 / (Foot * Foot), new string[0]);
            Add(UnitTypeId.KilowattHours, 3.6e6 / (Foot * Foot), new string[0]);
            Add(UnitTypeId.Calories, 4.184 / (Foot * Foot), new string[0]);
            Add(UnitTypeId.Kilocalories, 4184 / (Foot * Foot), new string[0]);
            Add(UnitTypeId.BritishThermalUnits, 1055.05585262 / (Foot * Foot), new string[0]);
            Add(UnitTypeId.Therms, 1.05505585262e8 / (Foot * Foot), new string[0]);
            Add(UnitTypeId.Currency, 1, new[] { SpecTypeId.Currency.TypeId });
            Add(UnitTypeId.RatioTo1, 1, new string[0]);
            measures[UnitTypeId.Meters.TypeId] = new[] { SpecTypeId.Length.TypeId, SpecTypeId.Displacement.TypeId };
            measures[UnitTypeId.Feet.TypeId] = new[] { SpecTypeId.Length.TypeId, SpecTypeId.Displacement.TypeId };
            measures[UnitTypeId.StationingMeters.TypeId] = new[] { SpecTypeId.Stationing.TypeId };
            measures[UnitTypeId.FeetFractionalInches.TypeId] = new[] { SpecTypeId.Length.TypeId, SpecTypeId.Displacement.TypeId };
            measures[UnitTypeId.Radians.TypeId] = new[] { SpecTypeId.Angle.TypeId, SpecTypeId.Rotation.TypeId };
            measures[UnitTypeId.Newtons.TypeId] = new[] { SpecTypeId.Force.TypeId };
            measures[UnitTypeId.Kips.TypeId] = new[] { SpecTypeId.Force.TypeId };
            measures[UnitTypeId.NewtonMeters.TypeId] = new[] { SpecTypeId.Moment.TypeId };
            measures[UnitTypeId.KipFeet.TypeId] = new[] { SpecTypeId.Moment.TypeId };
            measures[UnitTypeId.NewtonMetersPerMeter.TypeId] = new[] { SpecTypeId.LinearMoment.TypeId };
            measures[UnitTypeId.KipFeetPerFoot.TypeId] = new[] { SpecTypeId.LinearMoment.TypeId };
            measures[UnitTypeId.NewtonsPerMeter.TypeId] = new[] { SpecTypeId.LinearForce.TypeId };
            measures[UnitTypeId.KipsPerFoot.TypeId] = new[] { SpecTypeId.LinearForce.TypeId };
            measures[UnitTypeId.NewtonsPerSquareMeter.TypeId] = new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId };
            measures[UnitTypeId.KipsPerSquareFoot.TypeId] = new[] { SpecTypeId.Stress.TypeId, SpecTypeId.AreaForce.TypeId };
            measures[UnitTypeId.SquareMeters.TypeId] = new[] { SpecTypeId.Area.TypeId, SpecTypeId.ReinforcementArea.TypeId };
            measures[UnitTypeId.SquareFeet.TypeId] = new[] { SpecTypeId.Area.TypeId, SpecTypeId.ReinforcementArea.TypeId };
            measures[UnitTypeId.SquareInches.TypeId] = new[] { SpecTypeId.Area.TypeId, SpecTypeId.ReinforcementArea.TypeId };
            measures[UnitTypeId.SquareCentimeters.TypeId] = new[] { SpecTypeId.Area.TypeId, SpecTypeId.ReinforcementArea.TypeId };
            measures[UnitTypeId.SquareMillimeters.TypeId] = new[] { SpecTypeId.Area.TypeId, SpecTypeId.ReinforcementArea.TypeId };
            measures[UnitTypeId.SquareMetersPerMeter.TypeId] = new[] { SpecTypeId.ReinforcementAreaPerUnitLength.TypeId };
            measures[UnitTypeId.SquareInchesPerFoot.TypeId] = new[] { SpecTypeId.ReinforcementAreaPerUnitLength.TypeId };
            Add(UnitTypeId.KilogramsPerCubicMeter, Foot * Foot * Foot, new[] { SpecTypeId.MassDensity.TypeId });
        }

        private static void Add(ForgeTypeId unit, double factor, string[] specs)
        {
            factors[unit.TypeId] = factor;
            measures[unit.TypeId] = specs;
        }

        /// <summary>Whether the unit shows values of the spec.</summary>
        internal static bool Measures(ForgeTypeId unit, ForgeTypeId spec)
        {
            return unit != null && spec != null && measures.TryGetValue(unit.TypeId, out var specs) && Array.IndexOf(specs, spec.TypeId) >= 0;
        }
    }
}
