/*
 * Command message with a code, an api-set id and polymorphic parameters. Two constants name the
 * known command codes.
 */
using Newtonsoft.Json;

namespace King.Gateway.CloudIntegration
{
    public class PuertoCommandDto
    {
        public const string LoadApiSet          = "LoadApiSet";
        public const string ReLoadAllApiSets    = "ReLoadAllApiSets";

        public string Code { get; set; }

        /// <summary>
        /// Auto type handling embeds a type name whenever the runtime type differs from the
        /// declared abstract type, so the concrete parameters can be rebuilt.
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public PuertoCommandParameters Parameters { get; set; }

        public string ApiSetId { get; set; }

    }

    public abstract class PuertoCommandParameters { }
}
