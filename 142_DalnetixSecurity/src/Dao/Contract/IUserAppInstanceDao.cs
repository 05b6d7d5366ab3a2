using System;
using Dalnetix.Core.Dao;
using Dalnetix.Security.Domain;

namespace Dalnetix.Security.Dao.Contract
{
    public interface IUserAppInstanceDao : IDao<UserAppInstance>
    {
        /// <summary>
        /// The user's live link to the app instance, or null.
        /// </summary>
        UserAppInstance Find(Guid appinstace, Guid userid);

        /// <summary>
        /// The user's enabled link to an app instance of the bundle (app id), or null.
        /// </summary>
        UserAppInstance Find(string appid, Guid userid);
    }
}
