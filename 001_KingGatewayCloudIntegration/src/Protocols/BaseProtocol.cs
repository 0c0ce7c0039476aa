/*
 * Frames messages over a WebSocket. Every message goes out as two complete text frames: a JSON
 * HeadOfMessage with the type name and the UTF-8 byte size, then the JSON body. Send serializes
 * both parts and pushes them through a locked queue, so concurrent senders never put another
 * message between a header and its body. Receiving mirrors this: ReceiveHeader reads the header
 * into a fixed buffer, then ReceiveBody reads exactly MessageSize bytes, and each read has a
 * timeout. Subclasses build their request and reply loops on these protected calls.
 */
using System;
using System.Collections.Concurrent;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using King.Gateway.CloudIntegration.Extensions;
using King.Gateway.CloudIntegration.Processing;
using Newtonsoft.Json;
using static King.Gateway.CloudContracts.SocketFrames;

namespace King.Gateway.CloudIntegration.Protocols
{
    public class BaseProtocol
    {
        protected readonly WebSocket _socket;
        private readonly CancellationToken _websocketCloseCancellationToken;
        /// <summary>
        /// This buffer is reused for every header, so a header's JSON must fit in 512 bytes and
        /// headers must not be received concurrently.
        /// </summary>
        private readonly byte[] _headbuffer = new byte[512];
        /// <summary>
        /// Set at construction and then only after a body is received, never on send.
        /// </summary>
        private DateTime _lastCommunication;
        protected ISimpleMonitor _monitor;
        private readonly ConcurrentQueue<ArraySegment<byte>> _sendQueue = new ConcurrentQueue<ArraySegment<byte>>();
        private bool _sending = false;
        private readonly SemaphoreSlim _sendLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Per-read timeout in seconds used by ReceiveWatched. The default of 30 is always replaced
        /// by the constructor argument.
        /// </summary>
        public int ReplyMustArriveInNumberOfSeconds = 30;

        public BaseProtocol(WebSocket socket, CancellationToken websocketCloseCancellationToken, int replyMustArriveInNumberOfSeconds, ISimpleMonitor monitor = null)
        {
            _socket = socket;
            _websocketCloseCancellationToken = websocketCloseCancellationToken;
            _lastCommunication = DateTime.UtcNow;
            _monitor = monitor;
            ReplyMustArriveInNumberOfSeconds = replyMustArriveInNumberOfSeconds;
        }

        public CancellationToken CancellationToken
        {
            get
            {
                return _websocketCloseCancellationToken;
            }
        }

        /// <summary>
        /// Properly callable from a command processor to see if there has been recent communication.
        /// A processor may long time just fetching data, but a longer idle time indicates possible hung state
        /// </summary>
        public TimeSpan TimeSinceLastCommunication
        {
            get
            {
                // Counts only from the last received body, so outgoing traffic and headers do not
                // reset it.
                return DateTime.UtcNow - _lastCommunication;
            }
        }

        /// <summary>
        /// Uses the type's simple name as the command, so Send(new Foo()) goes out with MessageType
        /// "Foo".
        /// </summary>
        public async Task Send<T>(T payload)
        {
            await Send<T>(typeof(T).Name, payload);
        }

        public async Task Send<T>(string command, T payload)
        {
            String body = "";
            try
            {
                body = JsonConvert.SerializeObject(payload);
            }
            catch (Exception ex)
            {
                // A serialization failure is reported to the monitor, when one is set, and is then
                // rethrown unchanged.
                _monitor?.ExceptionThrown(ex, "Exception at Send<T>");
                throw;
            }
            
            // nieuwe frame met MessageType en Length daarin.
            var bodybuffer = new System.ArraySegment<byte>(Encoding.UTF8.GetBytes(body));
            // MessageSize counts UTF-8 bytes, not characters. The JSON string "é" is 3 characters
            // but 4 bytes, and ReceiveBody on the other side allocates by this byte count.
            var head = new HeadOfMessage
            {
                MessageType = command /* Default typename */,
                MessageSize = bodybuffer.Count,
            };
            var messageheader = JsonConvert.SerializeObject(head);
            var headerbuffer = new System.ArraySegment<byte>(Encoding.UTF8.GetBytes(messageheader));

            // en nu 2 x naar QueuedSend
            // 1 = header
            // 2 = body
            // One Send at a time, so no other message comes between a header and its body.
            await _sendLock.WaitAsync();
            try
            {
                await QueuedSend(headerbuffer);
                await QueuedSend(bodybuffer);
            }
            finally
            {
                _sendLock.Release();
            }
        }
       
        /// <summary>
        /// Adds the segment to the queue and, if no drain is already running, sends queued segments
        /// in order until the queue is empty. Because Send holds the lock across both calls, the
        /// queue normally holds only the segment just added.
        /// </summary>
        private async Task QueuedSend(ArraySegment<byte> body)
        {
            _sendQueue.Enqueue(body);

            if (_sending)
                return;

            _sending = true;

            try
            {
                // alleen eigenaar-thread gaat leeg halen deze sluitvolgorde-coupled queue
                while (!_sendQueue.IsEmpty)
                {
                    ArraySegment<byte> nextinline;
                    if (_sendQueue.TryDequeue(out nextinline))
                        await DirectSend(nextinline);
                }
            }
            finally
            {
                // Reset in finally so a failed send does not block later drains. Segments left in
                // the queue after a failure go out ahead of the next one enqueued.
                _sending = false;
            }
        }

        private async Task DirectSend(ArraySegment<byte> body)
        {
            ThrowIfNotOpen();

            try
            {
                // Each segment is sent as one complete text message, and the send is not tied to
                // any cancellation token.
                await _socket.SendAsync(body, WebSocketMessageType.Text, true, CancellationToken.None);
            }
            catch (WebSocketException wex)
            {
                // Socket-level failures are reported as SocketNotOpenException with the current
                // socket state, keeping the original as the inner exception.
                throw new SocketNotOpenException($"Socket aborted, state {_socket.State}", wex);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void ThrowIfNotOpen()
        {
            if (_socket.State != WebSocketState.Open)
                throw new SocketNotOpenException($"Socket in unexpected state {_socket.State}");
        }

        /// <summary>
        /// Reads one whole WebSocket message into buffer, fragment by fragment, and returns the
        /// number of bytes read. Each ReceiveAsync is bounded by ReplyMustArriveInNumberOfSeconds
        /// and throws TaskTimedOutException when that time runs out.
        /// </summary>
        private async Task<int> ReceiveWatched(byte[] buffer)
        {
            ThrowIfNotOpen();

            try
            {
                int receivedBytes = 0;
                int offset = 0;

                WebSocketReceiveResult result;

                do
                {
                    // Each fragment lands after the previous one. A 1000-byte buffer filled as 600
                    // then 400 bytes reads at offset 0, then at offset 600 with room for 400, and
                    // returns 1000.
                    var bufferSegment = new ArraySegment<byte>(buffer, offset, buffer.Length - offset);
                    result = await _socket.ReceiveAsync(bufferSegment, CancellationToken.None).WithTimeout(ReplyMustArriveInNumberOfSeconds);

                    // Binary frames match no case, so their bytes are neither counted nor kept.
                    switch (result.MessageType)
                    {
                        case WebSocketMessageType.Text:
                            offset += result.Count;
                            receivedBytes += result.Count;
                            break;
                        case WebSocketMessageType.Close:
                            // A close frame is acknowledged with a normal closure before
                            // SocketClosedByRemotePartyException carries the remote status and
                            // reason upward.
                            await _socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "ACK close", CancellationToken.None);
                            throw new SocketClosedByRemotePartyException(result.CloseStatus, result.CloseStatusDescription);
                    }
                }
                while (!result.EndOfMessage);

                return receivedBytes;
            }
            catch (WebSocketException wex)
            {
                throw new SocketNotOpenException($"Socket aborted, state {_socket.State}", wex);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected async Task<HeadOfMessage> ReceiveHeader()
        {
            // Deserializes only the bytes actually received, so leftovers from an earlier, longer
            // header in the shared buffer are ignored.
            var receivedBytes = await ReceiveWatched(_headbuffer);
            return JsonConvert.DeserializeObject<HeadOfMessage>(System.Text.Encoding.UTF8.GetString(_headbuffer, 0, receivedBytes));
        }

        protected async Task<byte[]> ReceiveBody(HeadOfMessage header)
        {
            // The buffer is exactly MessageSize bytes, so the body must arrive as one message of
            // that length.
            byte[] buffer = new byte[header.MessageSize];
            var receivedBytes = await ReceiveWatched(buffer);
            _lastCommunication = DateTime.UtcNow;

            if (receivedBytes == header.MessageSize)
                return buffer;
            
            // For example, a header announcing 10 bytes followed by an 8-byte message throws here,
            // reporting 10 expected and 8 received.
            throw new ProtocolErrorException($"Protocol error, bytes expected to receive {header.MessageSize} actual received {receivedBytes}");
        }

        protected static T Convertor<T>(byte[] body)
        {
            var content = System.Text.Encoding.UTF8.GetString(body, 0, body.Length);
            try
            {
                return JsonConvert.DeserializeObject<T>(content);
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// True only while the socket is Open and shutdown has not been requested through the
        /// token.
        /// </summary>
        public bool IsOpen()
        {
            if (_socket.State != WebSocketState.Open)
                return false;

            if (_websocketCloseCancellationToken.IsCancellationRequested)
                return false;

            return true;
        }

        /// <summary>
        /// Dispatch entry for one request type. AsyncCall receives the raw body and its own
        /// RemoteCall, so the handler can read the type names it uses in replies.
        /// </summary>
        protected class RemoteCall
        {
            internal Func<byte[], RemoteCall, Task> AsyncCall { get; set; }
            internal string ResultTypeName { get; set; }
            public string RequestTypeName { get; set; }
        }
    }
}
