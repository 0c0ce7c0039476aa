/*
 * Exception that carries the SaError entries reported by SQL Anywhere. Message is overridden to
 * return ToString, which appends every error's text to the base message. Binary serialization
 * stores the error list under the key "Errors" and restores it in the protected constructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace King.Gateway.CloudContracts
{
    /// <summary>
    /// Exception that carries the errors reported by the SQL Anywhere engine.
    /// </summary>
    [Serializable]
    public class SybaseException : Exception
    {
        /// <summary>
        /// The public constructors keep this initial empty list, so Errors is not null for them.
        /// Errors are added through the list that the getter returns, because the property has no
        /// setter.
        /// </summary>
        private IList<SaError> _errors = new List<SaError>();

        public SybaseException(string message)
            : base(message)
        {
        }

        public SybaseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected SybaseException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
            // Reads the list back under the same "Errors" key that GetObjectData writes.
            _errors = (IList<SaError>)serializationInfo.GetValue("Errors", typeof(IList<SaError>));
        }

        public SybaseException()
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            info.AddValue("Errors", Errors, typeof(IList<SaError>));
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// The errors reported by the engine.
        /// </summary>
        public IList<SaError> Errors
        {
            get { return _errors; }
        }

        public int NativeError { get; set; }

        public override string ToString()
        {
            // base.Message is used because Message itself calls ToString and would recurse
            // endlessly.
            string text = base.Message;
            foreach (SaError error in Errors)
            {
                // Errors are appended without a separator. For example, "Failed" plus one error
                // gives "FailedX, NativeError 102, SqlState S1, Source Y".
                text += error.ToString();
            }
            return text;
        }

        public virtual string ToString(string adminCode)
        {
            string text = ToString();
            return "Error in admin: " + adminCode + ", Errors: " + text;
        }

        /// <summary>
        /// Any code that reads Message gets the full error details, not only the constructor
        /// message.
        /// </summary>
        public override string Message
        {
            get { return ToString(); }
        }

        [Serializable]
        public class SaError
        {
            public int NativeError { get; set; }
            public string Message { get; set; }
            public string SqlState { get; set; }
            public string Source { get; set; }

            public override string ToString()
            {
                return $"{Message}, NativeError {NativeError}, SqlState {SqlState}, Source {Source}";
            }
        }
    }
}
