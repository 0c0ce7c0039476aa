/*
 * Serializable exception for a failed registry read or write. It carries only a message and an
 * optional inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace King.Gateway.CloudIntegration.Exceptions
{
    [Serializable]
    public class CannotReadOrWriteToRegistryException : Exception, ISerializable
    {
        public CannotReadOrWriteToRegistryException()
        {
        }

        public CannotReadOrWriteToRegistryException(string message) : base(message)
        {
        }

        public CannotReadOrWriteToRegistryException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// The deserialization constructor lets the exception be rebuilt after serialization. It
        /// restores only the base Exception state.
        /// </summary>
        protected CannotReadOrWriteToRegistryException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
