// Stand-in for the steel connections' engine library (Engine): 018's SubelementsInfo imports its namespace and calls
// nothing of it, so it holds nothing. A namespace without types exists only in the compilation that declares it:
// 018's project compiles this file too.
namespace Autodesk.SteelConnections.Engine
{
}
