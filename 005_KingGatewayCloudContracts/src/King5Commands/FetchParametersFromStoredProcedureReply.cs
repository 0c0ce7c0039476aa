/*
 * Reply describing a stored procedure's parameters after a fetch, typed through ReplyBase with its
 * own statistics class. It carries the procedure name, one SaStoredProcParamDescriptor per listed
 * parameter, a success flag and, on failure, an exception message and native error code. ToString
 * turns these into a one-line summary whose wording depends on the success flag.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using CloudContracts.King5Commands;

namespace King.Gateway.CloudContracts.King5Commands
{
    [DataContract]
    public class FetchParametersFromStoredProcedureReply : ReplyBase<FetchParametersFromStoredProcedureStatistics>
    {
        [DataMember]
        public List<SaStoredProcParamDescriptor> Parameters { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool Succes { get; set; }

        [DataMember]
        public string? ExceptionMessage { get; set; }

        [DataMember]
        public int NativeError { get; set; }


        /// <summary>
        /// Picks the failure text whenever Succes is false, so a failed fetch prints Name,
        /// ExceptionMessage and NativeError together.
        /// </summary>
        public override string ToString()
        {
            return Succes ? $"Stored proc {Name} parameters succesfull fetched" : $"Fetching parameters for {Name} failed {ExceptionMessage} NativeError {NativeError}";
        }


        [DataContract]
        public class SaStoredProcParamDescriptor
        {
            [DataMember]
            public string SADbType { get; set; }

            [DataMember]
            public string ParameterName { get; set; }

            [DataMember]
            public string DbType { get; set; }

            [DataMember]
            public byte Precision { get; set; }

            [DataMember]
            public byte Scale { get; set; }

            [DataMember]
            public int Size { get; set; }

            [DataMember]
            public string ClrType { get; set; }

            [DataMember]
            public string? FullClrTypeName { get; set; }
        }
    }
}
