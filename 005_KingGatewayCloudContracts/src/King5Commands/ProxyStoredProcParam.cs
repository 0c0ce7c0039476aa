/*
 * JSON description of one stored procedure parameter with opt-in serialization: name, source,
 * role, type text, value and an optional FeedFromParent. Two predicates spot special parameters by
 * name suffix when no role is set.
 */
using Newtonsoft.Json;

namespace King.Gateway.CloudContracts.King5Commands
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ProxyStoredProcParam
    {
        private ParameterSource _source;

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "Source")]
        public ParameterSource Source
        {
            get => _source;
            set => _source = value;
        }

        [JsonProperty(PropertyName = "Role")]
        public ParameterRole Role { get; set; }

        [JsonProperty(PropertyName = "SADbTypeAsText")]
        public string SADbTypeAsText { get; set; }

        [JsonProperty(PropertyName = "Value")]
        public string Value { get; set; }

        /// <summary>
        /// Ignore skips writing FeedFromParent while it is null, and a missing key leaves it null
        /// on reading.
        /// </summary>
        [JsonProperty(PropertyName = "FeedFromParent", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string? FeedFromParent { get; set; }

        /// <summary>
        /// True only with Role NotDefined and a name ending in :king5Registry.
        /// </summary>
        public bool IsKing5Registry() => Role == ParameterRole.NotDefined && Name.EndsWith(":king5Registry");

        public bool IsKing5Rights() => Role == ParameterRole.NotDefined && Name.EndsWith(":rights");

        
        public override string ToString()
        {
            // Null Name prints as unknown and null Value as NULL.
            return $"   Name: {Name ?? "unknown"} Value: {Value ?? "NULL"} Source{Source} Role{Role}";
        }
    }
}
