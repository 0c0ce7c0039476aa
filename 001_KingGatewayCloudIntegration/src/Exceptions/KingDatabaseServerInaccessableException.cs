/*
 * Serializable database exception for a server that cannot be reached, built on the
 * SybaseException base. It overrides that base's ToString(string) to describe the failure for a
 * given admin code.
 */
using System;
using System.Runtime.Serialization;
using King.Gateway.CloudContracts;

namespace King.Gateway.CloudIntegration.Exceptions
{
    [Serializable]
    public class KingDatabaseServerInaccessableException : SybaseException
    {
        /// <summary>
        /// Gives "Can't connect to the database with name: X" for admin code X. A null code leaves
        /// just the prefix.
        /// </summary>
        public override string ToString(string adminCode)
        {
            return "Can't connect to the database with name: " + adminCode;
        }

        public KingDatabaseServerInaccessableException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public KingDatabaseServerInaccessableException() { }

        public KingDatabaseServerInaccessableException(string message) : base(message) { }

        protected KingDatabaseServerInaccessableException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
