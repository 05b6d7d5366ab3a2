// Part of the NHibernate.Logging.Serilog stand-in (not served): writes NHibernate's log calls to a
// Serilog logger, the format's {0}-style holes becoming positional properties.
using System;
using NHibernate;
using Serilog;
using Serilog.Events;

namespace NHibernate.Logging.Serilog
{
    internal sealed class SerilogLogger : INHibernateLogger
    {
        private readonly ILogger _logger;

        public SerilogLogger(ILogger logger)
        {
            _logger = logger;
        }

        public void Log(NHibernateLogLevel logLevel, NHibernateLogValues state, Exception exception)
        {
            if (ToSerilog(logLevel) is LogEventLevel level)
                _logger.Write(level, exception, state.Format, state.Args);
        }

        public bool IsEnabled(NHibernateLogLevel logLevel)
        {
            return ToSerilog(logLevel) is LogEventLevel level && _logger.IsEnabled(level);
        }

        private static LogEventLevel? ToSerilog(NHibernateLogLevel logLevel) => logLevel switch
        {
            NHibernateLogLevel.Trace => LogEventLevel.Verbose,
            NHibernateLogLevel.Debug => LogEventLevel.Debug,
            NHibernateLogLevel.Info => LogEventLevel.Information,
            NHibernateLogLevel.Warn => LogEventLevel.Warning,
            NHibernateLogLevel.Error => LogEventLevel.Error,
            NHibernateLogLevel.Fatal => LogEventLevel.Fatal,
            _ => null,
        };
    }
}
