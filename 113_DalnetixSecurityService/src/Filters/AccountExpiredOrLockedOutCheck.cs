using System.Collections.Generic;
using Dalnetix.Common.Business;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Common.Service.Contract.Settings;
using Spring.Util;

namespace Dalnetix.Security.Service.Filters
{
	/// <summary>
	/// Regular login rejects expired and locked-out accounts.
	///
	/// When the strict-expiration mitigation is enabled, an expired account is
	/// still accepted here and is rejected later by the expired login filter
	/// (ExpirationCheck), based on the password expiration date. Accounts
	/// locked out by failed login attempts are always rejected here.
	/// </summary>
	public class AccountExpiredOrLockedOutCheck : IAuthenticationFilter
	{
		public Entitlements Entitlements { get; set; }
		public ICryptoProvider CryptoProvider { get; set; }
		public IIdentityStorage IdentityStorage { get; set; }

		/// <summary>
		/// Optional. Needed only for the StrictExpiredLoginRejection mitigation.
		/// </summary>
		public ISettingsProvider<GeneralSettings> GeneralSettingsProvider { get; set; }

		/// <summary>
		/// Returns false for an unknown, inactive or locked user. UserPasswordCheck rejects once
		/// context.AccLocked is set, so this filter only has that effect if it runs before it.
		/// </summary>
		public bool Process(IDictionary<string, string> param, FilterContext context)
		{
			string username = context.Username;
			AssertUtils.ArgumentHasText(username, "username");
			AssertUtils.ArgumentNotNull(Entitlements, "Entitlements");

			var user = Entitlements.GetActiveUser(username);
			if (user == null)
			{
				// No message is added for an unknown or inactive user.
				return false;
			}

			// A missing provider or settings object counts as the mitigation being off.
			bool strictExpiration = GeneralSettingsProvider?.Settings?.StrictExpiredLoginRejection ?? false;

			// Outside regular login, or with the mitigation on, only lockouts
			// by failed login attempts are rejected here.
			bool accepted = context.Scenario != AuthenticationScenario.Login || strictExpiration
				? Entitlements.IsLockedOutByFailedAttempts(user)
				: Entitlements.IsAccountExpiredOrLockedOut(user);

			// Here accepted holds the locked or expired state, so the filter returns its negation.
			context.AccLocked = accepted;
			if (accepted)
				context.Messages?.Add("msgAccountLocked");

			return !accepted;
		}
	}
}
