// Stand-in for the steel host's managed units library (its `DotNetRoots.Units` namespace): the unit kinds that the
// family's files and their callers name.
namespace Autodesk.AdvanceSteel.DotNetRoots.Units
{
	public class Unit
	{
		public enum eUnitType
		{
			kNoUnitType = 0,
			kForceUnit = 1,
			kMomentUnit = 2,
			kDistance = 3
		}
	}
}
