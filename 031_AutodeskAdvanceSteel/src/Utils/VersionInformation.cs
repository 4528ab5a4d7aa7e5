/*
 * Declares a VersionInformation class whose only member is a public parameterless constructor.
 */
using ASObjectsAPI;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Modelling;

namespace Autodesk.AdvanceSteel.Utils
{
	public class VersionInformation
	{
		public VersionInformation()
		{
		}
	}
}
