/*
 * Internal serializable exception for framing violations. It is thrown when a header is missing,
 * names an unexpected type, or announces a body size that does not match what arrived.
 */
using System;
using System.Runtime.Serialization;

namespace King.Gateway.CloudIntegration.Protocols
{
    [Serializable]
    internal class ProtocolErrorException : Exception
    {
        public ProtocolErrorException()
        {
        }

        public ProtocolErrorException(string message) : base(message)
        {
        }

        public ProtocolErrorException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ProtocolErrorException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
