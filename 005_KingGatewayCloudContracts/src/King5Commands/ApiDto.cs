/*
 * Data contract whose single member, an AdminContext, serializes under the name _AdminContext.
 */
using System.Runtime.Serialization;

namespace King.Gateway.CloudContracts.King5Commands
{
    [DataContract]
    public class ApiDto
    {
        [DataMember]
        public AdminContext _AdminContext { get; set; }
    }
}
