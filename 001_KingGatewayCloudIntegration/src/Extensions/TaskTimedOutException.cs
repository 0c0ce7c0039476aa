/*
 * Timeout exception raised by the WithTimeout helpers. Because it derives from
 * OperationCanceledException, any handler that catches cancellation also catches a timeout,
 * including the one in BaseProtocol.ReceiveWatched. Every constructor only forwards to the base,
 * including the ones that take a cancellation token.
 */
using System;
using System.Runtime.Serialization;
using System.Threading;

namespace King.Gateway.CloudIntegration.Extensions
{
    [Serializable]
    public class TaskTimedOutException : OperationCanceledException
    {
        public TaskTimedOutException()
        {
        }

        public TaskTimedOutException(string message) : base(message)
        {
        }

        public TaskTimedOutException(string message, Exception inner) : base(message, inner)
        {
        }

        protected TaskTimedOutException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public TaskTimedOutException(string message, Exception innerException, CancellationToken token) : base(message, innerException, token)
        {
        }

        public TaskTimedOutException(string message, CancellationToken token) : base(message, token)
        {
        }

        public TaskTimedOutException(CancellationToken token) : base(token)
        {
        }
    }
}
