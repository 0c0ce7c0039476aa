using System;
using System.IO;
using System.Linq;

using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.ApplicationInsights;

using King.Connector.Common.FileSytem;

namespace King.Connector.Common.Logging;

using Serilog;
using Serilog.Events;
using Serilog.Sinks.File;
using Serilog.Core;

public static class LoggingBuilderExtensions
{
    /// <summary>
    /// Configures a logging builder to use Serilog, writing to a rolling log file when the configuration asks for it.
    /// </summary>
    /// <param name="builder">The ILoggingBuilder to configure.</param>
    /// <param name="fileLogName">The prefix put in front of the configured log file name.</param>
    /// <returns>The configured ILoggingBuilder.</returns>
    public static ILoggingBuilder AddKingConnectorLogging(this ILoggingBuilder builder, string fileLogName, IHostEnvironment env, IConfiguration configuration)
    {
        // First clear any log providers already on the builder to avoid double
        // logging and incorrect timestamps on logged events.
        builder.ClearProviders();

        // Then configure the Serilog logger, controlling what and how much information we want to log.
        var loggerConfiguration = new LoggerConfiguration()
            .MinimumLevel.Verbose()
            .Enrich.FromLogContext();

        // Add ApplicationInsights if environment is not developer
        if (!env.IsDevelopment())
        {
            // Telemetry is sent only outside Development, using the compiled-in connection string
            // rather than a configured one.
            builder.AddApplicationInsights(config =>
            {
                config.ConnectionString = LoggingConstants.ApplicationInsightsConnectionString;
            }, _ => { });

            // Suppress informational logs from ApplicationInsights, which are extremely verbose.
            // (no option to configure on startup)
            builder.AddFilter<ApplicationInsightsLoggerProvider>("Microsoft.Hosting.Lifetime", LogLevel.Warning);
        }

        // Log to a file, depending on our config.

        string logDirectory = ConnectorAgentWellKnownDirectoryExtensions.GetDirectory(ConnectorWellKnownDirectory.Diag);
        // The diag folder is created even when file logging is off. CreateDirectory also creates
        // missing parent folders.
        if (!Directory.Exists(logDirectory))
        {
            Directory.CreateDirectory(logDirectory);
        }
        // Parsed case-insensitively. A missing or unrecognised value falls back to hourly rolling.
        if (!Enum.TryParse(configuration.GetValue<string>("LogFileInterval", nameof(RollingInterval.Hour)), true, out RollingInterval logRollingInterval))
        {
            logRollingInterval = RollingInterval.Hour;
        }

        if (!Enum.TryParse(configuration.GetValue<string>("LogFileLevel", nameof(LogEventLevel.Information)), true, out LogEventLevel logLevel))
        {
            logLevel = LogEventLevel.Information;
        }
        // Rolled files older than this many days (14 by default) are deleted.
        var retentionInDays = configuration.GetValue<int>("LogFileRetentionInDays", 14);
        // File logging is on only if ProxyLogOutput lists "file" in any case, e.g.
        // "EventLog|File". The built-in default lists no file entry.
        var logToFile = configuration.GetValue<string>("ProxyLogOutput", "")!
            .ToLower().Split('|')
            .Contains("file");
        if (logToFile)
        {
            var logFile = Environment.ExpandEnvironmentVariables(configuration.GetValue<string>("LogFile", ""));
            // Only the file name gets the prefix: LogFile C:\logs\proxy.log with fileLogName svc
            // gives C:\logs\svc_proxy.log.
            string logFileInDiagFolder = Path.Combine(Path.GetDirectoryName(logFile) ?? "", $"{fileLogName}_{Path.GetFileName(logFile)}");
            if (!string.IsNullOrWhiteSpace(logFileInDiagFolder))
            {
                // Probes the directory by creating a random-named file that is deleted on close.
                // Any failure leaves the file sink off and raises no error.
                var logDirectoryTest = Path.Combine(Path.GetDirectoryName(logFileInDiagFolder), Path.GetRandomFileName());
                FileStream? testfs = null;
                bool validLogDirectory = false;
                try
                {
                    // In the context of setting up logging, we prefer failing silently.
                    testfs = File.Create(logDirectoryTest, 1, FileOptions.DeleteOnClose);
                    validLogDirectory = true;
                }
                catch (Exception)
                {
                    validLogDirectory = false;
                }
                finally
                {
                    if (testfs is not null)
                    {
                        testfs.Close();
                        testfs.Dispose();
                    }
                }

                if (validLogDirectory)
                {
                    // This level is the file's effective filter, since the logger minimum is
                    // Verbose. The size limit is 1024^3 = 1,073,741,824 bytes per file.
                    loggerConfiguration.WriteTo.File(logFileInDiagFolder,
                        restrictedToMinimumLevel: logLevel,
                        outputTemplate: "{Timestamp:o} {RequestId,13} [{Level:u3}] [{SourceContext}] {Message} {Properties:j} ({EventId:x8}){NewLine}{Exception}",
                        fileSizeLimitBytes: 1 * 1024 * 1024 * 1024, // 1GB valid per file
                        rollingInterval: logRollingInterval,
                        retainedFileTimeLimit: TimeSpan.FromDays(retentionInDays));
                }
            }
        }

        // Build the Serilog instance to use as the logger.
        Log.Logger = loggerConfiguration.CreateLogger();

        // Then configure the logging builder to use Serilog.
        builder.AddSerilog();

        return builder;
    }
}
