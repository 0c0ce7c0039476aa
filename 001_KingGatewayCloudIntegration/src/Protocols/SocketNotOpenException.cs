/*
 * Serializable exception for a socket that is not open or has been aborted. BaseProtocol throws it
 * with the current socket state in the message.
 */
using System;
using System.Runtime.Serialization;

namespace King.Gateway.CloudIntegration.Protocols
{
    [Serializable]
    public class SocketNotOpenException : Exception
    {
        public SocketNotOpenException()
        {
        }

        public SocketNotOpenException(string message) : base(message)
        {
        }

        public SocketNotOpenException(string message, Exception inner) : base(message, inner)
        {
        }

        protected SocketNotOpenException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
