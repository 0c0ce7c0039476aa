/*
 * Statistics for KingTelemetryCommand, nesting execution time, uploaded file count and uploaded
 * byte count in one handler object.
 */
using System;

namespace King.Gateway.CloudContracts.King5Commands;

public class KingTelemetryStatistics : ConnectorStatistics
{
    public class KingTelemetryHandlerStatistics
    {
        public TimeSpan Telemetry_TimeToExecute { get; set; }
        public uint Telemetry_FilesUploaded { get; set; }
        public long Telemetry_BytesUploaded { get; set; }
    }

    public KingTelemetryHandlerStatistics HandlerStats { get; set; }

    /// <summary>
    /// Creates HandlerStats eagerly so handlers can update the counters without null checks.
    /// </summary>
    public KingTelemetryStatistics()
    {
        HandlerStats = new KingTelemetryHandlerStatistics();
    }
}
