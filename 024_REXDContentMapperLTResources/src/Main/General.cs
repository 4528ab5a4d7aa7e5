using REX.ContentGenerator.Families;
using REX.DContentMapperLT.Resources.Strings;

namespace REX.DContentMapperLT.Main
{
    internal static class General
    {
        /// <summary>
        /// The destination shown for an unmapped element.
        /// </summary>
        public static string DefaultText { get { return Texts.Deafault; } }

        /// <summary>
        /// The regional settings' catalogue that holds the category's databases.
        /// </summary>
        public static string GetCategory(ECategoryType category)
        {
            switch (category)
            {
                case ECategoryType.Material: return Texts.General_Materials;
                case ECategoryType.Rebar: return Texts.General_Rebars;
                default: return Texts.General_DBSections;
            }
        }
    }
}
