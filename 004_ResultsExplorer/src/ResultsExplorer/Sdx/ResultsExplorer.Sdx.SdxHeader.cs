/*
 * Fills this header from a cloud results package with load cases, model elements, result
 * descriptors, measure units and the result tree. Measurements that have results are sorted by
 * result type and name into nodal, bar and surface groups. Each group is split into known names
 * (enum members or fixed nodal names) and arbitrary names outside those sets. Three presence flags
 * decide which groups run. Elements are registered first, then result infos, then units, and last
 * the tree from a package-type part plus arbitrary results. Node, LoadCase, Element, Result and
 * Measure are replaced by new containers on each call, so a second read discards earlier content.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using static ResultsExplorer.Sdx.SdxData;
using ResultsExplorer;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;

namespace ResultsExplorer.Sdx
{
   /// <summary>
   /// Сокращенный селектор результатов. Header - хранит полный описательный состав файла.
   /// </summary>
   public partial class SdxHeader : SdxMultiFormatItem
   {
      #region methods

      /// <summary>
      /// Инициализация header информацией из результатов, полученых из облака
      /// </summary>
      /// <param name="packageRemote">результаты, полученные из облака</param>
      /// <param name="revitDoc">документы проекта</param>
      public void ReadResultsFromCloud(ResultsPackageDescriptor packageRemote, Document revitDoc)
      {
         #region Load Cases

         // Node and LoadCase start as fresh empty containers, so nothing from an earlier read
         // survives.
         Node = new Dictionary<int, SortedList<int, SdxNode>>();
         LoadCase = new SdxList<SdxLoadCase>(this, "s_case");
         // The handler is attached before SetHeaderLoadCases fills the list, so change
         // notifications raised while cases are added reach LoadCase_ListChanged.
         LoadCase.ListChanged += LoadCase_ListChanged;
         SetHeaderLoadCases(packageRemote.Loads, revitDoc);

         #endregion

         #region Body, Element

         // The third argument is the name of the IdRevit property, taken from a lambda, not a
         // literal string, so renaming the property keeps this key name in step.
         Element = new SdxDictionary<int, SdxModelItem>(this, "s_elem", GetMemberInfo<SdxModelItem, int>(p => p.IdRevit).Name);

         //reaction data
         bool reaction = packageRemote.Measurements.Where(
               m => m.HasResults && (
                  m.ResultType == MeasurementResultType.NodalData ||
                  m.ResultType == MeasurementResultType.ElementGeometric ||
                  m.ResultType == MeasurementResultType.ElementAreaGeometric
               ))
            .ToList().Count > 0;

         // bar
         bool reactionBar = packageRemote.Measurements.Where(
                  m => m.HasResults && (
                     m.ResultType == MeasurementResultType.ElementLinear ||
                     (m.ResultType == MeasurementResultType.ElementGeometric && m.Name == LinearResultType.BarGeneralDisplacement.ToString())
                  ))
               .ToList().Count > 0;

         // surface
         bool reactionSurface = packageRemote.Measurements.Where(
               m => m.HasResults && (
                  m.ResultType == MeasurementResultType.ElementArea ||
                  m.ResultType == MeasurementResultType.AreaNormalForceState ||
                  (m.ResultType == MeasurementResultType.ElementAreaGeometric && m.Name == SurfaceResultType.AreaGeneralDisplacement.ToString())
               ))
            .ToList().Count > 0;
         // Every member name of the two enums; later filters use these sets to tell known bar and
         // surface results from arbitrary ones.
         string[] arrayResBar = System.Enum.GetNames(typeof(LinearResultType));
         string[] arrayResSurf = System.Enum.GetNames(typeof(SurfaceResultType));

         // Only these four NodalData names count as standard nodal results; any other NodalData
         // name goes to r_arbitrary_node.
         string[] arrayResNode =
         {
            "Force",
            "Moment",
            "Displacement",
            "Rotation"
         };
         // Bar end forces and moments, which arrive as ElementGeometric measurements.
         string[] arrayResBarNode =
         {
            LinearResultType.NodalForceX.ToString(), LinearResultType.NodalForceY.ToString(), LinearResultType.NodalForceZ.ToString(),
            LinearResultType.NodalMomentXX.ToString(), LinearResultType.NodalMomentYY.ToString(), LinearResultType.NodalMomentZZ.ToString()
         };
         // Surface nodal moments and forces, which arrive as ElementAreaGeometric measurements.
         string[] arrayResSurfNode =
         {
            SurfaceResultType.NodalMomentV1.ToString(), SurfaceResultType.NodalMomentV2.ToString(), SurfaceResultType.NodalMomentV12.ToString(),
            SurfaceResultType.NodalForceV1.ToString(), SurfaceResultType.NodalForceV2.ToString(), SurfaceResultType.NodalForceV12.ToString()
         };
         // A NodalData measurement named "Force" lands in nodalForce. The same measurement with a
         // name outside arrayResNode lands in r_arbitrary_node instead.
         var nodalForce = packageRemote.Measurements.Where(m => m.HasResults && m.ResultType == MeasurementResultType.NodalData && arrayResNode.Contains(m.Name)).ToList();
         var nodalForceBar = packageRemote.Measurements.Where(m => m.HasResults && (m.ResultType == MeasurementResultType.ElementGeometric) && (arrayResBarNode.Contains(m.Name))).ToList();
         // Despite its name, this list holds the surface nodal measurements matched by
         // arrayResSurfNode, not a count.
         var arrayForce_count = packageRemote.Measurements.Where(m => m.HasResults && (m.ResultType == MeasurementResultType.ElementAreaGeometric) && (arrayResSurfNode.Contains(m.Name))).ToList();
         // Unlike arbitraryName_bar, this also requires the name to be a LinearResultType
         // member. Names outside the enum reach results only through r_arbitrary_bar.
         var value_data_arbitrary = packageRemote.Measurements.Where(m => m.HasResults && (m.ResultType == MeasurementResultType.ElementLinear || m.ResultType == MeasurementResultType.ElementGeometric && m.Name == LinearResultType.BarGeneralDisplacement.ToString()) && arrayResBar.Contains(m.Name)).ToList();
         // Surface counterpart of value_data_arbitrary: the surface filter narrowed to
         // SurfaceResultType member names.
         var property_arbitrary = packageRemote.Measurements.Where(
               m => m.HasResults && (m.ResultType == MeasurementResultType.ElementArea ||
                                     m.ResultType == MeasurementResultType.AreaNormalForceState ||
                                     m.ResultType == MeasurementResultType.ElementAreaGeometric && m.Name == SurfaceResultType.AreaGeneralDisplacement.ToString()) && arrayResSurf.Contains(m.Name)).ToList();
         // The arbitrary lists are complements of the known-name sets within one result type each.
         // The bar one takes only ElementLinear, the surface one only ElementArea, so an
         // AreaNormalForceState name outside the enum is in neither property_arbitrary nor
         // r_arbitrary_surf.
         var r_arbitrary_node = packageRemote.Measurements.Where(m => m.HasResults && m.ResultType == MeasurementResultType.NodalData && !arrayResNode.Contains(m.Name)).ToList();
         var r_arbitrary_bar = packageRemote.Measurements.Where(m => m.HasResults && m.ResultType == MeasurementResultType.ElementLinear && !arrayResBar.Contains(m.Name)).ToList();
         var r_arbitrary_surf = packageRemote.Measurements.Where(m => m.HasResults && m.ResultType == MeasurementResultType.ElementArea && !arrayResSurf.Contains(m.Name)).ToList();
         // All bar measurements whatever their name, used to register bar elements. Since && binds
         // tighter than ||, the name check applies only to ElementGeometric.
         List<MeasurementDescription> arbitraryName_bar =
               packageRemote.Measurements.Where(
                  m => m.HasResults && (m.ResultType == MeasurementResultType.ElementLinear || m.ResultType == MeasurementResultType.ElementGeometric
                                                                                            && m.Name == LinearResultType.BarGeneralDisplacement.ToString())).ToList();
         // Surface equivalent of arbitraryName_bar: every surface measurement regardless of name,
         // with the name check bound only to ElementAreaGeometric.
         var arbitraryName_surf =
               packageRemote.Measurements.Where(
                  m => m.HasResults && (m.ResultType == MeasurementResultType.ElementArea || m.ResultType == MeasurementResultType.AreaNormalForceState
                                        || m.ResultType == MeasurementResultType.ElementAreaGeometric && m.Name == SurfaceResultType.AreaGeneralDisplacement.ToString())).ToList();

         // Plain name lists of the arbitrary measurements, passed to GetTree at the end.
         var outArrayAarbitraryName = new List<string>();
         foreach (var item in r_arbitrary_node)
         {
            outArrayAarbitraryName.Add(item.Name);
         }
         var outArrayAarbitraryName_bar = new List<string>();
         foreach (var item in r_arbitrary_bar)
         {
            outArrayAarbitraryName_bar.Add(item.Name);
         }
         var outArrayAarbitraryName_surf = new List<string>();
         foreach (var item in r_arbitrary_surf)
         {
            outArrayAarbitraryName_surf.Add(item.Name);
         }

         // reaction is true when any NodalData, ElementGeometric or ElementAreaGeometric
         // measurement has results. Each call below is still guarded, because that flag does not
         // mean every sublist is non-empty. Standard and arbitrary nodal lists go through the same
         // SetHeaderElementsReactions in two separate calls.
         if (reaction)
         {
            if (nodalForce.Count > 0) SetHeaderElementsReactions(false, packageRemote.Elements, revitDoc, nodalForce);
            if (nodalForceBar.Count > 0) SetHeaderElementsReactionsBars(packageRemote.Elements, revitDoc, nodalForceBar);
            if (arrayForce_count.Count > 0) SetHeaderElementsReactionsSurfaces(packageRemote.ResultsPackageTypes, packageRemote.Elements, revitDoc, arrayForce_count);
            if (r_arbitrary_node.Count > 0) SetHeaderElementsReactions(false, packageRemote.Elements, revitDoc, r_arbitrary_node);
         }

         if (reactionBar)
         {
            // arbitraryName_bar uses the same filter as reactionBar, so it is non-empty whenever
            // this branch runs.
            if (arbitraryName_bar.Count > 0) SetHeaderElementsBars(packageRemote.Elements, revitDoc, arbitraryName_bar);
         }

         if (reactionSurface)
         {
            // arbitraryName_surf matches the reactionSurface filter exactly, so this guard holds
            // whenever the branch is entered.
            if (arbitraryName_surf.Count > 0) SetHeaderElementsSurfaces(packageRemote.Elements, revitDoc, arbitraryName_surf);
         }

         #endregion

         #region result component

         // Result infos are keyed by IdPhysical, named through the same lambda technique as
         // Element.
         Result = new SdxDictionary<int, SdxResultInfo>(this, "s_res", GetMemberInfo<SdxResultInfo, int>(p => p.IdPhysical).Name);
         // Within each group the known-name results are added before the arbitrary ones. The nodal
         // known names use their own SetHeaderResultsForNode instead of the shared
         // SetHeaderResults.
         if (reaction)
         {
            if (nodalForce.Count > 0) SetHeaderResultsForNode(nodalForce, packageRemote);
            if (nodalForceBar.Count > 0) SetHeaderResults(nodalForceBar, packageRemote);
            if (arrayForce_count.Count > 0) SetHeaderResults(arrayForce_count, packageRemote);
            if (r_arbitrary_node.Count > 0) SetHeaderResultsOtherNode(r_arbitrary_node, packageRemote);
         }
         if (reactionBar)
         {
            if (value_data_arbitrary.Count > 0) SetHeaderResults(value_data_arbitrary, packageRemote);
            if (r_arbitrary_bar.Count > 0) SetHeaderResultsOtherBar(r_arbitrary_bar, packageRemote);
         }
         if (reactionSurface)
         {
            if (property_arbitrary.Count > 0) SetHeaderResults(property_arbitrary, packageRemote);
            if (r_arbitrary_surf.Count > 0) SetHeaderResultsOtherSurface(r_arbitrary_surf, packageRemote);
         }
         //deformation
         if ((reactionBar && value_data_arbitrary.Exists(
                  m => m.Name == LinearResultType.BarForceDisplacementX.ToString()
                         || m.Name == LinearResultType.BarForceDisplacementY.ToString()
                         || m.Name == LinearResultType.BarForceDisplacementZ.ToString()))
            || (reactionSurface && property_arbitrary.Exists(
                    m => m.Name == SurfaceResultType.AreaDeformationDisplacementMaxType.ToString() 
                         || m.Name == SurfaceResultType.AreaDeformationDisplacementMinType.ToString() 
                         || m.Name == SurfaceResultType.AreaDeformationDisplacementsValueType.ToString())))
         {
            // Runs once if bar displacement components X, Y or Z or any surface deformation
            // displacement type is present. For example, a single BarForceDisplacementZ bar result
            // is enough, even with no surface results at all.
            SetHeaderResultsForDeformations(packageRemote);
         }
         #endregion

         #region measure

         // Units dictionary keyed by the Measure property of SdxMeasureUnits.
         Measure = new SdxDictionary<int, SdxMeasureUnits>(this, "s_unit", GetMemberInfo<SdxMeasureUnits, int>(p => p.Measure).Name);

         // The parameterless call runs first for every package. Units for each non-empty arbitrary
         // group are added after it, one call per result type.
         SetHeaderMeasures();

         if (r_arbitrary_node.Count > 0)
         {
            SetHeaderMeasures(revitDoc, r_arbitrary_node, MeasurementResultType.NodalData);
         }

         if (r_arbitrary_bar.Count > 0)
         {
            SetHeaderMeasures(revitDoc, r_arbitrary_bar, MeasurementResultType.ElementLinear);
         }

         if (r_arbitrary_surf.Count > 0)
         {
            SetHeaderMeasures(revitDoc, r_arbitrary_surf, MeasurementResultType.ElementArea);
         }

         #endregion

         #region tree
         // Each tree entry pairs a group with its measures, and each measure carries its list of
         // physical quantities.
         var tree = new List<KeyValuePair<EGroup, List<KeyValuePair<EMeasure, List<EPhysical>>>>>();

         // Package types not listed here add no entries in this step, so their tree comes only
         // from the arbitrary results below.
         switch (packageRemote.ResultsPackageTypes)
         {
            case ResultsPackageTypes.StaticAnalysis:
               GetTreeForStaticAnalysis(tree, packageRemote.Measurements);
               break;
            case ResultsPackageTypes.ReinforcementDesign:
            case ResultsPackageTypes.ReinforcementVerification:
               // Reinforcement packages build their tree from the filtered known-name bar and
               // surface lists. The other two cases receive the full Measurements collection.
               GetTreeForReinforcement(value_data_arbitrary, property_arbitrary, tree);
               break;
            case ResultsPackageTypes.LongTermDeflectionAnalysis:
               GetTreeForLTDAnalysis(tree, packageRemote.Measurements);
               break;
         }
         // Arbitrary results are appended after the package-specific entries for every package
         // type.
         GetTreeForArbitraryResults(r_arbitrary_node, r_arbitrary_bar, r_arbitrary_surf, tree);
         // GetTree gets the arbitrary name lists, this header and the assembled entries, and its
         // result replaces Tree.
         Tree = GetTree(outArrayAarbitraryName, outArrayAarbitraryName_bar, outArrayAarbitraryName_surf, this, tree);
         #endregion
      }

      #endregion
   }
}
