// Stand-in for the steel host's developer utilities: the handler that the steel engine hands its assertions to.
namespace Autodesk.AdvanceSteel.DevUtilities
{
    public interface IAssertHnd
    {
        void Assert(string strMessage, string strFile, uint nLine);
    }
}
