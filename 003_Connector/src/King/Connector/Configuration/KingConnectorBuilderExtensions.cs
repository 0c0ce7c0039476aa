/*
 * Builds the connector's layered configuration, in which a source added later overrides earlier
 * ones for the same key. AddKingConnectorDefaultConfiguration stacks the layers in this order:
 * hard-coded defaults, then an optional machine JSON file named by an environment variable, then
 * the appsettings files, then values translated from legacy keys in that machine file, then user
 * secrets, environment variables and command-line arguments. The translation step builds the
 * configuration gathered so far in order to read the machine file, so it must run after that file
 * is added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using King.Connector.Common.Logging;

namespace King.Connector.Configuration;

public static class KingConnectorBuilderExtensions
{
    private const string LocalConfigFileEnvironmentVariableName = "KingGatewayConfig"; // The name of the environment variable

    /// <summary>
    /// Expands %NAME% references in the variable's value. When the variable is unset or blank, it
    /// returns null or the blank value unchanged.
    /// </summary>
    public static string? PathToConfig()
    {
        var configFilePath = System.Environment.GetEnvironmentVariable(LocalConfigFileEnvironmentVariableName);

        if (!string.IsNullOrWhiteSpace(configFilePath))
        {
            configFilePath = System.Environment.ExpandEnvironmentVariables(configFilePath);
        }
        return configFilePath;

    }


    public static IHostBuilder SetEnvironmentFromDebugEnvironmentFile(this IHostBuilder hostBuilder)
    {
        return hostBuilder;
    }
    public static void AddKingConnectorDefaultConfiguration(this IConfigurationBuilder configBuilder, IHostEnvironment env, string[] args)
    {
        // Clearing first drops any sources the host already added, so only the layers below take
        // part, in the order they are added.
        configBuilder.Sources.Clear();

        AddHardCodedDefaults(configBuilder);

        AddMachineConfigFile(configBuilder);

        configBuilder.AddJsonFile("appsettings.json", optional: true, reloadOnChange: true);
        configBuilder.AddJsonFile($"appsettings.{env.EnvironmentName}.json", optional: true, reloadOnChange: true);

        // Runs after the appsettings files, so translated legacy keys override those files and the
        // machine file. Environment variables and command-line arguments, added later, still
        // override them.
        TranslateKeysFromMachineConfigFile(configBuilder);

        // Microsoft.Extensions.Configuration.UserSecrets
        var assembly = Assembly.GetCallingAssembly();
        // Secrets are keyed by the user secrets id of the assembly that called
        // AddKingConnectorDefaultConfiguration.
        configBuilder.AddUserSecrets(assembly);

        configBuilder.AddEnvironmentVariables();

        // Microsoft.Extensions.Configuration.CommandLine
        configBuilder.AddCommandLine(args);
    }

    /// <summary>
    /// This is the lowest layer, so any later source that sets the same key wins. All values are
    /// strings, so the interpolated booleans become "True" and "False". MachineName is captured
    /// when this runs.
    /// </summary>
    private static void AddHardCodedDefaults(this IConfigurationBuilder configBuilder)
    {
        configBuilder.AddInMemoryCollection(new Dictionary<string, string>
        {
            { "ProxyServiceName", "King5.Proxy" },
            { "BocasConversation:Endpoint", "https://relay-endpoint.example" },
            { "ApplicationInsightConnectionStringProxy", LoggingConstants.ApplicationInsightsConnectionString },
            { "ReplyTimeoutInSeconds", "10" },
            { "ProxyLogOutput", "EventLog|AppInsights" },
            { "ReplyMustArriveInNumberOfSeconds", "300" },
            { "DataChannelKeepAliveInternalInSeconds", "2" },
            { "DataChannelConnectTimeoutInSeconds", "5" },
            { "MonitorChannelConnectTimeoutInSeconds", "30" },
            { "DeveloperMode", $"{true}" },
            { "MachineName", System.Environment.MachineName },
            { "Hidden", $"{false}" },
        });
    }

    private static void AddMachineConfigFile(this IConfigurationBuilder configBuilder)
    {
        string configFilePath = PathToConfig();
        string configFileName = Path.GetFileName(configFilePath);

        // With no variable set, the machine file is skipped. Otherwise the file is optional, so a
        // missing file is no error, and it is not reloaded on change.
        if (!string.IsNullOrWhiteSpace(configFilePath))
        {
            // PhysicalFileProvider needs an absolute directory, so the variable must hold a full
            // path.
            var fileProvider = new PhysicalFileProvider(System.IO.Path.GetDirectoryName(configFilePath));
            configBuilder.AddJsonFile(fileProvider, configFileName, optional: true, reloadOnChange: false);
        }
    }



    /// <summary>
    /// Copies legacy keys from the machine file into a new in-memory layer under their current
    /// names. KingJobTaskTimeoutInSeconds becomes KingJobs:TimeoutInSeconds, and BocasEndpoint
    /// becomes BocasConversation:Endpoint. If no JSON source matches the file name, nothing is
    /// added.
    /// </summary>
    private static void TranslateKeysFromMachineConfigFile(this IConfigurationBuilder configBuilder)
    {
        string configFilePath = PathToConfig();
        string machineConfigFileName = Path.GetFileName(configFilePath);

        // The machine file is matched by file name only, compared case-sensitively. A root built
        // here only for this lookup is disposed at the end, so its appsettings watchers stop.
        var builtConfiguration = configBuilder.Build();
        using var throwawayRoot = builtConfiguration as ConfigurationRoot;
        var machineConfigFile = builtConfiguration.Providers
            .FirstOrDefault(x => (x as JsonConfigurationProvider)?.Source.Path.Equals(machineConfigFileName) ?? false);

        if (machineConfigFile is JsonConfigurationProvider jsonProvider)
        {
            var kingSettings = new Dictionary<string, string>();

            TryToFindKeyInJsonProviderAndAddValueIntoDictionary(jsonProvider,
                "KingJobTaskTimeoutInSeconds",
                "KingJobs:TimeoutInSeconds", kingSettings);

            TryToFindKeyInJsonProviderAndAddValueIntoDictionary(jsonProvider,
                "BocasEndpoint",
                $"{King.Connector.Common.Configuration.BocasConversationOptions.SectionName}:{nameof(King.Connector.Common.Configuration.BocasConversationOptions.Endpoint)}", kingSettings);

            if (kingSettings.Count > 0)
            {
                configBuilder
                    .AddInMemoryCollection(kingSettings);
            }
        }
    }

    private static void TryToFindKeyInJsonProviderAndAddValueIntoDictionary(JsonConfigurationProvider jsonProvider, string oldKey, string newKey, IDictionary<string, string> newValues)
    {
        if (jsonProvider.TryGet(oldKey, out var value))
        {
            // Dictionary.Add throws on a duplicate key, so each new key may be passed only once
            // per dictionary.
            newValues.Add(newKey, value);
        }
    }

    /// <summary>
    /// Adds a required solutionsettings.json from the base directory. When env is given, it also
    /// adds an optional environment-specific file after it, which overrides the first. Building
    /// throws if the required file is missing.
    /// </summary>
    private static void AddSolutionConfigFile(this IConfigurationBuilder configBuilder, IHostEnvironment env)
    {
        var fileProvider = new PhysicalFileProvider(AppContext.BaseDirectory);

        var source = new JsonConfigurationSource()
        {
            Path = "solutionsettings.json",
            Optional = false,
            FileProvider = fileProvider
        };
        configBuilder.Sources.Add(source);

        if (env is not null)
        {
            var envSource = new JsonConfigurationSource()
            {
                Path = $"solutionsettings.{env.EnvironmentName}.json",
                Optional = true,
                FileProvider = fileProvider
            };
            configBuilder.Sources.Add(envSource);
        }
    }
}
