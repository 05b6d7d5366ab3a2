// Part of the Serilog.Sinks.Grafana.Loki stand-in (not served). No Loki server is reached from here:
// the sink keeps the endpoint, labels and credentials it is given and queues each event, formatted
// with the given formatter, dropping the oldest once the queue limit is reached.
using System;
using System.Collections.Generic;
using System.IO;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;

namespace Serilog.Sinks.Grafana.Loki
{
    internal sealed class LokiSink : ILogEventSink
    {
        private readonly string _uri;
        private readonly IEnumerable<string> _propertiesAsLabels;
        private readonly LokiCredentials _credentials;
        private readonly int? _queueLimit;
        private readonly TimeSpan? _period;
        private readonly ITextFormatter _textFormatter;
        private readonly Queue<string> _queue = new();

        public LokiSink(string uri, IEnumerable<string> propertiesAsLabels, LokiCredentials credentials, int? queueLimit, TimeSpan? period, ITextFormatter textFormatter)
        {
            _uri = uri;
            _propertiesAsLabels = propertiesAsLabels;
            _credentials = credentials;
            _queueLimit = queueLimit;
            _period = period;
            _textFormatter = textFormatter;
        }

        public void Emit(LogEvent logEvent)
        {
            var line = new StringWriter();
            _textFormatter.Format(logEvent, line);
            lock (_queue)
            {
                if (_queueLimit is int limit && _queue.Count >= limit)
                    _queue.Dequeue();
                _queue.Enqueue(line.ToString());
            }
        }
    }
}
