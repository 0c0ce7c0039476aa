/*
 * Reply to KingTelemetryCommand with optional errors and last file name, file and byte counts, and
 * file size and duration as text.
 */
using CloudContracts.King5Commands;

namespace King.Gateway.CloudContracts.King5Commands;

public class KingTelemetryReply : ReplyBase<KingTelemetryStatistics>
{
    public string? Errors { get; set; }

    public string? LastFilename { get; set; }

    public uint FileCount { get; set; }

    public long ByteCount { get; set; }

    public string FileSize { get; set; }
    public string Duration { get; set; }
}
