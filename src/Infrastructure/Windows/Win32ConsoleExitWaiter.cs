using System;
using System.Threading;

namespace ThreatProtectionService.Infrastructure.Windows
{
    public static class Win32ConsoleExitWaiter
    {
        /// <summary>
        /// Blocks until a key is pressed, or, with standard input redirected, until input arrives
        /// or ends, or until Ctrl+C; then calls <paramref name="onExit"/>.
        /// </summary>
        public static void CreateConsoleWindowWithExitCallBack(Action onExit)
        {
            using (var exit = new ManualResetEventSlim())
            {
                ConsoleCancelEventHandler cancel = (s, e) =>
                {
                    e.Cancel = true;
                    exit.Set();
                };
                Console.CancelKeyPress += cancel;
                new Thread(() =>
                {
                    if (Console.IsInputRedirected)
                        Console.In.Read();
                    else
                        Console.ReadKey(true);
                    exit.Set();
                }) { IsBackground = true }.Start();

                exit.Wait();
                Console.CancelKeyPress -= cancel;
            }

            onExit();
        }
    }
}
