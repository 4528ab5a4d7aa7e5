// Part 037: the loader add-in's version gate, run through the host stand-in.
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    public class GenerativeDesignLoaderTests
    {
        /// <summary>
        /// Builds the environment passed to the host: the version stays 2022 and only the
        /// sub-version changes per test.
        /// </summary>
        private static Dictionary<string, string> Version(string subVersion) =>
            new Dictionary<string, string> { { "HOST_VERSION_NUMBER", "2022" }, { "HOST_SUBVERSION_NUMBER", subVersion } };

        [Fact]
        public void RefusedVersionBindsBothCommandsToTheUpgradeNoticeOnlyWithADocument()
        {
            // With sub-version "2022.0" both commands are still bound. Run without a document, one
            // reports it is not available. With a document, the other shows the upgrade dialog and
            // counts as run.
            string output = HostRunner.Run("buttons\nrun ID_GENERATIVE_DESIGN_EXPLORE_OUTCOMES\nnew\nrun ID_GENERATIVE_DESIGN_CREATE_STUDY", Version("2022.0"));
            Assert.Contains("bound ID_GENERATIVE_DESIGN_EXPLORE_OUTCOMES", output);
            Assert.Contains("bound ID_GENERATIVE_DESIGN_CREATE_STUDY", output);
            Assert.Contains("not available: ID_GENERATIVE_DESIGN_EXPLORE_OUTCOMES", output);
            Assert.Contains("[dialog] Upgrade required", output);
            Assert.Contains("ran ID_GENERATIVE_DESIGN_CREATE_STUDY", output);
        }

        [Fact]
        public void ASubVersionWithoutItsDigitBindsNothingAndStillStarts()
        {
            // The gate throws on the missing digit; startup still succeeds and nothing is bound.
            string output = HostRunner.Run("buttons\nnew\nrun ID_GENERATIVE_DESIGN_CREATE_STUDY", Version("2022."));
            // Despite the gate's failure the loader reports a successful start, and no upgrade
            // dialog appears.
            Assert.Contains("started Generative Design loader: Succeeded", output);
            Assert.DoesNotContain("Upgrade required", output);
            Assert.DoesNotContain("bound ID_GENERATIVE_DESIGN_CREATE_STUDY", output);
        }
    }
}
