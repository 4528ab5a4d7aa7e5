/*
 * Acts as a Revit add-in entry point that either hands off to a separately loaded main application
 * or, on older Revit builds, answers two generative design commands with an upgrade notice. On
 * 2022 builds at update 1 or later, OnStartup loads a DLL from this assembly's folder, creates its
 * App type by reflection and calls its Init. The instance and its type are kept in fields so that
 * OnShutdown can forward to that object's OnShutdown. Otherwise two built-in command IDs are bound
 * to a handler that shows an incompatibility dialog, and OnStartup reports success on every path.
 */
using System;
using System.IO;
using System.Reflection;
using Autodesk.Revit.GenerativeDesign.Application.Properties;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.GenerativeDesign.Application
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    class App : IExternalApplication
    {
        /// <summary>
        /// Set only when the loaded main application was created; OnShutdown checks for null here
        /// to skip forwarding.
        /// </summary>
        private IExternalApplication _mainApp;

        private Type _mainAppType;

        public Autodesk.Revit.UI.Result OnStartup(UIControlledApplication application)
        {
            try
            {
                string version = application.ControlledApplication.VersionNumber;
                string subVersion = application.ControlledApplication.SubVersionNumber;

                // The sixth character of the subversion is read as the update digit, so "2022.1"
                // gives 1 and takes the loading path, while "2022.0.3" gives 0 and falls to the
                // placeholder bindings. A subversion of exactly "2022." would throw on the index,
                // which the catch below absorbs.
                if (version.StartsWith("2022") && subVersion.StartsWith("2022.")
                    && Char.GetNumericValue(subVersion[5]) >= 1)
                {

                    var assembly = Assembly.LoadFrom(
                        Path.Combine(
                            Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                            "Autodesk.Revit.GenerativeDesignMain.Application.dll"));
                    // Each failed step below returns success without binding the placeholders, so
                    // Revit keeps loading and this add-in binds neither command.
                    if (null == assembly)
                    {
                        return Result.Succeeded;
                    }
                    _mainAppType = assembly.GetType(
                        "Autodesk.Revit.GenerativeDesignMain.Application.App");
                    if (null == _mainAppType)
                    {
                        return Result.Succeeded;
                    }
                    _mainApp = Activator.CreateInstance(_mainAppType) as IExternalApplication;
                    if (null == _mainApp)
                    {
                        return Result.Succeeded;
                    }
                    var initMethod = _mainAppType.GetMethod("Init");
                    if (null == initMethod)
                    {
                        return Result.Succeeded;
                    }

                    // Init receives the same UIControlledApplication that Revit passed here; the
                    // main object's own OnStartup is not called.
                    initMethod.Invoke(_mainApp, new object[] { application });
                }
                else
                {
                    // A command ID this Revit build doesn't define yields null and is skipped.
                    RevitCommandId commandId1 = RevitCommandId.LookupCommandId("ID_GENERATIVE_DESIGN_EXPLORE_OUTCOMES");
                    if (null != commandId1)
                    {
                        var commandBinding = application.CreateAddInCommandBinding(commandId1);
                        commandBinding.CanExecute += CanExecutePlaceholder;
                        commandBinding.Executed += ShowMessage;
                    }
                    
                    RevitCommandId commandId2 = RevitCommandId.LookupCommandId("ID_GENERATIVE_DESIGN_CREATE_STUDY");
                    if (null != commandId2)
                    {
                        var commandBinding = application.CreateAddInCommandBinding(commandId2);
                        commandBinding.CanExecute += CanExecutePlaceholder;
                        commandBinding.Executed += ShowMessage;
                    }
                }                               
            }
            catch
            {
                
            }
            // Exceptions from loading or binding are swallowed, so a failure here never stops
            // Revit from starting.
            return Result.Succeeded;
        }

        public Autodesk.Revit.UI.Result OnShutdown(UIControlledApplication application)
        {
            if (null == _mainApp || null == _mainAppType)
            {
                return Result.Succeeded;
            }
            try
            {
                // If the method is missing, GetMethod returns null and Invoke throws, which the
                // catch absorbs.
                var shutdownMethod = _mainAppType.GetMethod("OnShutdown");
                shutdownMethod.Invoke(_mainApp, new object[] { application });
            }
            catch
            {

            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Enables the bound commands only while a document is open.
        /// </summary>
        private void CanExecutePlaceholder(System.Object sender, CanExecuteEventArgs e)
        {
            if (null == e.ActiveDocument)
            {
                e.CanExecute = false;
                return;
            }
            e.CanExecute = true;
        }

        private void ShowMessage(System.Object sender, ExecutedEventArgs e)
        {
           
            // Set as the dialog Id, while the footer text wraps the help message in an anchor
            // element.
            string helpLink = "ID_GENERATIVE_DESIGN_TS_UPGRADEREQUIRED";
            TaskDialog dlg = new TaskDialog(Resources.IncompatibleTitle)
            {
                Id = helpLink,
                MainContent = Resources.IncompatibleMessage,
                CommonButtons = TaskDialogCommonButtons.Ok,
                MainIcon = TaskDialogIcon.TaskDialogIconInformation,
                TitleAutoPrefix = false,
                FooterText = "<a href=\"#\">" + Resources.IncompatibleHelpLinkMsg + "</a>"
            };
            dlg.Show();
        }
    }
}
