// Stand-in for NHibernate.Logging.Serilog's SerilogLoggerFactory (not served): hands NHibernate's
// loggers on to Serilog's global Log.Logger, with the logger name as SourceContext.
using NHibernate;
using Serilog.Core;

namespace NHibernate.Logging.Serilog
{
    public class SerilogLoggerFactory : INHibernateLoggerFactory
    {
        public INHibernateLogger LoggerFor(string keyName)
        {
            return new SerilogLogger(global::Serilog.Log.ForContext(Constants.SourceContextPropertyName, keyName));
        }

        public INHibernateLogger LoggerFor(System.Type type)
        {
            return new SerilogLogger(global::Serilog.Log.ForContext(type));
        }
    }
}
