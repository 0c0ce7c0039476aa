/*
 * Serializable exception that carries a remote AnswerException reply. ExceptionHelpers reads its
 * response fields when summarising aggregate failures.
 */
using static King.Gateway.CloudContracts.SocketFrames;
using System;
using System.Runtime.Serialization;

namespace King.Gateway.CloudIntegration.Protocols
{
    [Serializable]
    public class ProxyCommandException : Exception
    {
        /// <summary>
        /// The message is the remote exception message, and a null exceptionResponse throws
        /// NullReferenceException while that message is read.
        /// </summary>
        public ProxyCommandException(AnswerException exceptionResponse) : base(exceptionResponse.RemoteExceptionMessage)
        {
            this.ExceptionResponse = exceptionResponse;
        }

        public AnswerException ExceptionResponse { get; }

        public ProxyCommandException(string message, AnswerException exceptionResponse) : base(message)
        {
            this.ExceptionResponse = exceptionResponse;
        }

        public ProxyCommandException(string message, Exception inner, AnswerException exceptionResponse) : base(message, inner)
        {
            this.ExceptionResponse = exceptionResponse;
        }

        /// <summary>
        /// ExceptionResponse is not restored here, so it stays null after deserialization.
        /// </summary>
        protected ProxyCommandException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
