/*
 * Data contract for a telemetry command: a DeleteFiles flag, an unsigned MaximumKb value and
 * optional storage endpoint, account name, account key and container name, all serialized.
 */
using System.Runtime.Serialization;

namespace King.Gateway.CloudContracts.King5Commands;

[DataContract]
public class KingTelemetryCommand : IProxyCommand
{
    string IProxyCommand.Name => nameof(KingTelemetryCommand);

    [DataMember]
    public bool DeleteFiles { get; set; }

    [DataMember]
    public uint MaximumKb { get; set; }

    [DataMember]
    public string? StorageEndPoint { get; set; }

    [DataMember]
    public string? StorageAccountName { get; set; }

    [DataMember]
    public string? StorageAccountKey { get; set; }

    [DataMember]
    public string? StorageContainerName { get; set; }
}
