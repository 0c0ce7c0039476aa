// Example: the agent (ProxyProtocol) answers the gateway (BocasProtocol) over one loopback websocket.
using System;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Threading;
using King.Gateway.CloudIntegration.Exceptions;
using King.Gateway.CloudIntegration.Protocols;
using static King.Gateway.CloudContracts.SocketFrames;

// Port 0 lets the system choose a free port; the listener stops once its single connection is
// accepted.
var listener = new TcpListener(IPAddress.Loopback, 0);
listener.Start();
using var client = new TcpClient();
await client.ConnectAsync(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
using var server = await listener.AcceptTcpClientAsync();
listener.Stop();
// The true argument marks the server end. The agent takes the server end and the gateway the
// client end, so both speak over one TCP connection with no HTTP handshake.
using var agentSocket = WebSocket.CreateFromStream(server.GetStream(), true, null, Timeout.InfiniteTimeSpan);
using var gatewaySocket = WebSocket.CreateFromStream(client.GetStream(), false, null, Timeout.InfiniteTimeSpan);

using var stopping = new CancellationTokenSource();
var agent = new ProxyProtocol(agentSocket, stopping.Token, 30);
agent.Register<AskForProxyVersion, AnswerForProxyVersion>(_ => new AnswerForProxyVersion { MachineName = Environment.MachineName });
agent.Register<Ping, Pong>(ping => new Pong { Info = ping.Info });
// The Listen task is kept and awaited at the end, after the socket closes.
var listening = agent.Listen();

var gateway = new BocasProtocol(gatewaySocket, CancellationToken.None, 30);
await gateway.Send(new AskForProxyVersion());
// With true, an error answer from the agent is thrown as ProxyCommandException, as the
// SimulateException step below shows.
Console.WriteLine("AnswerForProxyVersion.MachineName: " + (await gateway.Receive<AnswerForProxyVersion>(true)).MachineName);
await gateway.Send(new Ping { Info = args.Length > 0 ? args[0] : "hello" });
Console.WriteLine("Pong.Info: " + (await gateway.Receive<Pong>(true)).Info);

// No handler is registered for SimulateException, so the agent answers with an AnswerException
// that says "Unknown command".
await gateway.Send(new SimulateException { Melding = "no handler takes this" });
try
{
    await gateway.Receive<AnswerSucces>(true);
}
catch (ProxyCommandException exception)
{
    Console.WriteLine("Remote error: " + exception.ExceptionDetails());
}

// Listen looks at the cancellation before it waits for the next command, so one more Ping lets it stop.
stopping.Cancel();
// Listen still answers this Ping. Only on its next turn does it see the cancellation and close the
// socket, so the second Receive throws.
await gateway.Send(new Ping { Info = "last" });
await gateway.Receive<Pong>(true);
try
{
    await gateway.Receive<Pong>(true);
}
catch (SocketClosedByRemotePartyException closed)
{
    // Per the tests, the reason the agent sends here is "Service stopping".
    Console.WriteLine($"Agent closed the socket: {closed.CloseStatus} \"{closed.Reason}\"");
}
await listening;
Console.WriteLine("Listen ended.");
