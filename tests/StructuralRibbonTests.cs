// Part 011: the structural-analysis ribbon panel, started by the host stand-in through its two manifests, and the
// integrator API that other add-ins call to put their buttons on the panel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.StructuralRibbon;
using Xunit;

namespace Tests
{
    public class StructuralRibbonTests
    {
        /// <summary>
        /// Splits the host's output into lines and drops a trailing carriage return, so the
        /// assertions hold with either line ending.
        /// </summary>
        private static string[] Lines(string output) { return output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray(); }

        [Fact]
        public void TheFirstIdleBuildsThePanelWhoseLinkButtonRunsTheModule()
        {
            // The script lists the buttons, raises idle, lists them again, and then runs the link
            // command.
            string[] lines = Lines(HostRunner.Run("buttons\nidle\nbuttons\nrun RobotStructuralAnalysisLink"));
            Assert.Contains("started Structural Ribbon resolver: Succeeded", lines);
            Assert.Contains("started Structural Ribbon: Succeeded", lines);
            // Only the listing after idle shows the panel; idle > 0 also fails when the line is
            // missing, because IndexOf then gives -1.
            int idle = Array.IndexOf(lines, "panel Analyze/Structural Analysis: Structural Analysis");
            Assert.True(idle > 0, string.Join("\n", lines));
            // No panel line comes before that index, so the first listing showed none.
            Assert.DoesNotContain(lines.Take(idle), l => l.StartsWith("panel "));
            // The pulldown text holds an escaped \n exactly as printed, and the link button sits
            // one level deeper under it.
            Assert.Equal("  pulldown AnalysisAndCodeCheck: Analysis &\\nCode Check (help Url ROBOT_STRUCTURAL_ANALYSIS)", lines[idle + 1]);
            Assert.Equal("    button RobotStructuralAnalysisLink: Robot Structural Analysis Link (help Url DRevit2Robot)", lines[idle + 2]);
            // The command runs but reports failure when no analysis program is found.
            Assert.Contains("RobotStructuralAnalysisLink: Failed no structural analysis program is installed here", lines);
        }

        [Fact]
        public void WithoutTheFrameworksModuleThereIsNoPanel()
        {
            // REX_MODULES points at the temp folder, which is expected to lack the framework's
            // module; the ribbon add-in still starts but builds no panel.
            string output = HostRunner.Run("idle\nbuttons", new Dictionary<string, string> { { "REX_MODULES", Path.GetTempPath() } });
            Assert.Contains("started Structural Ribbon: Succeeded", output);
            Assert.DoesNotContain("panel ", output);
        }

        [Fact]
        public void TheOptionsDialogHidesThePanelOfADisciplineThatIsOff()
        {
            // The options arguments name the disciplines that are on. Leaving out
            // StructuralAnalysis hides the panel and naming it shows it again, but only after the
            // next idle; the listing taken before that idle still shows the panel as visible.
            string[] lines = Lines(HostRunner.Run("idle\noptions Architecture Structure\nbuttons\nidle\nbuttons\noptions StructuralAnalysis\nidle\nbuttons"));
            // The dialog only raises the update; the next idle runs it.
            Assert.Equal(new[]
            {
                "panel Analyze/Structural Analysis: Structural Analysis",
                "panel Analyze/Structural Analysis: Structural Analysis (hidden)",
                "panel Analyze/Structural Analysis: Structural Analysis",
            }, lines.Where(l => l.StartsWith("panel ")));
        }

        [Fact]
        public void AnotherAddInsButtonsTakeThePlacesTheirOrdersGive()
        {
            // A fresh folder holds only this manifest, which names IntegratingAddIn by its
            // assembly path and full class name.
            string folder = Path.Combine(Path.GetTempPath(), "sr-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Integrating.addin"), "<AddIns><AddIn Type=\"Application\"><Assembly>" + typeof(IntegratingAddIn).Assembly.Location
                + "</Assembly><FullClassName>" + typeof(IntegratingAddIn).FullName + "</FullClassName><Text>Integrating add-in</Text></AddIn></AddIns>");
            // HOST_ADDINS makes the host load add-ins from that folder.
            string[] lines = Lines(HostRunner.Run("idle\nbuttons\nrun Cloud", new Dictionary<string, string> { { "HOST_ADDINS", folder } }));
            int panel = Array.IndexOf(lines, "panel Analyze/Structural Analysis: Structural Analysis");
            Assert.True(panel > 0, string.Join("\n", lines));
            // The add-in adds its items in reverse, yet the panel lists them by their orders 200,
            // 300, 400 and 500. The Group flag shows as stacked and NoText as no text.
            Assert.Equal(new[]
            {
                "  pulldown AnalysisAndCodeCheck: Analysis &\\nCode Check (help Url ROBOT_STRUCTURAL_ANALYSIS)",
                "    button RobotStructuralAnalysisLink: Robot Structural Analysis Link (help Url DRevit2Robot)",
                "  button Cloud: Analyze in Cloud (disabled) (help Url Cloud)",
                "  separator",
                "  button Results.Manager: Results Manager (stacked) (no text)",
                "  button Results.Explorer: Results Explorer (stacked)",
            }, lines.Skip(panel + 1).Take(6));
            // Running a disabled button reports an error instead of running it.
            Assert.Contains("error: Cloud is disabled", lines);
        }

        [Fact]
        public void OrdersKeepTheirFlagsApartAndSortByTheLowerHalf()
        {
            // The flags go to the upper 32 bits (here 3) and the order 100, hex 64, to the lower
            // bits; GetFlags and GetOrder take the two halves apart again.
            long order = OrderFlagsTools.MakeOrder(100, OrderFlags.NoText | OrderFlags.Group);
            Assert.Equal(0x3_0000_0064L, order);
            Assert.Equal(OrderFlags.NoText | OrderFlags.Group, OrderFlagsTools.GetFlags(order));
            Assert.Equal(100, OrderFlagsTools.GetOrder(order));
            // As a raw long this order is larger than 200 with no flags, yet Compare ranks it
            // lower, because only the lower half counts.
            Assert.True(OrderFlagsTools.Compare(order, OrderFlagsTools.MakeOrder(200, 0)) < 0);
        }

        [Fact]
        public void TheResolverMapsAnyVersionOfItsOwnFileToItself()
        {
            // Reflection reaches the non-public static resolve handler, which is invoked with a
            // null sender, as the event would call it.
            var resolve = typeof(Autodesk.Revit.DB.StructuralRibbon.Application).Assembly.GetType("Autodesk.Revit.DB.StructuralRibbon.AssemblyResolver")
                .GetMethod("CurrentDomain_AssemblyResolve", BindingFlags.Static | BindingFlags.NonPublic);
            Func<string, object> request = name => resolve.Invoke(null, new object[] { null, new ResolveEventArgs(name) });
            // A request for the ribbon assembly's name in other letter case and with a version
            // returns the loaded assembly itself.
            Assert.Same(typeof(StructuralRibbonIntegrator).Assembly, request("autodesk.revit.structuralribbon, Version=2021.0.0.0, Culture=neutral"));
            // A name that merely starts with the ribbon assembly's name gets null, which leaves
            // the runtime to go on looking.
            Assert.Null(request("Autodesk.Revit.StructuralRibbon.Extra, Version=2021.0.0.0"));
        }
    }

    /// <summary>Another add-in that puts its buttons on the structural-analysis panel through the integrator.</summary>
    public class IntegratingAddIn : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application)
        {
            // Startup comes before any panel or item call.
            StructuralRibbonIntegrator.Startup(application);
            // The item calls below address the panel by the Name that this returns.
            var panel = StructuralRibbonIntegrator.AnalyzePanel("Structural Analysis", "Analysis", 100);
            string assembly = typeof(IntegratingAddIn).Assembly.Location, tab = Tab.Analyze.ToString();
            // Items are added in descending order, so the listing shows that the panel sorts them.
            StructuralRibbonIntegrator.PushButton(tab, panel.Name, "Results.Explorer", "Results Explorer", OrderFlagsTools.MakeOrder(500, OrderFlags.Group), assembly, "Results.Explorer", imagePath: null, largeImagePath: null);
            StructuralRibbonIntegrator.PushButton(tab, panel.Name, "Results.Manager", "Results Manager", OrderFlagsTools.MakeOrder(400, OrderFlags.Group | OrderFlags.NoText), assembly, "Results.Manager", imagePath: null, largeImagePath: null);
            StructuralRibbonIntegrator.AddSeparator(tab, panel.Name, 300);
            StructuralRibbonIntegrator.PushButton(tab, panel.Name, "Cloud", "Analyze in Cloud", 200, assembly, "Cloud", imagePath: null, largeImagePath: null, helpPath: "Cloud", helpType: ContextualHelpType.Url);
            // Disables Cloud by its item name; the listing then marks it as disabled.
            StructuralRibbonIntegrator.EnableItem("Cloud", false);
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application) { return Result.Succeeded; }
    }
}
