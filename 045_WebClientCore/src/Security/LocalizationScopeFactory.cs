/*
 * Keeps a stack of localization scopes for each async flow. CallContext holds the current scope
 * under a fixed key. Each new scope remembers the current one as its prior and replaces it, and
 * disposing restores the nearest prior scope not yet disposed.
 */
using Dalnetix.Core.Localization;

namespace WebClient.Core.Security
{
	public class LocalizationScopeFactory : BaseLocalizationScopeFactory
	{
		public static readonly string name = "__localizationscope__";

		public override ILocalizationScope CreateScope(bool enabled, System.Globalization.CultureInfo culture)
		{
			return new LocalizationScope(enabled, culture);
		}

		public override ILocalizationScope CurrentScope
		{
			get { return CallContext.GetData(name) as ILocalizationScope; }
			set { CallContext.SetData(name, value); }
		}
	}

	public class LocalizationScope : ILocalizationScope
	{
		private readonly ILocalizationScope _priorScope;
		private readonly bool _enabled;
		private readonly System.Globalization.CultureInfo _culture;
		private bool _isDisposed;

		public bool Enabled => _enabled;

		public System.Globalization.CultureInfo Culture => _culture;

		public ILocalizationScope PriorScope => _priorScope;

		/// <summary>
		/// Construction itself makes the scope current, so it is paired with Dispose, for example
		/// in a using block, to restore the prior one.
		/// </summary>
		public LocalizationScope(bool enabled, System.Globalization.CultureInfo culture)
		{
			_isDisposed = true;

			_enabled = enabled;
			_culture = culture;
			_priorScope = BaseLocalizationScopeFactory.Factory.CurrentScope;

			_isDisposed = false;
			BaseLocalizationScopeFactory.Factory.CurrentScope = this;
		}

		public void Dispose()
		{
			if (!IsDisposed)
			{
				// Disposing out of order is handled. With A created and then B, disposing A only
				// marks it, and disposing B later walks past A to A's prior.
				if (BaseLocalizationScopeFactory.Factory.CurrentScope == this)
				{
					ILocalizationScope prior = _priorScope;
					while (prior != null && prior.IsDisposed)
					{
						prior = prior.PriorScope;
					}
					BaseLocalizationScopeFactory.Factory.CurrentScope = prior;
				}
				_isDisposed = true;
			}
		}

		public bool IsDisposed => _isDisposed;
	}
}
