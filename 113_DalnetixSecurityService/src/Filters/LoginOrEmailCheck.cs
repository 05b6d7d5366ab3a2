/*
 * Allows login with an email address in place of a login name. When no active user has the given
 * name, the value is looked up as an email. Only a single match rewrites context.Username to that
 * user's login for later filters, while zero or several matches fail.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Business;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Spring.Util;

namespace Dalnetix.Security.Service.Filters
{
	public class LoginOrEmailCheck : IAuthenticationFilter
	{
		public Entitlements Entitlements { get; set; }

		public bool Process(IDictionary<string, string> param, FilterContext context)
		{
			string username = context.Username;

			AssertUtils.ArgumentHasText(username, "username");

			var user = Entitlements.GetActiveUser(username);
			var proceed = true;

			if (user == null)
			{
				proceed = false;

				var users = Entitlements.GetUsersByEmail(username);
                // Example: two accounts sharing one email give Count 2, so the login fails.
                if (users != null && users.Count() == 1)
				{
					user = users.First();
					proceed = true;
					context.Username = user.Login;
				}
			}

			return proceed;
		}
	}
}
