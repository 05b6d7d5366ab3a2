/*
 * Supplies a start date per user. GetSettings resolves the user, then looks the date up in the
 * shared cache. On a miss it takes the StartDate of the first user detail record and caches the
 * result, so later calls skip the DAO. When there is no record or no start date, 2 January 1970 in
 * UTC is used.
 */
using Dalnetix.ActivityCR.Service.Contract.Settings;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core;
using Dalnetix.Security.Service.Contract;
using Dalnetix.UserSettings;
using Spring.Transaction.Interceptor;
using System;
using System.Linq;

namespace Dalnetix.ActivityCR.Service.Settings;

public class UserStartDateSettingsProvider : AbstractUserSettingsProvider<DateTime, Guid>, IUserStartDateSettings
{
    public ISecurityService SecurityService { get; set; }
    public IUserDetailDao UserDetailDao { get; set; }

    public virtual DateTime DefaultSettings
    {
        get
        {
            return new DateTime(1970, 1, 2).ToUtcDate();
        }
        set => throw new NotImplementedException();
    }

    public override DateTime GetDefaultSettings(Guid? userid)
    {
        return DefaultSettings;
    }

    [Transaction]
    public override DateTime GetSettings(Guid? key)
    {
        // A null key stands for the current signed-in user.
        if (key == null)
        {
            key = SecurityService.CurrentUser.Id;
        }
        // The cache key includes the user id, so one user's cached date never answers for another
        // user.
        string key2 = $"@@UserStartDateSettings{key.Value}";
        DateTime _ = DefaultSettings;
        CacheObject cacheObject = base.Cache.Get<CacheObject>(key2);
        if (cacheObject == null)
        {
            DateTime date = new DateTime(1970, 1, 2).ToUtcDate();
            
            var userdetailsforuser = UserDetailDao.FindByUser(key.Value).ToList();
            // Only the first record returned by FindByUser counts. For example, an empty list or a
            // first record with no StartDate both give the 1970 date.
            DateTime settings = userdetailsforuser.Any() ? (userdetailsforuser.First().StartDate.HasValue ? userdetailsforuser.First().StartDate.Value : date) : date;
            base.Cache.Add(new CacheObject
            {
                Date = settings
            }, key2);
            return settings;
        }

        return cacheObject.Date;
    }

    [Transaction]
    public override void SetSettings(Guid? key, DateTime settings)
    {
        if (!key.HasValue)
        {
            key = SecurityService.CurrentUser.Id;
        }

        throw new NotImplementedException();
    }

    /// <summary>
    /// Wrapping the DateTime in a class lets a null from the cache signal a miss, which a struct
    /// value could not do.
    /// </summary>
    public class CacheObject
    {
        public DateTime Date { get; set; }
    }
}
