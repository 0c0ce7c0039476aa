/*
 * Runs the connector executable as a child process and relaunches it in a loop on a thread-pool
 * task until its exit code or a host stop request ends the loop. The loop and OnStop share
 * ConnectorProcess and the Stopping flag under ServiceLock. The loop creates, starts, awaits and
 * disposes each child. OnStop, registered on the stopping token, sets Stopping and sends the
 * running child a console Ctrl+C, then kills it if it is still alive after 30 seconds. Exit codes
 * 0 and 1 end the loop and stop the host, codes 2 and unknown codes relaunch after 5 seconds, code
 * 3 ends the process with code 1, and any exception ends it with code 2.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;


namespace King.Connector.WindowsService.AgentService
{
    internal class AgentServiceHostedService : BackgroundService
    {
        private const int CTRL_C_EVENT = 0;     // Used by Agent.

        private const int CTRL_BREAK_EVENT = 1;

        private readonly ILogger<AgentServiceHostedService> _logger;
        private readonly IHostApplicationLifetime _hostApplicationLifetime;

        /// <summary>
        /// With a process group id of 0, the event goes to every process attached to the caller's
        /// current console.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GenerateConsoleCtrlEvent(
            uint dwCtrlEvent,
            uint dwProcessGroupId);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool AttachConsole(uint dwProcessId);

        [DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern bool FreeConsole();

        private delegate bool ConsoleCtrlDelegate(uint CtrlType);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetConsoleCtrlHandler(
            ConsoleCtrlDelegate HandlerRoutine,
            bool Add);

        /// <summary>
        /// Guards ConnectorProcess and Stopping, which the loop thread and the OnStop callback both
        /// read and change.
        /// </summary>
        private object ServiceLock { get; set; }

        private Process ConnectorProcess { get; set; }

        private bool Stopping { get; set; }

        public AgentServiceHostedService(ILogger<AgentServiceHostedService> logger,
                IHostApplicationLifetime hostApplicationLifetime)
        {
            ServiceLock = new object();

            _logger = logger;
            _hostApplicationLifetime = hostApplicationLifetime;
        }

        /// <summary>
        /// Returns the Task.Run task, so the host treats the service as running until the loop
        /// ends.
        /// </summary>
        protected override Task ExecuteAsync(CancellationToken stoppingToken)
        {
            _logger.LogInformation("Starting ConnectorServiceHostedService");

            // OnStop runs on the thread that cancels the token, while the loop may be blocked in
            // WaitForExit.
            stoppingToken.Register(OnStop);

            return Task.Run(() =>
            {
                try
                {
                    while (true)
                    {
                        TimeSpan timeoutRestart = new TimeSpan(0, 0, 5);

                        // Checked before each launch, so a stop that arrives during the 5 second
                        // pause does not start a new child.
                        lock (ServiceLock)
                        {
                            if (Stopping)
                                break;
                        }

                        _logger.LogInformation("Starting KING Connector");

                        // Assignment and Start share the lock, so OnStop never sees a process that
                        // is assigned but not started, which would make HasExited throw.
                        lock (ServiceLock)
                        {
                            ConnectorProcess = CreateConnectorProcess();
                            ConnectorProcess.Start();
                            // Reads the redirected output and drops it, so a full pipe never
                            // blocks the agent.
                            ConnectorProcess.BeginOutputReadLine();
                            ConnectorProcess.BeginErrorReadLine();
                        }

                        _logger.LogInformation("KING Connector has started with PID ID {pid}", ConnectorProcess.Id);

                        // Waits outside the lock, so OnStop can take the lock and signal the child
                        // during the wait.
                        ConnectorProcess.WaitForExit();
                        var exitCode = ConnectorProcess.ExitCode;

                        _logger.LogInformation("KING Connector ended, exitcode: {exitCode}", exitCode);

                        // For example, exit code 2 only logs, so the loop sleeps 5 seconds,
                        // disposes the process and starts a new one.
                        switch (exitCode)
                        {
                            case 0:
                                // Agent exit with 0, indicates agent exit intentionally
                                // STOP service host
                                Stopping = true;

                                _logger.LogInformation("KING Connector exitreason ExitWithoutError: {exitReason}", ExitReasons.ExitWithoutError);

                                break;
                            case 1:
                                // Agent encounter non-retryable error
                                // We should stop agent and service host
                                Stopping = true;

                                _logger.LogInformation("KING Connector exitreason ExitWithTerminatedError: {exitReason}", ExitReasons.ExitWithTerminatedError);

                                break;
                            case 2:
                                // Agent encounter retryable error which is caused by outside exceptions
                                // We should restart agent in 5 seconds
                                _logger.LogInformation("KING Connector exitreason ExitWithError: {exitReason}", ExitReasons.ExitWithError);

                                break;
                            case 3:
                                _logger.LogInformation("KING Connector exitreason UpdateInProcess: {exitReason}", ExitReasons.UpdateInProcess);

                                // This ends the host process at once, so the dispose, the loop
                                // exit and StopApplication are never reached.
                                Environment.Exit(1);

                                break;

                            default:
                                // Agent encounter unknown error
                                // We should restart agent in 5 seconds
                                _logger.LogError("Agent process exit with undefined return code, re-launch agent in 5 seconds.");

                                break;
                        }

                        // After a stop the pause is skipped, and the Stopping check at the top of
                        // the loop then breaks out.
                        if (!Stopping)
                        {
                            Thread.Sleep(timeoutRestart);
                        }

                        // Clearing the field under the lock makes OnStop skip signalling once no
                        // child remains.
                        lock (ServiceLock)
                        {
                            ConnectorProcess.Dispose();
                            ConnectorProcess = null;
                        }
                    }
                }
                catch (System.Exception exception)
                {
                    // Logs the exception before the host process is ended with code 2.
                    _logger.LogError(exception.ToString() + ": Unknown error occured");

                    // Crash ServiceHost to trigger SCM restart with delay
                    Environment.Exit(2);
                }

                // Reached only after the loop breaks on Stopping. A host shutdown that started
                // here cancels the token again, and OnStop then finds no process.
                _hostApplicationLifetime.StopApplication();

            });
        }

        /// <summary>
        /// Runs once the stopping token is cancelled, and works whether or not a child is running.
        /// </summary>
        private void OnStop()
        {
            _logger.LogInformation("CancellationToken is triggered.");

            lock (ServiceLock)
            {
                // Set before the signal, and also when no agent runs, so neither the agent's exit
                // nor the end of the 5 second pause is taken as a reason to relaunch it.
                Stopping = true;

                if (ConnectorProcess != null && !ConnectorProcess.HasExited)
                {
                    _logger.LogInformation("Trying to gracefully stop KING Connector");

                    // Called inside the lock, so the loop cannot dispose the process during the
                    // signal and the wait of up to 30 seconds.
                    SendCtrlSignalToConnectorProcess(CTRL_C_EVENT);
                }
            }

            _logger.LogInformation("Trying to gracefully shut down ConnectorServiceHostedService");
        }

        /// <summary>
        /// Any exception is only logged and never reaches the caller.
        /// </summary>
        private void SendCtrlSignalToConnectorProcess(uint signal)
        {
            try
            {
                // Checked again because this method reads ConnectorProcess on its own.
                if (ConnectorProcess != null && !ConnectorProcess.HasExited)
                {
                    // If attaching fails, no signal is sent and the child is killed below if it is
                    // still running.
                    if (AttachConsole((uint)ConnectorProcess.Id))
                    {
                        // A null handler with true makes this process ignore Ctrl+C, so the event
                        // sent to the shared console does not end the service host.
                        SetConsoleCtrlHandler(null, true);
                        try
                        {
                            // Group 0 reaches every process on the attached console, which
                            // includes the child.
                            GenerateConsoleCtrlEvent(signal, 0);

                            // Waits at most 30000 ms, which is 30 seconds.
                            ConnectorProcess.WaitForExit(30000);
                        }
                        finally
                        {
                            // Detaches from the child's console first and then restores normal
                            // Ctrl+C handling, whether or not the signal or the wait threw.
                            FreeConsole();
                            SetConsoleCtrlHandler(null, false);
                        }
                    }

                    // Covers a child that ignored the signal for 30 seconds and a failed attach.
                    if (!ConnectorProcess.HasExited)
                    {
                        ConnectorProcess.Kill();
                    }
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Stopping KING Connector failed");
            }
        }

        /// <summary>
        /// Builds the start info without starting the process. The executable is found one level
        /// above the base directory, so a base of C:\svc\service\ gives
        /// C:\svc\connector\King.Connector.exe.
        /// </summary>
        private Process CreateConnectorProcess()
        {
            Process process = new Process();

            var baseDirPath = new DirectoryInfo(AppContext.BaseDirectory);
            var parentFullName = baseDirPath.Parent.FullName;
            var connectorDirPath = Path.Combine(parentFullName, "connector");
            var exePath = Path.Combine(connectorDirPath, "King.Connector.exe");

            process.StartInfo = new ProcessStartInfo() { FileName = exePath, Arguments = "--startuptype windowsservice" };

            process.StartInfo.CreateNoWindow = true;

            // Shell execute must be off for stream redirection and custom environment variables to
            // be allowed.
            process.StartInfo.UseShellExecute = false;

            process.StartInfo.RedirectStandardInput = true;

            process.StartInfo.RedirectStandardOutput = true;

            process.StartInfo.RedirectStandardError = true;

            // Passes this service host's process id to the child through its environment.
            process.StartInfo.EnvironmentVariables.Add("KINGCONNECTOR__PARENTPID", $"{Process.GetCurrentProcess().Id}");

            return process;
        }
    }
}
