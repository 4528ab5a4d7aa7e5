namespace Autodesk.Revit.GenerativeDesign.Application.Properties
{
    /// <summary>
    /// Strongly typed access to the strings in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Revit.GenerativeDesign.Application.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string IncompatibleTitle => ResourceManager.GetString("IncompatibleTitle", Culture);

        internal static string IncompatibleMessage => ResourceManager.GetString("IncompatibleMessage", Culture);

        internal static string IncompatibleHelpLinkMsg => ResourceManager.GetString("IncompatibleHelpLinkMsg", Culture);
    }
}
