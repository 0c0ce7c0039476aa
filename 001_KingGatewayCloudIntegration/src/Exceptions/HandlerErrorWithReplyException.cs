/*
 * Exception that carries a BaseSorryReply to send back instead of plain message text.
 */
using System;
using System.Runtime.Serialization;

namespace King.Gateway.CloudIntegration.Exceptions
{
    public class HandlerErrorWithReplyException : Exception
    {
        protected HandlerErrorWithReplyException()
        {
        }

        protected HandlerErrorWithReplyException(string message) : base(message)
        {
        }

        /// <summary>
        /// The base message is empty, so the text lives in SorryReply. Every other constructor
        /// leaves SorryReply null.
        /// </summary>
        public HandlerErrorWithReplyException(BaseSorryReply sorryReply, Exception innerException = null) : base("", innerException)
        {
            SorryReply = sorryReply;
        }

        public BaseSorryReply SorryReply { get; }

        protected HandlerErrorWithReplyException(string message, Exception inner) : base(message, inner)
        { }

        protected HandlerErrorWithReplyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
