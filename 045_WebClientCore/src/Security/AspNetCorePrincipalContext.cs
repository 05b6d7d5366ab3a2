/*
 * Resolves the current principal from, in order, an active user scope, the current HTTP request,
 * or the thread.
 */
using Microsoft.AspNetCore.Http;
using System.Security.Claims;
using Dalnetix.Security.Service.Contract;

namespace WebClient.Core.Security
{
	public class AspNetCorePrincipalContext : Dalnetix.Core.ISecurityPrincipalContex
	{
		private readonly IHttpContextAccessor _httpContextAccessor;

		public AspNetCorePrincipalContext(IHttpContextAccessor httpContextAccessor)
		{
			_httpContextAccessor = httpContextAccessor;
		}

		public System.Security.Principal.IPrincipal CurrentPrincipal
		{
			get
			{
				if (Dalnetix.Security.Service.Contract.BaseUserScopeFactory.Factory?.CurrentScope != null)
				{
					// The scope's user becomes a GenericPrincipal named by its login with no
					// roles, and it takes priority over the request's own user.
					return new System.Security.Principal.GenericPrincipal(new System.Security.Principal.GenericIdentity(Dalnetix.Security.Service.Contract.BaseUserScopeFactory.Factory.CurrentScope.User.Login), null);
				}
				if (this._httpContextAccessor?.HttpContext != null)
				{
					return this._httpContextAccessor.HttpContext.User;
				}
				else
				{
					return System.Threading.Thread.CurrentPrincipal;
				}
			}
			set
			{
				// HttpContext.User needs a ClaimsPrincipal, so the value is wrapped there, while
				// the thread gets the value as passed. No user scope is changed, so while one is
				// active the getter still returns the scope's user.
				ClaimsPrincipal newuser = value != null ? new ClaimsPrincipal(value) : null;
				if (_httpContextAccessor?.HttpContext != null)
				{
					_httpContextAccessor.HttpContext.User = newuser;
				}
				else
				{
					System.Threading.Thread.CurrentPrincipal = value;
				}
			}
		}

		private bool IsValidPrincipal(System.Security.Principal.IPrincipal princ)
		{
			return !string.IsNullOrEmpty(princ.GetName());
		}
	}
}
