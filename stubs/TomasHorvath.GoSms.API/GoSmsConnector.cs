// Stand-in for the GoSMS client's TomasHorvath.GoSms.API.GoSmsConnector (not served). No GoSMS server
// is reached from here: the connector keeps what it is given (endpoint, credentials, the token
// request and every message sent). The organization it reports has no channels, since only the
// server knows them.
using System.Collections.Generic;
using System.Net.Http;
using TomasHorvath.GoSms.API.Model;
using TomasHorvath.GoSms.API.Model.Organization;

namespace TomasHorvath.GoSms.API
{
    public class GoSmsConnector
    {
        private readonly string _baseUrl;
        private readonly string _clientId;
        private readonly string _clientSecret;
        private readonly bool _useRecepientFilter;
        private readonly HttpClient _httpClient;
        private readonly List<SmsMessage> _sent = new();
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
            return new OrganizationInfo();
        }

        public void SendSMS(SmsMessage message)
        {
            lock (_sent)
                _sent.Add(message);
        }
    }
}
