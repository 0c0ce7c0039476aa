[System.CodeDom.Compiler.GeneratedCodeAttribute("Nerdbank.GitVersioning.Tasks", "3.5.119.9565")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
internal static class ThisAssembly
{
    internal const string AssemblyInformationalVersion = "4.23.72+9e836fc33e";
    
    internal const string AssemblyConfiguration = "Release";
    
    internal const string AssemblyFileVersion = "4.23.72.40579";
    
    internal const string AssemblyTitle = "CloudIntegration";
    
    internal const bool IsPrerelease = false;
    
    internal const bool IsPublicRelease = false;
    
    internal const string RootNamespace = "King.Gateway.CloudIntegration";

    internal static readonly global::System.DateTime GitCommitDate = new global::System.DateTime(638985522430000000L, global::System.DateTimeKind.Utc);
    
    internal const string GitCommitId = "9e836fc33e1ff47437e7ad334ec3045d2138ae73";
    
    internal const string AssemblyVersion = "4.23.0.0";
    
    internal const string AssemblyName = "CloudIntegration";
    
    internal const string PublicKey = "0024000004800000940000000602000000240000525341310004000001000100f9c1865ada4d05d023160da1d2718794eced9fa766b163ccd818fc52c4bd0b42608e70685aac13974f5f5c7aef34fc1191267fe8681d6a6c27e8a46adeca9b90b27751e2d2870fd02e9e5a08ab1c6b85d8e177251c166bed2642b790be24bb15fea956361a4ab02ea0483e59432d9629a08f9538a6bfcbaac231026bcc82afed";
    
    internal const string PublicKeyToken = "c8462a10e4d61427";
}
