using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

using global::System.Globalization;
using global::System.Reflection;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin {
	/// <summary>
	/// Build information about the assembly.
	/// </summary>
	[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.6.133.12845")]
	[ExcludeFromCodeCoverage]
	internal static partial class ThisAssembly {
		internal const string AssemblyConfiguration = @"Release";
		internal const string AssemblyFileVersion = @"1.0.216.1828";
		internal const string AssemblyInformationalVersion = @"1.0.216+0724a5c159";
		internal const string AssemblyName = @"Brarovo.Front.Api.OnlineMarkingVerificationPlugin";
		internal const string AssemblyTitle = @"Brarovo.Front.Api.OnlineMarkingVerificationPlugin";
		internal const string AssemblyVersion = @"1.0.0.0";

		/// <summary>
		/// The HEAD commit object ID of the repository at the time the build occurred.
		/// It will have a '+' suffix when the working tree is dirty.
		/// </summary>
		internal const string GitCommitId = @"0724a5c159db0b45876fa03f057b97776393f4c0";

		internal const bool IsPrerelease = false;
		internal const bool IsPublicRelease = false;
		internal const string RootNamespace = @"Brarovo.Front.Api.OnlineMarkingVerificationPlugin";

		/// <summary>
		/// The author date of the HEAD commit of the repository at the time the build occurred.
		/// </summary>
		internal static readonly DateTime GitCommitDate = new DateTime(639305007170000000, DateTimeKind.Utc);
	}
}
