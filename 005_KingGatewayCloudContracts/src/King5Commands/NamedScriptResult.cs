/*
 * Abstract data contract base for script results, naming the script by resource and source name.
 */
using System.Runtime.Serialization;

namespace King.Gateway.CloudContracts.King5Commands
{
    [DataContract]
    public abstract class NamedScriptResult
    {
        [DataMember]
        public string? FullResourceName { get; set; }

        [DataMember]
        public string? SourceName { get; set; }
    }
}
