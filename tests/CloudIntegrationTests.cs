/*
 * Tests the websocket protocols end to end. The constructor joins a ProxyProtocol agent and a
 * BocasProtocol gateway over one loopback TCP connection. The agent's Ping handler echoes Info or
 * throws for "fail". xUnit builds a new instance for each test, so no connection is shared, and
 * each test starts Listen itself when it needs answers. Dispose closes both TCP clients.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using King.Gateway.CloudIntegration.Exceptions;
using King.Gateway.CloudIntegration.Extensions;
using King.Gateway.CloudIntegration.Protocols;
using Newtonsoft.Json;
using Xunit;
using static King.Gateway.CloudContracts.SocketFrames;

namespace King.Tests;

/// <summary>
/// The agent (ProxyProtocol) and the gateway (BocasProtocol) on the two ends of one loopback
/// connection, each end made a WebSocket.
/// </summary>
public sealed class CloudIntegrationTests : IDisposable
{
    private readonly TcpClient _client = new();
    private readonly TcpClient _server;
    private readonly WebSocket _gatewaySocket;
    /// <summary>
    /// Only the cancellation test cancels this token; Listen checks it between commands.
    /// </summary>
    private readonly CancellationTokenSource _stopping = new();
    private readonly ProxyProtocol _agent;
    private readonly BocasProtocol _gateway;

    public CloudIntegrationTests()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        _client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
        _server = listener.AcceptTcpClient();
        listener.Stop();
        // The gateway's raw socket is kept so tests can read frames directly or close it
        // themselves.
        _gatewaySocket = WebSocket.CreateFromStream(_client.GetStream(), false, null, Timeout.InfiniteTimeSpan);
        _agent = new ProxyProtocol(WebSocket.CreateFromStream(_server.GetStream(), true, null, Timeout.InfiniteTimeSpan), _stopping.Token, 30);
        _agent.Register<Ping, Pong>(ping => ping.Info == "fail" ? throw new InvalidOperationException("handler failed") : new Pong { Info = ping.Info });
        _gateway = new BocasProtocol(_gatewaySocket, CancellationToken.None, 30);
    }

    public void Dispose()
    {
        _client.Dispose();
        _server.Dispose();
    }

    [Fact]
    public async Task A_command_is_answered_with_its_handlers_result()
    {
        _ = _agent.Listen();
        await _gateway.Send(new Ping { Info = "hello" });
        Assert.Equal("hello", (await _gateway.Receive<Pong>(true)).Info);
    }

    [Fact]
    public async Task An_unknown_command_is_answered_with_an_AnswerException()
    {
        _ = _agent.Listen();
        await _gateway.Send(new SimulateException());
        // With true, the error answer is thrown as ProxyCommandException, carrying the remote
        // message and the request's type name.
        var thrown = await Assert.ThrowsAsync<ProxyCommandException>(() => _gateway.Receive<AnswerSucces>(true));
        Assert.Equal("Unknown command", thrown.Message);
        Assert.Equal(nameof(SimulateException), thrown.ExceptionResponse.RequestTypeName);

        AnswerException handled = null;
        // Without the flag, the answer goes to ExceptionEventHandler and Receive throws
        // ProtocolErrorException instead.
        _gateway.ExceptionEventHandler = answer => handled = answer;
        await _gateway.Send(new SimulateException());
        await Assert.ThrowsAsync<ProtocolErrorException>(() => _gateway.Receive<AnswerSucces>());
        Assert.Equal("Unknown command", handled.RemoteExceptionMessage);
    }

    [Fact]
    public async Task A_handlers_exception_reaches_the_gateway_and_ends_Listen()
    {
        // The handler's exception is sent back, tagged with the expected result type, and also
        // ends Listen, so the listening task faults with it.
        var listening = _agent.Listen();
        await _gateway.Send(new Ping { Info = "fail" });
        var thrown = await Assert.ThrowsAsync<ProxyCommandException>(() => _gateway.Receive<Pong>(true));
        Assert.Equal("handler failed", thrown.Message);
        Assert.Equal(nameof(Pong), thrown.ExceptionResponse.ResultTypeName);
        await Assert.ThrowsAsync<InvalidOperationException>(() => listening);
    }

    [Fact]
    public async Task After_cancellation_Listen_closes_with_service_stopping()
    {
        var listening = _agent.Listen();
        // Cancelling before the Ping still gets that Ping answered; only the next turn of Listen
        // closes with "Service stopping".
        _stopping.Cancel();
        await _gateway.Send(new Ping { Info = "last" });
        await _gateway.Receive<Pong>(true);
        var closed = await Assert.ThrowsAsync<SocketClosedByRemotePartyException>(() => _gateway.Receive<Pong>(true));
        Assert.Equal("Service stopping", closed.Reason);
        await listening;
    }

    [Fact]
    public async Task A_close_from_the_peer_ends_Listen()
    {
        var listening = _agent.Listen();
        // The close status and reason the gateway sends come back in the exception that ends
        // Listen.
        await _gatewaySocket.CloseOutputAsync(WebSocketCloseStatus.EndpointUnavailable, "gateway leaving", CancellationToken.None);
        var closed = await Assert.ThrowsAsync<SocketClosedByRemotePartyException>(() => listening);
        Assert.Equal(WebSocketCloseStatus.EndpointUnavailable, closed.CloseStatus);
        Assert.Equal("gateway leaving", closed.Reason);
    }

    [Fact]
    public async Task Concurrent_sends_keep_each_header_with_its_body()
    {
        // The barrier releases all four senders together so their Sends overlap; 4 × 250 = 1000
        // messages.
        var start = new Barrier(4);
        var sends = Enumerable.Range(0, 4).Select(sender => Task.Factory.StartNew(() =>
        {
            start.SignalAndWait();
            for (var i = 0; i < 250; i++)
                _agent.Send(new Ping { Info = $"{sender}-{i}" }).Wait();
        }, TaskCreationOptions.LongRunning)).ToArray();
        // Each message arrives as a JSON header frame and then a body frame. The check fails if
        // another sender's frame lands between a header and its body, since MessageSize would not
        // match; each short Ping is read in one call.
        var buffer = new byte[1024];
        for (var i = 0; i < 1000; i++)
        {
            // WaitAsync stops a missing frame from hanging the test for more than 5 seconds.
            var head = await _gatewaySocket.ReceiveAsync(buffer, CancellationToken.None).WaitAsync(TimeSpan.FromSeconds(5));
            var header = JsonConvert.DeserializeObject<HeadOfMessage>(Encoding.UTF8.GetString(buffer, 0, head.Count));
            var body = await _gatewaySocket.ReceiveAsync(buffer, CancellationToken.None).WaitAsync(TimeSpan.FromSeconds(5));
            Assert.Equal((nameof(Ping), body.Count), (header.MessageType, header.MessageSize));
        }
        await Task.WhenAll(sends);
    }

    [Fact]
    public async Task A_reply_that_does_not_arrive_in_time_times_out()
    {
        // Listen is not started and nothing is sent, so no Pong comes and Receive throws after
        // about one second.
        _gateway.ReplyMustArriveInNumberOfSeconds = 1;
        await Assert.ThrowsAsync<TaskTimedOutException>(() => _gateway.Receive<Pong>(true));
    }

    [Fact]
    public void ExceptionDetails_lists_inner_exceptions_and_remote_replies()
    {
        var chain = new InvalidOperationException("outer", new ArgumentException("inner"));
        // Each exception in the inner chain adds its type name, a colon, its message and a space.
        Assert.Equal("InvalidOperationException: outer ArgumentException: inner ", chain.ExceptionDetails());

        var remote = new ProxyCommandException(new AnswerException { RemoteExceptionMessage = "Unknown command", RequestTypeName = "Ping", SerializedException = "{}" });
        // For a remote reply, the text holds RemoteExceptionMessage, the message again with
        // RequestTypeName after a colon, and SerializedException.
        Assert.Equal(", Unknown command / Unknown command: Ping, {}", new AggregateException(remote).ExceptionDetails());
    }
}
