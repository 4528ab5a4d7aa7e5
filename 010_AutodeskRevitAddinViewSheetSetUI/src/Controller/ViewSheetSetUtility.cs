/*
 * Writes the dialog's edited view sheet sets back to the Revit document and builds the lists the
 * dialog starts from. GetViewSheetSetList and GetPrintableViews produce the entries and printable
 * views shown to the user. SaveViewSheetSets then works inside one manual transaction: it deletes
 * removed sets, renames or re-saves changed ones, creates the new ones and records the default
 * set, all through the shared ViewSheetSetUIData object. Entities hold views as integers, which
 * are matched against the Id of the printable view list to recover Revit ElementIds.
 */
namespace Autodesk.Revit.Addin.ViewSheetSetUI.Controller
{
    using Autodesk.Revit.Addin.ViewSheetSetUI.Model;
    using Autodesk.Revit.Addin.ViewSheetSetUI.Properties;
    using Autodesk.Revit.Addin.ViewSheetSetUI.ViewModel;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.Exceptions;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    

    [Transaction(TransactionMode.Manual)]
    internal static class ViewSheetSetUtility
    {
        /// <summary>
        /// Returns Error as soon as any data call fails or Revit throws InvalidOperationException;
        /// Commit is then never reached, so nothing done in this transaction is kept. Otherwise it
        /// returns the status of Commit.
        /// </summary>
        public static TransactionStatus SaveViewSheetSets(Document doc, ViewSheetSetUIData data, ViewSheetSetViewModel viewSheetSetViewModel, ICollection<ViewSheetSetEntity> viewToBeDeleted)
        {
            // Suspend notifications
            viewSheetSetViewModel.Suspended = true;

            // Holds the view model's own collection, so the removals and additions below change
            // what the view model shows.
            ObservableCollection<IViewSheetSetEntity> viewSheetSetEntities = viewSheetSetViewModel.ViewSheetSets;

            using (Transaction t = new Transaction(doc, "Save View Sheet Sets"))
            {
                // Start a transaction
                TransactionStatus ts = t.Start();

                // If the transaction cannot start, the user sees an error dialog and the start
                // status is returned unchanged.
                if (ts != TransactionStatus.Started)
                {
                    TaskDialog td = new TaskDialog(Resources.STR_Error);
                    td.MainInstruction = Resources.STR_SaveSetFailedMessage;
                    td.TitleAutoPrefix = false;
                    td.Show();

                    return ts;
                }

                // If error occurs, exit this method right away
                try
                {
                    // Deal with deleted entities first
                    foreach (ViewSheetSetEntity vss in viewToBeDeleted)
                    {
                        // Deletions run first, and the first one that fails stops the whole save.
                        if (false == data.Delete(vss.ViewSheetSet.Id))
                        {
                            return TransactionStatus.Error;
                        }
                    }
                    // Deal with Existing View Sheet Sets
                    foreach (ViewSheetSetEntity entity in viewSheetSetEntities.OfType<ViewSheetSetEntity>())
                    {
                        bool changed = false;

                        // The stored set's id stays the same through rename and save, so it is
                        // read once and reused for each call and for the refresh below.
                        ElementId vssId = entity.ViewSheetSet.Id;

                        // The stored element still has the old name, so any difference from the
                        // edited name means the user renamed the set.
                        if (string.Compare(entity.Name, entity.ViewSheetSet.Name) != 0)
                        {
                            if (false == data.Rename(vssId, entity.Name))
                            {
                                return TransactionStatus.Error;
                            }
                            changed = true;
                        }

                        // SequenceEqual compares in order, so a list that only has its views
                        // reordered also counts as changed and is saved again.
                        if (false == entity.ViewIds.SequenceEqual(entity.ExtractViewIds(entity.ViewSheetSet)))
                        {
                            List<ElementId> viewIds = new List<ElementId>();

                            foreach (int viewId in entity.ViewIds)
                            {
                                // Ids with no matching printable view are dropped silently, so the
                                // saved set can hold fewer views than the entity lists.
                                ViewEntity ve = viewSheetSetViewModel.PrintableViews.SingleOrDefault(v =>
                                {
                                    return v.Id == viewId;
                                });

                                if (ve != null)
                                    viewIds.Add(ve.View.Id);
                            }

                            if (false == data.Save(vssId, viewIds))
                            {
                                return TransactionStatus.Error;
                            }

                            changed = true;
                        }

                        // Changed entities reload from the stored element, so the next save
                        // compares against what was actually written.
                        if (changed)
                        {
                            entity.CopyFrom(doc.GetElement(vssId) as ViewSheetSet);
                        }
                    }

                    // Then deal with those View Sheet Sets in session
                    foreach (NewlyCreatedViewSheetSetEntity entity in viewSheetSetEntities.OfType<NewlyCreatedViewSheetSetEntity>().ToList())
                    {
                        // The loop walks a ToList copy because each new entity is removed and
                        // replaced in the collection inside the loop.
                        List<ElementId> viewIds = new List<ElementId>();

                        foreach (int viewId in entity.ViewIds)
                        {
                            ViewEntity ve = viewSheetSetViewModel.PrintableViews.SingleOrDefault(v =>
                            {
                                return v.Id == viewId;
                            });

                            if(ve != null)
                                viewIds.Add(ve.View.Id);
                        }

                        // A new set is created from the name and the resolved view ids; if the
                        // returned id does not give a ViewSheetSet, the save fails.
                        ElementId vssId = data.Create(entity.Name, viewIds);

                        ViewSheetSet vss = doc.GetElement(vssId) as ViewSheetSet;

                        if (null == vss)
                        {
                            return TransactionStatus.Error;
                        }

                        // The in-session placeholder is swapped for an entity backed by the stored
                        // element, which is appended to the end of the collection.
                        viewSheetSetEntities.Remove(entity);

                        ViewSheetSetEntity newEntity = new ViewSheetSetEntity(vss);

                        viewSheetSetEntities.Add(newEntity);

                        // Replace CurrentViewSheetSetEntity to preserve selected item
                        if (viewSheetSetViewModel.CurrentViewSheetSetEntity == entity)
                        {
                            viewSheetSetViewModel.CurrentViewSheetSetEntity = newEntity;
                        }
                    }

                    // Sorted
                    viewSheetSetEntities = new ObservableCollection<IViewSheetSetEntity>(viewSheetSetEntities.OrderBy(vss => vss.Name));

                    // The default set becomes the selected stored set's id. It is InvalidElementId
                    // when the selection is the in-session entry, is neither kind, or is null.
                    if (viewSheetSetViewModel.CurrentViewSheetSetEntity is InSessionViewSheetSetEntity)
                    {
                        data.SetDefaultViewSheetSetId(ElementId.InvalidElementId);
                    }
                    else if (viewSheetSetViewModel.CurrentViewSheetSetEntity is ViewSheetSetEntity)
                    {
                        data.SetDefaultViewSheetSetId((viewSheetSetViewModel.CurrentViewSheetSetEntity as ViewSheetSetEntity).ViewSheetSet.Id);
                    }
                    else
                        data.SetDefaultViewSheetSetId(ElementId.InvalidElementId);

                }
                catch (Autodesk.Revit.Exceptions.InvalidOperationException)
                {
                    // Only Revit's InvalidOperationException is caught here; any other exception
                    // leaves the method without a commit.
                    return TransactionStatus.Error;
                }
                finally
                {
                    // Notifications resume on every path, including early error returns and the
                    // caught exception.
                    viewSheetSetViewModel.Suspended = false;
                }

                // Commit the transaction
                TransactionStatus result = t.Commit();

                // Cleared only after the commit succeeds; on failure the caller's list keeps
                // the pending deletions.
                if (result == TransactionStatus.Committed)
                {
                    // This runs only after a successful commit, so the caller's deletion list is
                    // kept when the save fails.
                    viewToBeDeleted.Clear();
                }

                return result;
            }
        }

        /// <summary>
        /// Builds the starting list with the in-session entry at index 0, then one entry for each
        /// ViewSheetSet the collector returns, in collector order. A null document gives an empty
        /// list with no in-session entry.
        /// </summary>
        public static IList<IViewSheetSetEntity> GetViewSheetSetList(Document doc, ViewSheetSetUIData data)
        {
            List<IViewSheetSetEntity> viewSheetSets = new List<IViewSheetSetEntity>();

            if (null == doc)
            {
                return viewSheetSets;
            }

            // First insert In Session View Sheet Set
            List<int> viewIds = data.GetInSessionViewIds().Select(id => id.IntegerValue).ToList();
            InSessionViewSheetSetEntity inSessionEntity = new InSessionViewSheetSetEntity(viewIds);
            viewSheetSets.Add(inSessionEntity);

            // Collect View Sheet Sets
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            FilteredElementIterator iterator = collector.OfClass(typeof(ViewSheetSet)).GetElementIterator();

            while (iterator.MoveNext())
            {
                ViewSheetSet vss = iterator.Current as ViewSheetSet;

                if (vss != null)
                {
                    ViewSheetSetEntity entity = new ViewSheetSetEntity(vss);
                    viewSheetSets.Add(entity);
                }
            }

            return viewSheetSets;
        }

        /// <summary>
        /// Collects the printable views, ordered by ViewEntitySequenceComparer, and returns an
        /// empty collection for a null document.
        /// </summary>
        public static ObservableCollection<ViewEntity> GetPrintableViews(Document doc)
        {
            SortedSet<ViewEntity> viewEntities = new SortedSet<ViewEntity>(new ViewEntitySequenceComparer());

            if (null == doc)
            {
                return new ObservableCollection<ViewEntity>(viewEntities);
            }

            FilteredElementCollector collector = new FilteredElementCollector(doc);
            FilteredElementIterator iterator = collector.OfClass(typeof(View)).GetElementIterator();

            // seq counts only the views that were accepted. For example, if views A, B and C are
            // printable and B's ViewEntity throws NotSupportedException, A gets 0 and C gets 1.
            int seq = 0;

            while (iterator.MoveNext())
            {
                View view = iterator.Current as View;

                if (view != null && view.CanBePrinted)
                {
                    try
                    {
                        // If construction throws NotSupportedException, Add and seq++ are both
                        // skipped and the view is simply left out.
                        viewEntities.Add(new ViewEntity(view, seq));
                        seq++;
                    }
                    catch (NotSupportedException)
                    { }
                }
            }
            return new ObservableCollection<ViewEntity>(viewEntities);
        }
    }
}
