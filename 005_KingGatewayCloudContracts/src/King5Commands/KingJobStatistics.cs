/*
 * Statistics for KingJobCommand holding the job's execution time in a nested handler object.
 */
using System;

namespace King.Gateway.CloudContracts.King5Commands
{
    public class KingJobStatistics : ConnectorStatistics
    {
        public class KingJobHandlerStatistics
        {
            public TimeSpan Job_TimeToExecute { get; set; }
        }

        public KingJobHandlerStatistics HandlerStats { get; set; }

        /// <summary>
        /// Creates HandlerStats eagerly so it is non-null right after construction.
        /// </summary>
        public KingJobStatistics()
        {
            HandlerStats = new KingJobHandlerStatistics();
        }
    }
}
