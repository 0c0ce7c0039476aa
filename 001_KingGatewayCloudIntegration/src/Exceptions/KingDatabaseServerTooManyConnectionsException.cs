/*
 * Serializable SybaseException for a server that refuses connections because too many are open.
 * Its ToString(string) override explains the situation for a given admin code.
 */
using System;
using System.Runtime.Serialization;
using King.Gateway.CloudContracts;

namespace King.Gateway.CloudIntegration.Exceptions
{
    [Serializable]
    public class KingDatabaseServerTooManyConnectionsException : SybaseException
    {
        public override string ToString(string adminCode)
        {
            // For example, admin code "ABC" yields "The ABC database is probably updating to a
            // newer version."
            return "The " + adminCode + " database is probably updating to a newer version.";
        }

        public KingDatabaseServerTooManyConnectionsException()
        {
        }

        public KingDatabaseServerTooManyConnectionsException(string message) : base(message) { }
        /// <summary>
        /// Only this constructor records the native error code, in the inherited NativeError.
        /// </summary>
        public KingDatabaseServerTooManyConnectionsException(string message, Exception inner, int nativeError) : base(message, inner) { NativeError = nativeError; }

        protected KingDatabaseServerTooManyConnectionsException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public KingDatabaseServerTooManyConnectionsException(string message, Exception innerException) : base(message, innerException) { }
    }
}
