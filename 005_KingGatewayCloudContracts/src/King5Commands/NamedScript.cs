/*
 * Data contract for a script: resource and source names, body text and target database.
 */
using System;
using System.Runtime.Serialization;


namespace King.Gateway.CloudContracts.King5Commands
{
    [DataContract]
    public class NamedScript
    {
        [DataMember]
        public string? FullResourceName { get; set; }

        [DataMember]
        public string? SourceName { get; set; }

        [DataMember]
        public string? Body { get; set; }

        [DataMember]
        public TargetDatabase TargetDatabase { get; set; }

        /// <summary>
        /// Lacks DataMember, so the serializer skips this delegate and it is null after a
        /// serialized round trip.
        /// </summary>
        public Func<int, bool>? ToepasbaarOpKingVersie { get; set; }
    }
}
