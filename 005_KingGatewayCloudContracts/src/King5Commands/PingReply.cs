/*
 * Reply to PingCommand using Newtonsoft opt-in serialization, so each JsonProperty member is
 * exchanged: a message, version strings, server names and the proxy id. The nullable strings start
 * as null.
 */
using System;
using System.ComponentModel;
using CloudContracts.King5Commands;
using Newtonsoft.Json;

namespace King.Gateway.CloudContracts.King5Commands
{

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class PingReply : ReplyBase<PingStatistics>
    {
        [JsonProperty]
        public string Melding { get; set; }

        [JsonProperty]
        public string? ProxyPublishVersion { get; set; } = default;

        [JsonProperty]
        public string? InformationalAssemblyVersion { get; set; } = default;

        [JsonProperty]
        public string? KingServerName { get; set; } = default;

        [JsonProperty]
        public string? ProxyServerName { get; set; } = default;

        [JsonProperty]
        public Guid UIdProxy { get; set; }


        /// <summary>
        /// Populate plus DefaultValue(true) means JSON lacking IsOnline deserializes to true, not
        /// false; for example {"Melding":"x"} yields IsOnline true.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(true)]
        public bool IsOnline { get; set; }
    }
}
