/*
 * Reply to KingJobCommand with a task id plus optional output and error text.
 */
using System;
using CloudContracts.King5Commands;

namespace King.Gateway.CloudContracts.King5Commands
{
    public class KingJobReply : ReplyBase<KingJobStatistics>
    {
        public Guid TaskId { get; set; }
        public string? Output { get; set; }
        public string? Errors { get; set; }
    }
}
