using System;
using System.Threading.Tasks;

namespace King.Gateway.CloudContracts
{
	/// <summary>
	/// Contains progress information about a task running on the Agent.
	/// </summary>
	public abstract class ProxyTaskProgress
    {
        /// <summary>
        /// The type name can only be set here. Json.NET fills it by matching the taskTypeName
        /// parameter to the TaskTypeName property, so renaming the parameter breaks
        /// deserialization.
        /// </summary>
        public ProxyTaskProgress(string taskTypeName)
        {
            _taskTypeName = taskTypeName;
        }

	    public TaskStatus TaskStatus { get; set; }

	    public AggregateException Exceptions { get; set; }

	    /// <summary>
	    /// virtual because in single payload sync tasks it's hard to say
	    /// </summary>
	    public virtual int PercentageFinished { get; set; } = 0;

        private readonly string _taskTypeName;

        public string TaskTypeName
        {
            get { return _taskTypeName; }
        }

        
		/// <summary>
		/// This method should return a human (the caller) readable string from
		/// the object.
		/// </summary>
		/// <returns></returns>
		public abstract override string ToString();
    }
}
