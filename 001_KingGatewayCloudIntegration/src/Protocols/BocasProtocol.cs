/*
 * Reads replies over the framed socket. Receive<T> reads one header and accepts either a body of
 * the expected type or a remote AnswerException.
 */
using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using static King.Gateway.CloudContracts.SocketFrames;

namespace King.Gateway.CloudIntegration.Protocols
{
    public class BocasProtocol : BaseProtocol
    {
        public BocasProtocol(WebSocket socket, CancellationToken cancellationToken, int replyMustArriveInNumberOfSeconds, ISimpleMonitor monitor = null) : base(socket, cancellationToken, replyMustArriveInNumberOfSeconds, monitor)
        {
        }

        /// <summary>
        /// Called with a remote AnswerException when Receive is not asked to throw.
        /// </summary>
        public Action<AnswerException> ExceptionEventHandler { get; set; }

        public async Task<T> Receive<T>(bool throwOnError = false)
        {
            HeadOfMessage header = await ReceiveHeader();

            if (header == null)
                throw new ProtocolErrorException("Protocol receive error, expected " + typeof(T).Name + " but got null");

            // Matching is by simple type name, so the peer must send a MessageType equal to
            // typeof(T).Name.
            if (header.MessageType == typeof(T).Name)
            {
                var buffer = await ReceiveBody(header);
                return Convertor<T>(buffer);
            }
            else if (header.MessageType == nameof(AnswerException))
            {
                var buffer = await ReceiveBody(header);
                var obj = Convertor<AnswerException>(buffer);

                // With throwOnError false the handler runs, and control then still reaches the
                // ProtocolErrorException below. Receive therefore never returns a value for an
                // AnswerException.
                if (throwOnError)
                    throw new ProxyCommandException(obj);
                else
                    ExceptionEventHandler?.Invoke(obj);
            }

            // For any other type name, the body frame is not read here and stays on the socket.
            throw new ProtocolErrorException("Protocol receive error, expected " + typeof(T).Name + " but got " + header.MessageType);
        }
    }
}
