/*
 * Error reply payloads. The base holds only a message text, and the derived reply adds failure
 * details and the thrown exception.
 */
using System;

namespace King.Gateway.CloudIntegration
{
    public class BaseSorryReply
    {
        public string Melding { get; set; }
    }

    public class SorryReply : BaseSorryReply
    {
        public string FailureDetails { get; set; }
        public Exception ExceptionThrown { get; set; }
    }
}
