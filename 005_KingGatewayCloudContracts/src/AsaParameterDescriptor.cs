/*
 * JSON data contract describing a SQL Anywhere command parameter. Because of
 * MemberSerialization.OptIn, only the properties marked with JsonProperty are serialized, under
 * the given names. Type information travels as strings.
 */
using Newtonsoft.Json;

namespace King.Gateway.CloudContracts
{
	/// <summary>
	/// Describes a parameter of a SQL Anywhere command.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class AsaParameterDescriptor
	{
		[JsonProperty(PropertyName = "SADbType")]
		public string SADbType { get; set; }

		[JsonProperty(PropertyName = "DbType")]
		public string DbType { get; set; }

		[JsonProperty(PropertyName = "Precision")]
		public byte Precision { get; set; }

		[JsonProperty(PropertyName = "Scale")]
		public byte Scale { get; set; }

		[JsonProperty(PropertyName = "Size")]
		public int Size { get; set; }

		[JsonProperty(PropertyName = "ClrType")]
		public string ClrType { get; set; }

		[JsonProperty(PropertyName = "DebugMarker")]
		public string DebugMarker { get; set; }
	}
}
