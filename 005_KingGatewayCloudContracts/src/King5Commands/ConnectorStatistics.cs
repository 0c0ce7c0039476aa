/*
 * Empty abstract base from which the statistics types in these contracts derive.
 */
namespace King.Gateway.CloudContracts.King5Commands
{
    public abstract class ConnectorStatistics { }
}
