using System;
using System.Collections.Generic;
using Dalnetix.Common.Business;
using Dalnetix.Common.Domain;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Common.Service.Contract.Settings;
using Spring.Util;

namespace Dalnetix.Security.Service.Filters
{
	/// <summary>
	/// On login, a past password expiration date sets MustBeChanged. The login is still accepted
	/// unless StrictExpiredLoginRejection is on.
	/// </summary>
	public class ExpirationCheck : IAuthenticationFilter
	{
        public Entitlements Entitlements { get; set; }
        public ICryptoProvider CryptoProvider { get; set; }
        public IIdentityStorage IdentityStorage { get; set; }

        /// <summary>
        /// Optional. Needed only for the StrictExpiredLoginRejection mitigation,
        /// which leaves rejecting expired logins to this filter.
        /// </summary>
        public ISettingsProvider<GeneralSettings> GeneralSettingsProvider { get; set; }

        public bool Process(IDictionary<string, string> param, FilterContext context)
        {
            // Expiration applies to regular login only.
            if (context.Scenario != AuthenticationScenario.Login)
                return true;

			string username = context.Username;

			AssertUtils.ArgumentHasText(username, "username");

			var user = Entitlements.GetActiveUser(username);
			// Requires context.User, which UserPasswordCheck sets only on a correct password.
			// Without it the filter rejects.
			if (user != null && context.User != null)
			{
                var expdate = Entitlements.GetPasswordExpirationDate(user);
                // No date means the password never expires. A date equal to the local now counts
                // as expired.
                if (expdate == null || expdate > DateTime.Now)
					return true;

                context.MustBeChanged = true;
                context.Messages.Add("msgPasswordExpiration");

                // With the mitigation on, the expired login is rejected here.
                return !(GeneralSettingsProvider?.Settings?.StrictExpiredLoginRejection ?? false);
			}

			return false;
		}
	}
}
