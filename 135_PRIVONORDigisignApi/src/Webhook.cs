/*
 * Holds one webhook's settings and metadata as settable properties, mostly nullable strings. The
 * empty constructor leaves every property unset, while the three-argument one fills only the
 * single event, url and status.
 */
using System.Net;
using System.Text.Json.Serialization;
using PRIVONOR.Configuration;
using Dalnetix.Common.Business;
using Newtonsoft.Json;
using Serilog;
using static System.Net.WebRequestMethods;

namespace PRIVONOR.DigisignApi
{
    public record Webhook
    {
        public Webhook()
        {
        }

        /// <summary>
        /// The @ prefix lets the C# keyword event serve as the parameter and property name; this
        /// constructor leaves the events array null.
        /// </summary>
        public Webhook(string @event, string url, string status) : this()
        {
            this.@event = @event;
            this.url = url;
            this.status = status;
        }

        public string? @event { set; get; }
        public string[]? events { set; get; }
        public string url { set; get; }
        public string status { set; get; }
        public string? secret { set; get; }
        public string? oAuthTokenEndpoint { set; get; }
        public string? oAuthClientId { set; get; }
        public string? faultyNotifiedAt { set; get; }
        public string? id { set; get; }
        public string? createdAt { set; get; }
        public string? updatedAt { set; get; }
    }
}
