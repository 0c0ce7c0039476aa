#nullable enable
using global::System;
using global::System.Reflection;
using global::System.Runtime.CompilerServices;

/// <summary>
/// Provides compile-time constants based on the project
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Nerdbank.GitVersioning.Tasks", "3.7.115.8147")]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
internal static class ThisAssembly {
	/// <summary>
	/// The version assigned to this assembly.
	/// </summary>
	internal const string AssemblyVersion = "4.23.0.0";
	/// <summary>
	/// The commit hash used to build the assembly, or <c>null</c> if unknown.
	/// </summary>
	internal const string GitCommitId = "9e836fc33e1ff47437e7ad334ec3045d2138ae73";
	/// <summary>
	/// The author date of the commit used to build the assembly.
	/// </summary>
	internal static readonly global::System.DateTime GitCommitAuthorDate = new global::System.DateTime(638985522430000000L, global::System.DateTimeKind.Utc);
	/// <summary>
	/// The commit date of the commit used to build the assembly.
	/// </summary>
	internal static readonly global::System.DateTime GitCommitDate = new global::System.DateTime(638985522430000000L, global::System.DateTimeKind.Utc);
	/// <summary>
	/// See <see cref="AssemblyConfigurationAttribute"/>.
	/// </summary>
	internal const string AssemblyConfiguration = "Release";
	/// <summary>
	/// See <see cref="AssemblyFileVersionAttribute"/>.
	/// </summary>
	internal const string AssemblyFileVersion = "4.23.72.40579";
	/// <summary>
	/// See <see cref="AssemblyInformationalVersionAttribute"/>.
	/// </summary>
	internal const string AssemblyInformationalVersion = "4.23.72+9e836fc33e";
	/// <summary>
	/// See <see cref="AssemblyTitleAttribute"/>.
	/// </summary>
	internal const string AssemblyTitle = "King.Connector.Common";
	/// <summary>
	/// See <see cref="AssemblyName"/>.
	/// </summary>
	internal const string AssemblyName = "King.Connector.Common";
	/// <summary>
	/// See <see cref="AssemblyPublicKeyAttribute"/>.
	/// </summary>
	internal const string PublicKey = "0024000004800000940000000602000000240000525341310004000001000100f9c1865ada4d05d023160da1d2718794eced9fa766b163ccd818fc52c4bd0b42608e70685aac13974f5f5c7aef34fc1191267fe8681d6a6c27e8a46adeca9b90b27751e2d2870fd02e9e5a08ab1c6b85d8e177251c166bed2642b790be24bb15fea956361a4ab02ea0483e59432d9629a08f9538a6bfcbaac231026bcc82afed";
	/// <summary>
	/// The first 8 bytes of the SHA1 hash of the value of <see cref="PublicKey" />.
	/// </summary>
	internal const string PublicKeyToken = "c8462a10e4d61427";
	/// <summary>
	/// See <see cref="RootNamespace"/>.
	/// </summary>
	internal const string RootNamespace = "King.Connector.Common";
	/// <summary>
	/// True if the HEAD commit has an associated release tag.
	/// Otherwise, if HEAD commit is stable, compiled from a version recently tagged or annotated by 'pretag' directive.
	/// Unknown or unstable versions are always flagged as prerelease.
	/// </summary>
	internal const bool IsPublicRelease = false;
	/// <summary>
	/// False if the HEAD commit has an associated release tag.
	/// Otherwise, if HEAD commit is stable, compiled from a version recently tagged or annotated by 'pretag' directive.
	/// Unknown or unstable versions are always flagged as prerelease.
	/// </summary>
	internal const bool IsPrerelease = false;
}
