/*
 * Supplies the current user's DTO. It uses the base storage when that already holds one. Otherwise
 * it loads the active user named by the current principal through Entitlements and stores the
 * result with ImAdd for later calls.
 */
using Microsoft.AspNetCore.Http;
using Dalnetix.Core;
using Dalnetix.Common.Business;
using Dalnetix.Security.Service.Contract;
using System.Security.Principal;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Security.Service.Contract.DTO;

namespace WebClient.Core.Security
{
	public class AspNetCoreIdentityStorage : BaseWebSessionlessIdentityStorage
	{
		private readonly Entitlements _entitlements;
		private readonly IHttpContextAccessor _httpContextAccessor;

		public AspNetCoreIdentityStorage(Entitlements entitlements, IHttpContextAccessor httpContextAccessor)
		{
			_entitlements = entitlements;
			_httpContextAccessor = httpContextAccessor;
		}

		protected override bool HasHttpContext
		{
			get
			{
				// True only while an ASP.NET Core request is in progress on this flow.
				return _httpContextAccessor.HttpContext != null;
			}
		}

		protected override object ImGet()
		{
			object retval = base.ImGet();
			if (retval == null)
			{
				var user = SecurityPrincipalHelper.Context.CurrentPrincipal?.Identity?.Name;
				if (string.IsNullOrEmpty(user))
				{
					// Without a principal name there is no user to look up, so nothing is stored.
					return null;
				}
				retval = _entitlements.GetActiveUser(user)?.CreateDto();
				ImAdd(retval);
			}
			return retval;

		}

	}
}
