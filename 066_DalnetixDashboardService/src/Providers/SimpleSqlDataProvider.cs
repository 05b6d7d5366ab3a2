/*
 * SQL data provider that adds the current user's id to the query parameters under
 * "winClientUSER_ID". It does this only when the base provider's parameters do not already include
 * that name.
 */
using System.Collections.Generic;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Dashboard.Service.Contract;
using Dalnetix.Security.Service.Contract;

namespace Dalnetix.Dashboard.Service.Providers
{
    public class SimpleSqlDataProvider : BaseSqlDataProvider
    {
        readonly ISecurityService _securityService;

        public SimpleSqlDataProvider(ISecurityService securityService, ISQLRunnerDao sqlRunnerDao)
        {
            _securityService = securityService;
            // Assigns the inherited SQL runner used by the base provider.
            SQLRunnerDao = sqlRunnerDao;
        }

        public override Dictionary<string, object> GetParams(IDictionary<string, object> ctx)
        {
            Dictionary<string, object> res = base.GetParams(ctx);

            // A value already supplied under this name is kept, so the security service is
            // consulted only when it is absent.
            if (!res.ContainsKey("winClientUSER_ID"))
                res.Add("winClientUSER_ID", _securityService.CurrentUser.Id);

            return res;
        }
    }


}
