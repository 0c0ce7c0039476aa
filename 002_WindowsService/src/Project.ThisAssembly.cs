// This file provides assembly version information based on the project's version.json file using the Nerdbank.GitVersioning MSBuild project.

#pragma warning disable IDE1006
#pragma warning disable SA1300 // Element should begin with upper-case letter

using System;
using System.CodeDom.Compiler;

[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.7.115.8147")]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
static class ThisAssembly
{
    /// <summary>
    /// The version of the assembly, defined by the version.json configuration for this project.
    /// </summary>
    internal const string AssemblyInformationalVersion = "4.23.72+9e836fc33e";

    /// <summary>
    /// Gets the hash of the current commit for this source code according to Git.
    /// </summary>
    internal const string GitCommitId = "9e836fc33e1ff47437e7ad334ec3045d2138ae73";

    /// <summary>
    /// Gets the date of the last commit.
    /// </summary>
    internal static readonly DateTime GitCommitDate = new DateTime(638985522430000000L, DateTimeKind.Utc);

    /// <summary>
    /// Gets the author date of the last commit.
    /// </summary>
    internal static readonly DateTime GitCommitAuthorDate = new DateTime(638985522430000000L, DateTimeKind.Utc);

    /// <summary>
    /// The version of the assembly, defined by the version.json configuration for this project.
    /// </summary>
    internal const string AssemblyVersion = "4.23.0.0";

    /// <summary>
    /// The four-digit version of the assembly.
    /// </summary>
    internal const string AssemblyFileVersion = "4.23.72.40579";

    /// <summary>
    /// Indicates whether this is an official, public release of this assembly.
    /// </summary>
    internal const bool IsPublicRelease = false;

    /// <summary>
    /// Indicates whether this version of the assembly is a prerelease.
    /// </summary>
    internal const bool IsPrerelease = false;

    /// <summary>
    /// The name of the assembly.
    /// </summary>
    internal const string AssemblyName = "King.Connector.WindowsService";

    /// <summary>
    /// The title of the assembly.
    /// </summary>
    internal const string AssemblyTitle = "King.Connector.WindowsService";

    /// <summary>
    /// The build configuration for the assembly.
    /// </summary>
    internal const string AssemblyConfiguration =
#if DEBUG
        "Debug";
#else
        "Release";
#endif

    /// <summary>
    /// The default namespace inferred from the project and assembly name.
    /// </summary>
    internal const string RootNamespace = "King.Connector.WindowsService";

    /// <summary>
    /// The public key used to sign this assembly.
    /// </summary>
    internal const string PublicKey = "0024000004800000940000000602000000240000525341310004000001000100f9c1865ada4d05d023160da1d2718794eced9fa766b163ccd818fc52c4bd0b42608e70685aac13974f5f5c7aef34fc1191267fe8681d6a6c27e8a46adeca9b90b27751e2d2870fd02e9e5a08ab1c6b85d8e177251c166bed2642b790be24bb15fea956361a4ab02ea0483e59432d9629a08f9538a6bfcbaac231026bcc82afed";


    /// <summary>
    /// The public key token that is associated with the public key used to sign this assembly.
    /// </summary>
    internal const string PublicKeyToken = "c8462a10e4d61427";
}
