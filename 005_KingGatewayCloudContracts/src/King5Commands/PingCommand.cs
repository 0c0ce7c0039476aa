using Newtonsoft.Json;

namespace King.Gateway.CloudContracts.King5Commands
{

    /// <summary>
    /// Has no members besides the command name, so it serializes to an empty object.
    /// </summary>
    [JsonObject]
    public class PingCommand : IProxyCommand
    {
        /// <summary>
        /// The official name of this command.
        /// </summary>
        string IProxyCommand.Name => nameof(PingCommand);

    }
}
