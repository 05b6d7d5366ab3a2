using Dalnetix.Core.Dao;
using Dalnetix.Security.Domain;

namespace Dalnetix.Security.Dao.Contract
{
    public interface IAppInstanceDao : IDao<AppInstance>
    {
        /// <summary>
        /// The live app instance of the device fingerprint and bundle (app id), or null.
        /// </summary>
        AppInstance Find(string fp, string appid);
    }
}
