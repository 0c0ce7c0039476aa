/*
 * Holds the connector's service display name as a shared constant.
 */
namespace King.Connector.Common.Constants;

public class ConnectorConstants
{
    public  const string ConnectorServiceName = "KING Connector";
}
