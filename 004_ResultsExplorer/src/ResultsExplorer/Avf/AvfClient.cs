/*
 * Builds Revit Analysis Visualization Framework display styles and result primitives from analysis
 * data. SetStyles fixes the diagram length and picks legend text types. It then caches the
 * document's display styles in DefinedStyles and creates any missing defaults; the flag read by
 * IsDocumentInitialized is set only when this finishes. Visualization maps a physical id to an
 * EVisualization kind, and StyleName turns that kind and a measure into the style name used as the
 * cache key. Visualization_Create reads an IAvfClientData source and sends it to a relative, curve
 * or face builder. Each builder projects points into a field domain, registers or reuses a result
 * schema, and adds primitives to the view's SpatialFieldManager. Styles are attached only to
 * schemas registered for the first time, so DefinedStyles must be filled before any result is
 * created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ResultsExplorer.Sdx;
using SdxWrapper = ResultsExplorer.Sdx.SdxData;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;


namespace ResultsExplorer.Avf
{
    /// <summary>
    /// Abstract base whose protected members are called by subclasses. It shares three pieces of
    /// state across calls: the DefinedStyles cache, MaxDiagramLength and the legend text type ids.
    /// Each of them stays unset until SetStyles runs.
    /// </summary>
    public abstract class AvfClient
    {
        /// <summary>
        /// Index into scalePalette whose intermediate entry in GetAutomaticColors gets an explicit
        /// value of 0, which pins that palette colour to a data value of zero.
        /// </summary>
        private const int ScalePaletteZeroIndex = 12;
        private const int ScalePaletteEntryNumber = 12;
        /// <summary>
        /// Floor for every result schema scale. A product of GetValueMultiplier and a measure's
        /// scale factor that falls below this is raised to it, so a schema scale never reaches
        /// zero. GetValueMultiplier uses the same floor inside itself.
        /// </summary>
        private const double MinimalScale = 1.01e-9;
        /// <summary>
        /// Shared near-zero tolerance. It is used for the model length in GetScaleMultiplier, for
        /// the vertical-member test in GetLocalPlane, and for deciding which end and extreme values
        /// in a curve diagram are flagged.
        /// </summary>
        private const double MinimalValue = 1e-5;
        /// <summary>
        /// Copied into MaxDiagramLength by SetMaxDiagramLength. GetValueMultiplier divides it by a
        /// measure's largest absolute value, so that value multiplied by the resulting scale equals
        /// this constant.
        /// </summary>
        private const double MaxDiagramLengthInch = 1.0;

        #region Definicje
        /// <summary>
        /// Kinds of result display. The members carry consecutive integer values from 0 in
        /// declaration order, and StyleName(int, int) and Visualization work with those integers.
        /// Inserting or reordering members therefore changes which integer ids map to which style.
        /// </summary>
        public enum EVisualization
        {
            Null = 0,
            SurfaceMap,
            DiagramForce,
            DiagramMoment,
            DiagramDisplacement,
            DiagramStress,
            Vector,
            VectorMoment,
            SpanDirection,
            GlobalSystem,
            GlobalSystemDirX,
            GlobalSystemDirY,
            GlobalSystemDirZ,
            LocalSystemDirX,
            LocalSystemDirY,
            LocalSystemDirZ,
            DiagramReinfTop,
            DiagramReinfBottom,
            DiagramReinfLeft,
            DiagramReinfRight,
            DiagramReinfTransDensity,
            DiagramReductionFactor,
            DiagramReductionPercentage,
            Deformation,
            DiagramOther,
            SurfaceMapOther,
            VectorOther,
            VectorMomentOther,
            Marker,
            LtdArea
        }
        #endregion

        /// <summary>
        /// Clears the cached state. After this call IsDocumentInitialized returns false and
        /// DefinedStyles is null, so CreateStyle, GetStyle and Visualization_SetResultSchemaStyle
        /// need SetStyles or GetDefinedStyles first. With MaxDiagramLength at 0, GetValueMultiplier
        /// returns only its floor: for an absolute maximum of 50 it gives Max(0/50, 1.01e-9) =
        /// 1.01e-9.
        /// </summary>
        protected void Reset()
        {
            this.MaxDiagramLength = 0.0;
            this.DefinedStyles = null;
            this.isStyleDefined = false;
        }

    /// <summary>
    /// Must run before any style or schema scale is computed, because GetScaleMultiplier and
    /// GetValueMultiplier both read MaxDiagramLength. A null document leaves the previous value in
    /// place.
    /// </summary>
    protected void SetMaxDiagramLength(Document document)
    {
      if(document == null)
        return;

      //Zamiast MaxDiagramLength z ustawień aplikacji ustawiamy stała wartość
      this.MaxDiagramLength = MaxDiagramLengthInch;

      string scaleUnit = RevitHelpers.Units.GetScaleUnit(document);
    }

        /// <summary>
        /// Returns the view's manager, creating it or replacing it so that its measurement count
        /// equals the number of names, with a minimum of 1. For example, an existing manager with
        /// one measurement and names {"Fx", "Fy"} is deleted together with all its results, and a
        /// new one with two measurements is created. Deleting and creating elements needs an open
        /// transaction on the document. Creating a manager also clears IsLegendPositionSet, so the
        /// legend has to be placed again.
        /// </summary>
        protected SpatialFieldManager GetSpatialFieldManager(Document document, View view, string[] name = null, string[] description = null)
        {
            if((document == null) || (view == null))
                return null;

            SpatialFieldManager m_sfm = SpatialFieldManager.GetSpatialFieldManager(view);
            //Ilosc wyswietlanych wynikow
            int wynikow = name.IsNullOrEmpty() ? 1 : Math.Max(name.Count(), 1);
            if(m_sfm != null) {
                // A manager is never resized here: the count is given only when it is created, so
                // a mismatch is resolved by deleting the old manager. All primitives and schemas
                // it held are lost with it.
                if(m_sfm.NumberOfMeasurements != wynikow) {
                    document.Delete(m_sfm.Id);
                    m_sfm = null;
                }
            }

            if(m_sfm == null) {
                m_sfm = SpatialFieldManager.CreateSpatialFieldManager(view, wynikow);
                this.IsLegendPositionSet = false;
            }

      // Without names the manager keeps whatever measurement names and descriptions it already
      // had.
      if(name.IsNullOrEmpty())
                return m_sfm;

            //Lista nazw wynikow i ich opisow
            List<string> nazwy = new List<string>(wynikow);
            List<string> opisy = new List<string>(wynikow);
            // Blank names are replaced by their index and missing descriptions by empty strings.
            // For example, names {"", "Mz"} with descriptions {"a"} give names {"0", "Mz"} and
            // descriptions {"a", ""}.
            for(int i = 0; i < wynikow; i++) {
                string s = name[i];
                nazwy.Add(string.IsNullOrEmpty(s) ? i.ToString() : s);
                s = description.IsNullOrEmpty() ? string.Empty : description.Count() > i ? description[i] : string.Empty;
                opisy.Add(s);
            }

            // Both lists hold exactly wynikow entries, the same as the manager's measurement
            // count.
            m_sfm.SetMeasurementNames(nazwy);
            m_sfm.SetMeasurementDescriptions(opisy);
            // The legend text type is the second-smallest text size found by SetTextNoteTypes. It
            // stays null, and the manager keeps its own setting, until that method has found a
            // type.
            if(null != this.textLegendHeaderType)
              m_sfm.LegendTextTypeId = this.textLegendHeaderType;

            return m_sfm;
        }

        /// <summary>
        /// Maps an internal key to display text through the resource manager. It falls back to the
        /// key itself when the lookup throws or returns nothing, and returns an empty string for a
        /// null or empty key. StyleName and the false-result builders rely on it for names.
        /// </summary>
        public static string FriendlyName(string uniqueName)
        {
            if(string.IsNullOrEmpty(uniqueName))
                return string.Empty;

            string name = string.Empty;
            try {
                name = ResultsExplorer.Properties.Resources.ResourceManager.GetString(uniqueName);
            } catch {
                name = uniqueName;
            }
            if(string.IsNullOrEmpty(name))
                name = uniqueName;

            return name;
        }

        protected string GetFriendlyName(string uniqueName)
        {
            return AvfClient.FriendlyName(uniqueName);
        }

        /// <summary>
        /// Zero after Reset and the fixed constant after SetMaxDiagramLength. It is the numerator
        /// in both GetValueMultiplier and GetScaleMultiplier.
        /// </summary>
        protected double MaxDiagramLength { get; set; }

        /// <summary>
        /// Cache of the document's analysis display styles, keyed by name. GetDefinedStyles
        /// rebuilds it from the document. CreateStyle removes and adds entries as it deletes and
        /// creates styles, so the cache follows the document as long as styles are changed only
        /// through these methods.
        /// </summary>
        protected Dictionary<string, AnalysisDisplayStyle> DefinedStyles { get; set; }

        /// <summary>
        /// Integer entry point. Both ids must be defined values of their enums, or the result is an
        /// empty string. For example, idVisualization 1 is SurfaceMap, which resolves to the shared
        /// colour-map name whatever the measure is, provided the measure id is defined.
        /// </summary>
        public static string StyleName(int idVisualization, int idMeasure, bool complementary = false)
        {
            if((Enum.IsDefined(typeof(EVisualization), idVisualization) == true) &&(Enum.IsDefined(typeof(SdxWrapper.EMeasure), idMeasure) == true))
                return AvfClient.StyleName((EVisualization)idVisualization, (SdxWrapper.EMeasure)idMeasure, complementary);

            return string.Empty;
        }

        /// <summary>
        /// The names returned here are the DefinedStyles keys that results use to find their style.
        /// Changing a format or a case therefore stops existing document styles from being matched,
        /// and SetDefaultStyles then creates new ones. Diagram, vector and moment names embed the
        /// measure's friendly name in lower case.
        /// </summary>
        public static string StyleName(EVisualization visualization, SdxWrapper.EMeasure measure = SdxWrapper.EMeasure.I_UT_NULL, bool complementary = false)
        {
            switch(visualization) {
                case EVisualization.Marker:
                    return "MyMarkers";
                case EVisualization.DiagramForce:
                case EVisualization.DiagramMoment:
                case EVisualization.DiagramDisplacement:
                case EVisualization.DiagramStress:
                    //Lokalna rekompilacja string.format zrobiona w celue rozpoznania tekstu w resources
                    return string.Format(complementary ? ResultsExplorer.Properties.Resources.STYLE_FORMAT_EnvelopeDiagram: ResultsExplorer.Properties.Resources.STYLE_FORMAT_Diagram, FriendlyName(measure.ToString()).ToLower()).Trim();
                case EVisualization.SurfaceMap:
                    // The measure is ignored here. SetDefaultStyles asks for SurfaceMap twice,
                    // once with no measure and once with surface reinforcement; both calls resolve
                    // to this one name, so the second finds the style made by the first.
                    return ResultsExplorer.Properties.Resources.STYLE_FORMAT_ColorMapOneForAll.Trim();
                case EVisualization.Vector:
                    return string.Format(ResultsExplorer.Properties.Resources.STYLE_FORMAT_Vector, FriendlyName(measure.ToString()).ToLower()).Trim();
                case EVisualization.VectorMoment:
                    return string.Format(ResultsExplorer.Properties.Resources.STYLE_FORMAT_Moment, FriendlyName(measure.ToString()).ToLower()).Trim();
                case EVisualization.SpanDirection:
                    return ResultsExplorer.Properties.Resources.STYLE_FORMAT_Panel_Span_Dir.Trim();
                case EVisualization.LocalSystemDirX:
                    return ResultsExplorer.Properties.Resources.STYLE_FORMAT_Local_System_Direct_X.Trim();
                case EVisualization.LocalSystemDirY:
                    return ResultsExplorer.Properties.Resources.STYLE_FORMAT_Local_System_Direct_Y.Trim();
                case EVisualization.LocalSystemDirZ:
                    return ResultsExplorer.Properties.Resources.STYLE_FORMAT_Local_System_Direct_Z.Trim();
                case EVisualization.GlobalSystemDirX:
                    return ResultsExplorer.Properties.Resources.STYLE_FORMAT_Global_System_Direct_X.Trim();
                case EVisualization.GlobalSystemDirY:
                    return ResultsExplorer.Properties.Resources.STYLE_FORMAT_Global_System_Direct_Y.Trim();
                case EVisualization.GlobalSystemDirZ:
                    return ResultsExplorer.Properties.Resources.STYLE_FORMAT_Global_System_Direct_Z.Trim();
                case EVisualization.GlobalSystem:
                    // This branch returns its resource without Trim, as do DiagramOther,
                    // VectorOther, SurfaceMapOther and the default. Creation and lookup both go
                    // through this method, so the keys still match.
                    // GetDefinedStylesByVisualization compares against the untrimmed VectorOther
                    // resource in the same way.
                    return ResultsExplorer.Properties.Resources.STYLE_FORMAT_Global_System;
                case EVisualization.Deformation:
                    return ResultsExplorer.Properties.Resources.STYLE_FORMAT_Deformation.Trim();
                case EVisualization.DiagramReinfBottom:
                    //Lokalna rekompilacja string.format zrobiona w celue rozpoznania tekstu w resources
                    return string.Format(ResultsExplorer.Properties.Resources.STYLE_FORMAT_Diagram, ResultsExplorer.Properties.Resources.STYLE_FORMAT_Reinforcement_Bottom).Trim();
                case EVisualization.DiagramReinfTop:
                    //Lokalna rekompilacja string.format zrobiona w celue rozpoznania tekstu w resources
                    return string.Format(ResultsExplorer.Properties.Resources.STYLE_FORMAT_Diagram, ResultsExplorer.Properties.Resources.STYLE_FORMAT_Reinforcement_Top).Trim();
                case EVisualization.DiagramReinfLeft:
                    //Lokalna rekompilacja string.format zrobiona w celue rozpoznania tekstu w resources
                    return string.Format(ResultsExplorer.Properties.Resources.STYLE_FORMAT_Diagram, ResultsExplorer.Properties.Resources.STYLE_FORMAT_Reinforcement_Left).Trim();
                case EVisualization.DiagramReinfRight:
                    //Lokalna rekompilacja string.format zrobiona w celue rozpoznania tekstu w resources
                    return string.Format(ResultsExplorer.Properties.Resources.STYLE_FORMAT_Diagram, ResultsExplorer.Properties.Resources.STYLE_FORMAT_Reinforcement_Right).Trim();
                case EVisualization.DiagramReinfTransDensity:
                    //Lokalna rekompilacja string.format zrobiona w celue rozpoznania tekstu w resources
                    return string.Format(ResultsExplorer.Properties.Resources.STYLE_FORMAT_Diagram, ResultsExplorer.Properties.Resources.STYLE_FORMAT_Transverse_Density).Trim();
                case EVisualization.DiagramOther:
                    return ResultsExplorer.Properties.Resources.STYLE_FORMAT_DiagramOther;
                case EVisualization.DiagramReductionFactor:
                    return string.Format(ResultsExplorer.Properties.Resources.STYLE_FORMAT_Diagram, ResultsExplorer.Properties.Resources.STYLE_FORMAT_ReductionFactor).Trim();
                case EVisualization.DiagramReductionPercentage:
                    return string.Format(ResultsExplorer.Properties.Resources.STYLE_FORMAT_Diagram, ResultsExplorer.Properties.Resources.STYLE_FORMAT_ReductionPercentage).Trim();
                case EVisualization.VectorOther:
                    return ResultsExplorer.Properties.Resources.STYLE_FORMAT_VectorOther;
                case EVisualization.SurfaceMapOther:
                    return ResultsExplorer.Properties.Resources.STYLE_FORMAT_ColorMapOther;
                // Reached by Null, VectorMomentOther and LtdArea, so those three kinds share a
                // single name.
                default:
                    return ResultsExplorer.Properties.Resources.STYLE_FORMAT_Default;
            }
        }

        /// <summary>
        /// With the default idMeasure of 0, the name is non-empty only if 0 is a defined EMeasure
        /// value. The false-result builders pass an EFalsePhysical value cast to int here, and it
        /// is read as a visualization id.
        /// </summary>
        protected string GetStyle(int idVisualization, int idMeasure = 0, bool complementary = false)
        {
            return AvfClient.StyleName(idVisualization, idMeasure, complementary);
        }

        /// <summary>
        /// True only after SetDefaultStyles has run to its end. It goes back to false after Reset.
        /// </summary>
        protected bool IsDocumentInitialized()
        {
            return this.isStyleDefined;
        }

        /// <summary>
        /// The order matters. MaxDiagramLength must be set before SetDefaultStyles, whose
        /// span-direction style reads it through GetScaleMultiplier. Text types must be chosen
        /// before legends are built. GetDefinedStyles must fill DefinedStyles before CreateStyle
        /// reads it.
        /// </summary>
        protected void SetStyles(Document document)
        {
            if(document == null)
                return;

            this.SetMaxDiagramLength(document);
            this.SetTextNoteTypes(document);
            this.GetDefinedStyles(document);
            this.SetDefaultStyles(document);
        }

        /// <summary>
        /// Reloads the cache from the document, then groups style names by the kinds each style can
        /// serve, based on which settings it carries. One style can be listed under several kinds,
        /// and a kind with no matching style has no key. A diagram style, for example, is offered
        /// for every diagram kind.
        /// </summary>
        protected Dictionary<EVisualization, List<string>> GetDefinedStylesByVisualization(Document document)
        {
            this.GetDefinedStyles(document);

            Dictionary<EVisualization, List<string>> styles = new Dictionary<EVisualization, List<string>>();
            foreach(string name in this.DefinedStyles.Keys) {
                AnalysisDisplayStyle ads = this.DefinedStyles[name];

                if(ads.HasColoredSurfaceSettings()) {
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.SurfaceMapOther, ads.Name);
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.SurfaceMap, ads.Name);
                }
                if(ads.HasDiagramSettings()) {
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.DiagramReinfTop, ads.Name);
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.DiagramReinfBottom, ads.Name);
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.DiagramReinfLeft, ads.Name);
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.DiagramReinfRight, ads.Name);
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.DiagramReinfTransDensity, ads.Name);
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.DiagramOther, ads.Name);
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.DiagramReductionFactor, ads.Name);
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.DiagramReductionPercentage, ads.Name);
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.DiagramForce, ads.Name);
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.DiagramMoment, ads.Name);
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.DiagramStress, ads.Name);
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.DiagramDisplacement, ads.Name);
                    // Adding these kinds a second time leaves their lists unchanged, because the
                    // helper skips names that are already present.
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.DiagramForce, ads.Name);
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.DiagramMoment, ads.Name);
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.DiagramStress, ads.Name);
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.DiagramDisplacement, ads.Name);
                }

                if(ads.HasVectorSettings()) {
                    // A vector style named exactly like the VectorOther resource goes only under
                    // VectorOther. Other vector styles are sorted by orientation: linear ones
                    // under Vector and SpanDirection, rotational ones under VectorMoment.
                    if(name == ResultsExplorer.Properties.Resources.STYLE_FORMAT_VectorOther) {
                        GetDefinedStylesByVisualization_Add(styles, EVisualization.VectorOther, ads.Name);
                    } else {
                        AnalysisDisplayVectorSettings ars = ads.GetVectorSettings();
                        EVisualization visualization = ars.VectorOrientation == AnalysisDisplayStyleVectorOrientation.Linear ? EVisualization.Vector : EVisualization.VectorMoment;
                        GetDefinedStylesByVisualization_Add(styles, visualization, ads.Name);
                        if(visualization == EVisualization.Vector) {
                            GetDefinedStylesByVisualization_Add(styles, EVisualization.SpanDirection, ads.Name);
                        }
                    }
                }

                if(ads.HasDeformedShapeSettings()) {
                    GetDefinedStylesByVisualization_Add(styles, EVisualization.Deformation, ads.Name);
                }
            }

            return styles;
        }

        /// <summary>
        /// Creates a kind's list the first time that kind is seen, and keeps each name at most once
        /// per kind.
        /// </summary>
        private void GetDefinedStylesByVisualization_Add(Dictionary<EVisualization, List<string>> styles, EVisualization visualization, string name)
        {
            if(styles == null) {
                styles = new Dictionary<EVisualization, List<string>>();
            }

            if(!styles.ContainsKey(visualization)) {
                styles.Add(visualization, new List<string>());
            }

            if(!styles[visualization].Contains(name)) {
                styles[visualization].Add(name);
            }
        }
        
        private string GetStyleName(EVisualization type, SdxWrapper.EMeasure measure, bool complementary = false)
        {
            return StyleName(type, measure, complementary);
        }

    /// <summary>
    /// Collects text note types that have a "Text Size" parameter, keyed by size in ascending
    /// order. When several types have the same size, the first one collected is kept. The smallest
    /// size becomes the legend text, the second the header, and the third the title. For sizes
    /// 0.008, 0.010 and 0.02, the legend, header and title get those three types. With two sizes
    /// the title reuses the header; with one size all three are the same type.
    /// </summary>
    public void SetTextNoteTypes(Document document)
    {
      if(document == null)
        return;

      SortedDictionary<double, ElementId> types = new SortedDictionary<double, ElementId>();
      FilteredElementCollector collector = new FilteredElementCollector(document);
      var textTypes = collector.OfClass(typeof(TextNoteType)).ToElements();

      foreach(var t in textTypes) {
        var text = t as TextNoteType;
        if(text != null) {

          // The parameter is looked up by its name. Types that lack it are skipped, and types
          // whose value cannot be read as a double are ignored by the empty catch.
          var prmt = t.LookupParameter("Text Size");
          if(null == prmt)
            continue;
          try {
            double size = prmt.AsDouble();
            if(!types.ContainsKey(size)) {
              types.Add(size, t.Id);
            }
          } catch { }
        }
      }

            // With no usable type, all three ids keep their earlier values and may still be null.
            // The legend methods then skip setting text types.
            if(!types.IsNullOrEmpty()) {
                int cnt = types.Count;
                this.textLegendType = types.ElementAt(0).Value;
                this.textLegendHeaderType = types.ElementAt(cnt > 1 ? 1 : 0).Value;
                this.textLegendTitleType = cnt > 2 ? types.ElementAt(2).Value : this.textLegendHeaderType;
            }
        }

        /// <summary>
        /// Starts a new dictionary on each call, dropping entries from earlier calls.
        /// Dictionary.Add throws if two styles in the document share a name.
        /// </summary>
        public void GetDefinedStyles(Document document)
        {
            if(document == null)
                return;

            this.DefinedStyles = new Dictionary<string, AnalysisDisplayStyle>();
            FilteredElementCollector fec = new FilteredElementCollector(document);
            ICollection<Element> ic = fec.OfClass(typeof(AnalysisDisplayStyle)).ToElements();

            foreach(AnalysisDisplayStyle ads in ic) {
                this.DefinedStyles.Add(ads.Name, ads);
            }
        }

        /// <summary>
        /// Makes sure each default style exists and fits its kind, reusing or replacing what
        /// GetDefinedStyles found. DefinedStyles must already be filled. The initialised flag is
        /// set last, so if a call throws part way through, the flag stays false.
        /// </summary>
        public void SetDefaultStyles(Document document)
        {
            // Explicit roundings: 0.01 for this surface map and 1 for the direction styles below.
            // The other calls take their rounding from the measure's unit settings in
            // GetDefaultRounding.
            this.CreateStyle(document, EVisualization.SurfaceMap, SdxWrapper.EMeasure.I_UT_NULL, 0.01, false);
            this.CreateStyle(document, EVisualization.DiagramForce, SdxWrapper.EMeasure.I_UT_FORCE, false);
            this.CreateStyle(document, EVisualization.DiagramMoment, SdxWrapper.EMeasure.I_UT_MOMENT, false);
            this.CreateStyle(document, EVisualization.DiagramStress, SdxWrapper.EMeasure.I_UT_STRESS, false);
            this.CreateStyle(document, EVisualization.DiagramDisplacement, SdxWrapper.EMeasure.I_UT_BAR_DISPLACEMENT, false);
            this.CreateStyle(document, EVisualization.Vector, SdxWrapper.EMeasure.I_UT_REACTION_FORCE, false);
            this.CreateStyle(document, EVisualization.VectorMoment, SdxWrapper.EMeasure.I_UT_REACTION_MOMENT, false);
            this.CreateStyle(document, EVisualization.Vector, SdxWrapper.EMeasure.I_UT_DISPLACEMENT, false);
            this.CreateStyle(document, EVisualization.VectorMoment, SdxWrapper.EMeasure.I_UT_ROTATION, false);
            this.CreateStyle(document, EVisualization.SpanDirection, SdxWrapper.EMeasure.I_UT_NULL, 1, false);
            this.CreateStyle(document, EVisualization.GlobalSystem, SdxWrapper.EMeasure.I_UT_NULL, 1, false);
            this.CreateStyle(document, EVisualization.GlobalSystemDirX, SdxWrapper.EMeasure.I_UT_NULL, 1, false);
            this.CreateStyle(document, EVisualization.GlobalSystemDirY, SdxWrapper.EMeasure.I_UT_NULL, 1, false);
            this.CreateStyle(document, EVisualization.GlobalSystemDirZ, SdxWrapper.EMeasure.I_UT_NULL, 1, false);
            // The same four diagram kinds again with complementary set. They get the envelope
            // names and single-colour settings, so each diagram measure ends up with two styles.
            this.CreateStyle(document, EVisualization.DiagramForce, SdxWrapper.EMeasure.I_UT_FORCE, true);
            this.CreateStyle(document, EVisualization.DiagramMoment, SdxWrapper.EMeasure.I_UT_MOMENT, true);
            this.CreateStyle(document, EVisualization.DiagramStress, SdxWrapper.EMeasure.I_UT_STRESS, true);
            this.CreateStyle(document, EVisualization.DiagramDisplacement, SdxWrapper.EMeasure.I_UT_BAR_DISPLACEMENT, true);
            this.CreateStyle(document, EVisualization.Deformation, SdxWrapper.EMeasure.I_UT_DEFORMATION);
            this.CreateStyle(document, EVisualization.DiagramReinfTop, SdxWrapper.EMeasure.I_UT_REINF_AREA_BAR, false);
            this.CreateStyle(document, EVisualization.DiagramReinfBottom, SdxWrapper.EMeasure.I_UT_REINF_AREA_BAR, false);
            this.CreateStyle(document, EVisualization.DiagramReinfLeft, SdxWrapper.EMeasure.I_UT_REINF_AREA_BAR, false);
            this.CreateStyle(document, EVisualization.DiagramReinfRight, SdxWrapper.EMeasure.I_UT_REINF_AREA_BAR, false);
            this.CreateStyle(document, EVisualization.DiagramReinfTransDensity, SdxWrapper.EMeasure.I_UT_REINF_AREA_BAR, false);
            this.CreateStyle(document, EVisualization.SurfaceMap, SdxWrapper.EMeasure.I_UT_REINF_AREA_SURFACE);
            this.CreateStyle(document, EVisualization.DiagramOther, SdxWrapper.EMeasure.I_UT_OTHER_BAR, false);
            this.CreateStyle(document, EVisualization.SurfaceMapOther, SdxWrapper.EMeasure.I_UT_OTHER_SURFACE, false);
            this.CreateStyle(document, EVisualization.VectorOther, SdxWrapper.EMeasure.I_UT_OTHER_VECTOR, false);
            this.CreateStyle(document, EVisualization.Marker, SdxWrapper.EMeasure.I_UT_OTHER_SCALAR, false);
            this.CreateStyle(document, EVisualization.DiagramReductionFactor, SdxWrapper.EMeasure.I_UT_LTD_REDUCTION_FACTOR, false);
            this.CreateStyle(document, EVisualization.DiagramReductionPercentage, SdxWrapper.EMeasure.I_UT_LTD_REDUCTION_PERCENTAGE, false);

            this.isStyleDefined = true;
        }

        /// <summary>
        /// Looks up the rounding from the measure's unit, then delegates to the overload that takes
        /// an explicit rounding.
        /// </summary>
        private void CreateStyle(Document document, EVisualization type, SdxWrapper.EMeasure measure, bool complementary = false)
        {
            double rounding = GetDefaultRounding(document, measure);
            CreateStyle(document, type, measure, rounding, complementary);
        }

        /// <summary>
        /// Reuses a cached style when its settings fit the kind. A style whose settings do not fit
        /// is deleted from the document and the cache, and a new one is built under the same name.
        /// A missing style is also built. Deleting and creating styles needs an open transaction.
        /// </summary>
        private void CreateStyle(Document document, EVisualization type, SdxWrapper.EMeasure measure, double rounding, bool complementary = false)
        {
            if(document == null)
                return;

            string name = GetStyleName(type, measure, complementary);
            bool result;

            AnalysisDisplayStyle style;
            // result starts as the outcome of the lookup. Kinds not listed in the switch, such as
            // Marker, GlobalSystem and the direction arrows, keep it true, so any existing style
            // with their name is kept whatever its settings are.
            if(result = this.DefinedStyles.TryGetValue(name, out style)) {
        switch(type) {
                    case EVisualization.DiagramReinfBottom:
                    case EVisualization.DiagramReinfTop:
                    case EVisualization.DiagramReinfLeft:
                    case EVisualization.DiagramReinfRight:
                    case EVisualization.DiagramReinfTransDensity:
                    case EVisualization.DiagramReductionFactor:
                    case EVisualization.DiagramReductionPercentage:
                        result = style.HasDiagramSettings();
                        break;
                    case EVisualization.DiagramForce:
                    case EVisualization.DiagramMoment:
                    case EVisualization.DiagramDisplacement:
                    case EVisualization.DiagramStress:
                        result = style.HasDiagramSettings();
                        break;
                    case EVisualization.SurfaceMap:
                        result = style.HasColoredSurfaceSettings();
                        break;
                    case EVisualization.Vector:
                    case EVisualization.VectorMoment:
                    case EVisualization.SpanDirection:
                        if(result == style.HasVectorSettings()) {
                            AnalysisDisplayVectorSettings settings = style.GetVectorSettings();
                            // When this branch runs, the orientation decides: VectorMoment needs a
                            // rotational style, while Vector and SpanDirection need a linear one.
                            if(type == EVisualization.VectorMoment) {
                                result = settings.VectorOrientation == AnalysisDisplayStyleVectorOrientation.Rotational;
                            } else {
                                result = settings.VectorOrientation == AnalysisDisplayStyleVectorOrientation.Linear;
                            }
                        }
                        break;
                    case EVisualization.Deformation:
                        result = style.HasDeformedShapeSettings();
                        break;
                    case EVisualization.DiagramOther:
                        result = style.HasDiagramSettings();
                        break;
                    case EVisualization.SurfaceMapOther:
                        result = style.HasColoredSurfaceSettings();
                        break;
                    case EVisualization.VectorOther:
                        result = style.HasVectorSettings();
                        break;
                }

                if(result == false) {
                    document.Delete(style.Id);
                    this.DefinedStyles.Remove(name);
                }
            }

            // Only SpanDirection gets a computed factor: GetScaleMultiplier(document, 0, 1)
            // returns Max(MaxDiagramLength / 1, 1e-5), which is 1.0 once SetMaxDiagramLength has
            // run. Every other kind uses 1.
            if(result == false) {
        double factor = type == EVisualization.SpanDirection ? GetScaleMultiplier(document, 0, 1) : 1;

                // No colour table is passed, so only kinds whose colours come from
                // GetDefaultColorSettings(type) are meant to be built along this path.
                if(this.CreateStyle(document, name, type, factor, rounding, complementary, null, out style)) {
                    this.DefinedStyles.Add(name, style);
                }
            }
        }

        /// <summary>
        /// Creates a display style for one kind. It returns false without creating anything when
        /// the name is already cached; in that case style receives the cached style and the caller
        /// does not add it again. It also returns false when creation throws or the kind has no
        /// branch here, such as Null or VectorMomentOther. Case labels separated by blank lines
        /// still fall through into one shared branch.
        /// </summary>
        private bool CreateStyle(Document document, string name, EVisualization type, double scale, double rounding, bool complementary, Dictionary<double, Color> values, out AnalysisDisplayStyle style)
        {
            style = null;

            if(document == null)
                return false;

            if(GetStyle(name, out style))
                return false;

            try {
                switch(type) {
                    case EVisualization.DiagramForce:
                    case EVisualization.DiagramMoment:
                    case EVisualization.DiagramDisplacement:
                    case EVisualization.DiagramStress:

            case EVisualization.DiagramReinfTop:
            case EVisualization.DiagramReinfBottom:
            case EVisualization.DiagramReinfLeft:
            case EVisualization.DiagramReinfRight:
            case EVisualization.DiagramReinfTransDensity:

            case EVisualization.DiagramReductionFactor:
            case EVisualization.DiagramReductionPercentage:

            case EVisualization.DiagramOther:

            // The rounding is applied both to the diagram labels and, further down, to the legend.
            AnalysisDisplayDiagramSettings diagramSettings = this.GetDefaultDiagramSettings();
            diagramSettings.Rounding = rounding;

                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle(document,
                            name,
                            diagramSettings,
                            this.GetDefaultColorSettings(type, complementary),
                            this.GetDefaultLegendSettings(type, scale, rounding, true));
                        break;
                    // Markers use square marker settings with the given rounding; their legend is
                    // forced hidden in GetDefaultLegendSettings.
                    case EVisualization.Marker:
                        AnalysisDisplayMarkersAndTextSettings markerSettings = this.GetDefaultMarkerSettings();
                        markerSettings.Rounding = rounding;

                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle(document,
                            name, 
                            markerSettings,
                            this.GetDefaultColorSettings(type),
                            this.GetDefaultLegendSettings(type, scale, rounding, true));
                        break;
                    // Both surface-map kinds use plain coloured-surface settings, and their
                    // colours come from the automatic palette.
                    case EVisualization.SurfaceMap:

            case EVisualization.SurfaceMapOther:

            style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle(document,
                            name, 
                            this.GetDefaultColoredSurfaceSettings(),
                            this.GetDefaultColorSettings(type),
                            this.GetDefaultLegendSettings(type, scale, rounding, true));
                        break;
                    // Vector and VectorOther draw linear arrows from the data point with their
                    // values shown, through GetDefaultVectorSettings(false, false, true,
                    // rounding).
                    case EVisualization.Vector:

            case EVisualization.VectorOther:

AnalysisDisplayVectorSettings vectorSettings;

                        vectorSettings = GetDefaultVectorSettings(false, false, true, rounding);

                                                style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle(document,
                            name, 
                            vectorSettings,
                            this.GetDefaultColorSettings(type),
                            this.GetDefaultLegendSettings(type, scale, rounding, true));
                        break;
                    // VectorMoment uses rotational arrows placed at the data point, with values
                    // shown.
                    case EVisualization.VectorMoment:

AnalysisDisplayVectorSettings settings2;

                        settings2 = GetDefaultVectorSettings(true, true, true, rounding);

                                                style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle(document,
                            name, 
                            settings2,
                            this.GetDefaultColorSettings(type),
                            this.GetDefaultLegendSettings(type, scale, rounding, true));
                        break;
                    // Span direction arrows have no value text, rounding 1, line weight 6 and a
                    // hidden legend. The scale passed here is the factor computed in the calling
                    // overload.
                    case EVisualization.SpanDirection:
                        AnalysisDisplayVectorSettings settings3 = GetDefaultVectorSettings(true, false, false, 1);
                        settings3.ArrowLineWeight = 6;
                        settings3.ArrowheadScale = AnalysisDisplayStyleVectorArrowheadScale.One;

                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle(document,
                            name, 
                            settings3,
                            this.GetDefaultColorSettings(type),
                            this.GetDefaultLegendSettings(type, scale, rounding, false));
                        break;
                    // The global system style uses thin arrows, weight 2 with quarter-size heads.
                    // GetDefaultLegendSettings also forces its legend hidden.
                    case EVisualization.GlobalSystem:
                        AnalysisDisplayVectorSettings settings4 = this.GetDefaultVectorSettings(true, false, false, 1);
                        settings4.ArrowLineWeight = 2;
                        settings4.ArrowheadScale = AnalysisDisplayStyleVectorArrowheadScale.Point25;

                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle(document,
                            name, 
                            settings4,
                            this.GetDefaultColorSettings(type),
                            this.GetDefaultLegendSettings(type, scale, rounding, false));
                        break;
                    // The X, Y and Z arrow styles share weight 7 and large heads. They differ only
                    // in the colours chosen by GetDefaultColorSettings.
                    case EVisualization.GlobalSystemDirX:
                    case EVisualization.LocalSystemDirX:
                        AnalysisDisplayVectorSettings settings5 = GetDefaultVectorSettings(true, false, false, 1);
                        settings5.ArrowLineWeight = 7;
                        settings5.ArrowheadScale = AnalysisDisplayStyleVectorArrowheadScale.One25;

                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle(document,
                            name, 
                            settings5,
                            this.GetDefaultColorSettings(type),
                            this.GetDefaultLegendSettings(type, scale, rounding, false));
                        break;
                    case EVisualization.GlobalSystemDirY:
                    case EVisualization.LocalSystemDirY:
                        AnalysisDisplayVectorSettings settings6 = GetDefaultVectorSettings(true, false, false, 1);
                        settings6.ArrowLineWeight = 7;
                        settings6.ArrowheadScale = AnalysisDisplayStyleVectorArrowheadScale.One25;

                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle(document,
                            name, 
                            settings6,
                            this.GetDefaultColorSettings(type),
                            this.GetDefaultLegendSettings(type, scale, rounding, false));
                        break;
                    case EVisualization.GlobalSystemDirZ:
                    case EVisualization.LocalSystemDirZ:
                        AnalysisDisplayVectorSettings settings7 = GetDefaultVectorSettings(true, false, false, 1);
                        settings7.ArrowLineWeight = 7;
                        settings7.ArrowheadScale = AnalysisDisplayStyleVectorArrowheadScale.One25;

                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle(document,
                            name, 
                            settings7,
                            this.GetDefaultColorSettings(type),
                            this.GetDefaultLegendSettings(type, scale, rounding, false));
                        break;
                    // Deformed-shape style. Its legend is forced hidden whatever is passed here.
                    case EVisualization.Deformation:
                        AnalysisDisplayDeformedShapeSettings settings8 = GetDefaultDeformedSettings();

                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle(document,
                            name, 
                            settings8,
                            this.GetDefaultColorSettings(type),
                            this.GetDefaultLegendSettings(type, scale, rounding, false));
                        break;
                    // Colour bands come from the values table, not from the kind.
                    // GetDefaultColorSettings(values) reads values.Values, so this branch needs a
                    // non-empty table.
                    case EVisualization.LtdArea:

            style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle(document,
                            name, 
                            GetDefaultColoredSurfaceSettings(),
                            this.GetDefaultColorSettings(values),
                            this.GetDefaultLegendSettings(type, scale, rounding, true));
                        break;
                }
            } catch(Exception) {
              //Potrzebne dla EC
              //skip
            }

            // style is non-null only when a creation branch succeeded; a failed creation is
            // swallowed by the catch and reported as false.
            return style != null;
        }

        /// <summary>
        /// Shared settings for every diagram style: a fence drawn at the geometry, a grey outline
        /// of weight 1, min/max labels and 50 percent transparency.
        /// </summary>
        private AnalysisDisplayDiagramSettings GetDefaultDiagramSettings()
        {
            var settings = new AnalysisDisplayDiagramSettings();
            settings.FenceType = AnalysisDisplayStyleDiagramFenceType.AtGeometry;
            settings.OutlineColor = new Color(108, 100, 108);
            settings.OutlineLineWeight = 1;
            settings.TextLabelType = AnalysisDisplayStyleDiagramTextLabelType.MinMax;
            settings.Transparency = 50;
            return settings;
        }

        /// <summary>
        /// The deformed shape has no contour lines, a fixed grid colour and 50 percent
        /// transparency.
        /// </summary>
        private AnalysisDisplayDeformedShapeSettings GetDefaultDeformedSettings()
        {
            var settings = new AnalysisDisplayDeformedShapeSettings();
            settings.ShowContourLines = false;
            settings.GridColor = new Color(64, 128, 128);
            settings.Transparency = 50;
            return settings;
        }

        /// <summary>
        /// fromPoint set to true selects ToDataPoint and false selects FromDataPoint; isMoment
        /// selects rotational arrows. When showValue is false the text type is left at the API
        /// default.
        /// </summary>
        private AnalysisDisplayVectorSettings GetDefaultVectorSettings(bool fromPoint, bool isMoment, bool showValue = false, double rounding = 1.0)
        {
            var settings = new AnalysisDisplayVectorSettings();
            settings.VectorPosition = fromPoint ? AnalysisDisplayStyleVectorPosition.ToDataPoint : AnalysisDisplayStyleVectorPosition.FromDataPoint;
            settings.VectorOrientation = isMoment ? AnalysisDisplayStyleVectorOrientation.Rotational : AnalysisDisplayStyleVectorOrientation.Linear;
            settings.ArrowLineWeight = 3;
            settings.ArrowheadScale = AnalysisDisplayStyleVectorArrowheadScale.One;
            settings.Rounding = rounding;
            if(showValue) {
                settings.VectorTextType = AnalysisDisplayStyleVectorTextType.ShowAll;
            }
            return settings;
        }

        /// <summary>
        /// Grid lines are switched off; every other surface setting keeps the API default.
        /// </summary>
        private AnalysisDisplayColoredSurfaceSettings GetDefaultColoredSurfaceSettings()
        {
            var settings = new AnalysisDisplayColoredSurfaceSettings();
            settings.ShowGridLines = false;
            return settings;
        }

        private AnalysisDisplayMarkersAndTextSettings GetDefaultMarkerSettings()
        {
            var settings = new AnalysisDisplayMarkersAndTextSettings();
            settings.MarkerType = AnalysisDisplayStyleMarkerType.Square;
            return settings;
        }

        /// <summary>
        /// Builds a legend with no data description, a given rounding, colour range width 5 and the
        /// legend text types. Some kinds force the legend hidden no matter what visible says. The
        /// scale argument is not read in this method.
        /// </summary>
        private AnalysisDisplayLegendSettings GetDefaultLegendSettings(EVisualization type, double scale, double rounding, bool visible = true)
        {
            AnalysisDisplayLegendSettings settings;

            switch(type) {
                case EVisualization.SpanDirection:
                case EVisualization.GlobalSystem:
                case EVisualization.LocalSystemDirX:
                case EVisualization.LocalSystemDirY:
                case EVisualization.LocalSystemDirZ:
                case EVisualization.Deformation:
                case EVisualization.Marker:
                    // The forced-hidden set leaves out the GlobalSystemDir kinds, but CreateStyle
                    // passes false for those, so their legends are hidden as well.
                    visible = false;
                    break;
            }

            settings = new AnalysisDisplayLegendSettings();
            if(settings != null) {
                settings.ShowDataDescription = false;
                settings.ShowLegend = visible;
                settings.NumberForScale = 0;
                settings.Rounding = rounding;

                settings.ColorRangeWidth = 5;
                // The colour range height is set only for vector and surface kinds; all others
                // keep the API default.
                switch(type) {
                    case EVisualization.Vector:
                    case EVisualization.VectorMoment:
                    case EVisualization.VectorOther:
                        settings.ColorRangeHeight = 2;
                        break;
                    case EVisualization.SurfaceMap:
                    case EVisualization.SurfaceMapOther:
                        settings.ColorRangeHeight = 24;
                        break;
                }

                // Text types are applied only after SetTextNoteTypes has found one; otherwise the
                // legend keeps its default text.
                if(null != this.textLegendType)
                  settings.TextTypeId = this.textLegendType;
                if (null != this.textLegendHeaderType)
                    settings.HeadingTextTypeId = this.textLegendHeaderType;
            }

            return settings;
        }

        /// <summary>
        /// Picks the colour range for a kind. Complementary (envelope) diagrams get one flat
        /// colour, with minimum and maximum equal. Plain kinds get either a two-colour range or a
        /// single colour, and surface maps get the palette. Kinds not listed keep the API default
        /// colours, and every result is switched to solid colour ranges.
        /// </summary>
        private AnalysisDisplayColorSettings GetDefaultColorSettings(EVisualization type, bool complementary = false)
        {
            AnalysisDisplayColorSettings settings = new AnalysisDisplayColorSettings();
            if(settings != null) {
                // Only the four basic diagram kinds have complementary colours; for any other kind
                // with complementary set, the default colours stay.
                if(complementary) {
                    switch(type) {
                        case EVisualization.DiagramForce:
                            settings.MinColor = new Color(128, 128, 60);
                            settings.MaxColor = new Color(128, 128, 60);
                            break;
                        case EVisualization.DiagramMoment:
                            settings.MinColor = new Color(93, 93, 93);
                            settings.MaxColor = new Color(93, 93, 93);
                            break;
                        case EVisualization.DiagramDisplacement:
                            settings.MinColor = new Color(0, 255, 255);
                            settings.MaxColor = new Color(0, 255, 255);
                            break;
                        case EVisualization.DiagramStress:
                            settings.MinColor = new Color(128, 0, 0);
                            settings.MaxColor = new Color(128, 0, 0);
                            break;
                    }
                } else {
                    switch(type) {
                        case EVisualization.Marker:
                            settings.MinColor = new Color(255, 0, 0);
                            settings.MaxColor = new Color(255, 0, 0);
                            break;
                        case EVisualization.DiagramForce:
                            settings.MinColor = new Color(191, 96, 0);
                            settings.MaxColor = new Color(0, 98, 40);
                            break;
                        case EVisualization.DiagramMoment:
                            settings.MinColor = new Color(0, 0, 255);
                            settings.MaxColor = new Color(255, 0, 0);
                            break;
                        case EVisualization.DiagramDisplacement:
                            settings.MinColor = new Color(255, 102, 170);
                            settings.MaxColor = new Color(0, 128, 190);
                            break;
                        case EVisualization.DiagramStress:
                            settings.MinColor = new Color(126, 0, 67);
                            settings.MaxColor = new Color(255, 0, 0);
                            break;
                        // Surface maps take their minimum, maximum and intermediate entries from
                        // GetAutomaticColors, so this is where the palette choice lives.
                        case EVisualization.SurfaceMap:

                        case EVisualization.SurfaceMapOther:

                        List<AnalysisDisplayColorEntry> cie;
                            Color mincolor2, maxcolor2;
                            this.GetAutomaticColors(out mincolor2, out maxcolor2, out cie);
                            settings.MinColor = mincolor2;
                            settings.MaxColor = maxcolor2;
                            settings.SetIntermediateColors(cie);
                            break;
                        case EVisualization.Vector:
                        case EVisualization.VectorMoment:
                            settings.MinColor = new Color(255, 136, 0);
                            settings.MaxColor = new Color(255, 136, 0);
                            break;
                        case EVisualization.SpanDirection:
                            settings.MinColor = new Color(0, 0, 255);
                            settings.MaxColor = new Color(0, 0, 255);
                            break;
                        case EVisualization.GlobalSystem:
                            settings.MinColor = new Color(0, 168, 0);
                            settings.MaxColor = new Color(0, 168, 0);
                            break;
                        case EVisualization.GlobalSystemDirX:
                        case EVisualization.LocalSystemDirX:
                            settings.MinColor = new Color(255, 0, 0);
                            settings.MaxColor = new Color(255, 0, 0);
                            break;
                        case EVisualization.GlobalSystemDirY:
                        case EVisualization.LocalSystemDirY:
                            settings.MinColor = new Color(0, 168, 0);
                            settings.MaxColor = new Color(0, 168, 0);
                            break;
                        case EVisualization.GlobalSystemDirZ:
                        case EVisualization.LocalSystemDirZ:
                            settings.MinColor = new Color(0, 0, 255);
                            settings.MaxColor = new Color(0, 0, 255);
                            break;
                        case EVisualization.Deformation:
                            settings.MinColor = new Color(64, 128, 128);
                            settings.MaxColor = new Color(64, 128, 128);
                            break;
                        case EVisualization.DiagramReinfBottom:
                            settings.MinColor = new Color(255, 0, 0);
                            settings.MaxColor = new Color(255, 0, 0);
                            break;
                        case EVisualization.DiagramReinfTop:
                            settings.MinColor = new Color(0, 255, 0);
                            settings.MaxColor = new Color(0, 255, 0);
                            break;
                        case EVisualization.DiagramReinfLeft:
                            settings.MinColor = new Color(0, 0, 255);
                            settings.MaxColor = new Color(0, 0, 255);
                            break;
                        case EVisualization.DiagramReinfRight:
                            settings.MinColor = new Color(255, 0, 255);
                            settings.MaxColor = new Color(255, 0, 255);
                            break;
                        case EVisualization.DiagramReinfTransDensity:
                            settings.MinColor = new Color(171, 171, 17);
                            settings.MaxColor = new Color(171, 171, 17);
                            break;
                        case EVisualization.DiagramOther:
                            settings.MinColor = new Color(255, 0, 255);
                            settings.MaxColor = new Color(255, 255, 0);
                            break;
                        case EVisualization.DiagramReductionFactor:
                            settings.MinColor = new Color(239, 105, 40);
                            settings.MaxColor = new Color(56, 129, 255);
                            break;
                        case EVisualization.DiagramReductionPercentage:
                            settings.MinColor = new Color(127, 255, 142);
                            settings.MaxColor = new Color(255, 221, 56);
                            break;
                        // VectorOther and VectorMomentOther share a single flat colour.
                        case EVisualization.VectorOther:

                    case EVisualization.VectorMomentOther:

                    settings.MinColor = new Color(171, 171, 171);
                            settings.MaxColor = new Color(171, 171, 171);
                            break;
                    }
                }
            }
            // Applied after both branches, so complementary results and palette results alike are
            // drawn as solid bands rather than gradients.
            settings.ColorSettingsType = AnalysisDisplayStyleColorSettingsType.SolidColorRanges;

            return settings;
        }

        /// <summary>
        /// Builds colour bands from a table of value to colour. The minimum colour is white and the
        /// maximum is the last colour. Entry i takes the colour of key i-1, placed at the midpoint
        /// between keys i-1 and i. For {0: A, 10: B, 20: C} this gives A at 5, B at 15 and C as the
        /// maximum. The keys have to be in ascending insertion order, and the table must be
        /// non-empty.
        /// </summary>
        private AnalysisDisplayColorSettings GetDefaultColorSettings(Dictionary<double, Color> values)
        {
            AnalysisDisplayColorSettings settings = new AnalysisDisplayColorSettings();
            if(settings != null) {
                List<double> keys = values.Keys.ToList();
                List<Color> color = values.Values.ToList();

                settings.MinColor = new Color(255, 255, 255);
                settings.MaxColor = color[color.Count - 1];
                List<AnalysisDisplayColorEntry> intermediate = new List<AnalysisDisplayColorEntry>();
                for(int i = 1, count = values.Count; i < count; i++) {
                    // The key and colour lists come from the same dictionary, so index i refers to
                    // the same entry in both.
                    intermediate.Add(new AnalysisDisplayColorEntry(color[i - 1], 0.5 * (keys[i] + keys[i - 1])));
                }
                settings.SetIntermediateColors(intermediate);
            }
            settings.ColorSettingsType = AnalysisDisplayStyleColorSettingsType.SolidColorRanges;

            return settings;
        }
        
        /// <summary>
        /// Palette of 26 colours. Only the entries from index 6 to index 19 are read, by
        /// GetAutomaticColors.
        /// </summary>
        private static List<Color> scalePalette = new List<Color>() {
            new Color(95, 0,128),
          new Color(95, 0, 128),
          new Color(89, 12, 152),
          new Color(78,35, 199),
          new Color(66,58, 245),
        new Color(64, 87, 255),
        new Color(64, 118, 255),
        new Color(64, 149, 255),
        new Color(64, 180, 255),
        new Color(89, 200, 255),
        new Color(129, 216, 255),
        new Color(169, 231, 255),
        new Color(209, 247, 255),
        new Color(255, 252, 222),
        new Color(255, 236, 181),
        new Color(255, 220, 139),
        new Color(255, 204, 98),
        new Color(255, 185,61),
        new Color(255,145,45),
        new Color(255,105,29),
        new Color(255, 65, 13),
        new Color(250,29,0),
        new Color(226,17,0),
        new Color(202,5,0),
        new Color(186,0,0),
        new Color(164,0,0)
      };

        /// <summary>
        /// Takes palette entry 6 as the minimum and entry 19 as the maximum. Entries 6 to 18,
        /// thirteen in all, become intermediate colours. Only entry 12 (ScalePaletteZeroIndex) is
        /// tied to the value 0; the rest carry no value, leaving their placement to the API.
        /// Changing i, j or the palette length moves where zero falls.
        /// </summary>
        private void GetAutomaticColors(out Color minColor, out Color maxColor, out List<AnalysisDisplayColorEntry> colorIntermediate)
        {
            colorIntermediate = new List<AnalysisDisplayColorEntry>();

            int i;
            int j;
            i = 6;
            j = 19;
            minColor = scalePalette[i];
            maxColor = scalePalette[j];

            while(i < j) {
                if(i == ScalePaletteZeroIndex) {
                    colorIntermediate.Add(new AnalysisDisplayColorEntry(scalePalette[i], 0));
                } else {
                    colorIntermediate.Add(new AnalysisDisplayColorEntry(scalePalette[i]));
                }
                i = i + 1;
            }
        }

        /// <summary>
        /// Plain cache lookup; DefinedStyles must be non-null.
        /// </summary>
        private bool GetStyle(string name, out AnalysisDisplayStyle style)
        {
            if(this.DefinedStyles.TryGetValue(name, out style)) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// The factor is MaxDiagramLength divided by the larger absolute bound, with a floor of
        /// 1e-5. It returns 1 when the document is null or both bounds are below 1e-5. For example,
        /// bounds (0, 1) with MaxDiagramLength 1.0 give 1.0, and bounds (0, 4) give 0.25.
        /// </summary>
        private double GetScaleMultiplier(Document document, int minimum, int maximum)
        {
            if(document == null)
                return 1;

            double modelLengthModifier = Math.Max(Math.Abs(minimum), Math.Abs(maximum));
            if(modelLengthModifier < MinimalValue)
                return 1;

            return Math.Max(this.MaxDiagramLength / modelLengthModifier, MinimalValue);
        }

        /// <summary>
        /// Uses the measure's enum name to find a unit type, then asks RevitHelpers for the
        /// document's rounding of that unit. It falls back to 1.0 when no unit setting is reported.
        /// </summary>
        private double GetDefaultRounding(Document document, SdxWrapper.EMeasure measure)
        {
            string unit;
            double rounding;
            ForgeTypeId unitType = RevitHelpers.Units.GetUnitType(measure.ToString(), null);

            if(RevitHelpers.Units.GetUnitExternal(document, unitType, out unit, out rounding)) {
                return rounding;
            } else {
                return 1.0;
            }
        }

        /// <summary>
        /// Cleared whenever GetSpatialFieldManager creates a new manager, so subclasses know the
        /// legend must be placed again.
        /// </summary>
        protected bool IsLegendPositionSet { get; set; }
        
        /// <summary>
        /// Maps a physical id to a display kind. Ids of 6000 and above become SurfaceMapOther, 5000
        /// to 5999 become DiagramOther, and 4000 to 3999 VectorOther; for example, 4500 gives
        /// VectorOther. Lower ids must be a defined EPhysical or EFalsePhysical value. Any id that
        /// matches no branch returns Null.
        /// </summary>
        public static EVisualization Visualization(int idPhysical)
        {
            if(idPhysical >= 6000) 
                return EVisualization.SurfaceMapOther;
            if(idPhysical >= 5000)
                return EVisualization.DiagramOther;
            if(idPhysical >= 4000)
                return EVisualization.VectorOther;

            if(Enum.IsDefined(typeof(SdxWrapper.EPhysical), idPhysical)) {
                SdxWrapper.EPhysical physical = (SdxWrapper.EPhysical)idPhysical;

                // Deformation is checked before any group, so it wins even if it also belongs to
                // one.
                if(physical == Sdx.SdxData.EPhysical.I_RES_DEFORMATION) {
                    return EVisualization.Deformation;
                }
                // The surface group is tested before the bar group, so a physical id found in both
                // is shown as a surface map.
                if(SdxWrapper.Physical[SdxWrapper.EGroup.I_VG_RESULT_SURFACE].Contains(physical)) {
                    return EVisualization.SurfaceMap;
                }

                if(SdxWrapper.Physical[SdxWrapper.EGroup.I_VG_RESULT_BAR].Contains(physical)) {
                    SdxWrapper.EMeasure measure = SdxWrapper.PhysicalMeasure[physical];

                    // Transverse reinforcement density is recognised by its measure alone,
                    // whatever the physical value is.
                    if(measure == SdxWrapper.EMeasure.I_UT_REINF_TRANS_DENSITY) {
                        //jeœli by³y by inne mo¿liwoœci to obs³u¿yæ je w osbny switchu b¹dŸ zastosowaæ if
                        return EVisualization.DiagramReinfTransDensity;
                    }
                    // For reinforcement area on bars the side comes from the physical value; an
                    // area value not in this list maps to Null and gets no style.
                    if(measure == SdxWrapper.EMeasure.I_UT_REINF_AREA_BAR) {
                        switch(physical) {
                            case Sdx.SdxData.EPhysical.I_REINF_BAR_AS_BOTTOM:
                                return EVisualization.DiagramReinfBottom;
                            case Sdx.SdxData.EPhysical.I_REINF_BAR_AS_TOP:
                                return EVisualization.DiagramReinfTop;
                            case Sdx.SdxData.EPhysical.I_REINF_BAR_AS_LEFT:
                                return EVisualization.DiagramReinfLeft;
                            case Sdx.SdxData.EPhysical.I_REINF_BAR_AS_RIGHT:
                                return EVisualization.DiagramReinfRight;
                            default:
                                return EVisualization.Null;
                        }
                    }

                    switch(physical) {
                        case SdxWrapper.EPhysical.I_EVT_DISPLACEMENT_BAR_UX:
                        case SdxWrapper.EPhysical.I_EVT_DISPLACEMENT_BAR_UY:
                        case SdxWrapper.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ:
                            return EVisualization.DiagramDisplacement;
                        case SdxWrapper.EPhysical.I_EVT_FORCE_BAR_FX:
                        case SdxWrapper.EPhysical.I_EVT_FORCE_BAR_FY:
                        case SdxWrapper.EPhysical.I_EVT_FORCE_BAR_FZ:
                            return EVisualization.DiagramForce;
                        case SdxWrapper.EPhysical.I_EVT_FORCE_BAR_MX:
                        case SdxWrapper.EPhysical.I_EVT_FORCE_BAR_MY:
                        case SdxWrapper.EPhysical.I_EVT_FORCE_BAR_MZ:
                            return EVisualization.DiagramMoment;
                        case SdxWrapper.EPhysical.I_EVT_STRESS_BAR_SMAX:
                        case SdxWrapper.EPhysical.I_EVT_STRESS_BAR_SMIN:
                        case SdxWrapper.EPhysical.I_EVT_STRESS_BAR_SMAX_MY:
                        case SdxWrapper.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ:
                        case SdxWrapper.EPhysical.I_EVT_STRESS_BAR_SMIN_MY:
                        case SdxWrapper.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ:
                        case SdxWrapper.EPhysical.I_EVT_STRESS_BAR_SFX:
                        case SdxWrapper.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y:
                        case SdxWrapper.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z:
                            return EVisualization.DiagramStress;
                        // Any other bar result falls back to a force diagram.
                        default:
                            return EVisualization.DiagramForce;
                    }
                } else if(SdxWrapper.Physical[SdxWrapper.EGroup.I_VG_REACTIONS].Contains(physical)) {
                    // For reactions the measure decides between a linear arrow and a moment arrow;
                    // any other measure falls through to Null at the end.
                    SdxWrapper.EMeasure measure = SdxWrapper.PhysicalMeasure[physical];
                    if(measure == SdxWrapper.EMeasure.I_UT_REACTION_FORCE ||
                        measure == SdxWrapper.EMeasure.I_UT_DISPLACEMENT) {
                        return EVisualization.Vector;
                    } else if(measure == SdxWrapper.EMeasure.I_UT_REACTION_MOMENT ||
                        measure == SdxWrapper.EMeasure.I_UT_ROTATION) {
                        return EVisualization.VectorMoment;
                    }
                } else if(SdxWrapper.Physical[SdxWrapper.EGroup.I_VG_LTD_BAR].Contains(physical)) {
                    // In the load groups, line or distributed values become force diagrams and
                    // point values become vectors. Any other member of the group reaches Null.
                    switch(physical) {
                        case SdxWrapper.EPhysical.I_LTD_LOAD_BAR_FZ:
                            return EVisualization.DiagramForce;
                        case SdxWrapper.EPhysical.I_LTD_POINT_LOAD_BAR_FZ:
                            return EVisualization.Vector;
                    }
                } else if(SdxWrapper.Physical[SdxWrapper.EGroup.I_VG_LTD_SURF].Contains(physical)) {
                    switch(physical) {
                        case SdxWrapper.EPhysical.I_LTD_LOAD_SURF_FZ:
                            return EVisualization.DiagramForce;
                        case SdxWrapper.EPhysical.I_LTD_POINT_LOAD_SURF_FZ:
                            return EVisualization.Vector;
                    }
                } else if(SdxWrapper.Physical[SdxWrapper.EGroup.I_VG_LTD_REACTIONS].Contains(physical)) {
                    switch(physical) {
                        case SdxWrapper.EPhysical.I_LTD_REACTIONS_LINEAR:
                            return EVisualization.DiagramForce;
                        case SdxWrapper.EPhysical.I_LTD_REACTIONS_POINT:
                            return EVisualization.Vector;
                    }
                } else if(SdxWrapper.Physical[SdxWrapper.EGroup.I_VG_LTD_LIVE_LOAD_REDUCTION].Contains(physical)) {
                    //jeœli by³y by inne mo¿liwoœci to obs³u¿yæ je w osbny switchu b¹dŸ zastosowaæ if
                    switch(physical) {
                        case SdxWrapper.EPhysical.I_LTD_REDUCTION_FACTORS:
                            return EVisualization.DiagramReductionFactor;
                        case SdxWrapper.EPhysical.I_LTD_REDUCTION_PERCENTAGE:
                            return EVisualization.DiagramReductionPercentage;
                    }
                }
            } else if(Enum.IsDefined(typeof(SdxWrapper.EFalsePhysical), idPhysical)) {
                // Of the non-physical ids, only span direction has a kind; the others return Null.
                SdxWrapper.EFalsePhysical physical = (SdxWrapper.EFalsePhysical)idPhysical;
                if(physical == SdxWrapper.EFalsePhysical.I_FLS_SPAN_DIRECTION) {
                    return EVisualization.SpanDirection;
                }
            }

            return EVisualization.Null;
        }

        protected EVisualization GetVisualization(int idPhysical)
        {
            return AvfClient.Visualization(idPhysical);
        }

        /// <summary>
        /// Finds a schema whose name and description both match, or builds a new one. It then sets
        /// its units and scale and writes it back or registers it, and idx receives the schema
        /// index. It returns true only when the schema already existed. Callers therefore attach a
        /// style only to newly registered schemas, and existing ones keep the style they have. A
        /// null manager or an exception also gives false.
        /// </summary>
        protected bool Visualization_GetResultSchemaIdx(SpatialFieldManager spatialFieldManager, string name, string description, List<KeyValuePair<string, double>> unitsCollection, string selectedUnit, double scale, out int idx)
        {
            idx = 0;

            if(spatialFieldManager == null)
                return false;

            try {
                List<int> schemaNumbers = (List<int>)spatialFieldManager.GetRegisteredResults();
                bool existed = false;

                AnalysisResultSchema schema = null;
                for(int i = 0;
                    i < schemaNumbers.Count;
                    i++) {
                    schema = spatialFieldManager.GetResultSchema(schemaNumbers[i]);
                    // Callers pass the measure name and the measure id as name and description.
                    // Two measures with the same name but different ids therefore get separate
                    // schemas.
                    if(schema.Name.Equals(name) && schema.Description.Equals(description)) {
                        idx = schemaNumbers[i];
                        existed = true;
                        break;
                    }
                }
                if(existed == false) {
                    schema = new AnalysisResultSchema(name, description);
                }

                // With a null collection the schema keeps its units. When selectedUnit is not in
                // the list, CurrentUnits is left unchanged. For units [("kN", 1), ("N", 1000)]
                // with "N" selected, CurrentUnits becomes 1.
                if(unitsCollection != null) {
                    List<string> units = new List<string>(unitsCollection.Count);
                    List<double> factors = new List<double>(unitsCollection.Count);

                    foreach(KeyValuePair<string, double> kvp in unitsCollection) {
                        units.Add(kvp.Key);
                        factors.Add(kvp.Value);
                    }

                    schema.SetUnits(units, factors);
                    if(units.Contains(selectedUnit)) {
                        schema.CurrentUnits = units.IndexOf(selectedUnit);
                    }
                }
                // The scale is set on both new and existing schemas, so each redraw takes the
                // scale from the current data maximum.
                schema.Scale = scale;

                if(existed == false) {
                    idx = spatialFieldManager.RegisterResult(schema);
                } else {
                    spatialFieldManager.SetResultSchema(idx, schema);
                }

                // An existing schema is written back to the manager with its new units and scale.
                return existed;
            } catch {
                return false;
            }
        }

    /// <summary>
    /// styleName must be a key in DefinedStyles, or the indexer throws KeyNotFoundException.
    /// SetStyles has to run before results are created. The schema is made visible and written back
    /// through SetResultSchema.
    /// </summary>
    private void Visualization_SetResultSchemaStyle(SpatialFieldManager sfm, int schemaIdx, string styleName)
        {
            AnalysisResultSchema schema = sfm.GetResultSchema(schemaIdx);
      AnalysisDisplayStyle style = this.DefinedStyles[styleName];

    	schema.AnalysisDisplayStyleId = style.Id;
	    schema.IsVisible = true;

      sfm.SetResultSchema(schemaIdx, schema);
	}

    /// <summary>
    /// Sets the visibility of the coordinate-system categories for this view and empties its AVF
    /// results. The first three categories follow isLocSysSurfs and the last three follow
    /// isLocSysBars.
    /// </summary>
    protected void Visualization_Clear(Document document, View view, bool isLocSysBars = false, bool isLocSysSurfs = false, bool remove = false)
        {
            document.Settings.Categories.get_Item(BuiltInCategory.OST_AnalyticalCurvesLocalCoordinateSystems).set_Visible(view, isLocSysSurfs);
            document.Settings.Categories.get_Item(BuiltInCategory.OST_AnalyticalCurvesGlobalCoordinateSystems).set_Visible(view, isLocSysSurfs);
            document.Settings.Categories.get_Item(BuiltInCategory.OST_AnalyticalCurvesProjectedToLocalCoordinateSystems).set_Visible(view, isLocSysSurfs);
            document.Settings.Categories.get_Item(BuiltInCategory.OST_StructuralFramingLocalCoordinateSystems).set_Visible(view, isLocSysBars);
            document.Settings.Categories.get_Item(BuiltInCategory.OST_StructuralFramingGlobalCoordinateSystems).set_Visible(view, isLocSysBars);
            document.Settings.Categories.get_Item(BuiltInCategory.OST_StructuralFramingProjectedToAlignedLocalCoordinateSystems).set_Visible(view, isLocSysBars);

            // Called without names, so the count is 1. A manager with a different count is deleted
            // and a new, empty one is created, and if there is none, one is created. As a result a
            // manager remains afterwards unless remove is set.
            SpatialFieldManager m_sfm = GetSpatialFieldManager(document, view);
            if(m_sfm != null) {
                m_sfm.Clear();
                if(remove == true) {
                    document.Delete(m_sfm.Id);
                }
            }
        }


    /// <summary>
    /// Chooses a builder: multiple-element mode goes first, then curve geometry, then face
    /// geometry. Any other geometry returns false without drawing anything.
    /// </summary>
    protected bool Visualization_Create(SpatialFieldManager sfm, IAvfClientData data)
		  {
			  if(sfm == null)
				  return false;
			  if(data == null)
				  return false;

			  //Podwøne elementy identyczne
			  if(data.IsMultipleElementMode()) {
				  //Podwójne elementy identyczne a pojedyñcze wersja
				  return this.Visualization_Create_Relative(sfm, data);
			  }
        //Lamina
		    if(data.ElementGeometry() is Curve) {
			    return this.Visualization_Create_Curve(sfm, data);
		    }
        //Panel
		    if(data.ElementGeometry() is Face) {
			    return this.Visualization_Create_Face(sfm, data);
		    }

		    return false;
	 }

    /// <summary>
    /// Draws several elements that share one point array. For each element it projects its points
    /// onto its own curve or face, builds vectors from the point values, and adds one primitive per
    /// measure. It returns false only when there are no ids or no points; elements without point
    /// indices are skipped.
    /// </summary>
    private bool Visualization_Create_Relative(SpatialFieldManager sfm, IAvfClientData data)
        {
            int[] ids = data.MultipleElementIds();
            XYZ[] allPoints = data.Points(0);
            if(ids.IsNullOrEmpty() || allPoints.IsNullOrEmpty())
                return false;

            for(int i = 0; i < ids.Count(); i++) {
                int id = ids[i];
                bool isCurve = false;
                bool isFace = false;

                // When the geometry is null, the element is neither a curve nor a face, and its
                // points are used directly as an XYZ domain.
                Reference element = data.ElementReference(id);
                GeometryObject geometry = data.ElementGeometry(id);
                if(null != geometry) {
                    isCurve = geometry is Curve;
                    isFace = geometry is Face;
                }

                // These are indices into allPoints, the shared array from data.Points(0), not
                // positions along this element.
                int[] indexes = data.MultipleElementPointIndices(id);
                if(indexes.IsNullOrEmpty())
                    continue;

                List<UV> uv = null;
                Dictionary<int, UV> puv = null;
                List<double> doubles = null;
                Face face = null;

                List<XYZ> points = new List<XYZ>(indexes.Count());
                XYZ point1 = null;
                if(isCurve) {
                    point1 = (geometry as Curve).GetEndPoint(0);
                    doubles = new List<double>(indexes.Count());
                } else if(isFace) {
                    face = geometry as Face;
                    puv = new Dictionary<int, UV>(indexes.Count());
                }

                for(int j = 0; j < indexes.Count(); j++) {
                    int index = indexes[j];
                    XYZ point = allPoints[index];
                    points.Add(point);
                    if(isCurve) {
                        Curve c = geometry as Curve;
                        // A curve domain is the curve parameter of each point's projection, one
                        // for every index.
                        doubles.Add(c.Project(point).Parameter);
                    } else if(isFace) {
                        IntersectionResult ir = face.Project(point);
                        if(null != ir) {
                            // Points that do not project onto the face are left out of the UV
                            // domain. Their values are left out as well, so the counts match.
                            puv.Add(j, ir.UVPoint);
                        }
                    }
                }

                if(isFace) {
                    // The UV list follows the order in which the dictionary returns its values,
                    // and the vectors are added in the same key order.
                    uv = puv.Values.ToList();
                }

                int count = indexes.Count();
                List<VectorAtPoint> vectors = new List<VectorAtPoint>(count);

                for(int i2 = 0; i2 < data.PhysicalMeasureCount(); i2++) {
                    string physicalMeasureId = data.PhysicalMeasureId(i2);
                    string physicalMeasureName = data.PhysicalMeasureName(i2);
                    bool isVector = data.IsPhysicalMeasureVector(i2);
                    XYZ vector = data.PhysicalMeasureVector(i2);

                    // This loop runs once, with j = 0, so values always come from
                    // PhysicalMeasureValues(i2, 0).
                    for(int j = 0; j < 1; j++) {
                        double[][] val = data.PhysicalMeasureValues(i2, j);
                        for(int k = 0; k < count; k++) {
                            if(null != puv && !puv.ContainsKey(k))
                                continue;
                            // Values are indexed by global point index. For indices {4, 7}, the
                            // vectors come from val[4] and val[7].
                            VectorAtPoint vap = new VectorAtPoint(this.Visualization_ListOfVectors(val[indexes[k]], vector));
                            vectors.Add(vap);
                        }
                        // For example, an absolute maximum of 250 with MaxDiagramLength 1.0 and
                        // scale factor 2 gives (1/250) × 2 = 0.008. Any result below 1.01e-9 is
                        // raised to that floor.
                        double scale = GetValueMultiplier(sfm.Document, data.PhysicalMeasureAbsoluteMaximum(i2)) * data.PhysicalMeasureScaleFactor(i2);
                        if(scale < MinimalScale)
                            scale = MinimalScale;
                        string unitName = data.PhysicalMeasureUnitName(i2);
                        List<KeyValuePair<string, double>> unitsCollection = data.PhysicalMeasureUnits(i2);
                        int schemaIdx;
                        if(this.Visualization_GetResultSchemaIdx(sfm, physicalMeasureName, physicalMeasureId, unitsCollection, unitName, scale, out schemaIdx) == false) {
                            this.Visualization_SetResultSchemaStyle(sfm, schemaIdx, data.PhysicalMeasureStyleName(i2));
                        }
                        int index;
                        // When the element reference cannot take a primitive, one is added without
                        // geometry. Clearing both flags then switches to an XYZ domain.
                        try {
                            index = sfm.AddSpatialFieldPrimitive(element);
                        } catch {
                            isCurve = false;
                            isFace = false;
                            index = sfm.AddSpatialFieldPrimitive();
                        }

                        FieldValues values = new FieldValues(vectors);
                        if(isFace) {
                            sfm.UpdateSpatialFieldPrimitive(index, new FieldDomainPointsByUV(uv), values, schemaIdx);
                        } else if(isCurve) {
                            sfm.UpdateSpatialFieldPrimitive(index, new FieldDomainPointsByParameter(doubles), values, schemaIdx);
                        } else {
                            // In this fallback, a face whose UV map was built keeps only its
                            // projected points, so the domain count matches the vectors that were
                            // created.
                            sfm.UpdateSpatialFieldPrimitive(index, new FieldDomainPointsByXYZ(null == puv ? points : puv.Keys.Select(k => points[k]).ToList()), values, schemaIdx);
                        }

                        // The vector list is reused for the next measure, so it has to be empty
                        // before that measure starts filling it.
                        vectors.Clear();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds local axes for a straight member; a curve that tessellates to more than two
        /// points gets the identity transform. A column placed by a LocationPoint uses its location
        /// rotation instead of gamma. A vertical member takes global Z as X and puts Y in the
        /// horizontal plane at angle gamma. Any other member takes X along itself, Y horizontal and
        /// Z = X × Y, then turns Y and Z about X by gamma.
        /// </summary>
        internal Transform GetLocalPlane(Curve curve, Element element, double gamma)
        {
            Transform localPlane = Transform.Identity;
            var vector = curve.Tessellate();
            if(vector.Count == 2) {
                if(element is FamilyInstance) {
                    FamilyInstance fi = element as FamilyInstance;
                    Location l = fi.Location;
                    if(l is LocationPoint) {
                        if(fi.StructuralType == Autodesk.Revit.DB.Structure.StructuralType.Column) {
                            gamma = (l as LocationPoint).Rotation;
                        }
                    }
                }

                XYZ XAxis = vector[1] - vector[0];
                XAxis = XAxis.Normalize();
                // A member is treated as vertical when both horizontal components of its direction
                // are below 1e-5.
                if(Math.Abs(XAxis.X) < MinimalValue && Math.Abs(XAxis.Y) < MinimalValue) {
                    localPlane.BasisX = XYZ.BasisZ;
                    localPlane.BasisY = new XYZ(Math.Cos(gamma), Math.Sin(gamma), 0);
                    localPlane.BasisZ = localPlane.BasisX.CrossProduct(localPlane.BasisY);
                    return localPlane;
                } else {
                    localPlane.BasisX = XAxis;

                    // Z × X is horizontal and perpendicular to the member. For a member along
                    // global X it is global Y, and then Z = X × Y is global Z.
                    XYZ YAxis = XYZ.BasisZ.CrossProduct(XAxis);
                    YAxis = YAxis.Normalize();
                    localPlane.BasisY = YAxis;

                    XYZ ZAxis = localPlane.BasisX.CrossProduct(localPlane.BasisY);
                    ZAxis = ZAxis.Normalize();

                    localPlane.BasisZ = ZAxis.Normalize();

                    // The columns of this matrix are the unrotated local X, Y and Z axes. Only the
                    // upper 3×3 part is used.
                    System.Windows.Media.Media3D.Matrix3D m3d = System.Windows.Media.Media3D.Matrix3D.Identity;
                    m3d.M11 = XAxis.X; m3d.M12 = YAxis.X; m3d.M13 = ZAxis.X;
                    m3d.M21 = XAxis.Y; m3d.M22 = YAxis.Y; m3d.M23 = ZAxis.Y;
                    m3d.M31 = XAxis.Z; m3d.M32 = YAxis.Z; m3d.M33 = ZAxis.Z;

                    System.Windows.Media.Media3D.Matrix3D m3dGamma = System.Windows.Media.Media3D.Matrix3D.Identity;

                    // The rotation is about local X by -gamma. In the product below, the new Y is
                    // Y·cos γ − Z·sin γ and the new Z is Y·sin γ + Z·cos γ.
                    double angle = -gamma;

                    double m11, m12, m13, m21, m22, m23, m31, m32, m33;
                    m11 = 1; m12 = 0; m13 = 0;
                    m21 = 0; m22 = Math.Cos(angle); m23 = -Math.Sin(angle);
                    m31 = 0; m32 = Math.Sin(angle); m33 = Math.Cos(angle);

                    m3dGamma.M11 = m11; m3dGamma.M12 = m12; m3dGamma.M13 = m13;
                    m3dGamma.M21 = m21; m3dGamma.M22 = m22; m3dGamma.M23 = m23;
                    m3dGamma.M31 = m31; m3dGamma.M32 = m32; m3dGamma.M33 = m33;

                    // Worked example: for a member along global X with gamma = π/2, BasisX stays
                    // (1,0,0), BasisY becomes (0,0,-1) and BasisZ becomes (0,1,0).
                    var result = System.Windows.Media.Media3D.Matrix3D.Multiply(m3d, m3dGamma);
                    localPlane.BasisX = new XYZ(result.M11, result.M21, result.M31);
                    localPlane.BasisY = new XYZ(result.M12, result.M22, result.M32);
                    localPlane.BasisZ = new XYZ(result.M13, result.M23, result.M33);
                    return localPlane;
                }
            }
            return localPlane;
        }

 /// <summary>
 /// Draws a bar result along its curve. It reads the member's bend angle to build local axes, then
 /// adds one primitive for each measure and each identical element. Diagram values are flagged at
 /// the ends, at changes, and at extremes. The method returns true once the loops finish, even when
 /// it drew nothing.
 /// </summary>
 private bool Visualization_Create_Curve(SpatialFieldManager sfm, IAvfClientData data)
 {
 	 var document = sfm.Document;
     XYZ[] pointsJ = null;
     XYZ[] deformacja = null;

     XYZ[] deformacja2 = data.ValueDeformation();
     Curve curve = data.ElementGeometry() as Curve;

     ElementId elementId = data.ElementId();
     Element el = document.GetElement(elementId);
     double gammaRotSchema = 0.0;
     Autodesk.Revit.DB.Structure.AnalyticalModel als = null;

     // The element's category id decides whether a bend angle is looked for at all. Other
     // categories keep gamma at 0.
     BuiltInCategory oc = (BuiltInCategory)el.Category.Id.IntegerValue;
     if(
         oc == BuiltInCategory.OST_StructuralFramingOther ||
         oc == BuiltInCategory.OST_StructuralFraming ||
         oc == BuiltInCategory.OST_StructuralColumns ||
         oc == BuiltInCategory.OST_StructuralBeamSystem
         ) {
             if(
               oc == BuiltInCategory.OST_StructuralColumns ||
               oc == BuiltInCategory.OST_StructuralBeamSystem
             ) {
             // Columns and beam systems are cast directly to AnalyticalModel, while framing asks
             // its FamilyInstance for one. When either yields null, gamma stays 0.
             als = el as Autodesk.Revit.DB.Structure.AnalyticalModel;
         } else {
             FamilyInstance fi = el as FamilyInstance;
             als = fi.GetAnalyticalModel();
         }
         if(als != null) {
             Parameter rotation = als.get_Parameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
             // The angle is read only when the parameter has a value and is stored as a double.
             if(rotation.HasValue) {
                 if(rotation.StorageType == StorageType.Double) {
                     gammaRotSchema = rotation.AsDouble();
                 }
             }
         }
     }

     var transform = Transform.Identity;
     transform = this.GetLocalPlane(curve, el, gammaRotSchema);

     Reference reference = data.ElementReference();
     if(null == curve)
         return false;

     int schemaIdx = 0;
     int index = 0;
     List<ValueAtPoint> values = null;
     List<VectorAtPoint> vectors = null;
     List<double> doubles = null;
     SdxWrapper.EDisplaType displayType = SdxWrapper.EDisplaType.NONE;
     for(int i = 0; i < data.PhysicalMeasureCount(); i++) {
         displayType = data.PhysicalMeasureDisplay(i);
         for(int numerElem = 0; numerElem < data.NumIndenticalElems(i); numerElem++) {
             pointsJ = data.MojeNowePunkty(i, numerElem);
             deformacja = data.MojaDeformacja(i, numerElem);
             // An identical element with no points is skipped, and no primitive is added for it.
             if(pointsJ == null)
                 continue;

             int count = pointsJ.Count();
             values = new List<ValueAtPoint>(count);
             vectors = new List<VectorAtPoint>(count);
             doubles = new List<double>(count);
             for(int k = 0; k < count; k++) {
                 // The domain is the curve parameter of each point's projection onto the element's
                 // curve.
                 double d = curve.Project(pointsJ[k]).Parameter;
                 doubles.Add(d);
             }

             string physicalMeasureId = data.PhysicalMeasureId(i);
             string physicalMeasureName = data.PhysicalMeasureName(i);
             bool isVector = data.IsPhysicalMeasureVector(i);
             XYZ vector = data.PhysicalMeasureVector(i);
             double[][] val = data.PhysicalMeasureValues(i, numerElem);

             // Tracks the index and value of the largest and smallest value so that both extremes
             // can be flagged after the loop.
             KeyValuePair<int, double> maxValue = new KeyValuePair<int, double>(0, double.NegativeInfinity);
             KeyValuePair<int, double> minValue = new KeyValuePair<int, double>(0, double.PositiveInfinity);
             //Tworzenie wektoröw
             double value = 0;
             double lastValue = 0;
             for(int j = 0; j < count; j++) {
                 switch(displayType) {
                     case SdxWrapper.EDisplaType.DEFORMATION:
                         // The displacement is enlarged 100 times. Its global Z before the
                         // transform becomes the tracked value, and the transform turns the vector
                         // into the member's local axes; the transform's origin is zero.
                         XYZ xyz = 100.0 * deformacja[j];
                         value = xyz.Z;
                         List<XYZ> defPointList = new List<XYZ>() { new XYZ() };
                         defPointList[0] = transform.OfPoint(xyz);
                         VectorAtPoint vtc = new VectorAtPoint(defPointList);
                         vectors.Add(vtc);
                         break;
                     case SdxWrapper.EDisplaType.DIAGRAM:
                         break;
                     case SdxWrapper.EDisplaType.VECTOR:
                         break;
                     default:
                         break;
                 }
                 // For scalar measures, each point gets both a vector and a value with flags;
                 // diagrams use the values and vector displays use the vectors.
                 if(isVector == false) {
                     switch(displayType) {
                         case SdxWrapper.EDisplaType.DIAGRAM:
                             break;
                         case SdxWrapper.EDisplaType.VECTOR:
                             break;
                         default:
                             break;
                     }
                     bool last = false;

                     VectorAtPoint vap = new VectorAtPoint(this.Visualization_ListOfVectors(val[j], vector));
                     vectors.Add(vap);
                     List<double> ld = new List<double>(val[j]);
                     ValueAtPoint xvap = new ValueAtPoint(ld);

                     value = ld[0];

                     // For measure ids 1003 and 1004, a point is flagged when its value differs
                     // from the last flagged value by more than 1e-9; the first reference value is
                     // 0. For values 0, 0, 5, 5, 3, points 2 and 4 are flagged.
                     if(physicalMeasureId == 1003.ToString() ||
                        physicalMeasureId == 1004.ToString()) {
                         if(Math.Abs(value - lastValue) > 1e-9) {
                             xvap.SetFlags(1);
                             lastValue = value;
                         }
                     } else {
                         // For other measures, the first and last points are flagged when their
                         // value is beyond 1e-5.
                         if((j == 0 || j == count - 1) && Math.Abs(value) > MinimalValue) {
                             xvap.SetFlags(1);
                         }
                     }
                     values.Add(xvap);
                 }
                 if(maxValue.Value < value) {
                     maxValue = new KeyValuePair<int, double>(j, value);
                 }
                 if(minValue.Value > value) {
                     minValue = new KeyValuePair<int, double>(j, value);
                 }
             }
             // The extremes are flagged on top of that, provided they are clearly signed. For
             // values [-2, 4, 1], index 1 is flagged as the maximum and index 0 as the minimum.
             if(isVector == false) {
                 if(maxValue.Value > MinimalValue) {
                     values[maxValue.Key].SetFlags(1);
                 }
                 if(minValue.Value < -MinimalValue) {
                     values[minValue.Key].SetFlags(1);
                 }
             }
             double scale = GetValueMultiplier(sfm.Document, data.PhysicalMeasureAbsoluteMaximum(i)) * data.PhysicalMeasureScaleFactor(i);
             if(scale < MinimalScale)
                 scale = MinimalScale;
             string unitName = data.PhysicalMeasureUnitName(i);
             List<KeyValuePair<string, double>> unitsCollection = data.PhysicalMeasureUnits(i);
             if(this.Visualization_GetResultSchemaIdx(sfm, physicalMeasureName, physicalMeasureId, unitsCollection, unitName, scale, out schemaIdx) == false) {
                 this.Visualization_SetResultSchemaStyle(sfm, schemaIdx, data.PhysicalMeasureStyleName(i));
             }

             // Prefers a primitive on the element reference; if that throws, the raw curve is used
             // with an identity transform.
             try {
                 index = sfm.AddSpatialFieldPrimitive(reference);
             } catch {
                 index = sfm.AddSpatialFieldPrimitive(curve, Transform.Identity);
             }
             var fields = new FieldDomainPointsByParameter(doubles);
             // Only DIAGRAM, VECTOR and DEFORMATION add field values. Any other display type
             // leaves the primitive just added without values.
             switch(displayType) {
                 case SdxWrapper.EDisplaType.DIAGRAM:
                     sfm.UpdateSpatialFieldPrimitive(index, fields, new FieldValues(values, vector), schemaIdx);
                     values.Clear();
                     break;
                 case SdxWrapper.EDisplaType.VECTOR:
                     FieldValues f = new FieldValues(vectors);
                     sfm.UpdateSpatialFieldPrimitive(index, new FieldDomainPointsByParameter(doubles), f, schemaIdx);
                     break;
                 case SdxWrapper.EDisplaType.DEFORMATION:
                     sfm.UpdateSpatialFieldPrimitive(index, fields, new FieldValues(vectors), schemaIdx);
                     vectors.Clear();
                     break;
                 default:
                     break;
             }
         }
     }
     return true;
 }

    /// <summary>
    /// Draws a panel result on its face. Points are projected to UV, and only the points that land
    /// on the face are kept. Diagrams are drawn along a straight line from the first point to the
    /// last; maps, vectors and deformation are drawn on the face. The method returns false only
    /// when the face or its reference is missing.
    /// </summary>
    private bool Visualization_Create_Face(SpatialFieldManager sfm, IAvfClientData data)
    {
      Face face = data.ElementGeometry() as Face;
      Reference reference = data.ElementReference();
      XYZ[] currPoints = null;
      if(null == face || null == reference)
        return false;

      // Deformation vectors are indexed by the same point index as currPoints, taken from a single
      // array for the whole element.
      XYZ[] deformacja = data.ValueDeformation();

      int count = 0;
      List<ValueAtPoint> values = null;
      List<VectorAtPoint> vectors = null;
      Dictionary<int, UV> domainPuv = null;
      List<double> doubles = null;

      SdxWrapper.EDisplaType displayType = SdxWrapper.EDisplaType.NONE;
      for(int i = 0; i < data.PhysicalMeasureCount(); i++) {
        for(int numerElem = 0; numerElem < data.NumIndenticalElems(i); numerElem++) {

          displayType = data.PhysicalMeasureDisplay(i);
          currPoints = data.MojeNowePunkty(i, numerElem);
          // Unlike the curve builder, there is no null check here, so MojeNowePunkty must return
          // points for every identical element.
          count = currPoints.Count();
          values = new List<ValueAtPoint>(count);
          vectors = new List<VectorAtPoint>(count);
          domainPuv = new Dictionary<int, UV>(count);
          //Domena
          IntersectionResult ir;
          for(int k = 0; k < count; k++) {
            ir = face.Project(currPoints[k]);
            if(null != ir) {
              // Keys are the original point indices; they pick values and deformations below, so
              // all lists line up with the UV domain.
              domainPuv.Add(k, ir.UVPoint);
            }
          }

          string physicalMeasureId = data.PhysicalMeasureId(i);
          string physicalMeasureName = data.PhysicalMeasureName(i);
          XYZ vector = data.PhysicalMeasureVector(i);
          bool isVector = data.IsPhysicalMeasureVector(i);
          double[][] val = data.PhysicalMeasureValues(i, numerElem);

          switch(displayType) {
            case SdxWrapper.EDisplaType.DEFORMATION:
              foreach(int index in domainPuv.Keys) {
                XYZ xyz = 100.0 * deformacja[index];
                var defPointList = new List<XYZ>() { new XYZ() };
                defPointList[0] = xyz;
                VectorAtPoint vtc = new VectorAtPoint(defPointList);
                vectors.Add(vtc);
              }
              break;
            case SdxWrapper.EDisplaType.VECTOR:
              foreach(int index in domainPuv.Keys) {
                VectorAtPoint VectorsList = new VectorAtPoint(this.Visualization_ListOfVectors(val[index], vector));
                vectors.Add(VectorsList);
              }
              break;
            // The default branch also covers DIAGRAM and MAP. Both need scalar values for the
            // projected points.
            default:
              foreach(int index in domainPuv.Keys) {
                List<double> ld = new List<double>(val[index]);
                values.Add(new ValueAtPoint(ld));
              }
              break;
          }

          double scale = 1.0;
          scale = GetValueMultiplier(sfm.Document, data.PhysicalMeasureAbsoluteMaximum(i)) * data.PhysicalMeasureScaleFactor(i);
          if(scale < MinimalScale)
            scale = MinimalScale;
          string unitName = data.PhysicalMeasureUnitName(i);
          List<KeyValuePair<string, double>> unitsCollection = data.PhysicalMeasureUnits(i);
          int schemaIdx;
          if(this.Visualization_GetResultSchemaIdx(sfm, physicalMeasureName, physicalMeasureId, unitsCollection, unitName, scale, out schemaIdx) == false) {
            this.Visualization_SetResultSchemaStyle(sfm, schemaIdx, data.PhysicalMeasureStyleName(i));
          }

          int index2 = 0;
          switch(displayType) {
            case SdxWrapper.EDisplaType.DEFORMATION:
              index2 = sfm.AddSpatialFieldPrimitive(reference);
              sfm.UpdateSpatialFieldPrimitive(index2, new FieldDomainPointsByUV(domainPuv.Values.ToList()), new FieldValues(vectors), schemaIdx);
              break;

            case SdxWrapper.EDisplaType.DIAGRAM:
                //definiujemy profil diagramu jako linia 3D polozona w poludniowej czesci prostokata /SW - NE
              Line ln = Line.CreateBound(currPoints[0], currPoints[count - 1]);

              // Parameters along the line stand in for UV. The line is built from currPoints[0]
              // and currPoints[count - 1], so those two points must be distinct.
              doubles = new List<double>();
              foreach(int k in domainPuv.Keys) {
                doubles.Add(ln.Project(currPoints[k]).Parameter);
              }

              // With no projected values there is nothing to draw, and no primitive is added.
              if(values.Count == 0)
                break;
              // Only the two end values are flagged here, unlike the curve builder, which also
              // flags extremes.
              values[0].SetFlags(1);
              values[values.Count - 1].SetFlags(1);

              FieldDomainPointsByParameter FieldDomainPointsLn = new FieldDomainPointsByParameter(doubles);

              // This primitive hangs on the free line, not on the face reference.
              index2 = sfm.AddSpatialFieldPrimitive(ln, Transform.Identity);
              sfm.UpdateSpatialFieldPrimitive(index2, FieldDomainPointsLn, new FieldValues(values, vector), schemaIdx);
              values.Clear();
              break;

            // A map uses the face UV domain with one scalar value for each projected point.
            case SdxWrapper.EDisplaType.MAP:
              index2 = sfm.AddSpatialFieldPrimitive(reference);
              sfm.UpdateSpatialFieldPrimitive(index2, new FieldDomainPointsByUV(domainPuv.Values.ToList()), new FieldValues(values), schemaIdx);

              break;
            case SdxWrapper.EDisplaType.VECTOR:
              // wektory - ci¹g³a funkcja wartoœci
              index2 = sfm.AddSpatialFieldPrimitive(reference);
              FieldValues f = new FieldValues(vectors);

              sfm.UpdateSpatialFieldPrimitive(index2, new FieldDomainPointsByUV(domainPuv.Values.ToList()), f, schemaIdx);
              break;
            default:
              break;
          }
          // Both lists are emptied before the next pass, although each pass also creates new ones.
          values.Clear();
          vectors.Clear();
        }
      }
      return true;
    }

    /// <summary>
    /// Scales a direction by each value. For values [2, -3] and vector (0,0,1), the result is
    /// [(0,0,2), (0,0,-3)]. Empty values or a null vector give null.
    /// </summary>
    private List<XYZ> Visualization_ListOfVectors(double[] values, XYZ vector)
        {
            if(values.IsNullOrEmpty() || vector == null)
                return null;

            int count = values.Count();
            List<XYZ> vectors = new List<XYZ>(count);

            for(int i = 0; i < count; i++) {
                vectors.Add(values[i] * vector);
            }

            return vectors;
        }

    /// <summary>
    /// Draws a single fixed arrow at the manager's legend position, for a value that has no
    /// physical result, such as span direction. The arrow's schema has a fixed scale and no units.
    /// </summary>
    protected void Visualization_CreateFalseResultVisualization(SpatialFieldManager sfm, SdxWrapper.EFalsePhysical eFalsePhysical, XYZ axis, string styleName = "")
    {
      if(string.IsNullOrEmpty(styleName))
        styleName = this.GetStyle((int)eFalsePhysical);

      if(sfm == null)
        return;

      var pointStart = sfm.LegendPosition;
      double r = 10.0;
      UV uv1v = new UV(0, 0);
      XYZ nVec = null;
      List<XYZ> points = null;
      List<VectorAtPoint> cVectors = new List<VectorAtPoint>(2);

      nVec = new XYZ(0, 0, 1);
      // The single domain point is lifted 0.1 along global Z from the legend position.
      points = new List<XYZ>() { pointStart + 0.1 * nVec };

      // Only i = 0 runs, so the one arrow is 0.5 × 10 × 4 = 20 times axis.
      for(int i = 0; i < 1; i++) {
        XYZ vec = (i == 0 ? 0.5 : -0.5) * r * axis * 4;
        List<XYZ> jMyVectors = new List<XYZ>() { vec };
        cVectors.Add(new VectorAtPoint(jMyVectors));
      }
      int schemaIdx;
      string name = GetFriendlyName(eFalsePhysical.ToString());
      // A fixed scale, not derived from data, shared by all three overloads.
      double scale = 0.5 / 12.25;
      if(this.Visualization_GetResultSchemaIdx(sfm, name, eFalsePhysical.ToString(), null, string.Empty, scale, out schemaIdx) == false) {
        this.Visualization_SetResultSchemaStyle(sfm, schemaIdx, styleName);
      }
      FieldValues myValues = new FieldValues(cVectors);

      // An XYZ domain needs no reference, so the primitive is added without one.
      int index = sfm.AddSpatialFieldPrimitive();
      FieldDomainPointsByXYZ fieldDomainPoints = new FieldDomainPointsByXYZ(points);

      sfm.UpdateSpatialFieldPrimitive(index, fieldDomainPoints, myValues, schemaIdx);
    }

    /// <summary>
    /// Places the arrow above the curve's midpoint, at normalized parameter 0.5, lifted 0.1 along
    /// global Z.
    /// </summary>
    protected void Visualization_CreateFalseResultVisualization(SpatialFieldManager sfm, SdxWrapper.EFalsePhysical eFalsePhysical, Curve curve, Reference reference, XYZ axisX, string styleName = "")
    {
      if(string.IsNullOrEmpty(styleName))
        styleName = this.GetStyle((int)eFalsePhysical);

      if(null == sfm || null == curve || null == axisX)
        return;

      // isFace is fixed to false, so the XYZ branch below is the one taken.
      bool isFace = false;
      var pointStart = curve.Evaluate(0.5, true);
      double r = 10.0;
      UV uv1v = new UV(0, 0);
      XYZ nVec = null;
      List<UV> uv1Points = null;
      List<XYZ> points = null;
      List<VectorAtPoint> cVectors = new List<VectorAtPoint>(2);

      if(isFace) {
        uv1Points = new List<UV>() { uv1v, curve.Project(pointStart - 0.05 * axisX.Normalize()).UVPoint };
      } else {
        nVec = new XYZ(0, 0, 1);
        points = new List<XYZ>() { pointStart + 0.1 * nVec };
      }

      // A single arrow of 20 times axisX.
      for(int i = 0; i < 1; i++) {
        XYZ vec = (i == 0 ? 0.5 : -0.5) * r * axisX * 4;
        List<XYZ> jMyVectors = new List<XYZ>() { vec };
        cVectors.Add(new VectorAtPoint(jMyVectors));
      }

      int schemaIdx;
      string name = GetFriendlyName(eFalsePhysical.ToString());
      double scale = 0.5 / 12.25;
      if(this.Visualization_GetResultSchemaIdx(sfm, name, eFalsePhysical.ToString(), null, string.Empty, scale, out schemaIdx) == false) {
        this.Visualization_SetResultSchemaStyle(sfm, schemaIdx, styleName);
      }

      FieldValues myValues = new FieldValues(cVectors);
      if(isFace) {
        int index = sfm.AddSpatialFieldPrimitive(reference);
        sfm.UpdateSpatialFieldPrimitive(index, new FieldDomainPointsByUV(uv1Points), myValues, schemaIdx);
      } else {
        int index = sfm.AddSpatialFieldPrimitive();
        sfm.UpdateSpatialFieldPrimitive(index, new FieldDomainPointsByXYZ(points), myValues, schemaIdx);
      }
    }

    /// <summary>
    /// Draws a span-direction arrow pair on a face at a point and size from
    /// RevitHelpers.GetSpanDirection. With a reference it uses a UV domain; without one it uses XYZ
    /// points lifted along the face normal.
    /// </summary>
    protected void Visualization_CreateFalseResultVisualization(SpatialFieldManager sfm, SdxWrapper.EFalsePhysical eFalsePhysical, Face face, Reference reference, XYZ axisX, string styleName = "")
    {
      if(string.IsNullOrEmpty(styleName))
        styleName = this.GetStyle((int)eFalsePhysical);

      if(null == sfm || null == face || null == axisX)
        return;

      bool isFace = null != reference;
      XYZ pointStart;
      double r;
      // When no span point can be found, nothing is drawn and no schema is registered.
      if(!RevitHelpers.GetSpanDirection(face, axisX, 30, out pointStart, out r)) {
        return;
      }

      UV uv1v = face.Project(pointStart).UVPoint;
      XYZ nVec = null;
      List<UV> uv1Points = null;
      List<XYZ> points = null;
      List<VectorAtPoint> cVectors = new List<VectorAtPoint>(2);

      if(isFace) {
        // The two UV points are the start point and a point 0.05 back along the axis.
        uv1Points = new List<UV>() { uv1v, face.Project(pointStart - 0.05 * axisX.Normalize()).UVPoint };
      } else {
        nVec = face.ComputeNormal(uv1v);
        // Both XYZ points are identical, lifted 0.1 along the face normal at the start point.
        points = new List<XYZ>() { pointStart + 0.1 * nVec, pointStart + 0.1 * nVec };
      }

      // This gives two opposite arrows, +2r and −2r along axisX. For r = 3 they are ±6 times
      // axisX.
      for(int i = 0; i < 2; i++) {
        XYZ vec = (i == 0 ? 0.5 : -0.5) * r * axisX * 4;
        List<XYZ> jMyVectors = new List<XYZ>() { vec };
        cVectors.Add(new VectorAtPoint(jMyVectors));
      }

      int schemaIdx;
      string name = GetFriendlyName(eFalsePhysical.ToString());
      double scale = 0.5 / 12.25;
      if(this.Visualization_GetResultSchemaIdx(sfm, name, eFalsePhysical.ToString(), null, string.Empty, scale, out schemaIdx) == false) {
        this.Visualization_SetResultSchemaStyle(sfm, schemaIdx, styleName);
      }

      FieldValues myValues = new FieldValues(cVectors);
      if(isFace) {
        int index = sfm.AddSpatialFieldPrimitive(reference);
        sfm.UpdateSpatialFieldPrimitive(index, new FieldDomainPointsByUV(uv1Points), myValues, schemaIdx);
      } else {
        int index = sfm.AddSpatialFieldPrimitive();
        sfm.UpdateSpatialFieldPrimitive(index, new FieldDomainPointsByXYZ(points), myValues, schemaIdx);
      }
    }

    /// <summary>
    /// Returns MaxDiagramLength divided by the absolute maximum, with a floor of 1.01e-9, so the
    /// largest value draws at MaxDiagramLength. A maximum of 250 with length 1.0 gives 0.004. A
    /// maximum below 1e-6, including zero or a negative value, returns 1.
    /// </summary>
    private double GetValueMultiplier(Document document, double absoluteMaximum)
        {
            if(absoluteMaximum < 0.000001)
                return 1;

            return Math.Max(MaxDiagramLength / absoluteMaximum, MinimalScale);
        }

        /// <summary>
        /// Set only at the end of SetDefaultStyles and cleared by Reset; IsDocumentInitialized
        /// returns it.
        /// </summary>
        bool isStyleDefined = false;

        /// <summary>
        /// Smallest text size found, used for legend body text. It stays null until
        /// SetTextNoteTypes finds a sized type.
        /// </summary>
        ElementId textLegendType = null;
        /// <summary>
        /// Second-smallest size, or the smallest when only one exists. It is used for legend
        /// headings and the manager's legend text.
        /// </summary>
        ElementId textLegendHeaderType = null;
        /// <summary>
        /// Third-smallest size, falling back to the header type.
        /// </summary>
        ElementId textLegendTitleType = null;
    }
}
