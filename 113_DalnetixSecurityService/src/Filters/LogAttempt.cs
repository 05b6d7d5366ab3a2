/*
 * Writes a login history entry on login, marked with context.Result as its success flag. It fails
 * when context.AppInstance or context.User is missing, or when no user-app link exists for them.
 * It therefore depends on a filter such as AppInstanceLog having set those values.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Security.Dao.Contract;
using Dalnetix.Security.Domain;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using System.Collections.Generic;

namespace Dalnetix.Security.Service.Filters
{
    public class LogAttempt : IAuthenticationFilter
    {
        public ILoginHistoryDao LoginHistoryDao { get; set; }
        public IUserAppInstanceDao UserAppInstanceDao { get; set; }
        public bool Process(IDictionary<string, string> param, FilterContext context)
        {
            if (context.Scenario != AuthenticationScenario.Login)
                return true;

            var app_instance_id = context.AppInstance;
            var user = context.User;
            if (!app_instance_id.HasValue || user == null)
                return false;

            LoginHistory history = new LoginHistory();

            var uai = UserAppInstanceDao.Find(context.AppInstance.Value, context.User.Id);
            if (uai == null)
                return false;

            // History refers to the link by Id only.
            history.UserAppInstance = new UserAppInstance()
            {
                Id = uai.Id
            };

            history.Success = context.Result;
            LoginHistoryDao.Save(history);

            return true;
        }
    }
}
