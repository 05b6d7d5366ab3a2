/*
 * Records which app installation a user logs in from. On login it finds the app instance for the
 * fingerprint and bundle parameters, or creates one. It copies the LogKeys parameters into that
 * instance's detail records and links the instance to the user. It then stores the instance id and
 * the link id on the context. Every other scenario passes unchanged, and a missing key or context
 * user fails the filter.
 */
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Dao.Contract;
using Dalnetix.Security.Domain;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Security.Service.Filters
{
    public class AppInstanceLog : IAuthenticationFilter
    {
        protected string _fingerpringkey = "uid";
        protected string _bundlekey = "app-id";
        public IList<string> LogKeys { get; set; }
        public string FingerPrintKey { get => _fingerpringkey; set => _fingerpringkey = value; }
        public string BundleKey { get => _bundlekey; set => _bundlekey = value; }

        public IAppInstanceDao AppInstanceDao { get; set; }
        public IUserAppInstanceDao UserAppInstanceDao { get; set; }
        public IAppInstanceDetailsDao AppInstanceDetailsDao { get; set; }

        public bool Process(IDictionary<string, string> param, FilterContext context)
        {
            if (context.Scenario != AuthenticationScenario.Login)
                return true;

            UserDto user = context.User;
            string fingerprint = null;
            string bundle = null;
         

            // log/save AppInstanceInfo
            if (!(param.ContainsKey(BundleKey) && param.ContainsKey(FingerPrintKey)
                && user != null))
                return false;

            fingerprint = param[FingerPrintKey];
            bundle = param[BundleKey];

            // An instance is identified by the fingerprint and bundle pair, so the same device
            // with another bundle gets its own instance.
            var ai = AppInstanceDao.Find(fingerprint, bundle);
            if (ai == null)
                ai = CreateAppInstance(param);
            else
                UpdateAppInstanceDetails(ai, param);

            // por anda po dito ay may app-instance na

            var uai = UserAppInstanceDao.Find(ai.Id, user.Id);

            if (uai == null)
            {
                // The new link refers to the instance only by its Id.
                uai = new UserAppInstance()
                {
                    UserId = user.Id,
                    AppInstance = new AppInstance{Id=ai.Id},
                };
                uai = UserAppInstanceDao.Save(uai);
            }

            context.AppInstance = ai.Id;
            // The link id goes onto the user DTO as a string, and the instance id goes onto
            // context.AppInstance, which LogAttempt needs.
            context.User.UserApp = uai.Id.ToString();

            return true;
        }

        AppInstance CreateAppInstance(IDictionary<string, string> param)
        {
            var ai = new AppInstance();
            ai.BundleId = param[BundleKey];
            ai.DeviceTag = param[FingerPrintKey];

            ai.Details = new List<AppInstanceDetails>();

            // The instance is saved before its details, because each detail record refers to the
            // Id of the saved instance.
            ai = AppInstanceDao.Save(ai);
            UpdateAppInstanceDetails(ai, param);

            return ai;
        }
        void UpdateAppInstanceDetails(AppInstance ai, IDictionary<string, string> param)
        { 
            
            // LogKeys must be set, since it is read for every parameter. A parameter not listed
            // there is never stored.
            foreach (var key in param.Keys)
            {
                if (LogKeys.Contains(key))
                {
                    // Keys match case-insensitively, so a parameter "OS" updates an existing
                    // detail stored as "os" instead of adding a second one.
                    var detail = ai.Details.FirstOrDefault(i => i.Key.Equals(key, System.StringComparison.InvariantCultureIgnoreCase));
                    if (detail == null)
                    {
                        detail = new AppInstanceDetails { Key = key, Value = param[key] , AppInstance = new AppInstance { Id =  ai.Id} };
                        ai.Details.Add(detail);
                        AppInstanceDetailsDao.Save(detail);
                    }
                    else
                    {
                        // The values are also compared ignoring case, so a change from "ABC" to
                        // "abc" is not saved.
                        if (!detail.Value.Equals(param[key], System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            detail.Value = param[key];
                            AppInstanceDetailsDao.Save(detail);
                        }
                    }
                }
            }
        }
    }
}
