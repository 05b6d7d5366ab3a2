/*
 * On login, sets PwdWarning and adds "msgPasswordWarnExpiration" once the active user's warning
 * date has passed. It never blocks a found user, but fails when context.User is missing.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Business;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Spring.Util;

namespace Dalnetix.Security.Service.Filters
{
	public class WarnExpirationCheck : IAuthenticationFilter
	{
        public Entitlements Entitlements { get; set; }
        public ICryptoProvider CryptoProvider { get; set; }
        public IIdentityStorage IdentityStorage { get; set; }

        public bool Process(IDictionary<string, string> param, FilterContext context)
        {
            // Expiration warnings apply to regular login only.
            if (context.Scenario != AuthenticationScenario.Login)
                return true;

			string username = context.Username;

			AssertUtils.ArgumentHasText(username, "username");

			var user = Entitlements.GetActiveUser(username);
			if (user != null && context.User != null)
			{

                var warnExpDate = Entitlements.GetPasswordWarnExpirationDate(user);

                // Example: a warning date of yesterday sets the flag. A null date or one still in
                // the future clears it.
                if (warnExpDate == null || warnExpDate > DateTime.Now)
                    context.PwdWarning = false;
                else
                {
                    context.PwdWarning = true;
                    context.Messages.Add("msgPasswordWarnExpiration");
                }

				return true;
			}

			return false;
		}
	}
}
