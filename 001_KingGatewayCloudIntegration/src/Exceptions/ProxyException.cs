/*
 * Serializable exception that can wrap a SorryReply. It takes the reply's Melding as its message
 * and exposes the reply through Reply.
 */
using System;
using System.Runtime.Serialization;

namespace King.Gateway.CloudIntegration.Exceptions
{
    [Serializable]
    public class ProxyException : Exception
    {
        private readonly SorryReply _sorryReply;

        public ProxyException() { }

        public ProxyException(string message) : base(message) { }

        /// <summary>
        /// A null sorryReply throws NullReferenceException while Melding is read for the base
        /// constructor.
        /// </summary>
        public ProxyException(SorryReply sorryReply) : base(sorryReply.Melding)
        {
            _sorryReply = sorryReply;
        }

        public ProxyException(SorryReply sorryReply, Exception inner)
            : base(sorryReply.Melding, inner)
        {
            _sorryReply = sorryReply;
        }

        public ProxyException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected ProxyException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Null unless one of the two SorryReply constructors was used. The deserialization
        /// constructor does not restore it.
        /// </summary>
        public SorryReply Reply { get { return _sorryReply; } }
    }
}
