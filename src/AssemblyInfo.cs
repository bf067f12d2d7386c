using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("Brarovo.Front.Api.OnlineMarkingVerificationPlugin")]
[assembly: AssemblyDescription("")]


[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.164.33029")]
[assembly: InternalsVisibleTo("OnlineMarkingVerificationPlugin.Tests")]
