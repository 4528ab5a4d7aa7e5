/*
 * Static entry points that forward directly to the native Module1 calls for graphics update and
 * feature visibility, adding no checks of their own.
 */
using ASObjectsAPI;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;

namespace Autodesk.AdvanceSteel.Utils
{
	public class Utils
	{
		public static void EnsureGraphicsUpdate()
		{
			Module1.EnsureGraphicsUpdate();
		}

		public static void ForceOnFeaturesVisibility()
		{
			Module1.ForceOnFeaturesVisibility();
		}
	}
}
