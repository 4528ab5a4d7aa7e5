// Part 018 (services): the jobs of the steel model's services that the core's tests do not reach.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ASRepository.Criteria;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Profiles;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.SteelConnectionsDB;
using Autodesk.SteelConnectionsDB.Materials;
using Xunit;
using Point3d = Autodesk.AdvanceSteel.Geometry.Point3d;
using SteelMaterial = ASDataObjects.AstorBase.Material;
using SteelModelManager = Autodesk.SteelConnectionsDB.SteelModelManager;

namespace Tests
{
    // Uses the steel stand-in's native core (its current document): one at a time with the core's tests.
    [Collection("steel native core")]
    public class SteelConnectionsServicesTests
    {
        /// <summary>
        /// Builds a document with a steel named S355 that is tied to a structural asset and a glass
        /// that has none. It then attaches the steel model and queries the material repository
        /// while low-level model access is held. The yield goes in as 355 N/mm² and reads back as
        /// 355. The density goes in as 7850 kg/m³ and reads back as 7.85e-06, that is kg per cubic
        /// millimetre (7850 / 1e9).
        /// </summary>
        [Fact]
        public void TheSteelEngineFindsADocumentsMaterialByItsKeyThroughTheRepositoryAdapter()
        {
            var document = SteelConnectionsDBTests.Frame("Materials");
            var asset = document.AddElement(new PropertySetElement());
            asset.Properties["MinimumYieldStress"] = UnitUtils.ConvertToInternalUnits(355, UnitTypeId.NewtonsPerSquareMillimeter);
            asset.Properties["Density"] = UnitUtils.ConvertToInternalUnits(7850, UnitTypeId.KilogramsPerCubicMeter);
            var steel = document.AddElement(new Material { Name = "S355" });
            // The material reaches its asset only through this integer id property; the glass
            // added next gets no such property.
            steel.Properties["StructuralAssetId"] = asset.Id.IntegerValue;
            document.AddElement(new Material { Name = "Glass" });
            // Once the attach succeeds, every path ends in CloseAttachedModel in the finally
            // block, so a failed assertion still releases this document's attachment.
            Assert.True(SteelModelManager.Instance.CreateAttachedModel(document));
            try
            {
                SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(document);
                // The repository queries run inside this using block, so the access object is
                // disposed before the model is closed.
                using (SteelModelManager.Instance.GetASLowLevelModelAccess(attachment, true, false))
                {
                    var materials = MaterialRepositoryContext.Instance.GetRepository<SteelMaterial>();
                    // Selecting by the "Key" property matches the name the document's material was
                    // given.
                    SteelMaterial found = materials.Select(new SingleSelByPropValue<SteelMaterial, string>("Key", "S355"));
                    Assert.Equal("S355", found.RunName);
                    Assert.Equal(1, found.Group);
                    Assert.Equal(355, found.Fy, 6);
                    Assert.Equal(7.85e-06, found.weight, 12);
                    // a key the document has no material for: its default steel material
                    Assert.Equal("S355", materials.Select(new SingleSelByPropValue<SteelMaterial, string>("Key", "S235")).RunName);
                    // SelectAll yields exactly one material, so the glass without an asset is not
                    // among the steel materials.
                    Assert.Single(materials.Select(new SelectAll<SteelMaterial>()));
                }
            }
            finally { SteelModelManager.Instance.CloseAttachedModel(document); }
        }

        /// <summary>
        /// Two materials share the name S355, with assets of yield 355 and 275. Only one steel
        /// material is listed, and it carries 355, the yield of the material added first.
        /// </summary>
        [Fact]
        public void OfTwoMaterialsOfOneSteelKeyTheSteelEngineTakesTheFirst()
        {
            var document = SteelConnectionsDBTests.Frame("Materials");
            // The order of this array decides which material is added first, and the assertion
            // below names that first one by its yield.
            foreach (double yield in new[] { 355.0, 275.0 })
            {
                var asset = document.AddElement(new PropertySetElement());
                asset.Properties["MinimumYieldStress"] = UnitUtils.ConvertToInternalUnits(yield, UnitTypeId.NewtonsPerSquareMillimeter);
                document.AddElement(new Material { Name = "S355" }).Properties["StructuralAssetId"] = asset.Id.IntegerValue;
            }
            Assert.True(SteelModelManager.Instance.CreateAttachedModel(document));
            try
            {
                using (SteelModelManager.Instance.GetASLowLevelModelAccess(SteelModelManager.Instance.GetAttachments(document), true, false))
                {
                    var materials = MaterialRepositoryContext.Instance.GetRepository<SteelMaterial>();
                    Assert.Equal(355, Assert.Single(materials.Select(new SelectAll<SteelMaterial>())).Fy, 6);
                }
            }
            finally { SteelModelManager.Instance.CloseAttachedModel(document); }
        }

        [Fact]
        public void ABeamOfASectionTheDocumentLacksGetsItsElementOfANewTypeFromTheLibraryFamilyWhichASecondBeamReuses()
        {
            // The add-in is started on this application object so that idle events raised on it
            // reach the add-in; OnShutdown in finally undoes this.
            var host = new ControlledApplication();
            var start = new SteelConnectionsDBApplication();
            start.OnStartup(host);
            var document = Document.New("Profiles");
            // the library's family of I profiles where the part looks for it (under Mono the "\\" it joins stays in the name)
            string templates = Path.Combine(Path.GetTempPath(), "SteelHostData", "2022", "ENU", "Family Templates");
            Directory.CreateDirectory(templates);
            string family = Path.Combine(templates, "English Metric\\I.rfa");
            // An empty saved document serves as the family file; it is deleted in finally.
            Document.New("I").SaveAs(family);
            // The section height H of 190 mm reappears as the new type's section-height parameter,
            // converted to internal units.
            var profile = new ProfileTypeI { B = 200, H = 190, Tf = 10, Tw = 6.5 };
            // Registration makes profile.InternalName usable by StraightBeam, and that name
            // becomes the new type's name.
            ProfilesManager.RegisterDynamic(profile);
            Assert.True(SteelModelManager.Instance.CreateAttachedModel(document));
            try
            {
                // each beam added in a fabrication transaction gets its framing element when the host is idle
                FamilyInstance[] elements = new[] { 6000, 3000 }.Select(length =>
                {
                    Guid uid;
                    // Only the fabrication transaction is committed here; the beam has no host
                    // element until the idle event below.
                    using (var transaction = new FabricationOnlyTransaction(document, false, true))
                    {
                        uid = new StraightBeam(profile.InternalName, new Point3d(0, 0, 0), new Point3d(length, 0, 0)).GetUniqueId();
                        transaction.Commit();
                    }
                    // Raising idle is what gives the committed beam its framing element, so it
                    // must come before the element lookup.
                    new UIControlledApplication(host).RaiseIdling(null);
                    // GetRevitId maps the steel object's unique id to the host element id; the
                    // cast expects that element to be a FamilyInstance.
                    return (FamilyInstance)document.GetElement(SteelElementProperties.GetRevitId(document, uid));
                }).ToArray();
                FamilySymbol type = elements[0].Symbol;
                Assert.Equal(profile.InternalName, type.Name);
                Assert.Equal(UnitUtils.ConvertToInternalUnits(190, UnitTypeId.Millimeters), type.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_H).AsDouble(), 9);
                // Comparing ids rather than names shows that the second beam got the same type,
                // not a second type of the same name.
                Assert.Equal(type.Id, elements[1].Symbol.Id);
            }
            finally
            {
                // The attached model is closed before the add-in shuts down.
                SteelModelManager.Instance.CloseAttachedModel(document);
                start.OnShutdown(host);
                File.Delete(family);
            }
        }

        // A joint of two new beams in the document's attached model, standing for a connection handler on the beams'
        // elements (made on idle); the beams' and the joint's unique ids.
        static Guid[] Joint(Document document, ControlledApplication host)
        {
            Guid first, second, joint;
            using (var transaction = new FabricationOnlyTransaction(document, false, true))
            {
                // Both beams run along X from the origin, 3000 and 4000 long, so each can later be
                // told apart by its length.
                var beams = new[] { 3000, 4000 }.Select(length => new StraightBeam("HEA200", new Point3d(0, 0, 0), new Point3d(length, 0, 0))).ToList();
                // The joint takes each beam with the origin as its point and no further points.
                joint = new UserAutoConstructionObject("End plate", beams.Select(b => Tuple.Create((FilerObject)b, new Point3d(0, 0, 0))).ToList(), new List<Point3d>()).GetUniqueId();
                first = beams[0].GetUniqueId();
                second = beams[1].GetUniqueId();
                transaction.Commit();
            }
            // GetReference below needs the beams' host elements, which exist only after this idle.
            new UIControlledApplication(host).RaiseIdling(null);
            // Each call creates a new handler type under a fresh Guid.
            var type = StructuralConnectionHandlerType.Create(document, "End plate", Guid.NewGuid(), "End plate", new ElementId(BuiltInCategory.OST_StructConnections));
            var references = new[] { first, second }.Select(uid => SteelElementProperties.GetReference(document, uid)).ToList();
            var handler = SteelConnectionUtil.CreateStructuralConnectionHandler(document, references, type.Id, "End plate", new List<ConnectionInputPoint>());
            // Ties the handler element to the joint's unique id, so that GetRevitId for the joint
            // later finds the handler.
            SteelElementProperties.AddToElement(handler, joint, false);
            // Callers rely on this order: index 0 and 1 are the beams, index 2 is always the
            // joint.
            return new[] { first, second, joint };
        }

        // The host's paste of the elements into the target: copies of them with their properties; the copies by the originals' ids.
        static Dictionary<ElementId, ElementId> Paste(Document source, Document target, IEnumerable<Guid> uids)
        {
            var pasted = new Dictionary<ElementId, ElementId>();
            foreach (Element original in uids.Select(uid => source.GetElement(SteelElementProperties.GetRevitId(source, uid))))
            {
                // The copy is a new instance of the original's exact runtime type, allowing a
                // non-public constructor, so the steel services see the same element kind.
                var copy = target.AddElement((Element)Activator.CreateInstance(original.GetType(), true));
                copy.Name = original.Name;
                // Properties are copied key by key, including the steel properties that still name
                // the source objects' unique ids; changing those is up to the paste notifications
                // that follow.
                foreach (var property in original.Properties)
                    copy.Properties[property.Key] = property.Value;
                // Keyed by the original's id, which is the map that OnPasteElements receives.
                pasted[original.Id] = copy.Id;
            }
            return pasted;
        }

        /// <summary>
        /// Reads a joint's input objects as unique ids inside a read-only fabrication transaction;
        /// the cast throws if the uid is not a UserAutoConstructionObject.
        /// </summary>
        static Guid[] Inputs(Document document, Guid joint)
        {
            using (new FabricationReadOnlyTransaction(document))
                return ((UserAutoConstructionObject)SteelModelManager.Instance.GetASObject(document, joint)).InputObjects.Select(o => o.GetUniqueId()).ToArray();
        }

        // The started add-in, a source document with a joint of two beams (their unique ids) and a target document, to
        // copy from one and paste into the other under one cut; all closed after the body.
        static void WithAJointToCopy(Action<ControlledApplication, Document, Guid[], Document, Guid> body)
        {
            var host = new ControlledApplication();
            var start = new SteelConnectionsDBApplication();
            start.OnStartup(host);
            // Only the source gets an attached model here; the target starts without one.
            Document source = SteelConnectionsDBTests.Frame("Copied"), target = SteelConnectionsDBTests.Frame("Pasted");
            // One cut id is shared by every copy and paste in the body.
            Guid cut = Guid.NewGuid();
            try
            {
                SteelModelManager.Instance.CreateAttachedModel(source);
                body(host, source, Joint(source, host), target, cut);
            }
            finally
            {
                // The cut is destroyed first, then both models are closed, and the add-in is shut
                // down last.
                CopyPasteManagerEx.Instance.OnCutWillBeDestroyed(cut);
                SteelModelManager.Instance.CloseAttachedModel(source);
                SteelModelManager.Instance.CloseAttachedModel(target);
                start.OnShutdown(host);
            }
        }

        // The elements of the steel objects copied from the source, as the host copies and pastes them into the
        // target; the pasted elements by the originals' ids.
        static Dictionary<ElementId, ElementId> CopyAndPaste(Document source, Document target, Guid cut, IEnumerable<Guid> uids)
        {
            // Follows the host's order: the copy notification with the source element ids under
            // the cut, the element copy itself, then the before-paste and on-paste notifications
            // for the target with the map from originals to copies.
            CopyPasteManagerEx.Instance.OnCopyElements(source, new HashSet<ElementId>(uids.Select(uid => SteelElementProperties.GetRevitId(source, uid))), cut);
            Dictionary<ElementId, ElementId> pasted = Paste(source, target, uids);
            CopyPasteManagerEx.Instance.BeforePasteElements(target, cut);
            CopyPasteManagerEx.Instance.OnPasteElements(target, cut, pasted);
            return pasted;
        }

        [Fact]
        public void AConnectionCopiedWithItsBeamsIsPastedIntoASecondDocumentWithNewSteelObjectsJoiningThePastedBeams()
        {
            WithAJointToCopy((host, source, uids, target, cut) =>
            {
                Dictionary<ElementId, ElementId> pasted = CopyAndPaste(source, target, cut, uids);

                // the target got its attached model; each pasted element stands for a new steel object; the pasted
                // joint joins the pasted beams
                Guid[] news = pasted.Values.Select(id => SteelElementProperties.GetSteelElementProperties(target.GetElement(id)).UniqueId).ToArray();
                // No pasted object keeps a source unique id.
                Assert.Empty(news.Intersect(uids));
                // Maps each source input of the joint to its pasted counterpart by position, and
                // expects exactly those as the pasted joint's inputs.
                Assert.Equal(Inputs(source, uids[2]).Select(uid => news[Array.IndexOf(uids, uid)]), Inputs(target, news[2]));
                using (new FabricationReadOnlyTransaction(target))
                    Assert.Equal(4000, ((Beam)SteelModelManager.Instance.GetASObject(target, news[1])).GetLength(), 6);
            });
        }

        [Fact]
        public void AConnectionPastedWithoutItsBeamsJoinsTheTargetsBeamsOnlyWhenTheHostAcceptsThemAsItsParents()
        {
            WithAJointToCopy((host, source, uids, target, cut) =>
            {
                // The target is given its own attached model and a joint of its own; that joint's
                // beams serve as the parents to accept.
                SteelModelManager.Instance.CreateAttachedModel(target);
                Guid[] parents = Joint(target, host);
                var copies = new List<Guid>();
                // The same joint is pasted twice under the one cut: first with the replacement
                // refused, then with it accepted.
                foreach (bool accepted in new[] { false, true })
                {
                    // Skip(2) pastes only the joint, whose handler is then the single pasted
                    // element.
                    ElementId handler = CopyAndPaste(source, target, cut, uids.Skip(2)).Values.Single();
                    copies.Add(SteelElementProperties.GetSteelElementProperties(target.GetElement(handler)).UniqueId);
                    // the pasted joint's inputs are still the source's beams (its dummy parents)
                    Assert.Equal(Inputs(source, uids[2]), Inputs(target, copies.Last()));

                    // The map sends each source beam to the target beam in the same position.
                    CopyPasteManagerEx.Instance.OnReplaceDummyParents(target, handler, accepted, new Dictionary<Guid, Guid> { { uids[0], parents[0] }, { uids[1], parents[1] } });
                    // The replacement stays active from OnReplaceDummyParents until
                    // AfterReplaceDummyParents is called.
                    Assert.True(CopyPasteManagerEx.Instance.IsReplaceDummyParentsActive());
                    CopyPasteManagerEx.Instance.AfterReplaceDummyParents(target);
                    Assert.False(CopyPasteManagerEx.Instance.IsReplaceDummyParentsActive());
                }
                // The refused copy keeps the source beams as its inputs, while the accepted copy
                // takes the inputs of the target's own joint.
                Assert.Equal(Inputs(source, uids[2]), Inputs(target, copies[0]));
                Assert.Equal(Inputs(target, parents[2]), Inputs(target, copies[1]));

                // Once the cut is destroyed, nothing can be pasted from it; the helper's finally
                // destroys it a second time.
                CopyPasteManagerEx.Instance.OnCutWillBeDestroyed(cut);
                Assert.False(CopyPasteManagerEx.Instance.CanPasteElements(target, cut));
            });
        }
    }
}
