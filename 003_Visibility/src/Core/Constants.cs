/*
 * Holds shared numeric constants used by the other namespaces.
 */
using System; // For Exceptions
using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;

namespace Core
{
	internal static class Constants {
		/// <summary>
		/// Default SoundField radius; radius divided by resolution is capped at Int32.MaxValue.
		/// </summary>
		internal const double BigDistance = 1.0E15;
	}
}
