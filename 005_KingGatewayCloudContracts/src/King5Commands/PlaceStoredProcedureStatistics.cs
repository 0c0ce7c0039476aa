/*
 * Empty statistics type used as PlaceStoredProcedureReplies' type argument.
 */
namespace King.Gateway.CloudContracts.King5Commands
{
    public class PlaceStoredProcedureStatistics : ConnectorStatistics { }
}
