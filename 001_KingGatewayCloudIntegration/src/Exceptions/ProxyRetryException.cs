/*
 * Signals that the socket died and the connection should be re-established.
 */
using System;

namespace King.Gateway.CloudIntegration.Exceptions
{
    public class ProxyRetryException : Exception
    {
        public ProxyRetryException(string message) : base(message)
        {
        }
    }
}
