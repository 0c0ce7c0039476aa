namespace King.Connector.WindowsService.AgentService
{
    /// <summary>
    /// These texts restate the handling in AgentServiceHostedService, which logs ExitWithoutError
    /// for code 0, ExitWithTerminatedError for 1, ExitWithError for 2 and UpdateInProcess for 3. If
    /// that handling changes, the matching text here has to change with it.
    /// </summary>
    internal class ExitReasons
    {
        /// <summary>
        /// Agent process exit with retryable error, re-launch agent in 5 seconds.
        /// </summary>
        internal const string ExitWithError = "Agent process exit with retryable error, re-launch agent in 5 seconds.";

        /// <summary>
        /// Agent process exit with 0 return code, stop the service, no retry needed.
        /// </summary>
        internal const string ExitWithoutError = "Agent process exit with 0 return code, stop the service, no retry needed.";

        /// <summary>
        /// Agent process exit with terminated error, stop the service, no retry needed.
        /// </summary>
        internal const string ExitWithTerminatedError = "Agent process exit with terminated error, stop the service, no retry needed.";

        /// <summary>
        /// Agent process exit with undefined return code, re-launch agent in 5 seconds.
        /// </summary>
        internal const string ExitWithUndefinedReturnCode = "Agent process exit with undefined return code, re-launch agent in 5 seconds.";

        /// <summary>
        /// Agent process update failed, stop the service.
        /// </summary>
        internal const string UpdateFailed = "Agent process update failed, stop the service.";

        /// <summary>
        /// Agent process exit because of updating, re-launch agent in 5 seconds.
        /// </summary>
        internal const string UpdateInProcess = "Agent process exit because of updating, re-launch agent in 5 seconds.";

        /// <summary>
        /// Agent process has been updated to latest, restart the service to update the servicehost itself.
        /// </summary>
        internal const string UpdateRestartNeeded = "Agent process has been updated to latest, restart the service to update the servicehost itself.";

        /// <summary>
        /// Agent process has been updated to latest, re-launch agent in 5 seconds.
        /// </summary>
        internal const string UpdateSucceed = "Agent process has been updated to latest, re-launch agent in 5 seconds.";

        /// <summary>
        /// Crash servicehost to trigger SCM restart the serivce.
        /// </summary>
        internal const string CrashServiceHost = "Crash servicehost to trigger SCM restart the serivce.";
    }
}
