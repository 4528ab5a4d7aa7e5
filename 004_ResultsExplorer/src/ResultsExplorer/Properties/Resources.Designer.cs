namespace ResultsExplorer.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ResultsExplorer.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Self weight.
        /// </summary>
        internal static string AnalysisSelfWeightIgnore {
            get {
                return ResourceManager.GetString("AnalysisSelfWeightIgnore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to *{0}.
        /// </summary>
        internal static string COMBO_FORMAT_DefaultUnit {
            get {
                return ResourceManager.GetString("COMBO_FORMAT_DefaultUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating the view....
        /// </summary>
        internal static string Dialog_CreateView {
            get {
                return ResourceManager.GetString("Dialog_CreateView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no display styles for this result..
        /// </summary>
        internal static string Dialog_NoStyles {
            get {
                return ResourceManager.GetString("Dialog_NoStyles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resuming the download....
        /// </summary>
        internal static string Dialog_ResumeDownload {
            get {
                return ResourceManager.GetString("Dialog_ResumeDownload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No results are selected..
        /// </summary>
        internal static string Dialog_Verification_NoResults_Selection {
            get {
                return ResourceManager.GetString("Dialog_Verification_NoResults_Selection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap done {
            get {
                object obj = ResourceManager.GetObject("done", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The results data are not consistent..
        /// </summary>
        internal static string Exception_DataNotConsistent {
            get {
                return ResourceManager.GetString("Exception_DataNotConsistent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap failed {
            get {
                object obj = ResourceManager.GetObject("failed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap IMAGE_OK {
            get {
                object obj = ResourceManager.GetObject("IMAGE_OK", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap IMAGE_SpinDown {
            get {
                object obj = ResourceManager.GetObject("IMAGE_SpinDown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap IMAGE_SpinUp {
            get {
                object obj = ResourceManager.GetObject("IMAGE_SpinUp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The results header cannot be read..
        /// </summary>
        internal static string Info_CanNotReadHeader {
            get {
                return ResourceManager.GetString("Info_CanNotReadHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The analysis id is empty..
        /// </summary>
        internal static string PARSER_ERROR_AnalyseIdNullOrEmpty {
            get {
                return ResourceManager.GetString("PARSER_ERROR_AnalyseIdNullOrEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no desktop client..
        /// </summary>
        internal static string PARSER_ERROR_DesktopClientNull {
            get {
                return ResourceManager.GetString("PARSER_ERROR_DesktopClientNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The id is not valid..
        /// </summary>
        internal static string PARSER_ERROR_IdNotValid {
            get {
                return ResourceManager.GetString("PARSER_ERROR_IdNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The load case {0} has no data..
        /// </summary>
        internal static string PARSER_ERROR_LoadCaseNoData {
            get {
                return ResourceManager.GetString("PARSER_ERROR_LoadCaseNoData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The project id is empty..
        /// </summary>
        internal static string PARSER_ERROR_ProjectIdIsNullOrEmpty {
            get {
                return ResourceManager.GetString("PARSER_ERROR_ProjectIdIsNullOrEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The project was not found..
        /// </summary>
        internal static string PARSER_ERROR_ProjectNotFound {
            get {
                return ResourceManager.GetString("PARSER_ERROR_ProjectNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The results of {0} have no ids..
        /// </summary>
        internal static string PARSER_ERROR_ResultsIdsNullOrEmpty {
            get {
                return ResourceManager.GetString("PARSER_ERROR_ResultsIdsNullOrEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap progress {
            get {
                object obj = ResourceManager.GetObject("progress", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ResultsManager_32 {
            get {
                object obj = ResourceManager.GetObject("ResultsManager_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        internal static string String_CaptionWarning {
            get {
                return ResourceManager.GetString("String_CaptionWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max.
        /// </summary>
        internal static string String_MAX {
            get {
                return ResourceManager.GetString("String_MAX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min.
        /// </summary>
        internal static string String_MIN {
            get {
                return ResourceManager.GetString("String_MIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color map.
        /// </summary>
        internal static string STYLE_FORMAT_ColorMapOneForAll {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_ColorMapOneForAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color map (other).
        /// </summary>
        internal static string STYLE_FORMAT_ColorMapOther {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_ColorMapOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        internal static string STYLE_FORMAT_Default {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deformation.
        /// </summary>
        internal static string STYLE_FORMAT_Deformation {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_Deformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diagram {0}.
        /// </summary>
        internal static string STYLE_FORMAT_Diagram {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_Diagram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diagram (other).
        /// </summary>
        internal static string STYLE_FORMAT_DiagramOther {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_DiagramOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Envelope diagram {0}.
        /// </summary>
        internal static string STYLE_FORMAT_EnvelopeDiagram {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_EnvelopeDiagram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Global system.
        /// </summary>
        internal static string STYLE_FORMAT_Global_System {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_Global_System", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Global system X.
        /// </summary>
        internal static string STYLE_FORMAT_Global_System_Direct_X {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_Global_System_Direct_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Global system Y.
        /// </summary>
        internal static string STYLE_FORMAT_Global_System_Direct_Y {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_Global_System_Direct_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Global system Z.
        /// </summary>
        internal static string STYLE_FORMAT_Global_System_Direct_Z {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_Global_System_Direct_Z", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local system X.
        /// </summary>
        internal static string STYLE_FORMAT_Local_System_Direct_X {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_Local_System_Direct_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local system Y.
        /// </summary>
        internal static string STYLE_FORMAT_Local_System_Direct_Y {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_Local_System_Direct_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local system Z.
        /// </summary>
        internal static string STYLE_FORMAT_Local_System_Direct_Z {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_Local_System_Direct_Z", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Moment {0}.
        /// </summary>
        internal static string STYLE_FORMAT_Moment {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_Moment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Panel span direction.
        /// </summary>
        internal static string STYLE_FORMAT_Panel_Span_Dir {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_Panel_Span_Dir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to reduction factor.
        /// </summary>
        internal static string STYLE_FORMAT_ReductionFactor {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_ReductionFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to reduction percentage.
        /// </summary>
        internal static string STYLE_FORMAT_ReductionPercentage {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_ReductionPercentage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to reinforcement bottom.
        /// </summary>
        internal static string STYLE_FORMAT_Reinforcement_Bottom {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_Reinforcement_Bottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to reinforcement left.
        /// </summary>
        internal static string STYLE_FORMAT_Reinforcement_Left {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_Reinforcement_Left", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to reinforcement right.
        /// </summary>
        internal static string STYLE_FORMAT_Reinforcement_Right {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_Reinforcement_Right", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to reinforcement top.
        /// </summary>
        internal static string STYLE_FORMAT_Reinforcement_Top {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_Reinforcement_Top", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to transverse reinforcement density.
        /// </summary>
        internal static string STYLE_FORMAT_Transverse_Density {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_Transverse_Density", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vector {0}.
        /// </summary>
        internal static string STYLE_FORMAT_Vector {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_Vector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vector (other).
        /// </summary>
        internal static string STYLE_FORMAT_VectorOther {
            get {
                return ResourceManager.GetString("STYLE_FORMAT_VectorOther", resourceCulture);
            }
        }
    }
}
