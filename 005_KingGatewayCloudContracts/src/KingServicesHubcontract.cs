using System;
using System.Collections.Generic;
using System.Net;
using CloudContracts.King5Commands;
using King.Gateway.CloudContracts.Exceptions;
using King.Gateway.CloudContracts.King5Commands;
using King.Gateway.CloudContracts.Models;
using Newtonsoft.Json.Linq;
using King.Gateway.CloudContracts.BocasCommands;
using Newtonsoft.Json;
using System.Linq;

namespace King.Gateway.CloudContracts
{
    public class RainbowDto
    {
        public string rainbow { get; set; }
    }

    /// <summary>
    /// Contract frames that are related to client/server, requests/replies.
    /// </summary>
    public class SocketFrames
    {
        /// <summary>
        /// The nested types here are named on the wire by type name (see HeadOfMessage.MessageType
        /// and "SocketFrames+AskForPrilaRio+..."). Renaming or moving one changes the protocol.
        /// Empty classes carry no data: the type alone is the request or acknowledgement.
        /// </summary>
        public class AskForProxyVersion
        {
        }

        public class AnswerForProxyVersion
        {
            public string ProxyPublishVersion { get; set; }
            public string ExeFileVersionInfo { get; set; }
            public string ProxyEntryAssemblyVersion { get; set; }
            public string MachineName { get; set; }
            public string ProxyInformationalVersion { get; set; }
            public bool? ConnectorRunningAsService { get; set; }
            /// <summary>
            /// With Populate, JSON that omits UpdateStrategy deserializes to 1, not 0. Senders that
            /// leave the property out therefore get strategy 1.
            /// </summary>
            [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
            [System.ComponentModel.DefaultValue(1)]
            public int UpdateStrategy { get; set; }
            public Guid UIdProxy { get; set; }

            /// <summary>
            /// An omitted AutomaticUpdate deserializes as true rather than the bool default false.
            /// </summary>
            [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
            [System.ComponentModel.DefaultValue(true)]
            public bool AutomaticUpdate { get; set; }

            /// <summary>
            /// Populate has no DefaultValue attribute here, so an omitted value still ends up null.
            /// </summary>
            [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
            public bool? StandAlone { get; set; }

            [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
            public string SessionName { get; set; }

            /// <summary>
            /// With Ignore and a default of false, false is never written. A receiver sees no
            /// property and falls back to false.
            /// </summary>
            [JsonProperty(TypeNameHandling = TypeNameHandling.Objects, DefaultValueHandling = DefaultValueHandling.Ignore)]
            [System.ComponentModel.DefaultValue(false)]
            public bool AgentAcceptsConfigCommand { get; set; }

            /// <summary>
            /// The time the agent started as since connecting / logging on to our network. The value is an UTC DateTime which means Z is appended e.g. 2012-03-19T07:22Z, Important; do not forget the Z. If it is missing JSON.NET will not unserialize this date to UTC. 
            /// </summary>
            public DateTime AgentBootedAtUnc { get; set; }
        }

        /// <summary>
        /// Ask connector for Idenfification.
        /// </summary>
        public class AskForConnectorIdentification
        {}

        public class AnswerForConnectorIdentification
        {
            /// <summary>
            /// This is a raw JObject, so the shape of the identification is not fixed by this
            /// contract.
            /// </summary>
            public JObject Identification { get; set; }

            /// <summary>
            /// The fingerprint read from the public key. Can be extracted with PublicKey.GetFingerPrint();
            /// </summary>
            public string ActualFingerprint { get; set; }

            public bool IdentificationSuccessFullyRead { get; set; }

            /// <summary>
            /// The full path to the JWT file which stores the connectorid in combination with the fingerprint.
            /// </summary>
            public string LocalPathToJwtIdentificationFile { get; set; }

            /// <summary>Additional information about the property <see cref="IdentificationSuccessFullyRead"/></summary>
            public string IdentificationReadError { get; set; }
        }

        /// <summary>
        /// Message that is send to the connector to (re)set the connector identification.
        /// </summary>
        public class SetConnectorIdentification
        {
            public JObject Identification { get; set; }
            public string Jwt { get; set; }
            public string Json { get; set; }
        }

        /// <summary>
        /// Response of the <see cref="SetConnectorIdentification"/> message.
        /// </summary>
        public class SetConnectorIdentificationResponse
		{}

        public class SetJwtPublicKey
        {
            public string PublicKey { get; set; }
        }

        public class SetJwtPublicKeyResponse
        {}

        /// <summary>
        /// Ask the proxy/connector to send it's config.
        /// </summary>
        public class AskForProxyConfig
        { }

        /// <summary>
        /// Config starts as an empty dictionary and is sent as {} unless set to null. Null
        /// dictionaries in this class are left out of the JSON entirely.
        /// </summary>
        public class AnswerForProxyConfig
        {
            /// <summary>
            /// Property will be removed in newer releases as it is superseded by sending a complete config
            /// </summary>
            [Obsolete]
            public bool ProxyUsesCustomConfiguration
            {
                get; set;
            }

            /// <summary>
            /// Property will be removed in newer releases as it is superseded by sending a complete config
            /// </summary>
            [Obsolete]
            public IEnumerable<KeyValuePair<string, string>> CustomConfiguration { get; set; }

            /// <summary>
            /// Contains king specific settings that are read from the registry and whose possible values
            /// are read when these are the values that are going to be send to the SQLAnywhere engine when
            /// opening a connection.
            /// These settings are only possible on premises, so they are send though an integrationmethod specific channel.
            /// In King5 mode, these settings are stored in c:\kingserver\king5\King5_BocasConnector.config.King5SetOptions like this
            /// <King5SetOptions>
			///		<setting name="NUMERIC_ROUNDABORT" value="NUM_OFF" />
			///		<setting name="ARITHIGNORE" value="ARITH_ON" />
			///		<setting name="OPTIMIZATION_LOGGING" value="ON" />
			///	</King5SetOptions>
            /// </summary>
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public IDictionary<string, string> King5RegistrySettings { get; set; }

            /// <summary>
            /// Contains the config that the underlying server should apply.
            /// </summary>
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public IDictionary<string, string> Config { get; set; } = new Dictionary<string, string>();
        }

        public class AskForKingInstallation
        {
            /// <summary>
            /// Name of the King 5.5 dbservice. Will be e.g. KingServer-{GUID}
            /// </summary>
            public string King5DBServiceName { get; set; }
        }

        public class AnswerForKingInstallation
        {
            public string KingInstallDirectory { get; set; }
            public string KingBuild { get; set; }
            public string KingServerName { get; set; }
            /// <summary>
            /// Nullable, so a reply can leave the service state unset, which is distinct from
            /// false.
            /// </summary>
            public bool? King5DBServiceRunning { get; set; }
        }

        /// <summary>
        /// MessageType: AskPrilaRio, message that can be send by King servers.
        /// </summary>
        /// <example>
        /// 
        /// { 
		///		"AskForPrilaRio" : {
		///								"UserId" : "SYSTEEMUSER",
		///								"AccessCode" : "systeemusers_password_(encoded)"
		///							},
		///		"__HEAD" : { "MessageType" : "SocketFrames+AskForPrilaRio+MetaData" }
        ///  }
        /// 
        /// </example>
        public class AskForPrilaRio
        {
            public string UserId { get; set; }
            public string AccessCode { get; set; }
        }

        public class AnswerForPrilaRio
        {
            public Dictionary<string, string> Info { get; set; }
            public string SQLAnywhereDllVersion { get; set; }
        }

        public class AskForLicentie
        {
            public string Vector { get; set; }
            public string UserId { get; set; }
            public string AccessCode { get; set; }
        }

        public class AskForShowMessageConnector
        {
            public string Message { get; set; }
        }

        public class AnswerForShowMessageConnector
        {
        }

        public class AnswerForLicentie
        {
            public byte[] LicBytes { get; set; }
            public bool Success { get; set; }

            public KingLicenseNotRetrievedReasons ReasonFailed { get; set; }

            /// <summary>
            /// The licnr of the retrieved license.
            /// </summary>
            public string BulkLNr { get; set; }
            
        }

        public class AskToPutLicentie
        {
            public string Vector { get; set; }
            public string UserId { get; set; }
            public string AccessCode { get; set; }
            public byte[] LicBytes { get; set; }
        }

        public class AnswerForToPutLicentie
        {

        }

        public class SetAccess
        {
            public string SysteemDba { get; set; }
            public string SysteemDbaPwd { get; set; }

            public string SysteemUser { get; set; }
            public string SysteemUserPwd { get; set; }

            public string AdminDba { get; set; }
            public string AdminDbaPwd { get; set; }

            public string AdminUser { get; set; }
            public string AdminUserPwd { get; set; }

            public string AdminWebServiceUser { get; set; }
            public string AdminWebServiceUserPwd { get; set; }

            // sets the number of minutes until pools are cleared at next checkin.1 means clear asap.Value should be between 0 (never) and 1440 (never)
            public int ClearPoolTimeout { get; set; }

            // sets the time a connection can be inactive before clearing the pool at next checkin.
            // This overrides ClearpoolTimeout.
            public TimeSpan ClearPoolTimeoutTimeSpan { get; set; }

            /// <summary>
            /// mobile{access_token} or mobht
            /// </summary>
            public string AuthenticationString { get; set; }
        }

        public class AnswerSetAccess
        {}

        public class AskSignalStartupSequenceCompleted
        {
			public LicentieNummer LicentieNummer { get; set; }
		}
        public class AnswerSignalStartupSequenceCompleted {}

        public class AskForKingUid
        {}

        public class AnswerForKingUid
        {
            public Guid UidKingInstallatie { get; set; }
        }

        public class AskForAdmins
        {
            public string UserId { get; set; }
            public string AccessCode { get; set; }
        }

        public class AnswerForAdmins
        {
            public List<AdminDescriptor> Administraties { get; set; }
        }

        public class AskForApiSetHashes
        {
        }

        public class AskForPrilaRioAdmin
        {
            public string UserId { get; set; }
            public string AccessCode { get; set; }
            public AdminDescriptor Admin { get; set; }
        }

        public class AnswerForPrilaRioAdmin
        {
            public AdminDescriptor Admin { get; set; }
        }

        public class AskForCloseDataChannels { }

        public class AnswerForCloseDataChannels { }

        public class AskForOpenDataChannel
        {
            public class PuertoInstance
            {
                public Uri ConnectUri { get; set; }
                public Cookie ARRCookie { get; set; }
                public string AccessToken { get; set; }
            }

            public IEnumerable<PuertoInstance> ConnectionsToOpen { get; set; }
        }

        public class AnswerForOpenDataChannel { }

        /// <summary>
        /// Cloud <see cref="RunScript"/>
        /// 
        /// Duplicated also in <see cref="RunScript"/>
        /// </summary>
        public class RunScript
        {
            /// <summary>
            /// Name of the administration to connect to 
            /// </summary>
            public string Databasenaam { get; set; }

            /// <summary>
            /// Name of the script that will be ran
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// The actual script to run
            /// </summary>
            public string Script { get; set; }
        }

        public class ScriptRunned
        {
            /// <summary>
            /// If succes then this property holds the number of affected rows.
            /// </summary>
            public string Info { get; set; }

            /// <summary>
            /// If failed it holds the SaException.Messages property
            /// </summary>
            public string ExceptionMessage { get; set; }

            /// <summary>
            /// If failed it holds the SaException.NativeErrror property
            /// </summary>
            public int NativeError { get; set; }

            /// <summary>
            /// True if no sybase exception was thrown during execution.
            /// </summary>
            public bool Succes { get; set; }

            /// <summary>
            /// The total time the script took to execute.
            /// </summary>
            public TimeSpan ExecutionTime { get; set; }
        }

        /// <summary>
        /// Scripts entries are written with a $type marker. This lets the receiver rebuild derived
        /// NamedScriptResult types, but the type names must resolve on both ends.
        /// </summary>
        [JsonObject]
        public class ScriptsRunned
        {
            public TimeSpan ExecutionTimeOfAllScripts { get; set; }

            [JsonProperty(ItemTypeNameHandling = TypeNameHandling.Objects)]
            public List<NamedScriptResult> Scripts { get; set; }

            public bool Success { get; set; }
            public bool FailedDueScriptErrors { get; set; }

            /// <summary>
            /// If succes then this property holds the number of affected rows.
            /// </summary>
            public string Info { get; set; }

            /// <summary>
            /// If failed it holds the SaException.Messages property
            /// </summary>
            public string ExceptionMessage { get; set; }
        }

        /// <summary>
        /// A message to the agent to run scripts
        /// </summary>
        public class RunScripts
        {
            public string Databasenaam { get; set; }
            public string SetsName { get; set; }

            public List<NamedScript> ScriptsToRun { get; set; }
        }

        public class CallStoredProcedure
        {
            public class SpParam
            {
                public string Name { get; set; }
                public string Value { get; set; }
            }

            public bool RunAsDba { get; set; }
            public string Databasenaam { get; set; }
            /// <summary>
            /// Starts as an empty list, so a call without parameters needs no list. JSON that omits
            /// the property also leaves it empty rather than null.
            /// </summary>
            public List<SpParam> Parameters { get; set; } = new List<SpParam>();
            public string Name { get; set; }
            public ResultType ResultsetType { get; set; }
        }

        public class ResponseFromStoredProcedure
        {
            /// <summary>
            /// Result of the call <see cref="King5Agent.leesBookEntry"/>
            /// </summary>
            public string SerialResult { get; set; }

            /// <summary>
            /// If failed it holds the exception message.
            /// </summary>
            public string ExceptionMessage { get; set; }

            /// <summary>
            /// If failed it holds the SaException.NativeErrror property
            /// </summary>
            public int NativeError { get; set; }

            /// <summary>
            /// True if no sybase exception was thrown during execution.
            /// </summary>
            public bool Succes { get; set; }


            public string ExceptionThrown { get; set; }
            public string ExceptionThrownTypeName { get; set; }
        }

        public class AskForFileDownload
        {
            public TaskFrames.FileDownloadParameters Parameters { get; set; }
        }

        public class AnswerForFileDownload
        {
            public Guid TaskId { get; set; }
        }

        public class AskForAgentInspection
        {
            public Uri ConnectUri { get; set; }
            public Cookie ARRCookie { get; set; }
            public string AccessToken { get; set; }

            public TaskFrames.StopProxyParameters Parameters { get; set; }
        }

        public class AnswerForAgentInspection
        {
            /// <summary>
            /// True if the Agent has been stopped
            /// </summary>
            public bool HasStopped { get; set; }

            /// <summary>
            /// If <see cref="HasStopped"/> is false, this may contain a failure message
            /// </summary>
            public string FailureMessage { get; set; }
        }

        public class AskForRemoteKingJobExecution
        {
            public string Arguments { get; set; }
        }

        public class AnswerForRemoteKingJobExecution
        {
            public string Output { get; set; }
            public string Errors { get; set; }
        }

        public class AskForRemoteUpdate
        {
            /// <summary>
            /// Parameters on how to perform the update.
            /// </summary>
            public TaskFrames.FileDownloadParameters Parameters { get; set; }
        }

        public class AnswerForRemoteUpdate
        {
            public Guid TaskId { get; set; }

			/// <summary>
			/// if Success = true, Message = Info
			/// if Sucess = false, Message = Exception Message</summary>
			public bool Success { get; set; }

            /// <summary>
            /// if Success = true, then this prop = Info
            /// if Success = false, then this prop = ExceptionMessage
            /// </summary>
			public string Message { get; set; }
        }

        public class AskForTaskCancellation
        {
            /// <summary>
            /// This uses the same Guid type as the TaskId in AnswerForFileDownload and
            /// AnswerForRemoteUpdate and as the keys of Pong.TaskStatusses.
            /// </summary>
            public Guid TaskId { get; set; }
        }

        public class AnswerForTaskCancellation
        {
            /// <summary>
            /// Success if true.
            /// </summary>
            public bool TaskCanceled { get; set; }
        }

        public class AskForClearAllConnectionPools
        {}

        public class AnswerForClearAllConnectionPools
        {}

        public class AskSetAgentConfigOptions
        {
            public int ReplyMustArriveInNumberOfSeconds { get; set; }
        }

        public class AnswerSetAgentConfigOptions
        { }

        public class Ping
        {
            public string Info { get; set; }

            /// <summary>
            /// if memory stats need to be displayed
            /// </summary>
            public bool MemInfo { get; set; }
        }

        /// <summary>
        /// TaskStatusses values are the abstract ProxyTaskProgress. Each entry is written with
        /// $type so the receiver can create the concrete progress class, which must exist on both
        /// sides.
        /// </summary>
        public class Pong
        {
            /// <summary>
            /// Extra info holding details about this agent.
            /// </summary>
            public string Info { get; set; }


            /// <summary>
            /// bytes of mem the agent uses, from c# poit of view.
            /// </summary>
            public long Bytes { get; set; }

            /// <summary>Contains the status each task the agent is aware of.</summary>
            [JsonProperty(ItemTypeNameHandling = TypeNameHandling.Objects)]
            public Dictionary<Guid, ProxyTaskProgress> TaskStatusses { get; set; }
        }

        public class SimulateException
        {
            public string Melding { get; set; }
        }

        /// <summary>
        /// The exception travels as strings: a message and a serialized form. The receiver
        /// therefore does not need the exception type to read the reply.
        /// </summary>
        public class AnswerException
        {
            public string RequestTypeName { get; set; }

            public string ResultTypeName { get; set; }
			public string RemoteExceptionMessage { get; set; }


            public string SerializedException { get; set; }
		}

        /// <summary>
        /// Undocumented.
        /// Bocas unserializes this message via Newtonsoft JSON into: class MessageInfo                   { std::string MessageType }
        /// </summary>
        public class AnswerSucces
        {
        }

        /// <summary>
        /// MessageType holds the type name in nested form with '+' separators, as in the
        /// AskForPrilaRio example. MessageSize is an int, so sizes above int.MaxValue cannot be
        /// expressed.
        /// </summary>
        public class HeadOfMessage
        {
            /// <summary>
            /// The Type name as string.
            /// </summary>
            public string MessageType { get; set; }

            /// <summary>
            /// The size of the message
            /// </summary>
            public int MessageSize { get; set; }
        }
	}
}
