/*
 * Runs ThreatProtectionServiceApp in-process, with Console.Out swapped for a StringWriter and
 * Console.In for a reader that ends only when a test sets _keyPressed, then checks the log lines
 * in order. Tests that run Main on a thread wait for the exit prompt, act, then set _keyPressed
 * and join.
 */
using System;
using System.IO;
using System.Threading;
using Nord.Communication.Ipc.Discovery;
using Nord.Communication.Ipc.Routing.Server;
using NLog;
using NLog.Config;
using NLog.Targets;
using ThreatProtectionService.Api;
using ThreatProtectionService.Core.Interfaces;
using ThreatProtectionService.Core.Interfaces.CrashReporting;
using Xunit;

namespace ThreatProtectionService.Tests
{
    /// <summary>
    /// Runs the program as Program.Main does and reads what it writes to the console.
    /// </summary>
    public class ServiceTests
    {
        private readonly StringWriter _console = new StringWriter();
        private readonly ManualResetEventSlim _keyPressed = new ManualResetEventSlim();

        public ServiceTests()
        {
            Console.SetOut(_console);
            Console.SetIn(new WaitingReader(_keyPressed));
        }

        [Fact]
        public void Main_StopsProtection_WhenStandardInputEnds()
        {
            // Set first, so the exit waiter's read ends at once and Main shuts down straight away.
            _keyPressed.Set();

            Assert.Equal(0, new ThreatProtectionServiceApp().Main(new string[0]));

            // Startup lines come before the prompt and shutdown lines after it; the text also
            // fixes version 1.0.0 and a 64-bit process.
            AssertInOrder("File shield started", "service started [1.0.0]. Running as [64 bit] process",
                "Press any key to exit...", "Stopping Threat Protection...", "File shield stopped",
                "Stopping gRPC...", "DraviRel Threat Protection service stopping");
        }

        [Fact]
        public void Run_LogsAndReportsStartupFailure()
        {
            // An in-memory log and hand-built dependencies show what Run does when route setup
            // throws.
            var log = new MemoryTarget { Layout = "${message}" };
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(log);
            var crashReporting = new RecordingCrashReporting();
            var service = new Service(new LogFactory { Configuration = config }.GetLogger("Service"),
                new IThreatProtectionService[0], crashReporting, new FailingRouteLogger(), new PipeDiscovery(),
                new NordGrpcServerRouter());

            // Run must catch the failure itself: the test needs it both logged and sent to crash
            // reporting.
            service.Run();
            // Put back in case Run set a failure exit code for the process.
            Environment.ExitCode = 0;

            Assert.Contains(log.Logs, line => line.Contains("route setup failed"));
            Assert.Equal("route setup failed", crashReporting.Exception.Message);
        }

        [Fact]
        public void LastNordVpnAppChannelRemoval_StopsProtection()
        {
            var channels = Path.Combine(Path.GetTempPath(), "ipc-channels");
            var nordVpnApp = Directory.CreateDirectory(Path.Combine(channels, "NordVpnApp")).FullName;
            foreach (var leftover in Directory.GetFiles(nordVpnApp))
                File.Delete(leftover);
            // The pause lets anything logged for the deleted leftovers land before start, the
            // offset the absence check reads from.
            Thread.Sleep(500);
            var start = Output.Length;
            var app1 = CreateChannel(channels, "NordVpnApp", "test-app1");
            var app2 = CreateChannel(channels, "NordVpnApp", "test-app2");
            var other = CreateChannel(channels, "Other", "test-x");
            var main = StartMain(new ThreatProtectionServiceApp());

            // Removing the other capability's channel and one of the two same-capability channels
            // must not stop protection; the pause gives a stop time to appear.
            File.Delete(other);
            WaitFor("IPC channel removed: test-x [Other]");
            File.Delete(app1);
            WaitFor("IPC channel removed: test-app1 [NordVpnApp]");
            Thread.Sleep(300);
            Assert.DoesNotContain("Stopping Threat Protection...", Output.Substring(start));

            // Removing the last channel of that capability must stop protection, after the removal
            // is logged.
            File.Delete(app2);
            WaitFor("File shield stopped");
            AssertInOrder("IPC channel removed: test-app2 [NordVpnApp]", "Stopping Threat Protection...");
            _keyPressed.Set();
            main.Join();
        }

        [Fact]
        public void Terminate_StopsProtection()
        {
            // Terminate on an app whose Main never ran must still return 0.
            Assert.Equal(0, new ThreatProtectionServiceApp().Terminate());
            var app = new ThreatProtectionServiceApp();
            var main = StartMain(app);

            // Terminate stops protection while Main still waits on input; only _keyPressed below
            // ends Main.
            Assert.Equal(0, app.Terminate());

            AssertInOrder("Stopping Threat Protection...", "File shield stopped", "service stopping");
            Assert.Equal("dravirel-threatprotection-service-app", app.AppName);
            Assert.Equal(new Version(1, 0, 0), app.AppVersion);
            _keyPressed.Set();
            main.Join();
        }

        private string Output
        {
            get
            {
                // Console.SetOut wraps the writer in a synchronized TextWriter that locks on
                // itself, so this lock keeps other threads' writes out while the buffer is copied.
                lock (Console.Out)
                    return _console.ToString();
            }
        }

        private Thread StartMain(ThreatProtectionServiceApp app)
        {
            var main = new Thread(() => app.Main(new string[0]));
            main.Start();
            // The prompt means startup is done and Main sits in the exit waiter; the caller must
            // release and join the thread.
            WaitFor("Press any key to exit...");
            return main;
        }

        private static string CreateChannel(string channels, string capability, string pipeName)
        {
            // An empty file under <capability>/<pipe name> is a channel to PipeDiscovery, and
            // deleting it reports the removal.
            var channel = Path.Combine(Directory.CreateDirectory(Path.Combine(channels, capability)).FullName, pipeName);
            File.WriteAllText(channel, "");
            return channel;
        }

        private void WaitFor(string text)
        {
            // Polls for up to 10 seconds, failing with the whole output.
            Assert.True(SpinWait.SpinUntil(() => Output.Contains(text), 10000), $"\"{text}\" not in:\n{Output}");
        }

        private void AssertInOrder(params string[] lines)
        {
            var output = Output;
            var position = 0;
            foreach (var line in lines)
            {
                // Each search starts at the previous match's start, so lines must appear in the
                // given order, though one contained in the line before can match at the same
                // place.
                position = output.IndexOf(line, position, StringComparison.Ordinal);
                Assert.True(position >= 0, $"\"{line}\" not in order in:\n{output}");
            }
        }

        /// <summary>Standard input that ends only once the test presses its key.</summary>
        private class WaitingReader : TextReader
        {
            private readonly ManualResetEventSlim _keyPressed;

            public WaitingReader(ManualResetEventSlim keyPressed)
            {
                _keyPressed = keyPressed;
            }

            /// <summary>
            /// Blocks until the test sets _keyPressed, then reports end of input with -1.
            /// </summary>
            public override int Read()
            {
                _keyPressed.Wait();
                return -1;
            }
        }

        private class FailingRouteLogger : IIpcRouteLogger
        {
            public void Setup()
            {
                throw new InvalidOperationException("route setup failed");
            }
        }

        private class RecordingCrashReporting : ICrashReporting
        {
            public Exception Exception { get; private set; }

            public void SendException(Exception exception)
            {
                Exception = exception;
            }
        }
    }
}
