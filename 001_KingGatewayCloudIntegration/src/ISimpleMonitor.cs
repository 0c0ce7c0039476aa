using System;

namespace King.Gateway.CloudIntegration
{
    /// <summary>
    /// Receives the protocol's messages; the library's caller hands it in.
    /// </summary>
    public interface ISimpleMonitor
    {
        void Error(string message);

        void Info(string message);

        void ExceptionThrown(Exception exception, string message);
    }
}
