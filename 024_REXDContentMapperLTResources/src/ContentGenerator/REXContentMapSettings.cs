using System.Collections.Generic;
using REX.ContentGenerator.Families;

namespace REX.ContentGenerator.Map
{
    /// <summary>
    /// How a category is mapped: whether it is shown, and whether its databases may be added, changed and removed.
    /// </summary>
    public class REXContentMapCategorySettings
    {
        public bool Visible { get; set; } = true;

        public bool AllowToAddDatabases { get; set; } = true;
    }

    /// <summary>
    /// The settings of each category; a category gets the default settings on first use.
    /// </summary>
    public class REXContentMapSettings
    {
        private readonly Dictionary<ECategoryType, REXContentMapCategorySettings> settings = new Dictionary<ECategoryType, REXContentMapCategorySettings>();

        public REXContentMapCategorySettings GetSettings(ECategoryType category)
        {
            REXContentMapCategorySettings categorySettings;
            if (!settings.TryGetValue(category, out categorySettings))
                settings[category] = categorySettings = new REXContentMapCategorySettings();
            return categorySettings;
        }
    }
}
