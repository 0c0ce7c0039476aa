using System;
using King.Gateway.CloudContracts.King5Commands;

namespace CloudContracts.King5Commands
{
	/// <summary>
	/// Baseclass with fields common to all replies to the caller.
	/// </summary>
	/// <typeparam name="TStatistics">The type of the Statistics property</typeparam>
	public abstract class ReplyBase<TStatistics>
		where TStatistics : ConnectorStatistics, new()
	{
		/// <summary>
		/// 
		///		Default ctor. Activates <see cref="Statistics"/>
		///		
		/// </summary>
		public ReplyBase()
		{
			// The new() constraint lets the base create the concrete statistics type, so
			// Statistics is never null after construction. The public setter can still replace it
			// later, including with null.
			Statistics = new TStatistics();
		}

		/// <summary>
		/// If the command failed then this will be false and <see cref="ReasonFailed"/> will tell the reason 
		/// the command failed.
		/// </summary>
		public bool ExecutedSuccessfully { get; set; }

		/// <summary>
		/// The reason that <see cref="ExecutedSuccessfully"/> is false.
		/// </summary>
		public string ReasonFailed { get; set; }

		/// <summary>
		/// Version of the Connector.
		/// </summary>
		public string ProxyVersion { get; set; }

		/// <summary>
		/// Statistics about the executed command.
		/// </summary>
		public TStatistics Statistics { get; set; }
	}
}
