using System;
using System.Threading.Tasks;

namespace King.Gateway.CloudContracts
{
	public class TaskFrames
	{
		/// <summary>
		/// An empty base type that lets task frames share a common parameter type.
		/// </summary>
		public abstract class TaskParameters
        {}

        /// <summary>
        /// When this frame is sent from proxy to cloud, the cloud actually pipes the message from the cloud (or cloudclient)
        /// When this frame is sent from cloud to proxy, the cloud actually pipes the frame from the cloudclient to the agent (and will expect the agent to return an id).
        /// </summary>
        public class FileDownloadParameters : TaskParameters
        {
            public Uri UriToDownload { get; set; }

            public string TargetLocation { get; set; }

            public string TargetVersion { get; set; }
        }

        /// <summary>
        /// Unlike the other parameter classes, this one does not derive from TaskParameters.
        /// </summary>
        public class ServiceBusListenerParameters
        {
            public string SasTokenPhoneToPremises { get; set; }
            public string SubscriptionUri { get; set; }
            public string SubscriptionName { get; set; }
            public string PhoneToPremisesTopic { get; set; }
            public string SasTokenPremisesToPhone { get; set; }
            public string PremisesToPhoneTopicUri { get; set; }
            public string PremisesToPhoneTopic { get; set; }
        }

        /// <summary>
        /// PercentageFinished is not set by this class and stays at the base default of 0.
        /// </summary>
        public class ServiceBusListenerTaskProgress : ProxyTaskProgress
        {
            public ServiceBusListenerTaskProgress(string taskTypeName) : base(taskTypeName)
            { }

            public long NumberOfHandledCommands { get; set; }
            public DateTimeOffset ServiceBusListeningFrom { get; set; }

            public override string ToString()
            {
                return $"The servicebus handler has handled {NumberOfHandledCommands} since {ServiceBusListeningFrom}";
            }
        }

		public class FileDownloadProgress : ProxyTaskProgress
		{
			public override string ToString()
			{
				return $"Status: {TaskStatus}, {PercentageFinished}% finished";
			}

			public FileDownloadProgress(string taskTypeName) : base(taskTypeName)
            { }

			public override int PercentageFinished { get; set; }

            public string DownloadLocation { get; set; }
        }

		public class KingJobProgress : ProxyTaskProgress
		{
			public override string ToString()
			{
				return $"Status: {TaskStatus}";
			}

			public KingJobProgress(string taskTypeName) : base(taskTypeName)
            { }

			/// <summary>Full path to program that was started.</summary>
			public string ProgramRunned { get; set; }

			/// <summary>Console arguments that where passed to the program.</summary>
			public string Arguments { get; set; }
		}

		/// <summary>
		/// ToString reports only the task status, not a percentage.
		/// </summary>
		public class TransferFileToProxyTaskProgess : ProxyTaskProgress
		{
			public TransferFileToProxyTaskProgess(string taskTypeName) : base(taskTypeName)
            { }

			public override string ToString()
			{
				return $"Status: {TaskStatus}";
			}
		}

		public class RemoteUpdateProgress : ProxyTaskProgress
		{
			public RemoteUpdateProgress(string taskTypeName) : base(taskTypeName)
            { }

			/// <summary>To get download progress the FileDownload task has been replaced by an update task.</summary>
			public override int PercentageFinished { get; set; }

			/// <summary>The update task starts with downloading an update</summary>
            public int PercentageFinishedDownloading { get; set; }

            public string Status { get; set; }

            /// <summary>
            /// Only the exact, case-sensitive status "Downloading update" shows a percentage. It
            /// shows PercentageFinished, not PercentageFinishedDownloading. Any other status is
            /// printed as text.
            /// </summary>
            public override string ToString()
            {
                if (Status == "Downloading update")
                {
                    return $"Status: {TaskStatus}, {PercentageFinished}% finished";
                }
                return $"Status: {TaskStatus}, {Status}";
            }
		}

        /// <summary>
        /// All options about how the Proxy should be STOPPED at the remote location.
        /// </summary>
        public class StopProxyParameters : TaskParameters
        {
            /// <summary>
            /// If true, don't restart it after this maintanance job has been finished!
            /// </summary>
            public bool InfiniteTime { get; set; }

            /// <summary>
            /// If true, then the date should be checked.
            /// </summary>
            public bool SpecifiedTime { get; set; }

            /// <summary>
            /// If <see cref="SpecifiedTime"/> is true, stop the Proxy until the Date
            /// </summary>
            public DateTime DateTimeSilence { get; set; }

            public bool ForceStop { get; set; }
        }

        public class RefreshStoredProcsProxyParameters : TaskParameters
        {
            public string SpGroupId { get; set; }
        }
    }
}
