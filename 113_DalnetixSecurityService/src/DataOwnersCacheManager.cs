/*
 * Keeps per-watcher cache rows that link a role definition to the users whose data that watcher
 * may see. EnsureCached checks freshness through IsValid. If the rows are stale, it deletes the
 * watcher's rows for the role and rebuilds them from the user DAO, saving one DataOwnerCache per
 * returned user. HasDataOwner reports whether data-owner records exist for the watcher's matching
 * roles and returns their latest change date, which IsValid can take to force a rebuild. IsEnabled
 * reads a system setting as an on/off switch.
 */
using System;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Security.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.Security.Service
{
    public class DataOwnersCacheManager
    {
        protected ISecurityService _securityService;
        protected IDataOwnerCacheDao _dataOwnerCacheDao;
        protected IDataOwnerDao _dataOwnerDao;
        protected IUserDao _userDao;

        public DataOwnersCacheManager(ISecurityService securityService, IDataOwnerCacheDao dataOwnerCacheDao,
            IUserDao userDao, IDataOwnerDao dataOwnerDao)
        {
            _securityService = securityService;
            _dataOwnerCacheDao = dataOwnerCacheDao;
            _userDao = userDao;
            _dataOwnerDao = dataOwnerDao;
        }

        public void EnsureCached(string role, Guid? watcher, DateTime? dataOwnerChangedate)
        {
            var rDto = Roles.ET[role];
            if (rDto == null)
            {
                return;
            }

            // A null watcher falls back to the current user's id, so every later step uses that
            // id.
            if (watcher == null)
            {
                watcher = _securityService.CurrentUser.Id;
            }

            if (IsValid(rDto.Id, watcher.Value, dataOwnerChangedate))
            {
                return;
            }

            // Old rows are removed before new ones are saved, so the rebuilt set replaces the old
            // rows instead of adding to them.
            _dataOwnerCacheDao.DeleteAll(rDto.Id, watcher.Value);

            var u = _userDao.Find(watcher.Value);
            var roles = UserRoles.ET[u.Login].Where(x => x.Code.Equals(role)).ToList();

            var users = _userDao.GetUsersForRoleFromDataOwners(roles, watcher.Value);
            if (users != null && users.Any())
            {
                foreach (var u1 in users)
                {
                    var dc = new DataOwnerCache() {RoleDefinition = new RoleDefinition() {Id = rDto.Id}};

                    dc.Watcher = new User(watcher.Value);
                    dc.Owner = new User(u1.Id);
                    _dataOwnerCacheDao.Save(dc);
                }
            }
        }

        public bool IsValid(Guid roledef, Guid user, DateTime? dataOwnerChangedate)
        {
            var dto = _dataOwnerCacheDao.GetMinTimestamp(roledef, user);
            if (dto != null)
            {
                // Rows go stale 480 minutes (8 hours) after the oldest one was written: an oldest
                // row from 09:00 stays valid until 17:00. A change date of 10:00 still invalidates
                // it, because 10:00 is not earlier than 09:00.
                if (dto.Value.AddMinutes(480) > DateTime.Now)
                {
                    if (dataOwnerChangedate == null || dataOwnerChangedate.Value < dto.Value)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool HasDataOwner(string role, Guid watcher, out DateTime? dataOwnerChangedate)
        {
            var u = _userDao.Find(watcher);
            var roles = UserRoles.ET[u.Login].Where(x => x.Code.Equals(role)).ToList();

            var doms = _dataOwnerDao.SearchBy(roles.Select(x => x.Id).ToList());

            dataOwnerChangedate = doms.Count <= 0 ? null : doms.Max(d => d.Changedate);
            return doms.Count > 0;
        }

        public bool IsEnabled()
        {
            var info = SysInfoTable.DOWNER_CHECK;
            // A missing setting or the value "0" disables the check; any other value enables it.
            if (info == null || "0".Equals(info.Value))
            {
                return false;
            }

            return true;
        }
    }
}
