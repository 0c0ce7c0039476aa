/*
 * Serializable exception for when a file cannot be placed because one already exists at the target
 * location. It has the standard four constructors and holds only a message and an optional inner
 * exception.
 */
using System;
using System.Runtime.Serialization;

namespace King.Gateway.CloudIntegration.Processing.Exceptions
{
    [Serializable]
    public class FileAlreadyExistsOnTargetLocationException : Exception
    {
        public FileAlreadyExistsOnTargetLocationException()
        {
        }

        protected FileAlreadyExistsOnTargetLocationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public FileAlreadyExistsOnTargetLocationException(string message) : base(message)
        {
        }

        public FileAlreadyExistsOnTargetLocationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
