/*
 * Declares an ODBCServices class with only a public parameterless constructor.
 */
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.Services
{
	public class ODBCServices
	{
		public ODBCServices()
		{
		}
	}
}
