/*
 * Two JSON descriptors using Newtonsoft opt-in rules, so only JsonProperty members are read or
 * written. SkipAndTakeDescriptor stores OrderByDbColumn under the key OrderByColumn;
 * OrderByDescriptor uses the short keys n, afn and d.
 */
using Newtonsoft.Json;

namespace King.Gateway.CloudContracts.King5Commands
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class SkipAndTakeDescriptor
    {
        [JsonProperty(PropertyName = "TakeLimit")]
        public ulong TakeLimit { get; set; }

        [JsonProperty(PropertyName = "DataLimit")]
        public ulong? DataLimit { get; set; }

        [JsonProperty(PropertyName = "OrderByColumn")]
        public string? OrderByDbColumn { get; set; }
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class OrderByDescriptor
    {
        /// <summary>
        /// Marked JsonConstructor so Json.NET builds instances through this empty constructor and
        /// fills properties by setter instead of matching the public constructor's parameters.
        /// </summary>
        [JsonConstructor]
#pragma warning disable IDE0051 // Remove unused private members
        // ReSharper disable once UnusedMember.Local
        private OrderByDescriptor() {/* Used in json deserialization */}
#pragma warning restore IDE0051 // Remove unused private members

        public OrderByDescriptor(int number, string apiFieldName, int direction)
        {
            Number = number;
            ApiFieldName = apiFieldName;
            Direction = direction;
        }

        [JsonProperty(PropertyName = "n")]
        public int Number { get; set; }

        [JsonProperty(PropertyName = "afn")]
        public string ApiFieldName { get; set; }

        [JsonProperty(PropertyName = "d")]
        public int Direction { get; set; }
    }
}
