// Stand-in for Serilog.Sinks.Grafana.Loki's WriteTo.GrafanaLoki (not served): adds the stand-in
// LokiSink, which keeps what it is given since no Loki server is here.
using System;
using System.Collections.Generic;
using Serilog.Configuration;
using Serilog.Formatting;

namespace Serilog.Sinks.Grafana.Loki
{
    public static class LoggerConfigurationLokiExtensions
    {
        public static LoggerConfiguration GrafanaLoki(
            this LoggerSinkConfiguration sinkConfiguration,
            string uri,
            IEnumerable<string> propertiesAsLabels = null,
            LokiCredentials credentials = null,
            int? queueLimit = null,
            TimeSpan? period = null,
            ITextFormatter textFormatter = null)
        {
            return sinkConfiguration.Sink(new LokiSink(uri, propertiesAsLabels, credentials, queueLimit, period, textFormatter ?? new LokiJsonTextFormatter()));
        }
    }
}
