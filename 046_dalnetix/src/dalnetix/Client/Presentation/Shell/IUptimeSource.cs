/*
 * Reports PC uptime as a TimeSpan and the application start as a DateTime, each with its own show
 * flag.
 */
using System;

namespace dalnetix.Client.Presentation.Shell
{
    public interface IUptimeSource
    {
        bool ShowPcUptime { get; }

        bool ShowAppUptime { get; }

        TimeSpan GetPcUptime();

        DateTime GetAppStartTime();
    }

    public enum UptimeLevel
    {
        Ok,
        Warning,
        Error,
    }
}
