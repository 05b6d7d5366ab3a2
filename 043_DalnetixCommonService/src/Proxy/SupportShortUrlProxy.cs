/*
 * Proxy built on BaseProxy that exposes a single Hash call under the "Short/" route prefix. The
 * base constructor gets an EmptyUrlProvider, and the address comes from the overridden GetBaseUrl
 * instead.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Dalnetix.Common.Service.Contract.Proxy;
using Dalnetix.Common.Service.Settings;
using PRIVONOR.Proxy;
using Microsoft.Extensions.Logging;

namespace Dalnetix.Common.Service.Proxy
{
	public class SupportShortUrlProxy : BaseProxy, ISupportShortUrlProxy
	{
		private readonly SupportProxySettingsProvider _settings;

		/// <summary>
		/// The TokenServer value is read from the settings provider each time the base URL is
		/// requested, not captured once at construction.
		/// </summary>
		protected override Task<string> GetBaseUrl() =>
			Task.FromResult(_settings.Settings.TokenServer);

		public SupportShortUrlProxy(
			ILogger logger,
			IEnumerable<IHeaderProvider> headerProviders,
			IHttpClientFactory httpClientFactory,
			ICallFilter callFilter,
			SupportProxySettingsProvider settings
		) : base(logger, new EmptyUrlProvider(), "Short/", headerProviders, httpClientFactory, callFilter, "support-api")
		{
			_settings = settings;
			DebugLog(logger, _controller, httpClientFactory, callFilter);
		}

		public HashResult Hash(HashQuery q) =>
			Call<HashResult>(q, true, false, nameof(Hash));
	}
}
