/*
 * Builds surface result graphs, each a list of points with one value per point, for structural
 * elements and load cases. The data comes either from an in-memory results tree, when state is
 * Provided, or from extensible storage entities attached to elements. GetSurfaceGraphs picks the
 * elements that have data and calls ProcessCase for each element and load case, then builds load
 * combination graphs as factored sums of the graphs already collected for that element.
 * ProcessCase reads the X, Y and Z domain lists, fixes a plane basis, and builds one graph per
 * requested measurement through GetSurfaceGraphOfValue. When the requested direction differs from
 * the stored basis, it rotates paired components with AreasTransformation or ForcesTransformation.
 */
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

using ResultsSchema = Autodesk.Revit.DB.ExtensibleStorage.Schema;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    public partial class ResultsPackage
    {
        /// <summary>
        /// Appends one graph per requested measurement for a single element and load case to
        /// retMaps or auxMaps. It returns false when any of the X, Y or Z domain measurements is
        /// missing. Otherwise it returns true, even when the domain lists differ in length and
        /// nothing is appended. values_ is not read when state is Provided, and the Provided call
        /// passes null for it. Otherwise it is the stored entity for this case.
        /// </summary>
        private bool ProcessCase(
            List<ElementId> simpleLoadCases,
            ElementId elemId,
            ElementId loadCase,
            ref List<SurfaceGraph> retMaps,
            ref List<SurfaceGraph> auxMaps,
            ICollection<int> resultsIndexes,
            SurfaceGraphParameters surfaceGraphMode,
            Entity values_)
        {
            // Indexes of the three domain measurements. They are the keys into the results tree
            // data dictionary and are used to build the entity field names.
            int xIndex = FindMeasurementIndex(DomainResultType.X.ToString(), MeasurementResultType.Domain);
            int yIndex = FindMeasurementIndex(DomainResultType.Y.ToString(), MeasurementResultType.Domain);
            int zIndex = FindMeasurementIndex(DomainResultType.Z.ToString(), MeasurementResultType.Domain);

            // lsDependent becomes true only when the entity stored a non-zero Z direction. The
            // Default direction mode later switches to the element's local system only in that
            // case. sgDirX starts as global X, and sgDirZ stays null until it is read from storage
            // or derived from the points.
            bool lsDependent = false;
            XYZ sgDirX = XYZ.BasisX;
            XYZ sgDirZ = null;
            if (state != State.Provided)
            {
                // The X direction field is read only from storage version 4 on, and the Z
                // direction only from version 15 on. Older entities keep the defaults set above.
                if (ResultsAccess.ParseExtensibleStorageVersion(values_.Schema) >= 4)
                {
                    sgDirX = values_.Get<XYZ>(fieldNameDirectionX, UnitTypeId.Custom);
                }
                if(ResultsAccess.ParseExtensibleStorageVersion( values_.Schema) >= 15)
                {
                    var z = values_.Get<XYZ>(fieldNameDirectionZ, UnitTypeId.Custom);
                    // A zero-length stored Z is treated as "not recorded", so the normal is
                    // computed from the domain points further down.
                    if (!z.IsZeroLength())
                    {
                        lsDependent = true;
                        sgDirZ = z;
                    }
                }
            }

            Entity domainX;
            if (state == State.Provided)
            {
                domainX = null;
                // Without domain coordinates no graph can be placed in space, so the case is
                // reported as not processable. The caller then just moves on.
                if (!resultsTreeStorage[elemId.IntegerValue][loadCase.IntegerValue].data.ContainsKey(xIndex))
                {
                    return false;
                }
            }
            else
            {
                // The domain entity for X is stored in the field named after its measurement
                // index, and an invalid entity means no data.
                domainX = values_.Get<Entity>(MeasurementDescriptionFieldName(xIndex));
                if (!domainX.IsValid())
                {
                    return false;
                }
            }


            // A specific units system replaces display units per unit type, using the default
            // imperial or metric map. Unknown leaves the map null, so the stored display units are
            // used unchanged.
            Dictionary<ForgeTypeId, ForgeTypeId> unitsMap = null;
            switch (surfaceGraphMode.UnitsSystem)
            {
                case UnitsSystem.Unknown:
                    {
                        break;
                    }
                case UnitsSystem.Imperial:
                    unitsMap = GetDefaultImperialUnitsMap();
                    break;
                case UnitsSystem.Metric:
                    unitsMap = GetDefaultMetricUnitsMap();
                    break;
            }
            // This domain display unit, possibly replaced from the map, is also used when reading
            // the Y and Z domain lists. It is passed into every graph as the domain unit.
            var xDisplayUnitType = measurements[xIndex].DisplayUnitType;
            if (unitsMap != null)
            {
                if (unitsMap.ContainsKey(measurements[xIndex].UnitType))
                {
                    xDisplayUnitType = unitsMap[measurements[xIndex].UnitType];
                }
            }


            // The modes stay Unknown for provided data, so the zero-filling further down only ever
            // applies to lists read from storage entities.
            ValuesMode xMode = ValuesMode.Unknown;
            IList<double> listDomainX;
            if (state == State.Provided)
            {
                listDomainX = resultsTreeStorage[elemId.IntegerValue][loadCase.IntegerValue].data[xIndex];
            }
            else
            {
                // The storage Get call returns the values converted to the chosen display unit.
                listDomainX = domainX.Get<IList<double>>(fieldNameValuesArray, xDisplayUnitType);
                xMode = (ValuesMode)domainX.Get<int>(fieldNameValuesMode);
            }




            Entity domainY;
            if (state == State.Provided)
            {
                domainY = null;
                if (!resultsTreeStorage[elemId.IntegerValue][loadCase.IntegerValue].data.ContainsKey(yIndex))
                {
                    return false;
                }
            }
            else
            {
                domainY = values_.Get<Entity>(MeasurementDescriptionFieldName(yIndex));
                if (!domainY.IsValid())
                {
                    return false;
                }
            }
            ValuesMode yMode = ValuesMode.Unknown;
            IList<double> listDomainY;
            if (state == State.Provided)
            {
                listDomainY = resultsTreeStorage[elemId.IntegerValue][loadCase.IntegerValue].data[yIndex];
            }
            else
            {
                listDomainY = domainY.Get<IList<double>>(fieldNameValuesArray, xDisplayUnitType);
                yMode = (ValuesMode)domainY.Get<int>(fieldNameValuesMode);
            }




            Entity domainZ;
            if (state == State.Provided)
            {
                domainZ = null;
                if (!resultsTreeStorage[elemId.IntegerValue][loadCase.IntegerValue].data.ContainsKey(zIndex))
                {
                    return false;
                }
            }
            else
            {
                domainZ = values_.Get<Entity>(MeasurementDescriptionFieldName(zIndex));
                if (!domainZ.IsValid())
                {
                    return false;
                }
            }


            ValuesMode zMode = ValuesMode.Unknown;
            IList<double> listDomainZ;
            if (state == State.Provided)
            {
                listDomainZ = resultsTreeStorage[elemId.IntegerValue][loadCase.IntegerValue].data[zIndex];
            }
            else
            {
                listDomainZ = domainZ.Get<IList<double>>(fieldNameValuesArray, xDisplayUnitType);
                zMode = (ValuesMode)domainZ.Get<int>(fieldNameValuesMode);
            }



            // All values in lists are zeroing  
            if (xMode == ValuesMode.Zero)
            {
                // An axis stored in Zero mode carries no usable list, so it is replaced by zeros
                // sized from another axis that is not Zero, trying the others in X, Y, Z order.
                // For example, X in Zero mode with 12 stored Y values gives 12 zeros for X. When
                // all three are Zero, the lists stay as read.
                if (yMode != ValuesMode.Zero)
                {
                    listDomainX = FillWithZeros(listDomainY.Count);
                }
                else
                {
                    if (zMode != ValuesMode.Zero)
                    {
                        listDomainX = FillWithZeros(listDomainZ.Count);
                    }
                }
            }
            // The tests look at modes, not at list contents. A refilled X therefore is not used as
            // the source for Y; when X and Y are both Zero, Y is sized from Z.
            if (yMode == ValuesMode.Zero)
            {
                if (xMode != ValuesMode.Zero)
                {
                    listDomainY = FillWithZeros(listDomainX.Count);
                }
                else
                {
                    if (zMode != ValuesMode.Zero)
                    {
                        listDomainY = FillWithZeros(listDomainZ.Count);
                    }
                }
            }
            if (zMode == ValuesMode.Zero)
            {
                if (xMode != ValuesMode.Zero)
                {
                    listDomainZ = FillWithZeros(listDomainX.Count);
                }
                else
                {
                    if (yMode != ValuesMode.Zero)
                    {
                        listDomainZ = FillWithZeros(listDomainY.Count);
                    }
                }
            }

            // Points can only be built when the three lists pair up index by index. A mismatch
            // counts as processed (true) but adds no graphs.
            if (((listDomainX.Count != listDomainY.Count) || (listDomainY.Count != listDomainZ.Count)))
            {
                return true;
            }


            // Now we should find elem to load plane normal
            if (sgDirZ == null)
            {
                // Without a stored normal, global Z is the fallback. It stays in place when there
                // are fewer than two points or when every point is collinear with the first two.
                sgDirZ = XYZ.BasisZ;

                int n = listDomainX.Count;
                if ((n > 1) && (n == listDomainY.Count) && (n == listDomainZ.Count))
                {
                    XYZ O = new XYZ(listDomainX[0], listDomainY[0], listDomainZ[0]);
                    XYZ V1 = new XYZ(listDomainX[1] - listDomainX[0], listDomainY[1] - listDomainY[0], listDomainZ[1] - listDomainZ[0]);

                    // The first edge (point 1 minus point 0) is crossed with each later point's
                    // offset from point 0 until the product is not tiny. For example, points
                    // (0,0,0), (1,0,0) and (0,1,0) give V1=(1,0,0), offset (0,1,0) and normal
                    // (0,0,1). The normal is flipped so its Z is not negative.
                    for (int i = 2; i < n; i++)
                    {
                        XYZ Vi = new XYZ(listDomainX[i], listDomainY[i], listDomainZ[i]);
                        XYZ V2 = V1.CrossProduct(Vi - O);
                        if (V2.GetLength() > 0.0000001)
                        {
                            sgDirZ = V2;
                            if (sgDirZ.Z < 0)
                            {
                                sgDirZ = -sgDirZ;
                            }

                            break;
                        }
                    }
                }
            }

            // Now we should prepare planes for every measurements
            var globLcs = Transform.Identity;
            // The stored basis takes X from storage (global X by default), Z from the stored or
            // derived normal, and Y as Z cross X. All graphs are first built against this basis.
            globLcs.BasisX = sgDirX;
            globLcs.BasisY = sgDirZ.CrossProduct(sgDirX);
            globLcs.BasisZ = sgDirZ;

            // And default graph direction also affected by element local coordinate system
            var defLcs = new Transform(globLcs);
            // The default direction comes from the element's analytical model local coordinate
            // system. An element that is not itself an analytical model is mapped to its
            // analytical model first. A Revit ApplicationException from the query resets the
            // default to identity, and a null result keeps the copy of globLcs.
            if ((elemId != null) && (elemId != ElementId.InvalidElementId))
            {
                Element elem = resultsAccess.doc.GetElement(elemId);
                if (!(elem is AnalyticalModel))
                {
                    elem = elem.GetAnalyticalModel();
                }
                var anModel = elem as AnalyticalModel;
                if (anModel != null)
                {
                    try
                    {
                        Transform defTransform = anModel.GetLocalCoordinateSystem();
                        if (defTransform != null)
                            defLcs = defTransform;
                    }
                    catch (Autodesk.Revit.Exceptions.ApplicationException)
                    {
                        defLcs = Transform.Identity;
                    }
                }
            }


            // Now the simplest case - We don't want to change a graph direction and change a load plane
            var retSgList = new List<SurfaceGraph>(resultsIndexes.Count);
            // Filter by load case dependency. With no load case, which is the single non-indexed
            // storage entry, load-case-dependent measurements are skipped. With a load case,
            // load-case-independent ones are skipped. Any other dependency type passes both
            // filters.
            foreach (var id in resultsIndexes)
            {
                if (loadCase == null)
                {
                    // We don't need results data which is dependent of load case id, when it's not specified
                    if (measurements[id].DependencyType == MeasurementDependencyType.LoadCaseDependent)
                    {
                        continue;
                    }
                }
                if (loadCase != null)
                {
                    // Ans vice versa - the load case indep data shouldn't be imported, when it's impossible to resolve it data (because id of load case is here)
                    if (measurements[id].DependencyType == MeasurementDependencyType.LoadCaseIndependent)
                    {
                        continue;
                    }
                }
                // Graphs are built against the stored basis. Null results, from missing data or a
                // value count that does not match the points, are dropped.
                var resSg = GetSurfaceGraphOfValue(values_, id, listDomainX, listDomainY, listDomainZ,
                                                    elemId, loadCase, globLcs, xDisplayUnitType, unitsMap);
                if (resSg != null)
                {
                    retSgList.Add(resSg);
                }
            }


            // Graph direction normal shouldn't affect to the "Multiply" function, because Line direction is needed there    
            bool shouldTransform = false;
            // newLcs is the target basis. It is only used when shouldTransform ends up true.
            Transform newLcs = Transform.Identity;
            // CustomLocalPlane uses the caller's full coordinate system when both given directions
            // are non-zero. Otherwise it keeps the stored normal and takes only the caller's X.
            // Default moves to the element system only for entities that stored a Z direction. In
            // both modes a rotation happens only when the target differs from globLcs.
            switch (surfaceGraphMode.DirectionType)
            {
                case SurfaceGraphDirectionType.CustomLocalPlane:
                    if (!surfaceGraphMode.DirectionX.IsZeroLength() && (!surfaceGraphMode.DirectionZ.IsZeroLength()))
                    {
                        newLcs = surfaceGraphMode.LocalCoordinateSystem;
                    }
                    else
                    {
                        newLcs.BasisX = surfaceGraphMode.DirectionX;
                        newLcs.BasisZ = sgDirZ;
                        newLcs.BasisY = newLcs.BasisZ.CrossProduct(newLcs.BasisX);
                    }
                    shouldTransform = !globLcs.AlmostEqual(newLcs);
                    break;
                case SurfaceGraphDirectionType.Default:
                    if (lsDependent)
                    {
                        shouldTransform = !globLcs.AlmostEqual(defLcs);
                        newLcs = defLcs;
                    }
                    break;
            }

            if (shouldTransform)
            {
                // Now we must transform measures in a distinct loop, because the results may includes some auxilary types
                // (Force.Mxy also requires Force.Mx & Force.My; 
                // and SurfacePressure.Slab.Mxy requires SurfacePressure.Slab.mx and SurfacePressure.Slab.my)

                // First must retrieve a list of auxilary indexes
                List<int> auxResultsIndexes = GetAuxResultsIndexes(resultsIndexes);
                // Partner components that were not requested are built here so the rotations below
                // can find them. Their values are the stored ones; only their coordinate system
                // label is newLcs. They are looked up by result type name only and are never added
                // to the output.
                var auxList = new List<SurfaceGraph>();
                foreach (int id in auxResultsIndexes)
                {
                    var resSg = GetSurfaceGraphOfValue(values_, id, listDomainX, listDomainY, listDomainZ,
                                                    elemId, loadCase, newLcs, xDisplayUnitType, unitsMap);
                    if (resSg != null)
                    {
                        auxList.Add(resSg);
                    }
                }

                // Transform all results
                foreach (var sg in retSgList)
                {
                    string nameX1, nameX2, nameY1, nameY2;
                    string nameXX, nameXY, nameYY;
                    // A four-component result, two in-plane vectors (X1,Y1) and (X2,Y2), is
                    // rotated together with its three partners. Each partner is searched for first
                    // among the requested graphs, then among the auxiliary ones.
                    if (IsConvertableMeasurement4(sg.ResultType.ToString(), out nameX1, out nameY1, out nameX2, out nameY2))
                    {
                        //Now try to fix it - again, actually the loadCaseDependency will be checked same way, 
                        // because same ids will be refused during zero 
                        // results transforming and will be marked as null
                        var sgX1 = retSgList.Find((g) => (g.ResultType.ToString() == nameX1));
                        if (sgX1 == null)
                        {
                            sgX1 = auxList.Find((g) => (g.ResultType.ToString() == nameX1));
                        }
                        var sgX2 = retSgList.Find((g) => (g.ResultType.ToString() == nameX2));
                        if (sgX2 == null)
                        {
                            sgX2 = auxList.Find((g) => (g.ResultType.ToString() == nameX2));
                        }

                        var sgY1 = retSgList.Find((g) => (g.ResultType.ToString() == nameY1));
                        if (sgY1 == null)
                        {
                            sgY1 = auxList.Find((g) => (g.ResultType.ToString() == nameY1));
                        }
                        var sgY2 = retSgList.Find((g) => (g.ResultType.ToString() == nameY2));
                        if (sgY2 == null)
                        {
                            sgY2 = auxList.Find((g) => (g.ResultType.ToString() == nameY2));
                        }

                        // All four components are needed for the rotation. When any is missing,
                        // the graph is added unrotated in the else branch.
                        if ((sgX1 != null) && (sgX2 != null) && (sgY1 != null) && (sgY2 != null))
                        {
                            // f0 and f1 are built from the Z and X axes of the stored and target
                            // bases. f is f1 times the transpose of f0, which for rotation
                            // matrices undoes the stored basis and applies the target one.
                            Matrix3 f0 = Matrix3.RotationByZX(new Vector3(globLcs.BasisZ.X, globLcs.BasisZ.Y, globLcs.BasisZ.Z),
                                                             new Vector3(globLcs.BasisX.X, globLcs.BasisX.Y, globLcs.BasisX.Z));
                            Matrix3 f1 = Matrix3.RotationByZX(new Vector3(newLcs.BasisZ.X, newLcs.BasisZ.Y, newLcs.BasisZ.Z),
                                                             new Vector3(newLcs.BasisX.X, newLcs.BasisX.Y, newLcs.BasisX.Z));

                            // And now we have a "vector to vector transformation"
                            Matrix3 f = f1 * f0.Transpose();

                            // Transform linear directions and keep any unrelated values same
                            var sxx = new List<double>(sgX1.Values);
                            // The partner values are copied, so the source graphs stay unchanged
                            // for later loop passes that look them up again. Each pass repeats the
                            // rotation for its own component.
                            var sxy = new List<double>(sgY1.Values);
                            var syx = new List<double>(sgX2.Values);
                            var syy = new List<double>(sgY2.Values);

                            AreasTransformation(f, ref sxx, ref sxy, ref syx, ref syy);

                            // Then create a single transformed value
                            SurfaceGraph sgt = null;
                            // Only the component that sg itself represents is kept, as a new graph
                            // with the same points, ids, type and units but labelled with newLcs.
                            // If sg matches none of the four names, sgt stays null and sg is not
                            // added at all.
                            if (sg.ResultType.ToString() == nameX1)
                                sgt = new SurfaceGraph(sg.Points, sxx, sg.ElementId, sg.LoadId, sg.ResultType,
                                                        newLcs, sg.DomainDisplayUnitType, sg.ValueDisplayUnitType);
                            else if (sg.ResultType.ToString() == nameY1)
                                sgt = new SurfaceGraph(sg.Points, sxy, sg.ElementId, sg.LoadId, sg.ResultType,
                                                        newLcs, sg.DomainDisplayUnitType, sg.ValueDisplayUnitType);
                            else if (sg.ResultType.ToString() == nameX2)
                                sgt = new SurfaceGraph(sg.Points, syx, sg.ElementId, sg.LoadId, sg.ResultType,
                                                        newLcs, sg.DomainDisplayUnitType, sg.ValueDisplayUnitType);
                            else if (sg.ResultType.ToString() == nameY2)
                                sgt = new SurfaceGraph(sg.Points, syy, sg.ElementId, sg.LoadId, sg.ResultType,
                                                        newLcs, sg.DomainDisplayUnitType, sg.ValueDisplayUnitType);

                            // And transferred surface should only be appended to the output if it's actually created
                            if (sgt != null)
                            {
                                // This routing rule is used for every output in this method. A
                                // null load case, or one in simpleLoadCases (the caller's
                                // non-combination ids), goes to retMaps. Any other load case goes
                                // to auxMaps, which only feeds combination assembly.
                                if ((loadCase == null) || (simpleLoadCases.LastIndexOf(loadCase) >= 0))
                                {
                                    retMaps.Add(sgt);
                                }
                                else
                                {
                                    auxMaps.Add(sgt);
                                }
                                continue;
                            }
                        }
                        else
                        {
                            // Add as-is when we could not find a substitutive one
                            // Also, adding as-is if the graph is a part of Load Combination formula...
                            if ((loadCase == null) || (simpleLoadCases.LastIndexOf(loadCase) >= 0))
                            {
                                retMaps.Add(sg);
                            }
                            else
                            {
                                auxMaps.Add(sg);
                            }
                        }
                    }
                    else if (IsConvertableMeasurement3(sg.ResultType.ToString(), out nameXX, out nameYY, out nameXY))
                    {
                        //Now try to fix it - again, actually the loadCaseDependency will be checked same way, 
                        // because same ids will be refused during zero 
                        // results transforming and will be marked as null
                        var sgXX = retSgList.Find((g) => (g.ResultType.ToString() == nameXX));
                        if (sgXX == null)
                        {
                            sgXX = auxList.Find((g) => (g.ResultType.ToString() == nameXX));
                        }
                        var sgXY = retSgList.Find((g) => (g.ResultType.ToString() == nameXY));
                        if (sgXY == null)
                        {
                            sgXY = auxList.Find((g) => (g.ResultType.ToString() == nameXY));
                        }
                        var sgYY = retSgList.Find((g) => (g.ResultType.ToString() == nameYY));
                        if (sgYY == null)
                        {
                            sgYY = auxList.Find((g) => (g.ResultType.ToString() == nameYY));
                        }

                        // All three components are required. Otherwise sg is added unrotated, as
                        // in the four-component branch.
                        if ((sgXX != null) && (sgYY != null) && (sgXY != null))
                        {
                            Matrix3 f0 = Matrix3.RotationByZX(new Vector3(globLcs.BasisZ.X, globLcs.BasisZ.Y, globLcs.BasisZ.Z),
                                                             new Vector3(globLcs.BasisX.X, globLcs.BasisX.Y, globLcs.BasisX.Z));
                            Matrix3 f1 = Matrix3.RotationByZX(new Vector3(newLcs.BasisZ.X, newLcs.BasisZ.Y, newLcs.BasisZ.Z),
                                                             new Vector3(newLcs.BasisX.X, newLcs.BasisX.Y, newLcs.BasisX.Z));

                            // And now we have a "vector to vector transformation"
                            Matrix3 f = f1 * f0.Transpose();


                            // Transform two independent forces and one nonlocal, keeping unrelated forces unchanged
                            var sxx = new List<double>(sgXX.Values);
                            var syy = new List<double>(sgYY.Values);
                            var sxy = new List<double>(sgXY.Values);
                            ForcesTransformation(f, ref sxx, ref sxy, ref syy);

                            // Then create a single transformed value
                            SurfaceGraph sgt = null;
                            if (sg.ResultType.ToString() == nameXX)
                                sgt = new SurfaceGraph(sg.Points, sxx, sg.ElementId, sg.LoadId, sg.ResultType,
                                                        newLcs, sg.DomainDisplayUnitType, sg.ValueDisplayUnitType);
                            else if (sg.ResultType.ToString() == nameYY)
                                sgt = new SurfaceGraph(sg.Points, syy, sg.ElementId, sg.LoadId, sg.ResultType,
                                                        newLcs, sg.DomainDisplayUnitType, sg.ValueDisplayUnitType);
                            else if (sg.ResultType.ToString() == nameXY)
                                sgt = new SurfaceGraph(sg.Points, sxy, sg.ElementId, sg.LoadId, sg.ResultType,
                                                        newLcs, sg.DomainDisplayUnitType, sg.ValueDisplayUnitType);

                            // And transferred surface should only be appended to the output if it's actually created
                            if (sgt != null)
                            {
                                if ((loadCase == null) || (simpleLoadCases.LastIndexOf(loadCase) >= 0))
                                {
                                    retMaps.Add(sgt);
                                }
                                else
                                {
                                    auxMaps.Add(sgt);
                                }
                                continue;
                            }
                        }
                        else
                        {
                            // Add as-is when we could not find a substitutive one
                            // Also, adding as-is if the graph is a part of Load Combination formula...
                            if ((loadCase == null) || (simpleLoadCases.LastIndexOf(loadCase) >= 0))
                            {
                                retMaps.Add(sg);
                            }
                            else
                            {
                                auxMaps.Add(sg);
                            }
                        }
                    }
                    else
                    {
                        // Add as-is when the result can not be transferred
                        // Also, adding as-is if the graph is a part of Load Combination formula...
                        if ((loadCase == null) || (simpleLoadCases.LastIndexOf(loadCase) >= 0))
                        {
                            retMaps.Add(sg);
                        }
                        else
                        {
                            auxMaps.Add(sg);
                        }
                    }
                }
            }
            else
            {
                // Add as-is, when there is no direction changing
                if ((loadCase == null) || (simpleLoadCases.LastIndexOf(loadCase) >= 0))
                {
                    retMaps.AddRange(retSgList);
                }
                else
                {
                    auxMaps.AddRange(retSgList);
                }
            }

            return true;
        }

        /// <summary>
        /// Returns a flat list of graphs for the requested elements that have data. It includes
        /// graphs for simple load cases, for the non-indexed storage entry, and for load
        /// combinations assembled from those graphs. Graphs built only to feed combinations are not
        /// returned.
        /// </summary>
        private IList<SurfaceGraph> GetSurfaceGraphs(ICollection<ElementId> elementIds, ICollection<ElementId> loadCasesOrCombinations,
                                                    ICollection<int> resultsIndexes, SurfaceGraphParameters surfaceGraphMode)
        {
            // Stored data is loaded lazily the first time graphs are requested.
            if (state == State.NotLoaded)
            {
                LoadFromESStorage();
            }


            int analysisVersion;
            ResultsSchema esAnalysisSchema_;
            if (state == State.Provided)
            {
                // Provided data gets version -1, so the version 8 single load case import further
                // down never runs for it.
                analysisVersion = -1;
            }
            else
            {
                // The analysis schema version decides whether the non-indexed load case field
                // exists. The element schema is needed to read each element's entity.
                esAnalysisSchema_ = BuildAnalysisSchema();
                analysisVersion = ResultsAccess.ParseExtensibleStorageVersion(esAnalysisSchema_);
            }
            ResultsSchema esElementSchema_;
            if (state == State.Provided)
            {
                esElementSchema_ = null;
            }
            else
            {
                esElementSchema_ = BuildSchemaForElement();
            }



            // Preprocess input list - separate load cases and load combinations (including auxilliary)

            var lcDict = new List<ElementId>();
            // lcDict collects every non-null id that does not resolve to a LoadCombination,
            // including ids whose element is not found. lcNames maps load case names to ids. A
            // second load case with the same name makes Dictionary.Add throw.
            var lcNames = new Dictionary<string, ElementId>();
            foreach (var loadCase in loadCasesOrCombinations)
            {
                // The null hardly to be in a list, but let's play safe
                if (loadCase != null)
                {
                    // Each id is resolved to its element so combinations can be kept apart from
                    // plain load cases.
                    Element elem = resultsAccess.doc.GetElement(loadCase);
                    if (!(elem is LoadCombination))
                    {
                        lcDict.Add(loadCase);
                        if (elem is LoadCase)
                        {
                            lcNames.Add(elem.Name, loadCase);
                        }
                    }
                }
            }
            // Now transform load combinations to the basic lcs and collect intermediate names
            FillLoadCombinations(lcDict, loadCasesOrCombinations, ref lcNames, out var lcForValuesExtraction, out var lcFullNames);



            // Perform element by element
            IEnumerable<ElementId> wieldIds;
            // Only elements that are in both the caller's list and the stored data are visited.
            // Intersect also removes duplicate ids.
            if (state == State.Provided)
            {
                // Intersected with elements that we really have any data - to skip the reads that are expected to fail
                wieldIds = elementIds.Intersect(resultsTreeStorage.Keys.Select((k) => new ElementId(k)));
            }
            else
            {
                // Intersected with elements that we really have any data - to skip the reads that are expected to fail
                wieldIds = elementIds.Intersect(elements);
            }
            // This is only a capacity estimate; the actual count depends on how much data exists.
            var allrecs = new List<SurfaceGraph>(elementIds.Count * loadCasesOrCombinations.Count * resultsIndexes.Count);
            foreach (var wieldId in wieldIds)
            {
                // localrecs receives the graphs for listed load cases plus the combination
                // results, and it is the only list copied to the output. localrecs2 holds graphs
                // for load cases that only serve as combination components.
                var localrecs = new List<SurfaceGraph>(lcForValuesExtraction.Count * resultsIndexes.Count);
                var localrecs2 = new List<SurfaceGraph>(lcForValuesExtraction.Count * resultsIndexes.Count);
                var elem = resultsAccess.doc.GetElement(wieldId);
                if (elem == null)
                {
                    continue;
                }
                if (state == State.Provided)
                {
                    // Provided data processes every load case stored for the element, whether
                    // requested or not. A false return just skips to the next case.
                    if (resultsTreeStorage.ContainsKey(wieldId.IntegerValue))
                    {
                        var store = resultsTreeStorage[wieldId.IntegerValue];
                        foreach (int loadCaseIdInt in store.Keys)
                        {
                            var loadCase = new ElementId(loadCaseIdInt);
                            if (!ProcessCase(lcDict, wieldId, loadCase, ref localrecs, ref localrecs2, resultsIndexes, surfaceGraphMode, null))
                            {
                                continue;
                            }
                        }
                    }
                }
                else
                {
                    // The element entity holds a map from load case id to the entity with that
                    // case's measurements. Only ids in lcForValuesExtraction that have an entry
                    // are processed.
                    var storeElem = elem.GetEntity(esElementSchema_);
                    var wholeGriffin = storeElem.Get<IDictionary<ElementId, Entity>>(fieldLoadCasesMap);
                    // Performing load case by load case
                    foreach (var loadCase in lcForValuesExtraction)
                    {
                        // Skip any load cases that doesn't have any data
                        if (!wholeGriffin.ContainsKey(loadCase))
                        {
                            continue;
                        }
                        var values_ = wholeGriffin[loadCase];
                        if (values_.IsValid())
                        {
                            if (!ProcessCase(lcDict, wieldId, loadCase,
                                             ref localrecs, ref localrecs2, resultsIndexes, surfaceGraphMode, values_))
                            {
                                continue;
                            }
                        }
                    }

                    #region Import single non-indexed load case data
                    // Supported data format with v8, when field was added
                    if (analysisVersion >= 8)
                    {
                        // From analysis version 8 on, the element can also carry one entity
                        // without a load case id. It is processed with a null load case, so only
                        // load-case-independent measurements are kept and the graphs go to
                        // localrecs.
                        var values_ = storeElem.Get<Entity>(fieldLoadCase);
                        if (values_.IsValid())
                        {
                            ProcessCase(lcDict, wieldId, null, ref localrecs, ref localrecs2, resultsIndexes, surfaceGraphMode, values_);
                        }
                    }
                    #endregion
                }
                #region Load combinations processing
                // Now load combinations...
                foreach (var combo in loadCasesOrCombinations)
                {
                    // Combinations are assembled per element, from the graphs already collected
                    // for that element in either list.
                    if (combo != null)
                    {
                        // Simple load case have been processed in previous loops

                        // Complex load combination should be processed below
                        var lc = resultsAccess.doc.GetElement(combo) as LoadCombination;
                        if (lc != null)
                        {
                            // Performing measure by measure
                            foreach (var id in resultsIndexes)
                            {
                                // The result type is parsed from the measurement name. Names that
                                // are not SurfaceResultType values fall back to Unknown.
                                SurfaceResultType  rt = SurfaceResultType.Unknown;
                                if (Enum.TryParse<SurfaceResultType>(measurements[id].Name, out var rt2))
                                {
                                    rt = rt2;
                                }
                                SurfaceGraph center = null;
                                // The combination is a linear combination of simple cases and this is the only operation that is aplicable 
                                if (lc.Type == LoadCombinationType.Combination)
                                {
                                    // Each component's name resolves to an id through lcFullNames,
                                    // and its graph is searched first in localrecs, then in
                                    // localrecs2. The first graph found starts the sum via
                                    // Multiply with the combination id, and later ones are added
                                    // with AddMultiplied. For example, 1.35·G + 1.5·Q gives G×1.35
                                    // plus Q×1.5. Components without a graph are skipped, so the
                                    // sum may cover only part of the formula.
                                    var comps = lc.GetComponents();
                                    int total = comps.Count;
                                    for (int i = 0; i < total; i++)
                                    {
                                        var subName = lc.Document.GetElement(comps[i].LoadCaseOrCombinationId).Name;
                                        var subFactor = comps[i].Factor;
                                        if (lcFullNames.ContainsKey(subName))
                                        {
                                            var subc = lcFullNames[subName];
                                            var sub = FindSurfaceGraphByTypeAndCase(localrecs, rt, subc);
                                            if (sub == null)
                                            {
                                                sub = FindSurfaceGraphByTypeAndCase(localrecs2, rt, subc);
                                            }
                                            if (sub != null)
                                            {
                                                //  At least one component have been found - initiate a valid surface
                                                if (center == null)
                                                {
                                                    center = sub.Multiply(subFactor, lc.Id);
                                                }
                                                else
                                                {
                                                    center = center.AddMultiplied(subFactor, sub);
                                                }
                                            }
                                        }
                                    }
                                }
                                // Do NOT add any null references, if the surface have not been created by any reasons
                                if (center != null)
                                {
                                    // Combination graphs go into localrecs, so they are returned
                                    // together with the simple case graphs of this element.
                                    localrecs.Add(center);
                                }
                            }
                        }
                    }
                }
                #endregion
                // Only localrecs reaches the output; localrecs2 is dropped once the element is
                // done.
                allrecs.AddRange(localrecs);
            }
            return allrecs;
        }

        /// <summary>
        /// Performs a ZXZ rotation and ignores rotation along Z axis 
        /// because Z normal is required, when we are transforming the ordinary results.
        /// </summary>
        static private void ForceTransformation(Matrix3 matrix, Matrix3 matrixT, ref double xx, ref double xy, ref double yy)
        {
            // Puts xx, yy and xy into a symmetric 3×3 tensor with zero out-of-plane terms,
            // computes matrix·T·matrixT, and reads the in-plane terms back. For example, a 90°
            // rotation about Z turns (xx=a, yy=b, xy=c) into (b, a, −c).
            Matrix3 ff = new Matrix3();
            ff[0, 0] = xx;
            ff[1, 1] = yy;
            ff[0, 1] = ff[1, 0] = xy;
            ff[2, 2] = 0;

            ff = matrix * ff * matrixT;

            xx = ff[0, 0];
            yy = ff[1, 1];
            xy = ff[0, 1];
        }

        /// <summary>
        /// Rotates two in-plane vectors, given by their components, with the provided matrix.
        /// </summary>
        static private void AreasTransformation(Matrix3 matrix,
                                               ref List<double> lx1, ref List<double> ly1, ref List<double> lx2, ref List<double> ly2)
        {
            // Some of the rotations are not symmetric when the basis of transform is Z-reversed
            var zrev = new XYZ(-matrix[2, 0], -matrix[2, 1], -matrix[2, 2]);
            // izrev is true when the matrix's third row is close to (0,0,−1), meaning the target
            // normal is flipped against the stored one.
            var izrev = zrev.IsAlmostEqualTo(XYZ.BasisZ);

            // When any list length differs, all four lists are left unchanged.
            int n = lx1.Count;
            if ((n == ly1.Count) && (n == lx2.Count) && (n == ly2.Count))
            {
                for (int i = 0; i < n; i++)
                {
                    // Each pair is rotated as an in-plane vector with zero Z, and the Z of the
                    // result is discarded. For example, a 90° rotation about Z maps (1,0) to
                    // (0,1). With a flipped normal, the two rotated vectors trade places.
                    var v1 = new Vector3(lx1[i], ly1[i], 0);
                    var v2 = new Vector3(lx2[i], ly2[i], 0);
                    v1 = matrix * v1;
                    v2 = matrix * v2;
                    if (izrev)
                    {
                        lx1[i] = v2.X;
                        ly1[i] = v2.Y;
                        lx2[i] = v1.X;
                        ly2[i] = v1.Y;
                    }
                    else
                    {
                        lx1[i] = v1.X;
                        ly1[i] = v1.Y;
                        lx2[i] = v2.X;
                        ly2[i] = v2.Y;
                    }
                }
            }
        }

        /// <summary>
        /// Forces transformation is only valid in a case, when a rotation is done 
        /// along an existing force direction 
        /// such that we could ignore a rotation along Z axis and perform the transformation by ZXZ-rotation
        /// </summary>
        static private void ForcesTransformation(Matrix3 matrix, ref List<double> lxx, ref List<double> lxy, ref List<double> lyy)
        {
            // Some of the rotations are not symmetric when the basis of transform is Z-reversed
            var zrev = new XYZ(-matrix[2, 0], -matrix[2, 1], -matrix[2, 2]);
            // This uses the same flipped-normal test as AreasTransformation. With a flipped
            // normal, xx and yy change sign while xy is kept.
            bool izrev = zrev.IsAlmostEqualTo(XYZ.BasisZ);

            // The transpose is computed once and reused for every point.
            Matrix3 matrixT = matrix.Transpose();


            // Mismatched list lengths leave the three lists unchanged.
            int n = lxx.Count;
            if ((n == lxy.Count) && (n == lyy.Count))
            {
                for (int i = 0; i < n; i++)
                {
                    double xx = lxx[i];
                    double xy = lxy[i];
                    double yy = lyy[i];

                    ForceTransformation(matrix, matrixT, ref xx, ref xy, ref yy);

                    if (izrev)
                    {
                        lxx[i] = -xx;
                        lxy[i] = xy;
                        lyy[i] = -yy;
                    }
                    else
                    {
                        lxx[i] = xx;
                        lxy[i] = xy;
                        lyy[i] = yy;
                    }
                }
            }
        }


        /// <summary>
        /// Returns a new list of n zeros; n of zero gives an empty list.
        /// </summary>
        static private List<double> FillWithZeros(int n)
        {
            var res = new List<double>(n);
            for (int i = 0; i < n; i++)
            {
                res.Add(0);
            }
            return res;
        }

        private SurfaceGraph GetSurfaceGraphOfValue(Entity values_, int valueIndex,
                                                    IList<double> listDomainX, IList<double> listDomainY, IList<double> listDomainZ,
                                                    ElementId elemId, ElementId loadCase, Transform lcs, ForgeTypeId domainDisplayUnitType, Dictionary<ForgeTypeId, ForgeTypeId> unitsMap)
        {
            // Builds one graph for the measurement at valueIndex. It returns null when the
            // measurement has no data or its value count differs from the point count. The schema
            // for this measurement supplies the mode and values fields.
            var esMeasureSchema_ = BuildSchemaForValues(valueIndex);
            var fieldMode = esMeasureSchema_.GetField(fieldNameValuesMode);
            var fieldValues = esMeasureSchema_.GetField(fieldNameValuesArray);
            ValuesMode xMode = ValuesMode.Unknown;
            Entity domainX;
            if (state == State.Provided)
            {
                domainX = null;
                // Provided data is missing when the results tree has no entry for this index, and
                // the caller then drops the null.
                if (!resultsTreeStorage[elemId.IntegerValue][loadCase.IntegerValue].data.ContainsKey(valueIndex))
                {
                    return null;
                }
            }
            else
            {
                domainX = values_.Get<Entity>(MeasurementDescriptionFieldName(valueIndex));
                if (!domainX.IsValid())
                {
                    return null;
                }
                // The mode is read only from storage. Provided data keeps Unknown and is always
                // read as a list.
                xMode = (ValuesMode)domainX.Get<int>(fieldMode);
            }

            SurfaceResultType rt = SurfaceResultType.Unknown;
            if (Enum.TryParse<SurfaceResultType>(measurements[valueIndex].Name, out var rt2))
            {
                rt = rt2;
            }

            // The value display unit is resolved separately from the domain unit, using the same
            // units map when one is given.
            var xDisplayUnitType = measurements[valueIndex].DisplayUnitType;
            if (unitsMap != null)
            {
                if (unitsMap.ContainsKey(measurements[valueIndex].UnitType))
                {
                    xDisplayUnitType = unitsMap[measurements[valueIndex].UnitType];
                }
            }

            // Zero mode yields one zero per point, whatever array is stored. ProcessCase calls
            // this only after checking that X, Y and Z have equal length, so indexing Y and Z by
            // X's count stays in range.
            if (xMode == ValuesMode.Zero)
            {
                var values = FillWithZeros(listDomainX.Count);
                var points = new List<XYZ>(listDomainX.Count);
                for (int i = 0; i < listDomainX.Count; i++)
                {
                    points.Add(new XYZ(listDomainX[i], listDomainY[i], listDomainZ[i]));
                }
                return new SurfaceGraph(points, values, elemId, loadCase, rt, lcs, domainDisplayUnitType, xDisplayUnitType);
            }
            else
            {
                IList<double> values;
                if (state == State.Provided)
                {
                    values = resultsTreeStorage[elemId.IntegerValue][loadCase.IntegerValue].data[valueIndex];
                }
                else
                {
                    values = domainX.Get<IList<double>>(fieldValues, xDisplayUnitType);
                }
                // axis shouldn't be checked here because a plane doesn't may be created before all transferred types load
                if (values.Count == listDomainX.Count)
                {
                    var points = new List<XYZ>(listDomainX.Count);
                    for (int i = 0; i < listDomainX.Count; i++)
                    {
                        points.Add(new XYZ(listDomainX[i], listDomainY[i], listDomainZ[i]));
                    }
                    return new SurfaceGraph(points, values, elemId, loadCase, rt, lcs, domainDisplayUnitType, xDisplayUnitType);
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
