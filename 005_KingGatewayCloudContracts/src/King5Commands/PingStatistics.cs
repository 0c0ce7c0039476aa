/*
 * Empty statistics type used as the type argument of PingReply's base.
 */
namespace King.Gateway.CloudContracts.King5Commands
{
    public class PingStatistics : ConnectorStatistics
    {
    }
}
