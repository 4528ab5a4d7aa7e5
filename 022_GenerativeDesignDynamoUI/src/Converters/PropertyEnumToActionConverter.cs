/*
 * Turns a WPF collection-view group keyed by a PropertyEnum validation category into the action
 * text shown for that group, taken from the localized resources. Groups keyed by anything else
 * fall back to their text form, and the conversion runs one way only.
 */
using GenerativeDesign.Dynamo.Interfaces.Validation;
using GenerativeDesign.Dynamo.UI.Properties;
using System;
using System.Windows.Data;


namespace GenerativeDesign.Dynamo.UI.Converters
{
    [ValueConversion(typeof(CollectionViewGroup), typeof(string))]
    public class PropertyEnumToActionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object name;
            PropertyEnum enumValue;

            // The pattern match and the assignment to name happen together, so only a
            // CollectionViewGroup whose Name is a PropertyEnum reaches the switch below.
            if (value is CollectionViewGroup viewGroup && (name = viewGroup.Name) is PropertyEnum)
            {
                enumValue = (PropertyEnum)name;
            }
            else if (value == null)
            {
                // Null is tested only after the group test fails, so a null value returns null
                // instead of reaching ToString.
                return null;
            }
            else
            {   
                // Anything else, such as a group keyed by a string or a bare PropertyEnum not
                // wrapped in a group, is shown as its own ToString text.
                return value.ToString();
            }
            
            switch (enumValue)
            {
                case PropertyEnum.ExportName:
                    // ExportName has no resource action, so the enum member's own name,
                    // "ExportName", is shown.
                    return enumValue.ToString();
                case PropertyEnum.ExportUnresolvedNodes:
                    return Resources.ErrorState_UnresolvedNodesError_Action;
                case PropertyEnum.ExportUnresolvedCustomNodes:
                    return Resources.ErrorState_UnresolvedCustomNodesError_Action;
                case PropertyEnum.ExportNodesInErrorState:
                    return Resources.ErrorState_NodesInErrorStateError_Action;
                case PropertyEnum.MissingInputs:
                    return Resources.ErrorState_MissingInputsError_Action;
                case PropertyEnum.MissingOutputs:
                    return Resources.ErrorState_MissingOutputsError_Action;
                case PropertyEnum.ExportStepSizeValues:
                    return Resources.ErrorState_StepValueError_Action;
                case PropertyEnum.DuplicateInputs:
                    return Resources.ErrorState_DuplicateInputsError_Action;
                case PropertyEnum.DuplicateOutputs:
                    return Resources.ErrorState_DuplicateOutputsError_Action;
                case PropertyEnum.ExportUnsupportedOutputs:
                    return Resources.ErrorState_UnsupportedOutputsError_Action;
                case PropertyEnum.ExportUnsupportedInputs:
                    return Resources.ErrorState_UnsupportedInputsError_Action;
                case PropertyEnum.ExportActiveGateEnabledNodes:
                    return Resources.ErrorState_ActiveGateNodesError_Action;
                case PropertyEnum.NeedsCaching:
                    return Resources.ErrorState_NeedsCacheing_Action;
                case PropertyEnum.ImpossibleNodes:
                    return Resources.ErrorState_ImpossibleNodes_Action;
                case PropertyEnum.DuplicateFileReferenceNames:
                    return Resources.ErrorState_DuplicatedFileReferenceNames_Action;
                // An enum member not listed above falls back to ToString on the group object
                // itself, not on the enum member.
                default: 
                    return value.ToString(); 
            }
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Bindings that use this converter must be one-way, because converting action text
            // back into a group throws.
            throw new NotSupportedException();
        }

    }

}
