/*
 * Supplies the application's identity values to the base provider: a fixed name, an empty type,
 * the current session user's id, the Windows client version, the session's data territory and an
 * empty DLL list.
 */
using System;
using PRIVONOR.Configuration.ApplicationInfo;
using TelsaVio.Client.Win.Base.Services;

namespace welvolor.dalnetix.Client.Win.Base.Services
{
	public class AppInfoProvider : BasicAppInfoProvider
	{
		public override string GetApplicationName() => "Dalnetix Win";
		public override string GetApplicationType() => "";

		public override string GetCurrentUserId()
		{
			try
			{
				Guid userID = AppSession.Instance.CurrentUser.Values.Id;
				return userID.ToString();
			}
			catch
			{
				// Any exception while reading the session user is swallowed, and the id is
				// reported as "?".
				return "?";
			}
		}

		public override string GetVersion()
		{
			return TelsaVio.Shared.BaseException.GetWinClientVersion();
		}

		public override string GetTerritory()
		{
			return AppSession.Instance.SystemInfo.Values.DataTeritory;
		}

		public override string GetDLLs()
		{
			return string.Empty;
		}
	}
}
