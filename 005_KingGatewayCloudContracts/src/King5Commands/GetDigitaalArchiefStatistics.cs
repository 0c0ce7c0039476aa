/*
 * Statistics for GetDigitaalArchiefCommand, nesting lookup time, file read time, local path and
 * file size in one handler object.
 */
using System;

namespace King.Gateway.CloudContracts.King5Commands
{
    public class GetDigitaalArchiefStatistics : ConnectorStatistics
    {
        public class TransferFileHandlerStatistics
        {
            public TimeSpan ReadFilePathFromDatabaseDuration { get; set; }
            public TimeSpan ReadFileDuration { get; set; }
            public string LocalFilePathToDownload { get; set; }
            public long FileSize { get; set; }
        }

        public TransferFileHandlerStatistics HandlerStats { get; set; }

        /// <summary>
        /// Creates HandlerStats up front so handlers can write to it without null checks.
        /// </summary>
        public GetDigitaalArchiefStatistics()
        {
            HandlerStats = new TransferFileHandlerStatistics();
        }
    }
}
