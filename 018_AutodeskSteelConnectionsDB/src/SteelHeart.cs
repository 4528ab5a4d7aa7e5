using System;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// The steel engine's heartbeat for the session (SteelDwgServices): the time of its last sign of
    /// life, given at each database event it handles, and how slow this machine started it (a factor
    /// of one or more, measured once when the engine starts).
    /// </summary>
    internal class SteelHeart
    {
        private static readonly SteelHeart _instance = new SteelHeart();

        internal static SteelHeart Instance
        {
            get { return _instance; }
        }

        internal double MachinePerformanceFactor { get; set; } = 1;

        internal DateTime LastAlive { get; private set; } = DateTime.UtcNow;

        internal void ImAlive()
        {
            LastAlive = DateTime.UtcNow;
        }
    }
}
