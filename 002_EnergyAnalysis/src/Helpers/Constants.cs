namespace EnergyAnalysis.Helpers
{
    public static class Constants
    {
        /// <summary>The kinds of analysis run that the service simulates.</summary>
        public enum InsightRunType
        {
            Annual
        }
    }
}
