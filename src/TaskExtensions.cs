using System;
using System.Threading.Tasks;
using NLog;

namespace ThreatProtectionService
{
    public static class TaskExtensions
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Lets the task run on without waiting for it; a fault is logged, never thrown.
        /// </summary>
        public static async void SafeIgnore(this Task task, bool continueOnCapturedContext)
        {
            try
            {
                await task.ConfigureAwait(continueOnCapturedContext);
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }
        }
    }
}
