namespace King.Gateway.CloudContracts.King5Commands
{
    /// <summary>
    /// A command that the gateway sends to the proxy.
    /// </summary>
    public interface IProxyCommand
    {
        /// <summary>
        /// The official name of the command.
        /// </summary>
        string Name { get; }
    }
}
