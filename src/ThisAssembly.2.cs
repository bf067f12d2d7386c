#pragma warning disable
using System;
using Reflection = System.Reflection;

/// <summary>
/// Provides access to the version information recorded by Nerdbank.GitVersioning.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("Nerdbank.GitVersioning.Tasks", "3.6.133.12845")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
internal static class ThisAssembly {
    /// <summary>
    /// The version identified by the <see cref="Reflection.AssemblyInformationalVersionAttribute"/> of the assembly.
    /// This may include pre-release and build metadata.
    /// </summary>
    internal const string AssemblyInformationalVersion = "1.0.284+1c7f1dec93";
    /// <summary>
    /// The source code-based version identified by the <see cref="Reflection.AssemblyFileVersionAttribute"/> of the assembly.
    /// </summary>
    internal const string AssemblyFileVersion = "1.0.284.7295";
    /// <summary>
    /// The version identified by the <see cref="Reflection.AssemblyVersionAttribute"/> of the assembly.
    /// </summary>
    internal const string AssemblyVersion = "1.0.0.0";
    /// <summary>
    /// The AssemblyName of the compiled assembly.
    /// </summary>
    internal const string AssemblyName = "Brarovo.Front.Api.OnlineMarkingVerificationPlugin";
    /// <summary>
    /// The AssemblyTitle of the compiled assembly.
    /// </summary>
    internal const string AssemblyTitle = "Brarovo.Front.Api.OnlineMarkingVerificationPlugin";
    /// <summary>
    /// The RootNamespace in the compiled assembly.
    /// </summary>
    internal const string RootNamespace = "Brarovo.Front.Api.OnlineMarkingVerificationPlugin";
    /// <summary>
    /// The build configuration of the compiled assembly.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";
    /// <summary>
    /// Whether the build that produced this assembly was "public" or not.
    /// </summary>
    internal const bool IsPublicRelease = true;
    /// <summary>
    /// Indicates whether this is a prerelease build.
    /// </summary>
    internal const bool IsPrerelease = false;
    /// <summary>
    /// The Git commit ID.
    /// </summary>
    internal const string GitCommitId = "1c7f1dec93d8ff1d2a2300ac6616aa5ba18bbfa9";
    /// <summary>
    /// The date of the Git commit.
    /// </summary>
    internal static readonly DateTime GitCommitDate = new DateTime(639156109620000000L, DateTimeKind.Utc);
}
