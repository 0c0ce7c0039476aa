/*
 * Holds the Application Insights connection string that both logging setup and the hard-coded
 * configuration defaults read.
 */
namespace King.Connector.Common.Logging;

public class LoggingConstants
{
    public const string ApplicationInsightsConnectionString = "InstrumentationKey=00000000-0000-0000-0000-000000000000;IngestionEndpoint=https://westeurope-4.in.applicationinsights.azure.com/;LiveEndpoint=https://westeurope.livediagnostics.monitor.azure.com/";
}
