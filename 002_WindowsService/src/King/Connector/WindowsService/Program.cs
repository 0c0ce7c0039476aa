/*
 * Builds a generic host that runs as the Windows service KingConnectorWindowsService and registers
 * AgentServiceHostedService as its hosted service. Configuration and logging take the King
 * connector defaults, and logging also writes to the Windows Event Log. RunAsync returns once the
 * host stops, for example after the agent service calls StopApplication.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using King.Connector.Configuration;
using King.Connector.WindowsService.AgentService;
using King.Connector.Common.Logging;
using Microsoft.Extensions.Logging.EventLog;

namespace King.Connector.WindowsService
{
   internal class Program
   {
      private static async Task Main(string[] args)
      {
         // The using declaration disposes the host, and with it the hosted service, after RunAsync
         // returns.
         using var host = Host.CreateDefaultBuilder(args)
            .UseWindowsService(options =>
           {
              options.ServiceName = "KingConnectorWindowsService";
           })
          .ConfigureServices(services =>
          {
             services.AddHostedService<AgentServiceHostedService>();
          })
          .ConfigureAppConfiguration((ctx, configuration) =>
          {
             configuration.AddKingConnectorDefaultConfiguration(ctx.HostingEnvironment, args);
          })
          .ConfigureLogging((hostBuilderContext, logging) =>
          {
             logging.AddKingConnectorLogging("Service", hostBuilderContext.HostingEnvironment, hostBuilderContext.Configuration);

             logging.AddEventLog(o =>
             {
                o.SourceName = "KINGConnector_WindowsService";
             });
             // The empty category matches every category, so the Event Log provider records
             // Information and above from all loggers.
             logging.AddFilter<EventLogLoggerProvider>("", LogLevel.Information);
          })
         .SetEnvironmentFromDebugEnvironmentFile()
         .Build();

         await host.RunAsync();
      }
   }
}
