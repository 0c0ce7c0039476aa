/*
 * The two script result kinds: success carries SerialResult text, failure carries a
 * FailureMessage.
 */
using System.Runtime.Serialization;

namespace King.Gateway.CloudContracts.King5Commands
{
    public class NamedScriptSuccessResult : NamedScriptResult
    {
        [DataMember]
        public string? SerialResult { get; set; }
    }

    public class NamedScriptFailedResult : NamedScriptResult
    {
        [DataMember]
        public string? FailureMessage { get; set; }
    }
}
