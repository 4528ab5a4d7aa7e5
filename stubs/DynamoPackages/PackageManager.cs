// Stand-in for the visual-programming host's package-manager assembly (DynamoPackages.dll), which a headless
// model's host loads by file name to create its package-manager extension. The package loader stands once, in
// the model's stand-in (VisualProgramming.dll, Dynamo/Model.cs), as its callers name it there too; this
// assembly hands its types on to that one.
using System.Runtime.CompilerServices;
using Dynamo.PackageManager;

[assembly: TypeForwardedTo(typeof(PackageManagerExtension))]
[assembly: TypeForwardedTo(typeof(PackageLoader))]
[assembly: TypeForwardedTo(typeof(LoadPackageParams))]
