using System;
using System.Threading;

namespace Welvolor.Dalnetix.AdminTool.Common.Utils
{
    /// <summary>
    /// Runs an action again when it throws.
    /// </summary>
    public static class RetryHelper
    {
        /// <summary>
        /// Runs action up to attempts times (at least once), waiting delayMilliseconds between
        /// attempts; the exception of the last attempt is rethrown.
        /// </summary>
        public static void Retry(int attempts, Action action, int delayMilliseconds)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    action();
                    return;
                }
                catch (Exception) when (attempt < attempts)
                {
                    if (delayMilliseconds > 0)
                        Thread.Sleep(delayMilliseconds);
                }
            }
        }
    }
}
