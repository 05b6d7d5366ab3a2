// Stand-in for Serilog.Sinks.Grafana.Loki's LokiJsonTextFormatter (not served): writes each event as
// one JSON object with its rendered message, handing on to Serilog's JsonFormatter.
using System.IO;
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Formatting.Json;

namespace Serilog.Sinks.Grafana.Loki
{
    public class LokiJsonTextFormatter : ITextFormatter
    {
        private readonly JsonFormatter _json = new JsonFormatter(closingDelimiter: "", renderMessage: true);

        public void Format(LogEvent logEvent, TextWriter output)
        {
            _json.Format(logEvent, output);
        }
    }
}
