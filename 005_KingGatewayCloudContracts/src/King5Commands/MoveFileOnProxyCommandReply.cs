/*
 * Reply to MoveFileOnProxyCommand: a success flag, an optional reason when not copied, and the
 * file's location.
 */
using CloudContracts.King5Commands;

namespace King.Gateway.CloudContracts.King5Commands
{

    public class MoveFileOnProxyCommandReply : ReplyBase<MoveFileOnProxyStatistics>
    {
        public bool FileWasSuccessfullyCopied { get; set; }
        public string? FileNotCopiedReason { get; set; }
        public string? LocationOfFile { get; set; }

    }
}
