/*
 * Runs on FailuresProcessing while AXMImporterApp has it registered for a FormIt import, and
 * removes two known import warnings from the transaction. When that removal leaves no warnings and
 * ErrorUtils reports no customer message, it posts a single LostAcisObjectsOnImport message in
 * their place.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using System.Collections.Generic;

namespace AXMImporterWrapper
{
    /// <summary>
    /// Class to handle import failures.
    /// </summary>
    public class FailureHandler
    {
        /// <summary>
        /// Handles the failures processing event.
        /// </summary>
        /// <param name="sender">An object that triggers this event.</param>
        /// <param name="e">Event arguments that represents the event.</param>
        public static void FailuresProcessing(object sender, FailuresProcessingEventArgs e)
        {
            FailuresAccessor failuresAccessor = e.GetFailuresAccessor();

            IList<FailureMessageAccessor> warnings = failuresAccessor.GetFailureMessages(FailureSeverity.Warning);
            if (warnings.Count > 0)
            {
                List<FailureDefinitionId> targetFailureIds = new List<FailureDefinitionId>();
                targetFailureIds.Add(BuiltInFailures.ImportFailures.LostAcisObjectsOnImport);
                targetFailureIds.Add(BuiltInFailures.ImportFailures.ATFContainedUnsupportedGeometricData);

                foreach (FailureMessageAccessor warning in warnings)
                {
                    if (targetFailureIds.Contains(warning.GetFailureDefinitionId()))
                    {
                        failuresAccessor.DeleteWarning(warning);
                    }
                }

                // Warnings are counted again rather than tracked. For example, with only a
                // LostAcis and an ATFContained warning, both are deleted, zero remain, and one new
                // message is posted. If any other warning remains, nothing is posted.
                if (failuresAccessor.GetFailureMessages(FailureSeverity.Warning).Count == 0)
                {
                    if (!ErrorUtils.hasCustomerMsg())
                    {
                        failuresAccessor.PostFailure(new FailureMessage(BuiltInFailures.ImportFailures.LostAcisObjectsOnImport));
                    }
                }
            }
        }
    }
}
