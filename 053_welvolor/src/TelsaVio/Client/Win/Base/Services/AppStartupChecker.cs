using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// Runs application-startup checks. Each check is fault-isolated and independent, so the observer
    /// subscribers run concurrently, throttled by a <see cref="SemaphoreSlim"/>. This lets slow checks
    /// overlap instead of adding up, while still capping how many run at once.
    /// <para>
    /// To group checks that must run in a specific order, combine them into one subscriber with
    /// <see cref="Sequence"/> — that group then counts as a single parallel check.
    /// </para>
    /// </summary>
    public class AppStartupChecker
    {
        /// <summary>Maximum number of checks executing at the same time.</summary>
        private const int MaxParallelChecks = 3;

        private static readonly ILogger Log = Serilog.Log.ForContext<AppStartupChecker>();

        /// <summary>Singleton instance of the checker.</summary>
        public static AppStartupChecker Instance { get; } = new AppStartupChecker();

        /// <summary>
        /// Defines delegate for the startup check event handler.
        /// </summary>
        /// <param name="e">Event arguments containing the application session information.</param>
        public delegate void AppStartupCheckEventHandler(AppStartupCheckEventArgs e);

        /// <summary>
        /// Event that occurs when an application startup check is performed.
        /// </summary>
        public event AppStartupCheckEventHandler OnAppStartupCheckEvent;

        /// <summary>
        /// Event arguments for the application startup check event.
        /// </summary>
        public class AppStartupCheckEventArgs : EventArgs
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="AppStartupCheckEventArgs"/> class.
            /// </summary>
            /// <param name="appSession">The application session object containing current session information.</param>
            public AppStartupCheckEventArgs(AppSession appSession)
            {
                AppSession = appSession;
            }

            /// <summary>
            /// Gets the current application session.
            /// </summary>
            /// <value>
            /// An <see cref="AppSession"/> instance representing the current application session.
            /// </value>
            public AppSession AppSession { get; }
        }

        private AppStartupChecker()
        {
        }

        /// <summary>
        /// Runs every subscribed startup check, each on its own task, at most
        /// <see cref="MaxParallelChecks"/> at a time. Returns without waiting for them to finish.
        /// </summary>
        public void Check()
        {
            // Snapshotting the invocation list means handlers added or removed while Check is
            // running do not affect this run, and each handler becomes its own task rather than
            // one multicast call.
            var checks = OnAppStartupCheckEvent?.GetInvocationList().Cast<AppStartupCheckEventHandler>().ToList();
            if (checks is null || checks.Count == 0)
            {
                return;
            }

            // The caller's culture is copied onto whichever worker thread runs each check.
            var culture = Thread.CurrentThread.CurrentCulture;
            var uiCulture = Thread.CurrentThread.CurrentUICulture;
            var appSession = AppSession.Instance;
            // One args instance is shared by every check, so checks running concurrently see the
            // same AppSession object.
            var args = new AppStartupCheckEventArgs(appSession);
            var throttle = new SemaphoreSlim(MaxParallelChecks);

            // Fire and forget so the calling thread does not wait. Each task only acquires the throttle
            // permit once it actually starts, so at most MaxParallelChecks checks execute at the same time.
            foreach (var check in checks)
            {
                // The task is discarded; no exception escapes because Run catches everything a
                // check throws.
                _ = Task.Run(
                    async () =>
                    {
                        // Each task blocks here until one of the MaxParallelChecks permits is
                        // free; with five checks, three run and two wait without holding a thread.
                        // The semaphore is local to this call, so calling Check again starts a
                        // separate pool of three.
                        await throttle.WaitAsync().ConfigureAwait(false);
                        try
                        {
                            // Worker pool threads do not carry the caller's culture, so without
                            // these two lines checks would format numbers, dates and resource
                            // strings using whatever culture the pool thread last had.
                            Thread.CurrentThread.CurrentCulture = culture;
                            Thread.CurrentThread.CurrentUICulture = uiCulture;
                            Run(check, args);
                        }
                        finally
                        {
                            // Release sits in finally so a permit is returned even if setting the
                            // culture throws; a lost permit would leave later checks waiting
                            // forever.
                            throttle.Release();
                        }
                    });
            }
        }

        /// <summary>
        /// Combines handlers into a single handler that runs them in the order given, one after another,
        /// while the group as a whole still runs in parallel with the other checks.
        /// </summary>
        /// <example>
        /// <code>
        /// OnAppStartupCheckEvent += AppStartupChecker.Sequence(FirstCheck, SecondCheck);
        /// </code>
        /// </example>
        public static AppStartupCheckEventHandler Sequence(params AppStartupCheckEventHandler[] checks)
        {
            return (e) =>
            {
                // The checks run in the order given on the same thread, each wrapped in Run, so a
                // failing check is logged and the following checks in the group still run.
                foreach (var check in checks)
                {
                    Run(check, e);
                }
            };
        }

        private static void Run(AppStartupCheckEventHandler check, AppStartupCheckEventArgs args)
        {
            // DeclaringType is null for some dynamically created methods, which gives a name
            // starting with a dot.
            var name = $"{check.Method.DeclaringType?.Name}.{check.Method.Name}";
            var stopwatch = Stopwatch.StartNew();
            try
            {
                check(args);
                // Elapsed is logged only on success; failures log the exception without timing.
                Log.Debug("Startup check {Check} took {Elapsed} ms", name, stopwatch.ElapsedMilliseconds);
            }
            catch (Exception ex)
            {
                // One failing check must not take down the rest, and the task is fire-and-forget, so
                // this is the only place these exceptions would otherwise be observed.
                Log.Error(ex, "Startup check {Check} failed", name);
            }
        }
    }
}
