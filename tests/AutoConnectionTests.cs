// Part 036: connection zones and groups on the native auto-connection stand-in (stubs/NativeAutoConnection), and the
// merging of interacting groups of zone results.
using Autodesk.AdvanceSteel.AutoConnection;
using Xunit;
using Zone = Autodesk.AdvanceSteel.AutoConnection.ZoneResult.eZoneId;

namespace Tests
{
    public class AutoConnectionTests
    {
        [Fact]
        public void AZoneKeepsItsKeyLimitsAndChangesAndIsCopiedThroughItsNativeObject()
        {
            // The zone and the group are linked both ways; linking does not change the group's
            // index.
            var zone = new ConnectionZoneVolume { Key = ConnectionZone.ZoneId.End, Limits = 150, ObjectContainsUserChanges = 1 };
            var group = new ZonesGroup { Index = 3 };
            zone.AddGroup(group);
            group.AddConnectionZone(zone);
            Assert.Equal(3, group.Index);

            var copy = new ConnectionZoneVolume();
            // A new zone has no native data yet, so its key reads Unknown.
            Assert.Equal(ConnectionZone.ZoneId.Unknown, copy.Key);
            // Native is a pointer, hence unsafe; the setter copies the zone's data, because
            // disposing the original below leaves the copy's values intact.
            unsafe { copy.Native = zone.Native; }
            Assert.Equal(ConnectionZone.ZoneId.End, copy.Key);
            Assert.Equal(150.0, copy.Limits);

            zone.Dispose();                          // a released zone reads as no zone
            Assert.Equal(ConnectionZone.ZoneId.Unknown, zone.Key);
            Assert.Equal(0.0, zone.Limits);
            Assert.Equal(ConnectionZone.ZoneId.End, copy.Key);
        }

        [Fact]
        public void GroupsSharingAnElementsStartOrEndAreMergedInOrder()
        {
            ZoneResult[][] groups =
            {
                new[] { new ZoneResult(1, Zone.kStart), new ZoneResult(2, Zone.kEnd) },
                new[] { new ZoneResult(2, Zone.kEnd), new ZoneResult(3, Zone.kStart) },
                new[] { new ZoneResult(4, Zone.kLine), new ZoneResult(5, Zone.kStart) },
                new[] { new ZoneResult(3, Zone.kStart), new ZoneResult(4, Zone.kEnd) },
            };
            // Groups 0 and 1 share (2, kEnd), and groups 1 and 3 share (3, kStart), so all three
            // become one group in first-seen order, with repeated results kept once; group 2
            // shares only element 4, as kLine against kEnd, and stays apart.
            ZoneResult[][] merged = AutoConnectionUtilities.MergeGroups(groups);

            Assert.Equal(2, merged.Length);
            Assert.Equal(new[] { "1 kStart", "2 kEnd", "3 kStart", "4 kEnd" }, Names(merged[0]));
            Assert.Equal(new[] { "4 kLine", "5 kStart" }, Names(merged[1]));
        }

        [Fact]
        public void GroupsSharingOnlyALineOrPolylineZoneStayApart()
        {
            ZoneResult[][] groups =
            {
                new[] { new ZoneResult(1, Zone.kLine) },
                new[] { new ZoneResult(1, Zone.kLine), new ZoneResult(1, Zone.kStart) },
                new[] { new ZoneResult(1, Zone.kEnd) },
            };
            // Groups 0 and 1 share only the line zone (1, kLine), and group 2 shares only element
            // 1 as kEnd against kStart, so nothing merges.
            Assert.Equal(3, AutoConnectionUtilities.MergeGroups(groups).Length);
        }

        static string[] Names(ZoneResult[] group)
        {
            // Formats each result as its index and zone name, e.g. "2 kEnd".
            return System.Array.ConvertAll(group, r => r.DescIndex + " " + r.ZoneId);
        }
    }
}
