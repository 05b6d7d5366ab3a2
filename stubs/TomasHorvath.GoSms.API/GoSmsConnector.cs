// Stand-in for the GoSMS client's TomasHorvath.GoSms.API.GoSmsConnector (not served). No GoSMS server
// is reached from here: the connector plays the gateway. It keeps what it is given (endpoint,
// credentials, the token request) and every message sent, in one outbox for the whole process, as
// each send makes a new connector. The organization's channels come from the GOSMS_CHANNELS
// environment variable, "name=id" pairs separated by ';' (a name alone takes its position as id);
// where none is set, the account has one plain channel, id 1, under the name the client's
// GoSmsChannel asks for by default ("AFP").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using TomasHorvath.GoSms.API.Model;
using TomasHorvath.GoSms.API.Model.Organization;

namespace TomasHorvath.GoSms.API
{
    public class GoSmsConnector
    {
        private static readonly List<SmsMessage> Sent = new();

        private readonly string _baseUrl;
        private readonly string _clientId;
        private readonly string _clientSecret;
        private readonly bool _useRecepientFilter;
        private readonly HttpClient _httpClient;
        private string _tokenScope;

        public GoSmsConnector(string baseUrl, string clientId, string clientSecret, bool useRecepientFilter, HttpClient httpClient)
        {
            _baseUrl = baseUrl;
            _clientId = clientId;
            _clientSecret = clientSecret;
            _useRecepientFilter = useRecepientFilter;
            _httpClient = httpClient;
        }

        public void GetAppToken(string scope)
        {
            _tokenScope = scope;
        }

        public OrganizationInfo GetOrganizationInfo()
        {
            var setting = Environment.GetEnvironmentVariable("GOSMS_CHANNELS");
            if (string.IsNullOrWhiteSpace(setting))
                setting = "AFP=1";
            var channels = setting.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select((entry, index) =>
                {
                    var parts = entry.Split('=', 2, StringSplitOptions.TrimEntries);
                    return new OrganizationChannel { name = parts[0], id = parts.Length > 1 ? int.Parse(parts[1]) : index + 1 };
                });
            return new OrganizationInfo { channels = channels.ToList() };
        }

        public void SendSMS(SmsMessage message)
        {
            lock (Sent)
                Sent.Add(message);
        }
    }
}
