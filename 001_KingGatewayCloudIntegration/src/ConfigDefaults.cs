/*
 * Holds fixed string constants for the program: a proxy service name, a production gateway
 * endpoint, a collection database name and id, and a default instrumentation key.
 */
namespace King.Gateway.CloudIntegration
{
    public class ConfigDefaults
    {
        public const string ProductionProxyServiceName = "Teldaro.Proxy";
        public const string ProductionGatewayEndpointBocas = "https://gateway.vendor.example";
        public const string CollectionDatabase = "King5Licenties";
        public const string CollectionId = "King5Aanmeldingen";
        public const string ProxyDefaultInstrumentationKey = "00000000-0000-0000-0000-000000000000";
    }
}
