using System;
using System.Threading.Tasks;
using TelsaVio.Client.Win.Base.Services;
using Serilog;

namespace welvolor.dalnetix.Client.Win.App.Objects
{
    /// <summary>
    /// Keeps the session's system messages (home page) current: after a synchronization they are
    /// read again from the local database, off the UI thread.
    /// </summary>
    public static class SystemMessagesChecker
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(SystemMessagesChecker));

        /// <summary>
        /// Fire-and-forget: the messages are reloaded on the thread pool; a failure is logged and
        /// the previous messages stay.
        /// </summary>
        public static void ReloadSystemMessagesInBackground()
        {
            Task.Run(() =>
            {
                try
                {
                    AppSession.Instance.ReloadSystemMessages();
                }
                catch (Exception ex)
                {
                    Log.Warning(ex, "Reloading the system messages failed");
                }
            });
        }
    }
}
