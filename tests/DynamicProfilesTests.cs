// Part 017: the host's structural sections turned into dynamic steel profiles (032's profile kinds).
using System.Linq;
using Autodesk.AdvanceSteel.Profiles;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.SteelConnections.ASDynamicProfiles;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds a structural section in the host's internal units, converts it with
    /// ASDynamicProfileCreator, and checks the kind of profile it becomes and its dimensions back
    /// in millimetres, so both the kind chosen and the unit conversion are checked.
    /// </summary>
    public class DynamicProfilesTests
    {
        /// <summary>
        /// Converts millimetres to the host's internal length units; Mm(200) is what the section
        /// stores for a 200 mm height, and the profile must report that as 200 again.
        /// </summary>
        static double Mm(double mm) { return UnitUtils.ConvertToInternalUnits(mm, UnitTypeId.Millimeters); }

        static ProfileType Create(StructuralSection section)
        {
            // Every test converts through here, always with null as the second argument.
            return ASDynamicProfileCreator.CreateDynamicProfType(section, null);
        }

        [Fact]
        public void AnISectionBecomesAnIProfileInMillimetresWithItsDesignValues()
        {
            var section = new StructuralSectionIParallelFlange
            {
                Height = Mm(200), Width = Mm(100), WebThickness = Mm(5.6), FlangeThickness = Mm(8.5), WebFillet = Mm(12),
                SlopedFlangeAngle = UnitUtils.ConvertToInternalUnits(8, UnitTypeId.Degrees), BoltSpacing = Mm(56),
                SectionArea = UnitUtils.ConvertToInternalUnits(2850, UnitTypeId.SquareMillimeters),
                MomentOfInertiaStrongAxis = UnitUtils.ConvertToInternalUnits(19430000, UnitTypeId.MillimetersToTheFourthPower),
            };
            // Assert.IsType checks the profile kind and casts it, so the typed dimension
            // properties can be read.
            var profile = Assert.IsType<ProfileTypeI>(Create(section));
            Assert.Equal(200, profile.H, 9);
            Assert.Equal(100, profile.B, 9);
            Assert.Equal(5.6, profile.Tw, 9);
            Assert.Equal(8.5, profile.Tf, 9);
            Assert.Equal(12, profile.R1, 9);
            // H3 carries the sloped flange angle, given in degrees and read back as 8.
            Assert.Equal(8, profile.H3, 9);
            Assert.Equal(56, profile.W1, 9);
            ProfileCalcValues values;
            // Area and strong-axis inertia come from the calculated values rather than from
            // properties. They are compared to 6 and 3 decimals rather than 9, with 19430000 mm⁴
            // being a large number to carry through the unit conversion.
            profile.GetCalcValues(out values);
            Assert.Equal(2850, values.A, 6);
            Assert.Equal(19430000, values.Iy, 3);
        }

        [Fact]
        public void AWideFlangeIKeepsItsBoltSpacings()
        {
            var section = new StructuralSectionIWideFlange
            {
                Height = Mm(300), Width = Mm(300), WebThickness = Mm(11), FlangeThickness = Mm(19), WebFillet = Mm(27),
                BoltSpacing = Mm(120), BoltSpacingTwoRows = Mm(60), BoltSpacingBetweenRows = Mm(70),
            };
            var profile = Assert.IsType<ProfileTypeI>(Create(section));
            // Rounding each value to 9 decimals before the sequence comparison removes
            // unit-conversion noise. W2 and W3 take BoltSpacingTwoRows and BoltSpacingBetweenRows.
            Assert.Equal(new double[] { 300, 19, 120, 60, 70 },
                new[] { profile.H, profile.Tf, profile.W1, profile.W2, profile.W3 }.Select(v => System.Math.Round(v, 9)));
        }

        [Fact]
        public void AChannelBecomesAUProfile()
        {
            var section = new StructuralSectionCParallelFlange
            {
                Height = Mm(200), Width = Mm(75), WebThickness = Mm(8.5), FlangeThickness = Mm(11.5), WebFillet = Mm(11.5),
                FlangeFillet = Mm(6), CentroidHorizontal = Mm(20.1), BoltSpacing = Mm(45),
            };
            var profile = Assert.IsType<ProfileTypeU>(Create(section));
            // For the channel, R2 takes the flange fillet, E the horizontal centroid and W1 the
            // bolt spacing, in this order against the section's inputs.
            Assert.Equal(new[] { 200, 75, 8.5, 11.5, 11.5, 6, 20.1, 45 },
                new[] { profile.H, profile.B, profile.Tw, profile.Tf, profile.R1, profile.R2, profile.E, profile.W1 }
                    .Select(v => System.Math.Round(v, 9)));
        }

        [Fact]
        public void AColdFormedChannelWithoutALipIsAUProfileAndWithALipAC()
        {
            var section = new StructuralSectionGeneralC { Height = Mm(200), Width = Mm(60), WallNominalThickness = Mm(3), InnerFillet = Mm(5), CentroidHorizontal = Mm(15) };
            var plain = Assert.IsType<ProfileTypeU>(Create(section));
            Assert.Equal(15, plain.E, 9);            // the horizontal centroid
            // The 8 is the 5 mm inner fillet plus the 3 mm wall thickness.
            Assert.Equal(8, plain.H4, 9);            // inner fillet and flange thickness

            // Giving the same section a lip changes the result from ProfileTypeU to ProfileTypeC:
            // H1 holds the 20 mm lip and H2 the 3 mm wall.
            section.LipLength = Mm(20);
            var lipped = Assert.IsType<ProfileTypeC>(Create(section));
            Assert.Equal(20, lipped.H1, 9);
            Assert.Equal(3, lipped.H2, 9);
        }

        [Fact]
        public void AWeldedIWithUnequalFlangesIsAnAsymmetricI()
        {
            var section = new StructuralSectionIWelded
            {
                Height = Mm(400), WebThickness = Mm(10), TopFlangeWidth = Mm(200), BottomFlangeWidth = Mm(300),
                TopFlangeThickness = Mm(15), BottomFlangeThickness = Mm(20), CentroidVertical = Mm(230),
            };
            // Unequal flanges (200 and 300 wide) select the asymmetric kind. E is 230 − 400 / 2 =
            // 30.
            var asym = Assert.IsType<ProfileTypeIAsym>(Create(section));
            Assert.Equal(30, asym.E, 9);             // the centroid from mid-height
            Assert.Equal(300, asym.B2, 9);

            // Once both flanges match, the same welded section becomes a plain ProfileTypeI with
            // the shared 200 mm width as B.
            section.BottomFlangeWidth = section.TopFlangeWidth;
            section.BottomFlangeThickness = section.TopFlangeThickness;
            Assert.Equal(200, Assert.IsType<ProfileTypeI>(Create(section)).B, 9);
        }

        [Fact]
        public void ASigmaSectionIsASigmaProfileAndNoSectionGivesNull()
        {
            var sigma = Assert.IsType<ProfileTypeSigma>(Create(new StructuralSectionSigmaProfile { Height = Mm(200), Width = Mm(60), WallNominalThickness = Mm(2) }));
            // The sigma profile maps the width to B1Up and the wall thickness to Tw.
            Assert.Equal(new double[] { 200, 60, 2 }, new[] { sigma.H, sigma.B1Up, sigma.Tw }.Select(v => System.Math.Round(v, 9)));
            // A null section yields a null profile rather than an exception.
            Assert.Null(Create(null));
        }
    }
}
