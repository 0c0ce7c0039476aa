/*
 * Serializable SybaseException for a rejected database login. Its ToString(string) override adds
 * the admin code to the message, and one constructor also records a native error code.
 */
using System;
using System.Runtime.Serialization;
using King.Gateway.CloudContracts;

namespace King.Gateway.CloudIntegration.Exceptions
{
    [Serializable]
    public class KingDatabaseServerInvalidLoginException : SybaseException
    {
        /// <summary>
        /// Appends the admin code to a fixed sentence about the failed login.
        /// </summary>
        public override string ToString(string adminCode)
        {
            return "Can't login with the PrilaRio user for admin: " + adminCode;
        }

        public KingDatabaseServerInvalidLoginException() { }

        public KingDatabaseServerInvalidLoginException(string message) : base(message) { }

        /// <summary>
        /// Only this constructor fills NativeError, which is inherited from SybaseException. The
        /// others leave it as the base sets it.
        /// </summary>
        public KingDatabaseServerInvalidLoginException(string message, Exception inner, int nativeError)
            : base(message, inner)
        {
            NativeError = nativeError;
        }

        protected KingDatabaseServerInvalidLoginException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public KingDatabaseServerInvalidLoginException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
