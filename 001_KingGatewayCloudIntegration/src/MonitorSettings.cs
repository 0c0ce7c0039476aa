/*
 * Settings holder with one switch, DetailedExceptions, which defaults to false.
 */
namespace King.Gateway.CloudIntegration
{
    public class MonitorSettings
    {
        public bool DetailedExceptions { get; set; }
    }
}
