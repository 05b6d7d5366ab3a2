// Stand-in for Serilog.Sinks.Grafana.Loki's LokiCredentials (not served): the basic-auth login of a
// Loki endpoint.
namespace Serilog.Sinks.Grafana.Loki
{
    public class LokiCredentials
    {
        public string Login { get; set; }
        public string Password { get; set; }
    }
}
