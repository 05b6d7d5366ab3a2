/*
 * Windows client version of the app info manager: GetVersion builds an AppInfo from GetAppId,
 * which reads the client id from AppSession, and from the Windows client version taken from
 * BaseException.
 */
using System;
using Dalnetix.Core.Server;

namespace welvolor.dalnetix.Client.Win.Base.Services
{
    public class WinAppInfoManager : BaseAppInfoManager
    {

        public override AppInfo GetVersion()
        {
            return new AppInfo
            {
                AppId = GetAppId(),
                Version = TelsaVio.Shared.BaseException.GetWinClientVersion()
            };
        }

        public override string GetAppId()
        {
            return TelsaVio.Client.Win.Base.Services.AppSession.Instance.AppClientId;
        }
    }
}
