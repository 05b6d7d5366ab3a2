/*
 * Checks the active user's password and establishes the identity. On success it stores the user
 * DTO in IdentityStorage, sets the current principal, records a successful logon and puts the
 * password hash in context.Hash. On failure it records a failed attempt and clears the identity
 * and context.User. A password reset returns after context.User is set, with no password check.
 */
using Dalnetix.Core;
using Dalnetix.Common.Business;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Spring.Util;
using System.Collections.Generic;
using System.Security.Principal;
using Dalnetix.Security.Service.DTO.Helper;

namespace Dalnetix.Security.Service.Filters
{
	public class UserPasswordCheck : IAuthenticationFilter
	{
        public Entitlements Entitlements { get; set; }
        public ICryptoProvider CryptoProvider { get; set; }
        public IIdentityStorage IdentityStorage { get; set; }

		public bool Process(IDictionary<string, string> param, FilterContext context)
		{
			string username = context.Username;
			string password = context.Password;
			bool isHashed = context.IsHashed;

			AssertUtils.ArgumentHasText(username, "username");

			var userEntity = Entitlements.GetActiveUser(username);
			if (userEntity == null)
			{
				context.Messages.Add("msg_errlogin");
				return false;
			}

			// A lockout flagged earlier returns false before context.User is set and before any
			// logon status update.
			if (context.AccLocked)
				return false;

			var user = userEntity.CreateDto();
			context.User = user;

			// A password reset has no password to check.
			if (context.Scenario == AuthenticationScenario.PasswordReset)
				return true;

			AssertUtils.ArgumentHasText(password, "password");
			var valid = false;

			// isHashed tells Verify whether the password given is already a hash.
			if (CryptoProvider.Verify(password, userEntity.PasswordHash, isHashed))
			{
				IdentityStorage.Set(user);
				var gid = new GenericIdentity(user.Login);
				// The principal carries the user's login with no roles.
				SecurityPrincipalHelper.Context.CurrentPrincipal = new GenericPrincipal(gid, null);
				valid = true;

				int maxFailedAttempts = Entitlements.GetMaxLoginAttemptCount();
				// Success and failure both report to Entitlements with the configured maximum
				// attempt count.
				Entitlements.UpdateLogonStatus(userEntity, true, maxFailedAttempts);

				if (!isHashed)
				{
					// A plain password is hashed, so context.Hash always holds a hash.
					password = CryptoProvider.ComputeHash(password);
					// update hash to be saved on login history
				}

				context.Hash = password;
			}
			else
			{
				context.Messages.Add("msg_errlogin");

                int maxFailedAttempts = Entitlements.GetMaxLoginAttemptCount();
                Entitlements.UpdateLogonStatus(userEntity, false, maxFailedAttempts);

				IdentityStorage.Set(null);
				context.User = null;
			}

			return valid;
		}
	}
}
