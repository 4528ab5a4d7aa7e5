// Part 031: the steel object-model API on the native object core stand-in (stubs/NativeObjects).
using System.Text;
using Autodesk.AdvanceSteel.ApplicabilityRanges;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.StructuralAnalysis;
using Xunit;
using Location = Autodesk.AdvanceSteel.ApplicabilityRanges.RuleApplicabilityPropertyId.eLocation;

namespace Tests
{
    public class AdvanceSteelTests
    {
        // One row: the first object's Fx, where it meets the connection, within 50 kN either way; the second
        // object's section one of two.
        const string OneRow = "range 0 1.6.0.1 1 -50 50; list 1 1.2.0.0 0 IPE200|IPE300\n";

        static RuleApplicabilityObjectDescriptor Beam(double fxEnd, string section)
        {
            var beam = new RuleApplicabilityBeamDescriptor(7, null);
            beam.AddValue(new RuleApplicabilityValue(fxEnd, Unit.eUnitType.kForceUnit, RuleApplicabilityPropertyId.kFx_End));
            beam.AddValue(new RuleApplicabilityValue(section, Unit.eUnitType.kNoUnitType, RuleApplicabilityPropertyId.kSection_Name));
            return beam;
        }

        [Fact]
        public void ApplicabilityTableFromItsStoredDataValidatesAConnectionsObjects()
        {
            var table = new RuleApplicabilityRangeTable { Data = Encoding.UTF8.GetBytes(OneRow) };
            Assert.Equal(OneRow, Encoding.UTF8.GetString(table.Data));
            RuleApplicabilityRangeRow row = Assert.Single(table.Rows);
            var ends = new[] { Location.kEnd, Location.kStart };

            Assert.True(table.Validate(new[] { Beam(-20, "HEA100"), Beam(0, "IPE300") }, ends));
            Assert.False(table.Validate(new[] { Beam(80, "HEA100"), Beam(0, "IPE300") }, ends));
            Assert.Equal(RuleApplicabilityCondition.eValidationResult.kNotPassed,
                row.Validate(new[] { Beam(-20, "HEA100"), Beam(0, "HEB300") }, ends));
            // Read at the start, the first object has no Fx.
            Assert.Equal(RuleApplicabilityCondition.eValidationResult.kErr_PropertyNotFound,
                row.Validate(new[] { Beam(-20, "HEA100"), Beam(0, "IPE300") }, new[] { Location.kStart, Location.kStart }));
        }

        [Fact]
        public void ApplicabilityTableRowsAndArguments()
        {
            var table = new RuleApplicabilityRangeTable { Data = Encoding.UTF8.GetBytes(OneRow) };
            RuleApplicabilityRangeRow row = table.Rows[0];
            Assert.Equal(RuleApplicabilityCondition.eValidationResult.kErr_InvalidInputArrays, row.Validate(null, null));

            table.empty();
            Assert.Empty(table.Rows);
            Assert.True(table.Validate(new RuleApplicabilityObjectDescriptor[0], new Location[0]));
            table.Dispose();
            Assert.Null(table.Rows);
        }

        [Fact]
        public void ElementInfoKeepsCopiesOfItsEfforts()
        {
            var info = new NodeElemInfo();
            var effort = new Effort { ForceX = 12.5, MomentZ = -3 };
            effort.Moment = new Vector3d(1, 2, 3);
            info.AddEffort(effort);
            effort.ForceX = 99;
            info.AddEffort(new Effort());

            Assert.Equal(2, info.Count);
            Effort first = info.GetEffort(0);
            Assert.Equal(12.5, first.ForceX);
            Assert.Equal(3.0, first.MomentZ);
            Assert.Equal(1, info.SetEffort(1, effort));
            Assert.Equal(99.0, info.GetEffort(1).ForceX);
            Assert.Equal(0, info.RemoveEffort(5));
            Assert.Equal(1, info.RemoveEffort(0));
            Assert.Equal(1, info.Count);
            // Past the end: a wrapper with no native effort, which reads zero.
            Assert.Equal(0.0, info.GetEffort(1).ForceX);

            first.Dispose();
            Assert.Equal(0.0, first.ForceX);
            info.Dispose();
            Assert.Equal(0, info.Count);
            Assert.Null(info.GetEffort(0));
        }
    }
}
