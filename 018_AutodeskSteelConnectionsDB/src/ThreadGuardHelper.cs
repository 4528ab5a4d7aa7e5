using System.Threading;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// Checks that the steel model is reached from the host's main thread (SteelModelManager.MainThreadId, set by
  /// the start); a call from another thread asserts.
  /// </summary>
  internal class __ThreadGuardHelper
  {
    private static readonly __ThreadGuardHelper _instance = new __ThreadGuardHelper();

    internal static __ThreadGuardHelper Instance { get { return _instance; } }

    internal void CheckCallingThreadId()
    {
      int mainThreadId = SteelModelManager.MainThreadId;
      SCAssert.Assert(mainThreadId < 0 || mainThreadId == Thread.CurrentThread.ManagedThreadId, "Steel model reached from a thread other than the main one");
    }
  }
}
