/*
 * Data contract holding one optional admin code, left null when absent.
 */
using System.Runtime.Serialization;
namespace King.Gateway.CloudContracts.King5Commands
{
    [DataContract]
    public class AdminContext
    {
        [DataMember]
        public string? AdminCode { get; set; }
    }
}
