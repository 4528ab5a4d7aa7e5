// Part 031 (so far): a connection's applicability range table read from its stored data and checked against the two
// beams it joins; the efforts at a node kept in its element info.
using System;
using System.Text;
using Autodesk.AdvanceSteel.ApplicabilityRanges;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.StructuralAnalysis;
using Location = Autodesk.AdvanceSteel.ApplicabilityRanges.RuleApplicabilityPropertyId.eLocation;

namespace Examples
{
    static class SteelRangesExample
    {
        static RuleApplicabilityObjectDescriptor Beam(double fx, string section)
        {
            var beam = new RuleApplicabilityBeamDescriptor(1, null);
            beam.AddValue(new RuleApplicabilityValue(fx, Unit.eUnitType.kForceUnit, RuleApplicabilityPropertyId.kFx_End));
            beam.AddValue(new RuleApplicabilityValue(section, Unit.eUnitType.kNoUnitType, RuleApplicabilityPropertyId.kSection_Name));
            return beam;
        }

        public static void Run()
        {
            // Fx of the first beam, at the end that meets the connection, within 50 either way; the second beam an
            // IPE200 or IPE300.
            var table = new RuleApplicabilityRangeTable { Data = Encoding.UTF8.GetBytes("range 0 1.6.0.1 1 -50 50; list 1 1.2.0.0 0 IPE200|IPE300\n") };
            var ends = new[] { Location.kEnd, Location.kStart };
            Console.WriteLine("ranges: {0} row(s): {1}", table.Rows.Length, Encoding.UTF8.GetString(table.Data).Trim());
            Console.WriteLine("Fx -20 on an IPE300: {0}", table.Validate(new[] { Beam(-20, "HEA100"), Beam(0, "IPE300") }, ends));
            Console.WriteLine("Fx 80 on an IPE300: {0}", table.Validate(new[] { Beam(80, "HEA100"), Beam(0, "IPE300") }, ends));
            Console.WriteLine("Fx -20 on an HEB300: {0}", table.Rows[0].Validate(new[] { Beam(-20, "HEA100"), Beam(0, "HEB300") }, ends));

            var info = new NodeElemInfo();
            info.AddEffort(new Effort { ForceX = 12.5, MomentZ = -3 });
            info.AddEffort(new Effort { ForceZ = 4 });
            for (int i = 0; i < info.Count; i++)
            {
                Effort effort = info.GetEffort(i);
                Console.WriteLine("effort {0}: force ({1}, {2}, {3}), moment ({4}, {5}, {6})", i, effort.ForceX, effort.ForceY, effort.ForceZ,
                    effort.MomentX, effort.MomentY, effort.MomentZ);
            }
        }
    }
}
