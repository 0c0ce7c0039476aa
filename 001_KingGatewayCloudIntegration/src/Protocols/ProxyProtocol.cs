/*
 * Serves remote calls over the framed socket. Handlers are registered by request type name, and
 * Listen reads header and body pairs, runs the matching handler and sends back its result or an
 * AnswerException. An unknown type also gets an AnswerException, so the caller is not left
 * waiting. When the loop ends, Listen closes cleanly on shutdown, returns if a close was already
 * sent, and otherwise throws ProxyRetryException so the caller can reconnect.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using static King.Gateway.CloudContracts.SocketFrames;
using King.Gateway.CloudIntegration.Exceptions;
using Newtonsoft.Json;

namespace King.Gateway.CloudIntegration.Protocols
{
    public class ProxyProtocol : BaseProtocol
    {
        private readonly IDictionary<string, RemoteCall> _actions = new ConcurrentDictionary<string, RemoteCall>();

        public ProxyProtocol(WebSocket socket, CancellationToken websocketCloseCancellationToken, int replyMustArriveInNumberOfSeconds, ISimpleMonitor monitor = null) : base(socket, websocketCloseCancellationToken, replyMustArriveInNumberOfSeconds, monitor)
        {
        }

        /// <summary>
        /// For example, Register&lt;GetStatus, StatusReply&gt;(f) answers a header typed
        /// "GetStatus" by deserializing the body to GetStatus, calling f, and sending the result
        /// typed "StatusReply".
        /// </summary>
        public void Register<TParam, TResult>(Func<TParam, TResult> remoteCall)
        {
            // Adding a second handler for the same simple type name throws ArgumentException, and
            // types with equal names in different namespaces collide.
            _actions.Add(typeof(TParam).Name, new RemoteCall
            {
                AsyncCall = async (byte[] body, RemoteCall regRemoteCall) =>
                {
                    // Deserialization sits outside the try, so a malformed body throws out of
                    // Listen without any AnswerException being sent.
                    var param = Convertor<TParam>(body);

                    try
                    {
                        // The handler runs synchronously inside the listen loop, so no further
                        // request is read until it returns.
                        var result = remoteCall.Invoke(param);
                        await Send<TResult>(regRemoteCall.ResultTypeName, result);
                    }
                    catch (Exception ex)
                    {
                        var exSerialized = JsonConvert.SerializeObject(ex, Formatting.Indented);

                        var exceptionReply = new AnswerException
                        {
                            RequestTypeName = regRemoteCall.RequestTypeName,
                            ResultTypeName = regRemoteCall.ResultTypeName,
                            RemoteExceptionMessage = ex.Message,
                            SerializedException = exSerialized
                        };
                        // The error reply is sent before the rethrow, so the caller gets an answer
                        // even though the exception then ends Listen.
                        await Send<AnswerException>(exceptionReply);

                        throw; // gooit de exceptie weer opnieuw omhoog en dat deel ( wordt behandeld in outer try/catch)
                    }
                },
                RequestTypeName = typeof(TParam).Name, // <---- welk requesttype
                ResultTypeName = typeof(TResult).Name // <------ welk responstype verwachten we terug 
            });
        }

        public async Task Listen()
        {
            while (IsOpen())
            {
                HeadOfMessage header = await ReceiveHeader();
                var buffer = await ReceiveBody(header);

                if (_actions.TryGetValue(header.MessageType, out RemoteCall remoteCall))
                    await remoteCall.AsyncCall(buffer, remoteCall);
                else
                {
                    // unknown command, return anyway to prevent connection getting stuck as below
                    _monitor?.Error("Unhandled command " + header.MessageType);

                    // neem typename van de header over
                    AnswerException exceptionReply = new AnswerException
                    {
                        RequestTypeName = header.MessageType,
                        ResultTypeName = null,
                        RemoteExceptionMessage = "Unknown command",
                        SerializedException = null
                    };
                    await Send<AnswerException>(exceptionReply);
                }
            }

            // Wait loop over. Was it because of a shutdown?
            if (CancellationToken.IsCancellationRequested)
            {
                // On shutdown only the output side is closed, with a normal status, and Listen
                // returns without error.
                await _socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Service stopping", CancellationToken.None);
                return;
            }

            // Apparently the socket was aborted by network gateway on bocas side, initiate reconnect
            _monitor?.Info("Websocket state was " + Enum.GetName(typeof(WebSocketState), _socket.State));
            // CloseSent means a close was already started from this side, so Listen counts it as a
            // normal end.
            if (_socket.State != WebSocketState.CloseSent)
            {
                // The Socket died unexpectedly
                throw new Exceptions.ProxyRetryException("Socket was aborted");
            }
        }
    }
}
