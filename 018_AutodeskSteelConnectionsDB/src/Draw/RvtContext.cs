/*
 * Supplies a minimal graphics Context that reports only the Database given to the constructor and
 * answers false to the boundary clipping, plot generation and PostScript output queries.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.SteelConnectionsDB.Draw
{
    internal class RvtContext : Context
    {
        private Database _db;
        public RvtContext(Database db) { _db = db; }
        public override Database Database { get {return _db;} }
        public override bool IsBoundaryClipping => false;
        public override bool IsPlotGeneration => false;
        public override bool IsPostScriptOut => false;
    }  
}
