/*
 * Internal serializable exception with the standard constructors. It adds no fields and carries
 * only a message and an optional inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace King.Gateway.CloudIntegration
{
    [Serializable]
    internal class ForcedErrorException : Exception
    {
        public ForcedErrorException()
        {
        }

        public ForcedErrorException(string message) : base(message)
        {
        }

        public ForcedErrorException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ForcedErrorException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
