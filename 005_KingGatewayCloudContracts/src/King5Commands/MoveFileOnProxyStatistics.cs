/*
 * Statistics for MoveFileOnProxyCommand with the move duration in a nested handler object.
 */
using System;

namespace King.Gateway.CloudContracts.King5Commands;

public class MoveFileOnProxyStatistics : ConnectorStatistics
{
    public class MoveFileOnProxyHandlerStatistics
    {
        public TimeSpan FileMoveToOtherLocationTime { get; set; }
    }

    public MoveFileOnProxyHandlerStatistics HandlerStats { get; set; }

    /// <summary>
    /// Creates HandlerStats eagerly so it is non-null after construction.
    /// </summary>
    public MoveFileOnProxyStatistics()
    {
        HandlerStats = new MoveFileOnProxyHandlerStatistics();
    }
}
