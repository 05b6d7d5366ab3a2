/*
 * HTTP client for the meeting token API, built on BaseProxy under the api/Twilio/ path. The base
 * address is not fixed: GetBaseUrl returns the current TokenServer from VirtualRepSettingsProvider
 * each time it is asked. Each public method forwards its arguments through the base Call helper.
 */
using Dalnetix.Social.Service.Contract.Proxy;
using Dalnetix.Social.Service.Settings;
using PRIVONOR.Proxy;
using Microsoft.Extensions.Logging;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dalnetix.Social.Service.Proxy
{
    public class TwilioProxy : BaseProxy, ITwilioProxy
    {
        private readonly VirtualRepSettingsProvider _settings;

        protected override Task<string> GetBaseUrl()
        {
            // The constructor gives the base an EmptyUrlProvider, so the address comes from this
            // override, and a null TokenServer yields a null base URL.
            return Task.FromResult(_settings.Settings.TokenServer);
        }
        public TwilioProxy(ILogger logger, IEnumerable<IHeaderProvider> headerProviders, IHttpClientFactory httpClientFactory, ICallFilter callFilter, VirtualRepSettingsProvider settings) : base(logger, new EmptyUrlProvider(), "api/Twilio/", headerProviders, httpClientFactory, callFilter, "support-api")
        {
            _settings = settings;
        }

        public string Get(string room, string identity, string customer)
        {
            // room, identity and customer are sent as named values; VirtualRepService uses the
            // returned string as the contact's token.
            return Call<string>(new Dictionary<string, object>() { { "room", room }, { "identity", identity }, { "customer", customer } }, false);
        }

        public CreateMeetResult Meet(CreateMeetQuery q)
        {
            // Unlike Get, these calls pass the member name as method along with the argument
            // object.
            return Call<CreateMeetResult>(q, true, method: nameof(Meet));
        }

        public MeetInfo Info(string hash)
        {
            return Call<MeetInfo>(hash, true, method: nameof(Info));
        }

        public MeetInfo FindMeet(string hash)
        {
            return Call<MeetInfo>(hash, true, method: nameof(FindMeet));
        }
    }
}
