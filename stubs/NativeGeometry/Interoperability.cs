// Stand-in for the native geometry kernel: the functions that the wrappers call under
// Autodesk.AdvanceSteel.Interoperability.Module1.
namespace Autodesk.AdvanceSteel.Interoperability
{
	internal partial class Module1
	{
	}
}
