/*
 * Checks how the connector layers its configuration sources, renames machine-file keys, finds the
 * machine file, writes log files, maps well-known folders and maps SQL Anywhere types. xUnit
 * builds a new instance for each test, so every test gets its own temporary folder, and that
 * folder is the configuration base path. Environment variables are shared by the whole process, so
 * Dispose clears every variable these tests set and then deletes the folder. Configuration builds
 * a new root on each call, so a later read picks up files and variables written since the last
 * call.
 */
using System;
using System.IO;
using System.Linq;
using King.Connector.Common.DataAccess;
using King.Connector.Common.FileSytem;
using King.Connector.Common.Logging;
using King.Connector.Configuration;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting.Internal;
using Microsoft.Extensions.Logging;
using Sap.Data.SQLAnywhere;
using Serilog;
using Xunit;

namespace King.Tests;

public sealed class ConnectorCommonTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("king-common-").FullName;
    /// <summary>
    /// Two levels above the test output folder. Every well-known directory is expected under this
    /// path.
    /// </summary>
    private static readonly string Root = new DirectoryInfo(AppContext.BaseDirectory).Parent!.Parent!.FullName;

    public void Dispose()
    {
        // Clearing these stops a value set by one test from reaching the next test in the same
        // process.
        Environment.SetEnvironmentVariable("KingGatewayConfig", null);
        Environment.SetEnvironmentVariable("ReplyMustArriveInNumberOfSeconds", null);
        Environment.SetEnvironmentVariable("KING_TEST_DIR", null);
        Directory.Delete(_dir, true);
    }

    private IConfigurationRoot Configuration(params string[] args)
    {
        // With the base path set here, relative files such as appsettings.json are looked up in
        // this test's own folder.
        var builder = new ConfigurationBuilder().SetBasePath(_dir);
        builder.AddKingConnectorDefaultConfiguration(new HostingEnvironment { EnvironmentName = "Development" }, args);
        return builder.Build();
    }

    private void MachineConfig(string json)
    {
        File.WriteAllText(Path.Combine(_dir, "gateway.json"), json);
        Environment.SetEnvironmentVariable("KingGatewayConfig", Path.Combine(_dir, "gateway.json"));
    }

    [Fact]
    public void Each_later_source_wins()
    {
        const string key = "ReplyMustArriveInNumberOfSeconds";
        // No file or variable exists yet, so 300 must come from defaults that
        // AddKingConnectorDefaultConfiguration adds itself.
        Assert.Equal("300", Configuration()[key]);
        MachineConfig("{ \"ReplyMustArriveInNumberOfSeconds\": 1, \"KingJobTaskTimeoutInSeconds\": 60 }");
        Assert.Equal("1", Configuration()[key]);
        File.WriteAllText(Path.Combine(_dir, "appsettings.json"), "{ \"ReplyMustArriveInNumberOfSeconds\": 2, \"KingJobs\": { \"TimeoutInSeconds\": 30 } }");
        // appsettings beats the machine file for the shared key (2 over 1). The translated
        // KingJobs:TimeoutInSeconds still reads 60 from the machine file, not 30 from appsettings.
        Assert.Equal(("2", "60"), (Configuration()[key], Configuration()["KingJobs:TimeoutInSeconds"]));
        Environment.SetEnvironmentVariable(key, "3");
        Assert.Equal("3", Configuration()[key]);
        Assert.Equal("4", Configuration("--ReplyMustArriveInNumberOfSeconds=4")[key]);
    }

    [Fact]
    public void The_machine_keys_are_translated()
    {
        MachineConfig("{ \"KingJobTaskTimeoutInSeconds\": 60, \"BocasEndpoint\": \"wss://gateway\" }");
        var configuration = Configuration();
        Assert.Equal("60", configuration["KingJobs:TimeoutInSeconds"]);
        Assert.Equal("wss://gateway", configuration["BocasConversation:Endpoint"]);
    }

    [Fact]
    public void Without_KingGatewayConfig_there_is_no_machine_file()
    {
        // Dispose has cleared KingGatewayConfig, so no machine file is found and only the two
        // appsettings files are registered, in that order.
        Assert.Null(KingConnectorBuilderExtensions.PathToConfig());
        var files = Configuration().Providers.OfType<JsonConfigurationProvider>().Select(provider => provider.Source.Path);
        Assert.Equal(new[] { "appsettings.json", "appsettings.Development.json" }, files);
    }

    [Fact]
    public void PathToConfig_expands_variables()
    {
        Environment.SetEnvironmentVariable("KING_TEST_DIR", _dir);
        Environment.SetEnvironmentVariable("KingGatewayConfig", "%KING_TEST_DIR%/gateway.json");
        // The expected value holds the real folder, so the %KING_TEST_DIR% reference must be
        // expanded.
        Assert.Equal(_dir + "/gateway.json", KingConnectorBuilderExtensions.PathToConfig());
    }

    // Logs one information and one warning through AddKingConnectorLogging, then returns the files in the working folder.
    private string[] LogThroughKingLogging(params string[] args)
    {
        var configuration = new ConfigurationBuilder().AddCommandLine(args.Prepend($"--LogFile={_dir}/agent.log").ToArray()).Build();
        var services = new ServiceCollection().AddLogging(logging =>
            logging.AddKingConnectorLogging("Test", new HostingEnvironment { EnvironmentName = "Development" }, configuration));
        using (var provider = services.BuildServiceProvider())
        {
            var logger = provider.GetRequiredService<ILogger<ConnectorCommonTests>>();
            logger.LogInformation("an information");
            logger.LogWarning("a warning");
        }
        // Disposing the provider and then closing Serilog's static logger flushes the file and
        // releases it before it is read or its folder deleted.
        Log.CloseAndFlush();
        return Directory.GetFiles(_dir);
    }

    [Fact]
    public void Logging_creates_the_diag_folder_and_writes_a_rolling_file_when_asked()
    {
        var diag = ConnectorWellKnownDirectory.Diag.GetDirectory();
        if (Directory.Exists(diag))
            Directory.Delete(diag, true);

        // The mixed case in FiLe means the value is split on | and matched without regard to case.
        var file = Assert.Single(LogThroughKingLogging("--ProxyLogOutput=EventLog|FiLe"));
        Assert.True(Directory.Exists(diag));
        // The name is built from the app name given to AddKingConnectorLogging, the LogFile name,
        // and a ten-digit suffix.
        Assert.Matches(@"/Test_agent\d{10}\.log$", file);
        Assert.Contains("an information", File.ReadAllText(file));
    }

    [Fact]
    public void Logging_writes_no_file_unless_asked_and_able()
    {
        Assert.Empty(LogThroughKingLogging("--ProxyLogOutput=EventLog|AppInsights"));
        // The first call has no File output. The second names a folder that does not exist: no
        // file appears and no exception reaches the test.
        Assert.Empty(LogThroughKingLogging("--ProxyLogOutput=File", $"--LogFile={_dir}/missing/agent.log"));
    }

    [Fact]
    public void LogFileLevel_filters_the_file()
    {
        var text = File.ReadAllText(Assert.Single(LogThroughKingLogging("--ProxyLogOutput=File", "--LogFileLevel=warning")));
        Assert.Contains("a warning", text);
        Assert.DoesNotContain("an information", text);
    }

    [Theory]
    [InlineData(ConnectorWellKnownDirectory.Bin, "bin", "bin")]
    [InlineData(ConnectorWellKnownDirectory.Connector, "connector", "bin/connector")]
    [InlineData(ConnectorWellKnownDirectory.WindowsService, "windowsservice", "bin/windowsservice")]
    [InlineData(ConnectorWellKnownDirectory.Temp, "temp", "temp")]
    [InlineData(ConnectorWellKnownDirectory.Diag, "diag", "diag")]
    [InlineData(ConnectorWellKnownDirectory.Externals, "externals", "externals")]
    public void Well_known_folders_lie_under_the_root(ConnectorWellKnownDirectory directory, string name, string path)
    {
        Assert.Equal(name, directory.GetDirectoryName());
        Assert.Equal(Path.Combine(Root, path), directory.GetDirectory());
    }

    [Fact]
    public void The_root_has_a_path_but_no_name()
    {
        Assert.Equal(Root, ConnectorWellKnownDirectory.Root.GetDirectory());
        Assert.Throws<NotSupportedException>(() => ConnectorWellKnownDirectory.Root.GetDirectoryName());
        Assert.Throws<NotSupportedException>(() => ((ConnectorWellKnownDirectory)99).GetDirectoryName());
        Assert.Throws<NotSupportedException>(() => ((ConnectorWellKnownDirectory)99).GetDirectory());
    }

    [Fact]
    public void SqlAnywhereTypeResolver_maps_types()
    {
        Assert.Equal(typeof(uint), SqlAnywhereTypeResolver.GetClrType(SADbType.UnsignedInt));
        Assert.Equal(typeof(string), SqlAnywhereTypeResolver.GetClrType(SADbType.VarBit));
        Assert.Equal(typeof(object), SqlAnywhereTypeResolver.GetClrType((SADbType)999));
    }
}
