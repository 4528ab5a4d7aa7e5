using System;
using System.Reflection;

namespace Autodesk.Revit.DB.StructuralRibbon
{
	/// <summary>
	/// Class to handle assembly resolution for external applications
	/// </summary>
	internal class AssemblyResolver
	{
		/// <summary>
		/// Initialized the assembly resolution to bypass loading issues
		/// </summary>
		public static void Initialize()
		{
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
		}

		/// <summary>
		/// Only the simple name is kept, so "Name, Version=..." becomes "Name.dll" and any version
		/// of this assembly matches.
		/// </summary>
		private static string thisFile = GetFileNameFromAssemblyName(Assembly.GetExecutingAssembly().FullName);

		/// <summary>
		/// Convert an assembly name to a file name
		/// </summary>
		/// <param name="fullName">Full name of the assembly</param>
		private static string GetFileNameFromAssemblyName(string fullName)
		{
			string result = fullName;
			if (result.IndexOf(",") > -1)
			{
				return result.Substring(0, result.IndexOf(",")) + ".dll";
			}
			return result + ".dll";
		}

		/// <summary>
		/// Redirect an assembly load to use this assembly
		/// </summary>
		/// <param name="sender">This parameter is unused</param>
		/// <param name="args">The arguments naming the assembly to resolve</param>
		private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			// Check whether we have the right file
			if (string.Compare(GetFileNameFromAssemblyName(args.Name), thisFile, true) != 0)
			{
				return null;
			}
			return Assembly.GetExecutingAssembly();
		}
	}
}
