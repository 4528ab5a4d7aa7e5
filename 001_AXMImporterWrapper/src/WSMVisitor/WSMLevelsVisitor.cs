/*
 * Translates the given levels into the Revit document through RevitAPIUtils.TranslateLevels,
 * passing along RevitHelper.LevelGenerator.DictCreatedLevels. VisitingLevels wraps the work in a
 * "Create levels" transaction: it commits on success and rolls back on failure, so partly created
 * levels are not kept. Exceptions become a false result.
 */
using System;
using System.Collections;

using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;


namespace AXMImporterWrapper.WSMVisitor
{
    public class WSMLevelsVisitor : WSMVisitorBase
    {
        public WSMLevelsVisitor(RevitHelper revitHelper)
            : base(revitHelper) { }

        /// <summary>
        /// Opens no transaction of its own; VisitingLevels provides one. A Revit
        /// InvalidOperationException is logged as it is, and any other exception is logged with the
        /// Fail2CreateLevel message.
        /// </summary>
        public bool VisitingLevelsImpl(ulong history, ArrayList levels)
        {
            try
            {
                RevitAPIUtils.TranslateLevels(RevitHelper.Doc, history, levels, RevitHelper.LevelGenerator.DictCreatedLevels);
                return true;
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException ex)
            {
                ErrorUtils.logException(ex);
                return false;
            }
            catch (Exception ex)
            {
                ErrorUtils.logError(ex, AXMImporterResources.Fail2CreateLevel);
                return false; //Unknown exception
            }
        }

        public bool VisitingLevels(ulong history, ArrayList levels)
        {
            using (Transaction trans = new Transaction(RevitHelper.Doc))
            {
                trans.Start("Create levels");
                bool ret = VisitingLevelsImpl(history, levels);
                if (ret) 
                { 
                    trans.Commit();
                }
                else
                {
                    trans.RollBack();
                }

                return ret;
            }
        }
    }
}
