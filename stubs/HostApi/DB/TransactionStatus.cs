// Stand-in for the host API: what starting or committing a transaction gives back.
namespace Autodesk.Revit.DB
{
    public enum TransactionStatus { Started, Committed, RolledBack, Error }
}
