using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.DotNetRoots.Units;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    /// <summary>
    /// Provides the functionality to develop a UI pages for the application not written in C/C++
    /// </summary>
    public interface IRuleUIBuilder
    {
        /// <summary>
        /// Size of the rule dialog sheet, used by the SheetDimension property. The values are fixed
        /// integers (0, 1, 2) and should not be renumbered.
        /// </summary>
        public enum eSheetDimension
        {
            /// <summary>
            /// Standard sheet size.
            /// </summary>
            kStandard = 0,    // use the standard size
            /// <summary>
            /// Large sheet size.
            /// </summary>
            kBig      = 1,   // use the large size
            /// <summary>
            /// Custom sheet size.
            /// </summary>
            kCustom   = 2     // use the custom size
        };

        /// <summary>
        /// Kind of predefined selector placed by AddSelector. The value decides which catalogue the
        /// list is filled from, and the filter strings narrow that list. The integer values 0 to 3
        /// are fixed and should not be renumbered.
        /// </summary>
        public enum eSelectorType
        {
            /// <summary>
            /// Selector that lists profiles.
            /// </summary>
            kProfile  = 0,   // filter profiles 
            /// <summary>
            /// Selector that lists materials.
            /// </summary>
            kMaterial = 1,   // filter materials
            /// <summary>
            /// Selector that lists welds.
            /// </summary>
            kWeld     = 2,   // filter welds
            /// <summary>
            /// Selector that lists bolts.
            /// </summary>
            kBolt     = 3    // filter bolts
        };

        /* properties */
        /// <summary>
        /// index of first piece of bitmap on resource dll file, default value 0
        /// used when calling method BuildRulePage(int nTitleId, int nGroupId, string resourceDllName, string imageResName), to know which 
        /// resource section to read
        /// </summary>
        int FirstPageBitmapIdx { get; set; } 
        /// <summary>
        /// resource id for the sheet prompt 
        /// </summary>
        int SheetPromptId { get; set; }
        /// <summary>
        /// sheet size to be used for the sheet 
        /// </summary>
        eSheetDimension SheetDimension { get; set; } 

        /* functions */
        /// <summary>
        /// used to build a new UI page bitmap picture has width - 29pixels and height 19pixels page
        /// </summary>
        /// <param name="nTitleId"> a resource id, will be used as a title for the page </param>
        /// <param name="nGroupId"> a resource id, will be used as a title for the input objects group</param>
        /// <param name="nImageIdFromDB"> effective only when BuildRuleImage is not used, it is fall-back index </param>
        /// <returns> sequential number of created page, 0 for the first page </returns>
        int BuildRulePage(int nTitleId, int nGroupId, int nImageIdFromDB);
        /// <summary>
        /// used to build a new UI page 
        /// bitmap picture has width - 29pixels and height 19pixels
        /// </summary>
        /// <param name="nTitleId"> a resource id, will be used as a title for the page </param>
        /// <param name="nGroupId"> a resource id, will be used as a title for the input objects group </param>
        /// <param name="resourceDllName"> the resource DLL file delivering the image data, this parameter may be passed as 0 or NULL, if there is no need to use resource DLL </param>
        /// <param name="imageResName"> a resource identifier gathering a complete bitmap section </param>
        /// <returns> sequential number of created page, 0 for the first page </returns>
        int BuildRulePage(int nTitleId, int nGroupId, string resourceDllName, string imageResName );

        /// <summary>
        /// used to add text box to the page defined by index
        /// by default set the state to accomplished and allows to set by click
        /// </summary>
        /// <param name="nPageId"> a resource identifier for page </param>
        /// <param name="labelId"> a resource id for the label, will be displayed left of the inputfield </param>
        /// <param name="propertyName"> the name of the property the new field is bound to </param>
        /// <param name="propertyType"> the type of the property the new field is bound to </param>
        /// <param name="unitType"> the unit type - if 0 than the field expects a number without unit. The unit
        /// will be handled per the rule. For angle you would use kUnitAngle, for length (e.g. rotation of beam) ?</param>
        void AddTextBox(int nPageId, int labelId, string propertyName, System.Type propertyType, Unit.eUnitType unitType);
        /// <summary>
        /// used to add text box to the page defined by index
        /// </summary>
        /// <param name="nPageId"> a resource identifier for page </param>
        /// <param name="label"> a label text, will be displayed left of the input field </param>
        /// <param name="propertyName"> the name of the property the new field is bound to </param>
        /// <param name="propertyType"> the type of the property the new field is bound to </param>
        /// <param name="unitType"> the unit type - if 0 than the field expects a number without unit. The unit
        /// will be handled per the rule. For angle you would use kUnitAngle, for length (e.g. rotation of beam) ?</param>
        void AddTextBox(int nPageId, string label, string propertyName, System.Type propertyType, Unit.eUnitType unitType);

        /// <summary>
        /// used to add text box to the page defined by index
        /// </summary>
        /// <param name="nPageId"> a resource identifier for page </param>
        /// <param name="labelId"> a resource id for the label, will be displayed right to the checkfield </param>
        /// <param name="propertyName"> the name of the property the new field is bound to </param>
        void AddTextBox(int nPageId, int labelId, string propertyName, System.Type propertyType);
        /// <summary>
        /// used to add text box to the page defined by index
        /// </summary>
        /// <param name="nPageId"> a resource identifier for page </param>
        /// <param name="label"> a label text, will be displayed right of the input field </param>
        /// <param name="propertyName"> the name of the property the new field is bound to </param>
        void AddTextBox(int nPageId, string label, string propertyName, System.Type propertyType);
        /// <summary>
        /// Adds a check box bound to the property named propertyName on the page given by nPageId.
        /// nPageId is the sequential number returned by BuildRulePage, so that page must be built
        /// before any controls are added to it.
        /// </summary>
        void AddCheckBox(int nPageId, string label, string propertyName);

        /// <summary>
        /// used to add selector filled with custom items to the page defined by index
        /// </summary>
        /// <param name="nPageId"> a resource identifier for page </param>
        /// <param name="labelId"> a resource id for the label, will be displayed right to the selectionfield </param>
        /// <param name="propertyName"> the name of the property the new field is bound to </param>
        /// <param name="propertyType"> the type of the property the new field is bound to </param>
        /// <param name="items"> list of user specified items </param>
        void AddSelectorCustom(int nPageId, int labelId, string propertyName, System.Type propertyType, IEnumerable<string> items );
        /// <summary>
        /// Adds a custom selector whose items come from the table named TableName rather than from
        /// a list passed in. The label is given as a resource id.
        /// </summary>
        void AddSelectorCustom(int nPageId, int labelId, string propertyName, string TableName);
        /// <summary>
        /// used to add selector filled with custom items to the page defined by index
        /// </summary>
        /// <param name="nPageId"> a resource identifier for page </param>
        /// <param name="label"> a label text, will be displayed right of the selection field </param>
        /// <param name="propertyName"> the name of the property the new field is bound to </param>
        /// <param name="propertyType"> the type of the property the new field is bound to </param>
        /// <param name="items"> list of user specified items </param>
        void AddSelectorCustom(int nPageId, string label, string propertyName, System.Type propertyType, IEnumerable<string> items);
        /// <summary>
        /// Same as the overload above, but the label is given as plain text instead of a resource
        /// id.
        /// </summary>
        void AddSelectorCustom(int nPageId, string label, string propertyName, string TableName);

        /// <summary>
        /// used to add predefined selector to the page defined by index
        /// </summary>
        /// <param name="nPageId"> a resource identifier for page </param>
        /// <param name="type"> the type of the selector to use </param>
        /// <param name="labelId"> a resource id for the label, will be displayed right to the selectionfield </param>
        /// <param name="propertyName"> the name of the property the new field is bound to </param>
        /// <param name="filter"> list of filter strings, may be empty </param>
        void AddSelector(int nPageId, eSelectorType type, int labelId, string propertyName, IEnumerable<string> filter);
        /// <summary>
        /// used to add predefined selector to the page defined by index
        /// </summary>
        /// <param name="nPageId"> a resource identifier for page </param>
        /// <param name="type"> the type of the selector to use </param>
        /// <param name="label"> a label text, will be displayed right of the selection field </param>
        /// <param name="propertyName"> the name of the property the new field is bound to </param>
        /// <param name="filter"> list of filter strings, may be empty </param>
        void AddSelector(int nPageId, eSelectorType type, string label, string propertyName, IEnumerable<string> filter);

        /// <summary>
        /// used to add bolts selector defined by propertynames to the page defined by index
        /// </summary>
        /// <param name="nPageId"> a resource identifier for page </param>
        /// <param name="label"> a label text, will be displayed right of the selection field </param>
        /// <param name="typePropertyName"> property name for bolt type property </param>
        /// <param name="materialPropertyName"> property name for material type property </param>
        /// <param name="diameterPropertyName"> property name for diameter type property </param>
        /// <param name="setPropertyName"> property name for bolt itself </param>
        void AddBoltSelector(int nPageId, string label, string typePropertyName, string materialPropertyName, string diameterPropertyName, string setPropertyName);


        /// <summary>
        /// used to add anchors selector defined by propertynames to the page defined by index
        /// </summary>
        /// <param name="nPageId"> a resource identifier for page </param>
        /// <param name="label"> a label text, will be displayed right of the selection field </param>
        /// <param name="typePropertyName"> property name for bolt type property </param>
        /// <param name="materialPropertyName"> property name for material type property </param>
        /// <param name="diameterPropertyName"> property name for diameter type property </param>
        /// <param name="setPropertyName"> property name for bolt itself </param>
        /// <param name="lengthPropertyName"> property name for length </param>
        void AddAnchorSelector(int nPageId, string label, string typePropertyName, string materialPropertyName, string diameterPropertyName, string setPropertyName, string lengthPropertyName);

        /// <summary>
        /// used to add connector selector defined by propertynames to the page defined by index
        /// </summary>
        /// <param name="nPageId"> a resource identifier for page </param>
        /// <param name="label"> a label text, will be displayed right of the selection field </param>
        /// <param name="typePropertyName"> property name for bolt type property </param>
        /// <param name="materialPropertyName"> property name for material type property </param>
        /// <param name="diameterPropertyName"> property name for diameter type property </param>
        void AddConnectorSelector(int nPageId, string label, string typePropertyName, string materialPropertyName, string diameterPropertyName);
    }
}
