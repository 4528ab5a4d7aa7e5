namespace RevitAddins 
{ 
	/// <summary>
	/// Version and company constants; Version joins Major, Minor, Patch and Compilation with dots
	/// and must be kept in step with them.
	/// </summary>
	class Properties 
	{ 
		// Major Number
		public const string Major = "2022";

		// Minor Number
		public const string Minor = "0";	

		// Patch Number
		public const string Patch = "1";
	
		// Compilation Number
		public const string Compilation = "4743";

		// Version
		public const string Version = "2022.0.1.4743";

		// AssemblyVersion
		public const string AssemblyVersion = "2022.0.0.0";

		// Company
		public const string Company = "Example Corp";

		// Copyright
		public const string Copyright = "Copyright © 2021 Example Corp. All rights reserved.";

		// Trademark
		public const string Trademark = "Example Corp";
	}
}
