/*
 * Reads and writes universal profile values: UpValue records that tie an UpItem to an owner,
 * event, car, product or other target, together with the access rights derived from the caller's
 * roles. On the write side, SaveValue resolves the DTO's references through the DAOs and saves the
 * record. When the item asks for history it also writes an UpValueHistory snapshot.
 * SaveAndValidateValue and DeleteValue build on SaveValue and SaveHistory. On the read side,
 * GetItems, both GetValue overloads and SearchItems match UpRights.ET against the role ids from
 * UserRoles.ET, then mark each DTO Editable through CreateGroup and GetRights.
 * FindCorrespondingItemInOtherGroup maps an item onto a list from another group. Every
 * collaborator comes in through a settable property, so each one must be assigned before the
 * methods that use it run.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.UP;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Security.Service.Contract.ET;
using Dalnetix.Validation.Service.Contract;
using Serilog;
using Spring.Transaction.Interceptor;
using Spring.Util;

#endregion

namespace Dalnetix.Common.Service
{
    public class UniversalProfilesService : IUniversalProfilesService
    {
        /// <summary>
        /// Provides CurrentUser, which is the default subject of searches and the login stamped on
        /// history rows, and GetUser, which resolves the login when the caller names another user
        /// id.
        /// </summary>
        public ISecurityService SecurityService { get; set; }

        /// <summary>
        /// Looks up items by id, key, value, target or group list; SaveValue reads it twice per
        /// call.
        /// </summary>
        public IUpItemDao UpItemDao { get; set; }

        /// <summary>
        /// Only SaveHistory writes through this DAO.
        /// </summary>
        public IDao<UpValueHistory> UpValueHistoryDao { get; set; }

        public IUserDao UserDao { get; set; }
        public IProductDao ProductDao { get; set; }

        public IDao<UpGroup> UpGroupDao { get; set; }

        /// <summary>
        /// Only FindCorrespondingItemInOtherGroup writes to this logger, when it finds more than
        /// one look-alike candidate.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(UniversalProfilesService));
        public IUpValueDao UpValueDao { get; set; }

        /// <summary>
        /// Only FindByKey uses the cache, with one-hour entries keyed per group type and item key.
        /// </summary>
        public ICacheService CacheService { get; set; }

        /// <summary>
        /// Decides whether a user is a representative and lists their subordinates; both feed the
        /// "my" and "subordinate" access scopes.
        /// </summary>
        public IManageOrgStructureService OrgStructService { get; set; }

        /// <summary>
        /// Consulted only when SaveAndValidateValue is called with validate set.
        /// </summary>
        public IValidationService ValidationService { get; set; }

        /// <summary>
        /// Works as an upsert. A non-empty Id loads the stored value and Guid.Empty creates a new
        /// one. Every field is then overwritten from the DTO, so a null OwnerId or ProductId clears
        /// an existing owner or product. The same dto instance is returned with Id and Item filled
        /// in.
        /// </summary>
        [Transaction]
        public UpValueDto SaveValue(UpValueDto dto)
        {
            AssertUtils.ArgumentNotNull(dto, "upValue");

            UpValue val;
            // An Id that does not resolve to an UpValue leaves val null, and the assignments below
            // then throw. SaveAndValidateValue turns that exception into Fail.
            if (dto.Id != Guid.Empty)
            {
                val = UpValueDao.Find(dto.Id) as UpValue;
            }
            else
            {
                val = new UpValue();
            }

            val.Item = UpItemDao.Find(dto.UpItemId);
            val.Owner = dto.OwnerId.HasValue ? UserDao.Find(dto.OwnerId.Value) : null;
            val.Value = dto.Value;
            val.EventId = dto.EventId;
            val.CarId = dto.CarId;
            val.Product = dto.ProductId.HasValue ? ProductDao.Find(dto.ProductId.Value) : null;
            val.G2NDiscountId = dto.G2NDiscountId;
            val.Data = dto.BinaryId;

            // The saved instance replaces val so that, on insert, the newly assigned Id is the one
            // both SaveHistory and the returned dto receive.
            val = UpValueDao.Save(val) as UpValue;

            // The null-conditional plus "== true" means a missing item or a LogHistory that is not
            // true skips the history row.
            if (val.Item?.LogHistory == true)
            {
                SaveHistory(val);
            }

            dto.Id = val.Id;
            // The item DTO is rebuilt from a fresh lookup of dto.UpItemId rather than from
            // val.Item.
            dto.Item = UpItemDao.Find(dto.UpItemId).CreateDto();

            return dto;
        }

        /// <summary>
        /// Builds a snapshot row of the value's current state. The item and owner are replaced by
        /// id-only references, and the row is linked back through UpValueId, so it must run after
        /// the value has an Id. Both the add and change stamps use the current user's login, so
        /// CurrentUser must be set.
        /// </summary>
        private void SaveHistory(UpValue val)
        {
            var hist = new UpValueHistory();
            // One timestamp is taken so that Adddate and Changedate are identical on the snapshot.
            var changed = DateTime.Now.ToUtcKind();
            hist.Adddate = changed;
            hist.Adduser = this.SecurityService.CurrentUser.Login;
            hist.Item = new UpItem() {Id = val.Item.Id};
            hist.Flag = default(ObjectState);
            hist.Changedate = changed;
            hist.Changeuser = this.SecurityService.CurrentUser.Login;
            // The owner is first copied as is, so null stays null; a non-null owner is swapped for
            // a User carrying only its Id.
            hist.Owner = val.Owner;
            if (val.Owner != null)
                hist.Owner = new User(val.Owner.Id);
            hist.EventId = val.EventId;
            hist.CarId = val.CarId;
            hist.Product = val.Product;
            hist.G2NDiscountId = val.G2NDiscountId;
            hist.Data = val.Data;
            hist.UpValueId = val.Id;
            hist.Value = val.Value;
            UpValueHistoryDao.Save(hist);
        }


        /// <summary>
        /// Wraps SaveValue in an OperationResultDto. ErrorMessages is always a non-null list, but
        /// only the validation branch fills it.
        /// </summary>
        [Transaction]
        public OperationResultDto SaveAndValidateValue(UpValueDto value, bool checkdatatype = false, bool validate = false)
        {
            var rv = new OperationResultDto();
            rv.ErrorMessages = new List<string>();

            // Runs the "UserProfileCanEdit" rule with an empty parameter dictionary. Any result
            // other than OK returns Fail with every resolved message, and nothing is saved.
            if (validate)
            {
                var val = ValidationService.Validate(value, "UserProfileCanEdit", new Dictionary<string, object>());
                if (val.Result != Validation.Service.Contract.Dto.ValidationResult.OK)
                {
                    rv.Result = OperationResultDto.OpResult.Fail;

                    foreach (var errors in val.GetResolvedMessages())
                    {
                        rv.ErrorMessages.Add(errors);
                    }

                    return rv;
                }
            }

            // Any exception from SaveValue, such as an unknown Id or a missing current user during
            // history, is swallowed and reported only as Fail with no message.
            try
            {
                var result = SaveValue(value);

                if (result != null)
                {
                    rv.Result = OperationResultDto.OpResult.OK;
                    return rv;
                }
                else
                {
                    rv.Result = OperationResultDto.OpResult.Fail;
                    return rv;
                }
            }
            catch
            {
                rv.Result = OperationResultDto.OpResult.Fail;
                return rv;
            }
        }

        /// <summary>
        /// Blanks the loaded value and writes a history row recording that empty value before
        /// deleting by id. Unlike SaveValue, the history row is written whatever the item's
        /// LogHistory setting. An id with no stored value makes val null, and the method throws
        /// before anything is deleted.
        /// </summary>
        [Transaction]
        public void DeleteValue(Guid id)
        {
            var val = UpValueDao.Find(id) as UpValue;
            val.Value = "";
            SaveHistory(val);
            UpValueDao.Delete(id);
        }

        /// <summary>
        /// Role filtering applies only when filterByRoles is set, a current user exists and
        /// groupTypeId is given. In every other case groupids stays null and goes to the DAO as
        /// null.
        /// </summary>
        [Transaction]
        public List<UpValueDto> GetItems(Guid? targetId = null, Guid? groupTypeId = null, Guid? itemId = null,
            bool filterByRoles = false)
        {
            IList<RoleDto> userroles = null;
            IList<Guid> rolesId = null;
            IList<Guid> groupids = null;
            if (filterByRoles && this.SecurityService.CurrentUser != null && groupTypeId != null)
            {
                userroles = UserRoles.ET[this.SecurityService.CurrentUser.Login].ToList();
                rolesId = userroles.Select(x => x.Id).ToList();
                // Collects the groups of groupTypeId that any of the user's roles has a right on.
                // Example: roles {A, B} and rights (A, G1) and (C, G2) give groupids [G1].
                groupids = UpRights.ET.Where(x => x.GroupTypeId == groupTypeId && rolesId.Contains(x.RoleId.Value))
                    .Select(x => x.GroupId).ToList()
                ;
            }

            // groupids is non-null only when filtering actually ran, so this early return fires
            // only when the user's roles reach no group at all; the DAO is then not called.
            if (filterByRoles && groupids != null && groupids.Count() == 0)
            {
                return new List<UpValueDto>();
            }

            var items = UpItemDao.GetItems(targetId, itemId, groupids);

            // Repeats the filtering condition, so rolesId is guaranteed non-null here. Each loaded
            // item's Group.Rights is trimmed to the user's roles before CreateValueDto(true) reads
            // it.
            if (filterByRoles && this.SecurityService.CurrentUser != null && groupTypeId != null)
            {
                foreach (var item in items)
                {
                    item.Group.Rights =
                        item.Group.Rights.Where(x => rolesId.Contains(x.Role.Id)).ToList();
                }
            }

            return items.OrderBy(i => i.Sorder)
                .Select(x => x.CreateValueDto(true))
                .ToList();
        }


        [Transaction]
        public List<UpValueDto> FindByValue(Guid profileId, string value)
        {
            // Converts every value the DAO matches for the profile and text into a DTO, with no
            // rights filtering.
            var ones = UpItemDao.FindByValue(profileId, value).Select(UpValueExt.CreateDto);
            return ones.ToList();
        }


        /// <summary>
        /// Maps each supported group type to its fixed group key; any other enum value throws
        /// ArgumentOutOfRangeException before the cache is touched.
        /// </summary>
        [Transaction]
        public UpItemDto FindByKey(UpGroupType groupType, string key)
        {
            string groupkey;
            switch (groupType)
            {
                case UpGroupType.User:
                    groupkey = "UPGROUP_USER";
                    break;
                case UpGroupType.Event:
                    groupkey = "UPGROUP_EVENT";
                    break;
                case UpGroupType.EventAttendee:
                    groupkey = "UPGROUP_EVENTATTENDE";
                    break;
                case UpGroupType.Car:
                    groupkey = "UPGROUP_CAR";
                    break;
                case UpGroupType.UserCarPeriod:
                    groupkey = "UPGROUP_USER_CAR_PER";
                    break;
                case UpGroupType.EdEntry:
                    groupkey = "UPGROUP_EDENTRY";
                    break;
                case UpGroupType.Product:
                    groupkey = "UPGROUP_PRODUCT";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("groupType");
            }

            // Example: groupType Car and key "COLOR" give the cache key "UPS_Car_COLOR".
            var cachekey = $"UPS_{groupType}_{key}";

            var cached = CacheService.Get<UpItemDto>(cachekey);
            // Only hits are cached, with an absolute expiry one hour ahead. An unknown key
            // therefore queries the DAO on every call and returns null.
            if (cached == null)
            {
                var ups = UpItemDao.FindByKey(groupkey, key);
                if (ups != null)
                {
                    cached = ups.CreateDto();
                    CacheService.Add(cached, cachekey, DateTime.Now.AddHours(1));
                }
            }

            return cached;
        }


        #region profil
// <summary>
// Profil lekérdezése
// </summary>
// <param name="itemid">Item azonosító</param>
// <param name="relatedobject">A profilhoz tartozó azonosító, amelyhez az értéket lekérdezzük. Pl.: itemid = Telefon; relatedobject = User id Result = felhasználó telefonjainak lekérdezése</param>
// <param name="loaditem">Betölti-e a group-ot, item-et, little - csak a group és item id-je</param>
        [Transaction(ReadOnly = true)]
        public IList<UpItemValueDto> GetValue(Guid? itemid,
            Guid? relatedobject,
            DateTime? date = null,
            bool searchpredecessor = true,
            bool loaditem = true,
            bool loadhistory = false,
            bool loaditemwithoutval = false)
        {
            // Each value that FindValue returns becomes one DTO. When there are none,
            // loaditemwithoutval together with an itemid adds a single value-less DTO for the
            // item. Otherwise the result is an empty list, never null.
            IList<UpItemValueDto> rvlist = new List<UpItemValueDto>();

            UpItem item = null;
            IList<UpValue> vals = UpValueDao.FindValue(itemid, relatedobject, date);
            // A null result from FindValue is treated the same as an empty one.
            if (vals != null && vals.Count > 0)
            {
                foreach (UpValue val in vals)
                {
                    rvlist.Add(CreateItem(val, loaditem));
                }

                item = vals[0].Item;
            }
            else if (loaditemwithoutval && itemid.HasValue)
            {
                item = UpItemDao.Find(itemid.Value);
                rvlist.Add(CreateItem(item, loaditem));
            }

            return rvlist;
        }

        /// <summary>
        /// With loaditem, the DTO is built from the value's item with its group. Value fields are
        /// copied last, and validity defaults to the full DateTime range when the item has no
        /// ValidFrom. Without loaditem, only the value's own fields are set.
        /// </summary>
        private UpItemValueDto CreateItem(UpValue val, bool loaditem)
        {
            UpItemValueDto rv = null;
            if (loaditem)
            {
                var upitem = val.Item.CreateItemValueDto();
                rv = upitem.PopulateGroup(val.Item);
                UpItem dfitem = val.Item;
                // Editable looks at every right on the item's group, not just the caller's roles.
                // It is true when at least one right has a WriteRight that is not false; a group
                // with null or no rights gives false.
                rv.Editable = dfitem.Group != null && dfitem.Group.Rights != null
                                                   && dfitem.Group.Rights.Any(x => x.WriteRight != false);
                // ValidTo is copied as is once ValidFrom exists, so it can still be null; MinValue
                // and MaxValue are used only when ValidFrom is missing.
                if (dfitem.ValidFrom.HasValue)
                {
                    rv.ValidFrom = dfitem.ValidFrom;
                    rv.ValidTo = dfitem.ValidTo;
                }
                else
                {
                    rv.ValidFrom = DateTime.MinValue;
                    rv.ValidTo = DateTime.MaxValue;
                }

                val.PopulateDto(rv);
            }
            else
            {
                rv = new UpItemValueDto();
                val.PopulateDto(rv);
            }

            return rv;
        }

        /// <summary>
        /// Builds a DTO for an item that has no stored value. The group is loaded only on request
        /// and Editable is left untouched, while validity follows the same rules as the value
        /// overload.
        /// </summary>
        private UpItemValueDto CreateItem(UpItem i, bool loaddfgroup = false)
        {
            UpItemValueDto rv = i.CreateItemValueDto();
            if (loaddfgroup)
            {
                rv.PopulateGroup(i);
            }

            if (i.ValidFrom.HasValue)
            {
                rv.ValidFrom = i.ValidFrom;
                rv.ValidTo = i.ValidTo;
            }
            else
            {
                rv.ValidFrom = DateTime.MinValue;
                rv.ValidTo = DateTime.MaxValue;
            }

            return rv;
        }

        /// <summary>
        /// Returns at most one DTO, evaluated for the given user or, by default, the current user.
        /// A non-empty id fetches that one value directly and ignores itemid, related and date.
        /// Otherwise FindValue is queried. When no values come back, an empty DTO for itemid is
        /// built so that Editable can still be reported.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public UpItemValueDto GetValue(Guid itemid, Guid? id = null, Guid? related = null,
            Guid? user = null, DateTime? date = null)
        {
            List<Guid> rolesId = null;

            if (!user.HasValue)
            {
                user = this.SecurityService.CurrentUser.Id;
            }

            var loginname = this.SecurityService.GetUser(user.Value)!.Login;
            rolesId = UserRoles.ET[loginname].ToList().Select(x => x.Id).ToList();

            IList<UpItemValueDto> rvlist = new List<UpItemValueDto>();

            UpItem item = null;
            UpValueBase val = null;
            IList<UpValueBase> vals = new List<UpValueBase>();
            if (id != null && id != Guid.Empty)
            {
                val = UpValueDao.Find(id.Value);
                vals.Add(val);
            }
            else
            {
                vals = UpValueDao.FindValue(itemid, related, date).ToList<UpValueBase>();
            }

            // A representative is treated as having no subordinates. For anyone else the user is
            // removed from their own subordinate list, so the "subordinate" scope never covers
            // themselves.
            var mySubordinateIds = OrgStructService.IsRepresentative(user.Value)
                ? new List<EmployeeDto>()
                : OrgStructService
                    .GetSubordinates(user.Value, false, true, false).Where(x => x.UserId != user).ToList();
            // A missing related id means the user themselves. Example: related null or equal to
            // the user gives searchMy true, while related set to a subordinate S gives searchMy
            // false and searchSubords true.
            var searchMy = user == (related ?? user);
            var searchSubords = mySubordinateIds.Any(x => x.UserId == (related ?? user));

            if (vals != null && vals.Count > 0)
            {
                foreach (var val2 in vals)
                {
                    var o = UpValueExt.CreateItemValueDto(val2.Item);
                    val2.PopulateDto(o);
                    o.Group = CreateGroup(val2.Item, o, rolesId, searchMy, searchSubords);
                    rvlist.Add(o);
                }
            }
            else
            {
                item = UpItemDao.Find(itemid)!;
                var o = UpValueExt.CreateItemValueDto(item);
                o.Group = CreateGroup(item, o, rolesId, searchMy, searchSubords);
                rvlist.Add(o);
            }

            // When several values match, only the first is returned and the rest are discarded.
            return rvlist.FirstOrDefault();
        }

// <summary>
// Profil lekérdezése. Hibrid lekérdezés hierarchiára és szűrőkkel.
// Ha belépett egy felhasználó, szűrt listát kapunk a rightok alapján a feannotáció szerint. Ezt a hibrid ezen változat hivatott megvalósítani.
// </summary>
// <param name="loadvalues">Értékeket lekérdezi</param>
        [Transaction]
        public IList<UpItemValueDto> SearchItems(UpSearchFilterDto searchfilter, bool loadvalues = true,
            DateTime? date = null, bool validityfilter = true)
        {
            // The subject user is the current user unless the filter names another; that user's
            // roles drive all rights decisions. The groups searched come from an explicit GroupId,
            // or else from a group type key. With the rights check on, that set is narrowed to
            // groups reachable by a right whose scope fits the target.
            List<RoleDto> recentuserroles = null;
            List<Guid> rolesId = null;
            List<Guid> groupid = null;
            var user = this.SecurityService.CurrentUser.Id;
            if (searchfilter.UserId.HasValue)
            {
                user = searchfilter.UserId.Value;
            }

            var recentuser = SecurityService.GetUser(user)!;
            recentuserroles = UserRoles.ET[recentuser.Login].ToList();
            rolesId = recentuserroles.Select(x => x.Id).ToList();

            if (searchfilter.GroupId.HasValue)
            {
                groupid = new List<Guid>();
                groupid.Add(searchfilter.GroupId.Value);
            }
            else
            {
                // When the filter has no GroupKey and its Type is User, the user group type key is
                // written back into the caller's filter object.
                if (string.IsNullOrEmpty(searchfilter.GroupKey))
                {
                    // Ha nincs megadva nem volt user paramétere, akkor az a saját, nem más entitás adatait keresi
                    if (searchfilter.Type == GroupTypeEnum.User)
                    {
                        searchfilter.GroupKey = UpGroupTypes.User.Key;
                    }
                }

                if (!string.IsNullOrEmpty(searchfilter.GroupKey))
                {
                    // An unknown key leaves groupid null, so the search is not restricted by group
                    // at this stage.
                    var gt = UpGroupTypes.ET.FindByKey(searchfilter.GroupKey);
                    if (gt != null)
                    {
                        groupid = new List<Guid>();
                        groupid.Add(gt.Id);
                    }
                }
            }

            var mySubordinateIds = OrgStructService.IsRepresentative(user)
                ? new List<EmployeeDto>()
                : OrgStructService
                    .GetSubordinates(user, false, true, false).Where(x => x.UserId != user).ToList();
            var searchMy = user == (searchfilter.RelatedObjectId ?? user);
            var searchSubords = mySubordinateIds.Any(x => x.UserId == (searchfilter.RelatedObjectId ?? user));

            if (!searchfilter.DisableRightsCheck)
            {
                // Only the access scope is checked here, not the read or write flags. Example:
                // rights allowing [G1, G2] with an explicit [G1] keep [G1], while an explicit [G3]
                // leaves an empty list.
                var secondary = UpRights.ET
                    .Where(x => rolesId.Contains(x.RoleId.Value)
                                && (x.AccessAll
                                    || (x.AccessOnlyMy && searchMy)
                                    || (x.AccessSubordinates && searchSubords)
                                )
                    )
                    .Select(x => x.GroupId)
                    .ToList();
                // With DisableRightsCheck set, this block is skipped and groupid can stay null
                // when no group was resolved.
                if (groupid == null || groupid.Count == 0)
                {
                    groupid = secondary.ToList();
                }
                else
                {
                    groupid = secondary.Intersect(groupid).ToList();
                }
            }

            List<string> keys = null;
            if (!string.IsNullOrEmpty(searchfilter.ItemKey))
            {
                keys = new List<string>() {searchfilter.ItemKey};
            }

            // The target defaults to the subject user, and the validity date defaults to today.
            var ips = UpItemDao.FindByGroups(
                grps: groupid,
                targetid: searchfilter.RelatedObjectId ?? user,
                date: date ?? DateTime.Today,
                allowedkeys: keys,
                filteredkeys: searchfilter.FilteredKeys
            );

            // The DTOs are sorted by Sorder, but the loop walks the DAO order and finds each DTO
            // by ItemId. Single therefore throws if the DAO returns the same item twice.
            var dest = ips.OrderBy(i => i.Sorder).Select(x => x.CreateItemValueDto()).ToList();
            if (loadvalues)
            {
                foreach (var i in ips)
                {
                    var me = dest.Single(x => x.ItemId == i.Id);
                    me.Group = CreateGroup(i, me, rolesId, searchMy, searchSubords);
                    me.GroupId = me.Group.Id;
                    // Only the first stored value of an item is copied onto its DTO.
                    if (i.Values != null && i.Values.Count > 0)
                    {
                        var dfval = i.Values[0];
                        dfval.PopulateDto(me);
                    }
                }
            }

            return dest;
        }

        /// <summary>
        /// Empty or null type and key lists mean no filter on that attribute. With the default
        /// disablerightscheck of true, every active matching group is returned.
        /// </summary>
        public IList<UpGroupDto> SearchGroups(IList<Guid> types, IList<string> allowedkeys = null,
            Guid? userid = null, bool disablerightscheck = true)
        {
            var search = this.UpGroupDao.GetActive();
            if (types != null && types.Count > 0)
            {
                search = search.Where(x => types.Contains(x.GroupType.Id));
            }

            if (allowedkeys != null && allowedkeys.Count > 0)
            {
                search = search.Where(x => allowedkeys.Contains(x.GroupType.Key));
            }

// Ezeknek lekérjük a rigthjait
            var records = search.ToList();

            var user = this.SecurityService.CurrentUser.Id;
            if (userid.HasValue)
            {
                user = userid.Value;
            }

// Jogosultságok lekérése
// Permission service-ből nem jó mert nem biztos, hogy belépett user vagyok interactive permission miatt
            var recentuser = SecurityService.GetUser(user)!;
            List<RoleDto> recentuserroles;
            List<Guid> rolesId;
            recentuserroles = UserRoles.ET[recentuser.Login].ToList();
            rolesId = recentuserroles.Select(x => x.Id).ToList();

            IList<Guid> okgroupids = new List<Guid>();
            if (!disablerightscheck)
            {
                // A group passes when one of the user's roles has AccessAll on it. It also passes
                // on AccessOnlyMy with WriteRight, but only while the subject is the current user.
                // AccessSubordinates is not considered here.
                okgroupids = UpRights.ET.Where(x =>
                        rolesId.Contains(x.RoleId.Value)
                        && (x.AccessAll
                            || (x.AccessOnlyMy && user == this.SecurityService.CurrentUser.Id && x.WriteRight)
                        )
                    )
                    .Select(x => x.GroupId)
                    .ToList();
            }

// Convertálás DTO-k közé és a jogosultságok megnézése
            IList<UpGroupDto> dest = new List<UpGroupDto>();
            // Group order follows the DAO query, and groups without a qualifying right are
            // silently dropped.
            foreach (var item in records)
            {
                if (!disablerightscheck)
                {
                    if (okgroupids.Contains(item.Id))
                    {
                        dest.Add(item.CreateDto());
                    }
                }
                else
                {
                    dest.Add(item.CreateDto());
                }
            }

            return dest;
        }

        /// <summary>
        /// Tries four matches in turn against the new group's items: the same key, case-insensitive
        /// and skipped when the old key is empty; the old name with its group name replaced; the
        /// same name; and finally a single LooksSimilar candidate. Null means no match, or an
        /// ambiguous similarity match.
        /// </summary>
        public UpItemValueDto FindCorrespondingItemInOtherGroup(
            UpItemValueDto olditem,
            IList<UpItemValueDto> newgrp)
        {
            UpItemValueDto newitem = newgrp.FirstOrDefault(x =>
                !string.IsNullOrEmpty(olditem.Key)
                && olditem.Key.Equals(x.Key, StringComparison.InvariantCultureIgnoreCase)
            );
            if (newitem == null)
            {
                // SZLA_ALAP10 helyett SZLA_ALAP_JO es MUNKAIDO_FIX10 helyett MUNKAIDO_FIX_JO alapján találni jót 

                var name = olditem.Name;
                var olditemgrp = olditem.Group.Name;
                // Only the first occurrence of the old group name inside the item name is
                // replaced. Example: item "RATE_A" in group "A", with the new group "B", gives
                // "RATE_B". The new group's name is taken from the first entry of newgrp, and an
                // empty newgrp inserts an empty string.
                var grpindex = name.IndexOf(olditemgrp);
                if (grpindex >= 0)
                {
                    name = name.Remove(grpindex, olditem.Group.Name.Length);
                    var newitemgrp = newgrp.Select(x => x.Group.Name).FirstOrDefault();
                    var newName = name.Insert(grpindex, newitemgrp ?? string.Empty);

                    newitem = newgrp.FirstOrDefault(x =>
                        x.Name.Equals(newName, StringComparison.InvariantCultureIgnoreCase));
                }
            }

            if (newitem == null)
            {
                newitem = newgrp.FirstOrDefault(x => x.Name.Equals(olditem.Name, StringComparison.InvariantCultureIgnoreCase));
            }
            
            if (newitem == null)
            {
                var similars = newgrp.Where(x => LooksSimilar(olditem, x)).ToList();
                // Two or more look-alikes are treated as ambiguous: a warning is logged and no
                // item is returned.
                if (similars.Count > 1)
                {
                    Log.Warning("Item {0} contains multiple ({1}) potential target items in the destination group.",
                        olditem.Name, similars.Count);
                }
                else
                {
                    newitem = similars.FirstOrDefault();
                }
            }

            return newitem;
        }


        /// <summary>
        /// Matches names that share the text from the first underscore on. Each prefix's first dash
        /// part must equal its own group's first dash part, and the prefixes' second dash parts
        /// must be equal. Example: "X-A_RATE" in group "X-1" and "Y-A_RATE" in group "Y-2" match on
        /// "_RATE", X, Y and A.
        /// </summary>
        private bool LooksSimilar(UpItemValueDto oldItem, UpItemValueDto newItem)
        {
            var oldVal = oldItem.Name;
            var newVal = newItem.Name;

            var oldIdx = oldVal.IndexOf('_');
            var newIdx = newVal.IndexOf('_');

            if (oldIdx < 0 || newIdx < 0)
            {
                return false;
            }

            if (!oldVal.Substring(oldIdx).Equals(newVal.Substring(newIdx), StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            var oldPref = oldVal.Substring(0, oldIdx);
            var newPref = newVal.Substring(0, newIdx);

            var oldGroupSplitted = oldItem.Group.Name.Split('-');
            var newGroupSplitted = newItem.Group.Name.Split('-');

            // Each group name must split into exactly two dash parts, while each prefix needs at
            // least two; anything else is never similar.
            if (oldGroupSplitted.Length != 2 || newGroupSplitted.Length != 2)
            {
                return false;
            }


            var oldPrefSplitted = oldPref.Split('-');
            var newPrefSplitted = newPref.Split('-');

            if (oldPrefSplitted.Length < 2 || newPrefSplitted.Length < 2)
            {
                return false;
            }

            // These part comparisons are case-sensitive, unlike the suffix comparison above.
            if (oldPrefSplitted[0] == oldGroupSplitted[0] && newPrefSplitted[0] == newGroupSplitted[0] &&
                oldPrefSplitted[1] == newPrefSplitted[1])
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets Editable on the given DTO from the computed write right as a side effect, then
        /// returns the item's group as a DTO; the read right is not used.
        /// </summary>
        private UpGroupDto CreateGroup(UpItem upItem, UpItemValueDto idto, List<Guid> rolesId, bool isMe,
            bool isSubordinate)
        {
            UpRightDto right = this.GetRights(upItem.Group.Id, rolesId, isMe, isSubordinate);
            if (right == null)
            {
                idto.Editable = false;
            }
            else
            {
                idto.Editable = right.WriteRight;
            }


            return upItem.Group.CreateDto();
        }

        /// <summary>
        /// Considers only rights on this group held by one of the given roles. A flag is granted
        /// when some such right has that flag and its scope applies: AccessAll, AccessOnlyMy for
        /// the user themselves, or AccessSubordinates for a subordinate. Example: a single write
        /// right with AccessOnlyMy, checked for a subordinate, gives WriteRight false.
        /// </summary>
        private UpRightDto GetRights(Guid groupid, List<Guid> rolesId, bool isMe, bool isSubordinate)
        {
            var rigths = UpRights.ET.Where(x => x.GroupId == groupid && rolesId.Contains(x.RoleId.Value));
            var dest = new UpRightDto();
            // With no matching rights, an UpRightDto with untouched flags is returned rather than
            // null.
            if (rigths.Count() > 0)
            {
                dest.ReadRight = rigths.Any(x =>
                        (x.AccessAll
                         || (x.AccessOnlyMy && isMe)
                         || (x.AccessSubordinates && isSubordinate)
                        )
                        && x.ReadRight
                );
                dest.WriteRight = rigths.Any(x =>
                        (x.AccessAll
                         || (x.AccessOnlyMy && isMe)
                         || (x.AccessSubordinates && isSubordinate)
                        )
                        && x.WriteRight
                );
            }

            return dest;
        }
    }
        #endregion
}
