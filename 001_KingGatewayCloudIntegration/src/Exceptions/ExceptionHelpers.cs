/*
 * Turns exceptions into one-line text for logs. An inner-exception chain becomes type-and-message
 * pairs, and an AggregateException is flattened, with remote details taken from any
 * ProxyCommandException inside it.
 */
using King.Gateway.CloudIntegration.Protocols;
using System;
using System.Linq;

namespace King.Gateway.CloudIntegration.Exceptions
{
    public static class ExceptionHelpers
    {
        private static string exceptionAsText(this Exception exception)
        {
            return exception.GetType().Name + ": " + exception.Message;
        }

        /// <summary>
        /// Walks from the outer exception inward. An InvalidOperationException "A" wrapping an
        /// IOException "B" gives "InvalidOperationException: A IOException: B " with a trailing
        /// space.
        /// </summary>
        public static string ExceptionDetails(this Exception exception)
        {
            string details = "";
            do
            {
                details += exception.exceptionAsText() + " ";
                exception = exception.InnerException;
            } while (exception != null);

            return details;
        }

        public static string ExceptionDetails(this AggregateException exception)
        {
            // Every message is prefixed with ", ", so the text begins with a separator. Only exact
            // ProxyCommandException instances, not subclasses, feed the tracking part.
            var aggregatedExceptionDetails = exception.Flatten().InnerExceptions.Aggregate("", (s, ex) => s + ", " + ex.Message);
            var aggregatedTracking = exception.Flatten().InnerExceptions.Where(e => e.GetType() == typeof(ProxyCommandException)).Cast<ProxyCommandException>()
                    .Aggregate("", (s, ex) => s + $"{ex.ExceptionResponse.RemoteExceptionMessage}: {ex.ExceptionResponse.RequestTypeName}, {ex.ExceptionResponse.SerializedException}");

            return $"{aggregatedExceptionDetails} / {aggregatedTracking}";
        }
    }
}
