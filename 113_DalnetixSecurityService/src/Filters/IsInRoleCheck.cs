/*
 * Admits a user by role membership in every scenario. With RevokeAccessToMembers false only
 * members of RoleName pass, and with it true only non-members pass. A denial adds "msg_errlogin".
 */
using Dalnetix.Security.Service.Contract;
using Serilog;
using System.Collections.Generic;

namespace Dalnetix.Security.Service.Filters
{
	public class IsInRoleCheck : IAuthenticationFilter
	{
		private static readonly ILogger Log = Serilog.Log.ForContext<IsInRoleCheck>();

		public ISecurityService SecurityService { get; set; }
		public string RoleName { get; set; }

		public bool RevokeAccessToMembers { get; set; }

		public bool Process(IDictionary<string, string> param, FilterContext context)
		{
			bool memberOfRole = SecurityService.IsUserInRole(context.Username, RoleName);

			// returns true if any of these are matched
			// don't revoke & is member
			// revoke & not is member
			bool allowAccess = RevokeAccessToMembers ? !memberOfRole : memberOfRole;

			Log.Information("User {0} is{1} member of role {2}, access to application is {3}", context.Username, memberOfRole ? "" : " not", RoleName, allowAccess ? "permitted" : "denied");

			if (!allowAccess)
			{
				context.Messages.Add("msg_errlogin");
			}

			return allowAccess;
		}
	}
}
