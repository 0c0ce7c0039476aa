/*
 * Data contract for a job command with arguments and a fire-and-forget flag; its Name is visible
 * only through IProxyCommand.
 */
using System.Runtime.Serialization;

namespace King.Gateway.CloudContracts.King5Commands
{
    [DataContract]
    public class KingJobCommand : IProxyCommand
    {
        string IProxyCommand.Name => nameof(KingJobCommand);

        [DataMember]
        public string Arguments { get; set; }

        [DataMember]
        public bool FireAndForget { get; set; }
    }
}
