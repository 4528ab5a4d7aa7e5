// Part 032: the steel profile API on the native profile catalogue stand-in (stubs/NativeProfiles).
using System;
using Autodesk.AdvanceSteel.Profiles;
using Xunit;

namespace Tests
{
    public class ProfilesTests
    {
        [Fact]
        public unsafe void AProfileKeepsItsDimensionsThroughItsParametersIndexerAndCopies()
        {
            // A dimension set through its property and one set by name land in the same stored
            // value. The property, the indexer and GetParameters all read it back.
            var profile = new ProfileTypeI();
            profile.H = 200;
            profile["B"] = 100;                      // an int is stored as the property's double
            Assert.Equal(100.0, profile.B);
            Assert.Equal(200.0, profile["H"]);
            Assert.Equal(200.0, profile.GetParameters()["H"]);

            // GetProfileType builds a new object of the matching subclass from the profile's
            // Native value. The == operator compares dimensions, so the two objects are equal
            // until one of them changes.
            ProfileType copy = ProfilesManager.GetProfileType(profile.Native);
            Assert.IsType<ProfileTypeI>(copy);
            Assert.True(copy == profile);
            ((ProfileTypeI)copy).Tw = 5.6;
            // Setting Tw on the copy makes the two differ, while the original's Tw stays 0, so the
            // copy does not share the original's values.
            Assert.True(copy != profile);
            // GetCopy likewise yields a profile equal to the original.
            Assert.True(profile.GetCopy() == profile);
            Assert.Equal(0.0, profile.Tw);

            // The test expects an empty name to be refused with ArgumentNullException, and a name
            // the profile does not have with ArgumentException.
            Assert.Throws<ArgumentNullException>(() => profile[""]);
            Assert.Throws<ArgumentException>(() => profile["Nothing"]);
        }

        [Fact]
        public void CalcValuesSetOnAProfileAreReadBack()
        {
            var profile = new ProfileTypeU();
            var values = new ProfileCalcValues { A = 2850, Iy = 19460000 };
            // The values object is disposed right after being set, yet the numbers still read
            // back, so the profile keeps them apart from the object passed in.
            profile.SetCalcValues(values);
            values.Dispose();
            ProfileCalcValues read;
            profile.GetCalcValues(out read);
            Assert.Equal(2850.0, read.A);
            // For this profile, PrimaryValue reads back the same number as A.
            Assert.Equal(2850.0, read.PrimaryValue);
            Assert.Equal(19460000.0, read.Iy);
        }

        [Fact]
        public void AKindsPropertiesAreItsBlockOfCodes()
        {
            // getProperties returns one profile kind's property codes in order. For I, that is ten
            // codes, from ISectionHeight to ISectionSpan3.
            var properties = ProfileTypeSpecificData.getProperties(ProfileType.eProfType.I);
            Assert.Equal(10, properties.Length);
            Assert.Equal(ProfileTypeSpecificData.ePropertyType.ISectionHeight, properties[0]);
            Assert.Equal(ProfileTypeSpecificData.ePropertyType.ISectionSpan3, properties[9]);
            // The KTR's codes run over its block; the angle's start after them.
            Assert.Equal(22, ProfileTypeSpecificData.getProperties(ProfileType.eProfType.KTR).Length);
            Assert.Equal(ProfileTypeSpecificData.ePropertyType.AngleHeight, ProfileTypeSpecificData.getProperties(ProfileType.eProfType.LA)[0]);
        }

        [Fact]
        public void GapsFollowTheirModeAndLimits()
        {
            // A single argument gives every face the same gap (mode kEqual), so asking for the
            // web's gap returns that value, 2.
            var equal = new ProfileGapCollection(2);
            Assert.Equal(ProfileGapCollection.eGapMode.kEqual, equal.Mode);
            Assert.Equal(2.0, equal.GetGap(ProfileGapCollection.eGapMode.kWeb));
            // A second argument sets the face gap apart (mode kEqualButFace): the face gap is 5,
            // while GetGap with no argument still gives 2.
            var face = new ProfileGapCollection(2, 5);
            Assert.Equal(ProfileGapCollection.eGapMode.kEqualButFace, face.Mode);
            Assert.Equal(5.0, face.GetGap(ProfileGapCollection.eGapMode.kFace));
            Assert.Equal(2.0, face.GetGap());
            // LimitTo(1, 3) moves the collection to kUnequalAndFace. The inner flange gap becomes
            // 1 and the web keeps 2.
            face.LimitTo(1, 3);
            Assert.Equal(ProfileGapCollection.eGapMode.kUnequalAndFace, face.Mode);
            Assert.Equal(1.0, face.GetGap(ProfileGapCollection.eGapMode.kFlangeIn));
            Assert.Equal(2.0, face.GetGap(ProfileGapCollection.eGapMode.kWeb));
        }

        [Fact]
        public void DefaultNamesAndDSTVValues()
        {
            // The test expects the one-argument call to give the same default type as passing
            // true, and a different type when passing false or another name.
            Assert.True(ProfilesManager.GetDynProfTypeAsDefault("HEA") == ProfilesManager.GetDynProfTypeAsDefault("HEA", true));
            Assert.True(ProfilesManager.GetDynProfTypeAsDefault("HEA") != ProfilesManager.GetDynProfTypeAsDefault("HEA", false));
            Assert.True(ProfilesManager.GetDynProfTypeAsDefault("HEA") != ProfilesManager.GetDynProfTypeAsDefault("IPE"));

            // A new DSTV value set starts with an undefined type and a section thickness of zero.
            var dstv = new ProfileDSTVValues();
            Assert.Equal(ProfileDSTVValues.eDSTVType.kUndefined, dstv.DSTVType);
            Assert.Equal(0.0, dstv.SectionThickness);
        }
    }
}
