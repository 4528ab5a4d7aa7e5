// Part 029: the main Generative Design add-in, loaded by the loader (037) on an accepted host version.
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    public class GenerativeDesignMainTests
    {
        [Fact]
        public void CommandsNeedADocumentAndStopAtTheLicenceRefusal()
        {
            var accepted = new Dictionary<string, string> { { "HOST_VERSION_NUMBER", "2022" }, { "HOST_SUBVERSION_NUMBER", "2022.1" } };
            string output = HostRunner.Run("run ID_GENERATIVE_DESIGN_EXPLORE_OUTCOMES\nnew\nrun ID_GENERATIVE_DESIGN_CREATE_STUDY", accepted);
            // The loader (037) accepts the version and loads this add-in, which binds the commands itself.
            Assert.Contains("started Generative Design loader: Succeeded", output);
            Assert.DoesNotContain("Upgrade required", output);
            Assert.Contains("not available: ID_GENERATIVE_DESIGN_EXPLORE_OUTCOMES", output);
            // The refusal shows a WPF dialog, which Mono cannot load: the command ends there, before any launch.
            Assert.Contains("error: Could not load file or assembly 'PresentationFramework", output);
            Assert.DoesNotContain("ran ID_GENERATIVE_DESIGN_CREATE_STUDY", output);
            Assert.DoesNotContain("[player] started", output);
        }
    }
}
