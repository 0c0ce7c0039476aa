/*
 * Internal serializable exception for a reply that does not match what was expected. It carries
 * only a message and an optional inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace King.Gateway.CloudIntegration.Exceptions
{
    [Serializable]
    internal class UnExpectedReplyException : Exception
    {
        public UnExpectedReplyException()
        {
        }

        public UnExpectedReplyException(string message) : base(message)
        {
        }

        public UnExpectedReplyException(string message, Exception inner) : base(message, inner)
        {
        }

        protected UnExpectedReplyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
