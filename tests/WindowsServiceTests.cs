/*
 * Launches the built service DLL through dotnet as a child process and checks how it launches,
 * relaunches and stops the agent. Each line of connector-exitcodes is taken as one launch's exit
 * code: two lines give two entries in connector.log, where each launch records its arguments.
 * Service owns the temporary folder and the process. Start launches it, and WaitFor or WaitForExit
 * then read the standard-error text, which is gathered under a lock. Dispose kills any process
 * tree still running and deletes the folder. To stop the service, the tests send signal 15
 * (SIGTERM) through libc kill.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace King.Tests;

/// <summary>
/// Starts the built service from its own output folder, with the agent stand-in beside it, in a
/// temporary working directory where connector-exitcodes drives the agent.
/// </summary>
public class WindowsServiceTests
{
    /// <summary>
    /// Four levels up from the test output folder, then the service project's bin folder. The
    /// build-configuration folder is taken from the name of the test output's parent folder.
    /// </summary>
    private static readonly string ServiceDll = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory,
        "../../../../002_WindowsService/bin", new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name, "net10.0/King.Connector.WindowsService.dll"));

    [DllImport("libc", SetLastError = true)]
    private static extern int kill(int pid, int signal);

    private sealed class Service : IDisposable
    {
        public readonly string Dir = Directory.CreateTempSubdirectory("king-service-").FullName;
        private readonly StringBuilder _errors = new();
        public Process Process;

        public Service(params string[] exitCodes)
        {
            // Without the file, the agent keeps running until it is stopped, which the ctrl-c test
            // relies on.
            if (exitCodes.Length > 0)
                File.WriteAllLines(Path.Combine(Dir, "connector-exitcodes"), exitCodes);
        }

        public Service Start(Action<ProcessStartInfo> configure = null)
        {
            var info = new ProcessStartInfo("dotnet") { WorkingDirectory = Dir, RedirectStandardError = true, RedirectStandardOutput = true };
            info.ArgumentList.Add(ServiceDll);
            info.Environment["DOTNET_ENVIRONMENT"] = "Development";
            info.Environment.Remove("KINGCONNECTOR__PARENTPID");
            info.Environment.Remove("KingGatewayConfig");
            configure?.Invoke(info);
            Process = Process.Start(info)!;
            Process.ErrorDataReceived += (_, e) => { lock (_errors) _errors.AppendLine(e.Data); };
            // Standard output is read and thrown away so the pipe never fills. Standard error is
            // kept because WaitFor searches it.
            Process.OutputDataReceived += (_, _) => { };
            Process.BeginErrorReadLine();
            Process.BeginOutputReadLine();
            return this;
        }

        public string Errors { get { lock (_errors) return _errors.ToString(); } }

        public Match WaitFor(string pattern)
        {
            Match found = Match.Empty;
            // At most 300 polls of 100 ms each, about 30 seconds. Each poll matches against the
            // whole text gathered so far.
            for (var i = 0; i < 300 && !found.Success; i++)
            {
                Thread.Sleep(100);
                found = Regex.Match(Errors, pattern);
            }
            Assert.True(found.Success, Errors);
            return found;
        }

        public int WaitForExit()
        {
            Assert.True(Process.WaitForExit(60_000), "The service did not end. " + Errors);
            // The call with a timeout can return before the asynchronous readers finish. The call
            // without one waits for the redirected streams to drain.
            Process.WaitForExit();
            return Process.ExitCode;
        }

        public string[] AgentStarts => File.ReadAllLines(Path.Combine(Dir, "connector.log"));

        public void Dispose()
        {
            // Kill(true) ends the whole process tree, including any agent still running.
            if (!Process.HasExited)
                Process.Kill(true);
            Directory.Delete(Dir, true);
        }
    }

    [Fact]
    public void Exit_code_2_relaunches_the_agent_after_5_seconds_and_0_stops_the_service()
    {
        using var service = new Service("2", "0");
        var clock = Stopwatch.StartNew();
        service.Start();

        Assert.Equal(0, service.WaitForExit());
        // At least five seconds passed, which shows the pause before the agent was relaunched.
        Assert.True(clock.Elapsed >= TimeSpan.FromSeconds(5));
        // Both launches get the same arguments, with the parent PID set to the service's own
        // process id.
        var expected = $"--startuptype windowsservice KINGCONNECTOR__PARENTPID={service.Process.Id}";
        Assert.Equal(new[] { expected, expected }, service.AgentStarts);
    }

    [Fact]
    public void Exit_code_1_stops_the_service()
    {
        using var service = new Service("1").Start();

        Assert.Equal(0, service.WaitForExit());
        Assert.Single(service.AgentStarts);
    }

    [Fact]
    public void Exit_code_3_ends_the_service_with_exit_code_1()
    {
        using var service = new Service("3").Start();

        // Agent exit code 3 makes the service itself end with 1.
        Assert.Equal(1, service.WaitForExit());
        Assert.Single(service.AgentStarts);
    }

    [Fact]
    public void Stopping_the_service_sends_the_agent_ctrl_c()
    {
        using var service = new Service().Start();
        // The agent's PID is read from the log line so the test can check that the agent also ends
        // after the service stops.
        var started = service.WaitFor(@"KING Connector has started with PID ID (\d+)");
        var agent = Process.GetProcessById(int.Parse(started.Groups[1].Value));

        Assert.Equal(0, kill(service.Process.Id, 15));

        Assert.Equal(0, service.WaitForExit());
        Assert.True(agent.WaitForExit(1000));
        Assert.Contains("KING Connector ended, exitcode: 0", service.Errors);
    }

    [Fact]
    public void A_stop_during_the_pause_before_a_relaunch_starts_no_new_agent()
    {
        using var service = new Service("2").Start();
        // Waiting for the first agent to end with 2 puts the stop inside the pause before
        // relaunch.
        service.WaitFor("KING Connector ended, exitcode: 2");

        Assert.Equal(0, kill(service.Process.Id, 15));

        Assert.Equal(0, service.WaitForExit());
        Assert.Single(service.AgentStarts);
    }

    [Fact]
    public void An_agent_that_writes_more_than_a_pipe_holds_still_ends()
    {
        using var service = new Service("0");
        // One MiB (1 << 20 bytes) of output, more than a pipe holds. The test expects the service
        // to end anyway.
        File.WriteAllText(Path.Combine(service.Dir, "connector-output"), new string('x', 1 << 20));
        service.Start();

        Assert.Equal(0, service.WaitForExit());
    }

    [Fact]
    public void A_parent_pid_already_set_ends_the_service_with_exit_code_2()
    {
        using var service = new Service("0").Start(info => info.Environment["KINGCONNECTOR__PARENTPID"] = "1");

        Assert.Equal(2, service.WaitForExit());
        // With a parent PID already set, the service ends before any agent is launched, so
        // connector.log is never written.
        Assert.False(File.Exists(Path.Combine(service.Dir, "connector.log")));
    }

    [Fact]
    public void The_machine_config_file_turns_on_the_rolling_log_file()
    {
        using var service = new Service("0");
        var config = Path.Combine(service.Dir, "gateway.json");
        // The doubled braces in the interpolated string are literal JSON braces.
        File.WriteAllText(config, $"{{ \"ProxyLogOutput\": \"File\", \"LogFile\": \"{Path.Combine(service.Dir, "service.log")}\" }}");
        service.Start(info => info.Environment["KingGatewayConfig"] = config);

        Assert.Equal(0, service.WaitForExit());
        var logFile = Assert.Single(Directory.GetFiles(service.Dir, "Service_service*.log"));
        // FileShare.ReadWrite lets the file open even while another handle still has it open for
        // writing.
        using var reader = new StreamReader(new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        Assert.Contains("KING Connector ended, exitcode: 0", reader.ReadToEnd());
    }
}
