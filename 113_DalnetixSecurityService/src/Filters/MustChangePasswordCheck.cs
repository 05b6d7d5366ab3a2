/*
 * On login, flags an active user whose password must be changed by setting MustBeChanged and
 * adding "msgMustChangePassword". The login still passes. It fails when context.User is not set,
 * which UserPasswordCheck does, so this filter runs after that one.
 */
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.ModuleSettings;
using Dalnetix.Common.Business;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Spring.Util;
using System.Collections.Generic;

namespace Dalnetix.Security.Service.Filters
{
	public class MustChangePasswordCheck : IAuthenticationFilter
	{

		public Entitlements Entitlements { get; set; }

		public bool Process(IDictionary<string, string> param, FilterContext context)
		{
			// Force-change applies to regular login only.
			if (context.Scenario != AuthenticationScenario.Login)
				return true;

			string username = context.Username;

			AssertUtils.ArgumentHasText(username, "username");

			var user = Entitlements.GetActiveUser(username);
			if (user != null && context.User != null)
			{
				if (Entitlements.MustChangePassword(user))
				{
					context.MustBeChanged = true;
					context.Messages.Add("msgMustChangePassword");
				}

				return true;
			}

			return false;
		}
	}
}
