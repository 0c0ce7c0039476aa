/*
 * Serializable exception thrown when the peer sends a close frame. It carries that frame's close
 * status and description.
 */
using System;
using System.Net.WebSockets;
using System.Runtime.Serialization;

namespace King.Gateway.CloudIntegration.Protocols
{
    [Serializable]
    public class SocketClosedByRemotePartyException : Exception
    {
        public SocketClosedByRemotePartyException(string message) : base(message)
        {
        }

        public SocketClosedByRemotePartyException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public SocketClosedByRemotePartyException()
        {
        }

        protected SocketClosedByRemotePartyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// This constructor passes no message to the base, so Message is the default text. The
        /// other constructors leave CloseStatus and Reason null.
        /// </summary>
        public SocketClosedByRemotePartyException(WebSocketCloseStatus? closeStatus, string reason)
        {
            CloseStatus = closeStatus;
            Reason = reason;
        }

        public WebSocketCloseStatus? CloseStatus { get; }
        public string Reason { get; }
    }
}
