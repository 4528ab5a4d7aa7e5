// Parts 032, 036 and 017: a profile type with its dimensions, calc values, property codes and gaps; connection zones
// and groups; a host's I section and channel turned into profiles.
using System;
using Autodesk.AdvanceSteel.AutoConnection;
using Autodesk.AdvanceSteel.Profiles;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.SteelConnections.ASDynamicProfiles;

namespace Examples
{
    static class SteelProfilesExample
    {
        public static unsafe void Run()
        {
            var profile = new ProfileTypeI();
            profile.H = 200;
            // B is set through the string indexer and the others through properties. The printout
            // reads all four back through the indexer, so both routes must reach the same value.
            profile["B"] = 100;
            profile.Tf = 8.5;
            profile.Tw = 5.6;
            // Only A and Iy are given, so the other calc values keep whatever the new block holds.
            var values = new ProfileCalcValues { A = 2850, Iy = 19430000 };
            profile.SetCalcValues(values);
            // The copy is looked up from the native pointer, and GetType().Name in the printout
            // shows which wrapper class the lookup chose.
            ProfileType copy = ProfilesManager.GetProfileType(profile.Native);
            ProfileCalcValues read;
            copy.GetCalcValues(out read);
            Console.WriteLine("{0}: H {1} B {2} Tf {3} Tw {4}, A {5} Iy {6}, equal to its copy: {7}", copy.GetType().Name,
                copy["H"], copy["B"], copy["Tf"], copy["Tw"], read.A, read.Iy, copy == profile);
            Console.WriteLine("I properties: " + string.Join(", ", ProfileTypeSpecificData.getProperties(ProfileType.eProfType.I)));
            var gaps = new ProfileGapCollection(2, 5);
            gaps.LimitTo(1, 3);
            Console.WriteLine("gaps {0}: general {1}, face {2}, flange in {3}", gaps.Mode, gaps.GetGap(),
                gaps.GetGap(ProfileGapCollection.eGapMode.kFace), gaps.GetGap(ProfileGapCollection.eGapMode.kFlangeIn));

            var zone = new ConnectionZoneVolume { Key = ConnectionZone.ZoneId.Start, Limits = 150 };
            var group = new ZonesGroup { Index = 0 };
            group.AddConnectionZone(zone);
            // The zone and the group are linked both ways: the group lists the zone, and the zone
            // lists the group.
            zone.AddGroup(group);
            Console.WriteLine("zone {0}, limits {1}, in group {2}", zone.Key, zone.Limits, group.Index);
            // Three groups of (description index, zone) results. The first and third both hold 2
            // kEnd, so the printout shows how MergeGroups treats groups that share a result.
            ZoneResult[][] groups =
            {
                new[] { new ZoneResult(1, ZoneResult.eZoneId.kStart), new ZoneResult(2, ZoneResult.eZoneId.kEnd) },
                new[] { new ZoneResult(3, ZoneResult.eZoneId.kLine) },
                new[] { new ZoneResult(2, ZoneResult.eZoneId.kEnd), new ZoneResult(3, ZoneResult.eZoneId.kStart) },
            };
            foreach (ZoneResult[] merged in AutoConnectionUtilities.MergeGroups(groups))
                Console.WriteLine("group: " + string.Join(", ", Array.ConvertAll(merged, r => r.DescIndex + " " + r.ZoneId)));

            // Revit sections take internal units in feet, so mm converts millimetres. For example,
            // 200 mm → 200 / 304.8 ≈ 0.656 ft.
            Func<double, double> mm = v => UnitUtils.ConvertToInternalUnits(v, UnitTypeId.Millimeters);
            StructuralSection[] sections =
            {
                new StructuralSectionIParallelFlange { Height = mm(200), Width = mm(100), WebThickness = mm(5.6), FlangeThickness = mm(8.5),
                    WebFillet = mm(12), SectionArea = UnitUtils.ConvertToInternalUnits(2850, UnitTypeId.SquareMillimeters) },
                new StructuralSectionCParallelFlange { Height = mm(200), Width = mm(75), WebThickness = mm(8.5), FlangeThickness = mm(11.5),
                    WebFillet = mm(11.5), FlangeFillet = mm(6), CentroidHorizontal = mm(20.1) },
                new StructuralSectionSigmaProfile { Height = mm(200), Width = mm(60), WallNominalThickness = mm(2) },
            };
            foreach (StructuralSection section in sections)
            {
                // The second argument is passed as null. A null result is printed as "no profile",
                // and that section is skipped.
                ProfileType dynamic = ASDynamicProfileCreator.CreateDynamicProfType(section, null);
                Console.Write(section.GetType().Name + " -> ");
                if (dynamic == null)
                {
                    Console.WriteLine("no profile");
                    continue;
                }
                ProfileCalcValues calc;
                dynamic.GetCalcValues(out calc);
                Console.WriteLine("{0}: H {1:0.##} B {2:0.##} Tw {3:0.##} Tf {4:0.##}, A {5:0.##}", dynamic.GetType().Name,
                    dynamic["H"], dynamic is ProfileTypeSigma ? dynamic["B1Up"] : dynamic["B"], dynamic["Tw"], dynamic["Tf"], calc.A);
            }
        }
    }
}
