/*
 * Typed HTTP client for token operations on the landing-site service, built on BaseProxy. The
 * constructor hands the route prefix, named client, header providers and call filter to the base.
 * Each of the four methods forwards its single argument as the payload of BaseProxy.CallAsync with
 * the same two flags and awaits a TokenResultDto. The methods differ only in the type of the
 * payload they send.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.Proxy;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Proxy;

namespace Dalnetix.ActivityCR.Service.Proxy
{
    /// <summary>
    /// Client for the landing-site service; every call goes under the "landingsite/" route on the
    /// "dalnetix-api" base URL.
    /// </summary>
    public class LandingSiteProxy : BaseProxy, ILandingSiteProxy
    {
        public LandingSiteProxy(ILogger<LandingSiteProxy> log, IEnumerable<PRIVONOR.Proxy.IHeaderProvider> headerProviders, IHttpClientFactory httpClientFactory, ICallFilter callFilter, IBaseUrlProvider provider)
                : base(log, provider, "landingsite/", headerProviders, httpClientFactory, callFilter, "dalnetix-api")
        {
        }

        public async Task<TokenResultDto> ShareAndGet(TokenDto token, CancellationToken ct = default)
        {
            // ConfigureAwait(false) lets the continuation resume without capturing the caller's
            // synchronization context.
            return await base.CallAsync<TokenResultDto>(token, ct, true, false).ConfigureAwait(false);
        }
        public async Task<TokenResultDto> CreateActionToken(ActionTokenDto token, CancellationToken ct = default)
        {
            return await base.CallAsync<TokenResultDto>(token, ct, true, false).ConfigureAwait(false);
        }
        public async Task<TokenResultDto> Revoke(string hash, CancellationToken ct = default)
        {
            // Revoke sends the bare hash string as its payload instead of a DTO.
            return await base.CallAsync<TokenResultDto>(hash, ct, true, false).ConfigureAwait(false);
        }
        public async Task<TokenResultDto> Extend(ExtendTokenDto token, CancellationToken ct = default)
        {
            return await base.CallAsync<TokenResultDto>(token, ct, true, false).ConfigureAwait(false);
        }
    }
}
