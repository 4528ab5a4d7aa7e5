// The strongly typed accessor of Resources.resx.
namespace EnergyAnalysis.Properties
{
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("EnergyAnalysis.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>Looks up a localized string similar to Analysis cancelled.</summary>
        internal static string StringAnalysisCancelled { get { return ResourceManager.GetString("StringAnalysisCancelled"); } }

        /// <summary>Looks up a localized string similar to Do not show this message again.</summary>
        internal static string StringCompleteEAMChkBoxTxt { get { return ResourceManager.GetString("StringCompleteEAMChkBoxTxt"); } }

        /// <summary>Looks up a localized string similar to About the energy analysis model.</summary>
        internal static string StringCompleteEAMHelpTxt { get { return ResourceManager.GetString("StringCompleteEAMHelpTxt"); } }

        /// <summary>Looks up a localized string similar to The energy analysis model was created..</summary>
        internal static string StringCompleteEAMText { get { return ResourceManager.GetString("StringCompleteEAMText"); } }

        /// <summary>Looks up a localized string similar to Energy analysis model created.</summary>
        internal static string StringCompleteEAMTitle { get { return ResourceManager.GetString("StringCompleteEAMTitle"); } }

        /// <summary>Looks up a localized string similar to About the energy analysis model.</summary>
        internal static string StringExistingEAMHelpTxt { get { return ResourceManager.GetString("StringExistingEAMHelpTxt"); } }

        /// <summary>Looks up a localized string similar to The model already has an energy analysis model..</summary>
        internal static string StringExistingEAMMainInstruction { get { return ResourceManager.GetString("StringExistingEAMMainInstruction"); } }

        /// <summary>Looks up a localized string similar to Existing energy analysis model.</summary>
        internal static string StringExistingEAMTitle { get { return ResourceManager.GetString("StringExistingEAMTitle"); } }

        /// <summary>Looks up a localized string similar to Generate Insight.</summary>
        internal static string StringGenerateInsights { get { return ResourceManager.GetString("StringGenerateInsights"); } }

        /// <summary>Looks up a localized string similar to This model was already submitted for analysis. You can view its results..</summary>
        internal static string StringInsightExistingRun { get { return ResourceManager.GetString("StringInsightExistingRun"); } }

        /// <summary>Looks up a localized string similar to The analysis could not be submitted. Please try again later..</summary>
        internal static string StringInsightFailedRetryText { get { return ResourceManager.GetString("StringInsightFailedRetryText"); } }

        /// <summary>Looks up a localized string similar to Submission failed.</summary>
        internal static string StringInsightFailedRetryTitle { get { return ResourceManager.GetString("StringInsightFailedRetryTitle"); } }

        /// <summary>Looks up a localized string similar to The energy analysis was not submitted..</summary>
        internal static string StringInsightFailedSubmission { get { return ResourceManager.GetString("StringInsightFailedSubmission"); } }

        /// <summary>Looks up a localized string similar to The energy analysis was submitted..</summary>
        internal static string StringInsightSuccessfulSubmission { get { return ResourceManager.GetString("StringInsightSuccessfulSubmission"); } }

        /// <summary>Looks up a localized string similar to Update the energy analysis model.</summary>
        internal static string StringInsightUpdateExistingEAM { get { return ResourceManager.GetString("StringInsightUpdateExistingEAM"); } }

        /// <summary>Looks up a localized string similar to Create the energy analysis model anew from the current model..</summary>
        internal static string StringInsightUpdateExistingEAMSupportingText { get { return ResourceManager.GetString("StringInsightUpdateExistingEAMSupportingText"); } }

        /// <summary>Looks up a localized string similar to Use the existing energy analysis model.</summary>
        internal static string StringInsightUseExistingEAM { get { return ResourceManager.GetString("StringInsightUseExistingEAM"); } }

        /// <summary>Looks up a localized string similar to Submit the energy analysis model as it is..</summary>
        internal static string StringInsightUseExistingEAMSupportingText { get { return ResourceManager.GetString("StringInsightUseExistingEAMSupportingText"); } }

        /// <summary>Looks up a localized string similar to View the results.</summary>
        internal static string StringInsightViewStatusButtonText { get { return ResourceManager.GetString("StringInsightViewStatusButtonText"); } }

        /// <summary>Looks up a localized string similar to Always create the energy analysis model.</summary>
        internal static string StringMissingEAMChkBoxTxt { get { return ResourceManager.GetString("StringMissingEAMChkBoxTxt"); } }

        /// <summary>Looks up a localized string similar to About the energy analysis model.</summary>
        internal static string StringMissingEAMHelpTxt { get { return ResourceManager.GetString("StringMissingEAMHelpTxt"); } }

        /// <summary>Looks up a localized string similar to The model has no energy analysis model..</summary>
        internal static string StringMissingEAMMainInstruction { get { return ResourceManager.GetString("StringMissingEAMMainInstruction"); } }

        /// <summary>Looks up a localized string similar to Create the energy analysis model.</summary>
        internal static string StringMissingEAMOptionTxt { get { return ResourceManager.GetString("StringMissingEAMOptionTxt"); } }

        /// <summary>Looks up a localized string similar to No energy analysis model.</summary>
        internal static string StringMissingEAMTitle { get { return ResourceManager.GetString("StringMissingEAMTitle"); } }

        /// <summary>Looks up a localized string similar to The model has no mass elements to analyse..</summary>
        internal static string StringNoMassingElement { get { return ResourceManager.GetString("StringNoMassingElement"); } }
    }
}
