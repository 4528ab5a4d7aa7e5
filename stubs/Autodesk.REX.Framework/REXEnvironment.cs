// Stand-in for the extension framework's environment: where its modules are installed, one folder a module. The
// setting REX_MODULES names the folder that holds them (default: the REX folder beside this assembly).
using System;
using System.IO;

namespace Autodesk.REX.Framework
{
	public class REXEnvironment
	{
		public enum PathType { Acad }

		/// <summary>The folder of the named module, or an empty string when no such module is installed.</summary>
		public string GetModulePath(PathType type, string moduleName)
		{
			string modules = Environment.GetEnvironmentVariable("REX_MODULES") ?? Path.Combine(Path.GetDirectoryName(typeof(REXEnvironment).Assembly.Location), "REX");
			string path = Path.Combine(modules, moduleName);
			return Directory.Exists(path) ? path : "";
		}
	}
}
