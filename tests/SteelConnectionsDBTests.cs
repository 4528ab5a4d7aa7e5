// Part 018: the steel model attached to a host document (its core, as far as it is in the build).
using System;
using System.IO;
using Autodesk.SteelConnectionsDB;
using Xunit;

namespace Tests
{
    public class SteelConnectionsDBTests
    {
        static string Posts(Action action)
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try { action(); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }

        [Fact]
        public void FailedAssertionPostsAWarningWithTheExceptionsMessagesAndTheStackTraceOnlyWhenErrorMessagesAreOn()
        {
            var error = new InvalidOperationException("outer", new ArgumentException("inner"));
            Assert.Equal("", Posts(() => SCAssert.Assert(true, "never posted")));

            string posts = Posts(() => SCAssert.Assert(false, error));
            Assert.Contains("[debug warning] Steel Connections: \nExceptionMessage:outer\nInnerExceptionMessage:inner\n", posts);
            Assert.Contains("SteelConnectionsDBTests.cs:", posts);
            Assert.DoesNotContain("[debug info]", posts);
            Assert.Equal("", Posts(() => new AssertHandler().Assert("engine", "core.cpp", 7)));

            Environment.SetEnvironmentVariable("STEEL_ERROR_MESSAGES", "1");
            try
            {
                posts = Posts(() => SCAssert.Assert(false, "no beam"));
                Assert.Contains("[debug warning] Steel Connections: no beam\n", posts);
                Assert.Contains("[debug info] Steel Connections: Cyborg: Assertion stack trace:", posts);
                Assert.Contains("[debug info] SteelCore: SteelConnectionsCore: engine on Actual line: 7 (core.cpp:",
                    Posts(() => new AssertHandler().Assert("engine", "core.cpp", 7)));
            }
            finally { Environment.SetEnvironmentVariable("STEEL_ERROR_MESSAGES", null); }
        }
    }
}
