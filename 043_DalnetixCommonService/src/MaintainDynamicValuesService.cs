/*
 * Reads, searches and writes dynamic field values stored per related object, and returns them as
 * DFItemValueDto objects that combine the item definition, its group, a validity window, the
 * allowed value list, the stored value and a read-only flag. Read paths load values through
 * DfValueDao.FindValue and definitions through DfItemDao, then convert them with the two
 * CreateItem overloads. GetRights then marks an item read-only unless one of the current user's
 * org units holds a write right on the item's group. SaveValue is the single write path reused by
 * CopyProfiles, SetProfiles and SetTargetGroup, so its validation, skip-on-unchanged and data-type
 * rules apply to all of them.
 */
#region

using PRIVONOR.Core.Messaging;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dao.Hibernate;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Bus;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Validation.Service.Contract;
using Serilog;
using Spring.Transaction.Interceptor;
using Spring.Util;
using PRIVONOR.Core.Messaging;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Tools.Service.Contract;

#endregion

namespace Dalnetix.Common.Service;

public class MaintainDynamicValuesService : IMaintainDynamicValuesService
{
    private static readonly ILogger Log = Serilog.Log.ForContext<MaintainDynamicValuesService>();
    /// <summary>
    /// Supplies CurrentUser, which is used for rights checks, for audit logins on new values and
    /// history rows, and as the default user in searches and target-group changes.
    /// </summary>
    public ISecurityService SecurityService { get; set; }

    #region Traditional Spring.NET Dependencies Injection
    
    public IDfValueDao DfValueDao { get; set; }

    public IDfItemDao DfItemDao { get; set; }

    /// <summary>
    /// Written only by SaveHistory, and only for items whose LogHistory is true.
    /// </summary>
    public IDao<DfValueHistory> DfValueHistoryDao { get; set; }

    public IPersonDao PersonDao { get; set; }

    public IValidationService ValidationService { get; set; }

    public IMessageBusManager MessageBusManager { get; set; }

    /// <summary>
    /// Its Settings string is parsed as a Guid and used as the default target-group item id when
    /// SetTargetGroup gets none.
    /// </summary>
    public ITargetGroupSettings TargetGroupHelper { get; set; }
    
    #endregion

    [Transaction(ReadOnly = true)]
    public DFItemValueDto GetValue(Guid? valueid, Guid? itemid, bool loadattributes = false)
    {
        DFItemValueDto item = null;
        DfItem ditem = null;
        if (valueid != null)
        {
            var val = DfValueDao.Find((Guid)valueid);
            if (val != null) item = CreateItem(val, true, loadattributes:loadattributes);
        }
        else
        {
            // Without a value id the item id is mandatory, so a call with both ids null fails
            // here.
            AssertUtils.ArgumentNotNull(itemid, "item id");
            ditem = DfItemDao.Find((Guid)itemid);
            AssertUtils.ArgumentNotNull(ditem, "item");
            // Calls the static overload, which loads the group and does no rights check, so
            // read-only is decided just below.
            item = CreateItem(ditem, true, loadattributes);
            // Target-group items skip the rights check, so their read-only state comes only from
            // the item definition.
            var isTargetGroup = item.Group.Key.Equals(DFSpecialGroups.TargetGroup.Key, StringComparison.CurrentCultureIgnoreCase);
            
            if (!item.IsReadOnly && !isTargetGroup)
            { 
                // The check can only tighten. No rights entry makes the item read-only, and an
                // entry without CanWrite does too.
                var rd = GetRights(ditem.DfGroup.Id, SecurityService.CurrentUser.Id);
                if (rd == null)
                    item.IsReadOnly = true;
                else
                    item.IsReadOnly = !rd.CanWrite;
            }
        }

        return item;
    }

    /// <summary>
    /// Returns every value matching the item, object, user and date filters. With searchpredecessor
    /// it then follows the item's predecessor chain and appends the first value found for each
    /// ancestor.
    /// </summary>
    [Transaction(ReadOnly = true)]
    public IList<DFItemValueDto> GetValue(Guid? itemid, Guid? relatedobject, Guid? user, DateTime? date = null,
        Guid? actid = null, bool searchpredecessor = true, bool loaditem = true, bool loadhistory = false, 
        bool loaditemwithoutval = false, bool loadattributes = false)
    {
        IList<DFItemValueDto> ret = new List<DFItemValueDto>();
        DfItem ditem = null;
        if (actid != null)
        {
            // Filtering by actid is not supported, so any non-null actid throws before any lookup.
            throw new NotImplementedException();
        }
        var vals = DfValueDao.FindValue(itemid, relatedobject, user, date);
        if (vals != null && vals.Count > 0)
        {
            foreach (var val in vals)
            {
                ret.Add(CreateItem(val, loaditem,loadattributes:loadattributes));
            }
            // Remembers the item of the first value as the start of the predecessor walk.
            ditem = vals[0].DfItem;
        }
        else
        {
            // When nothing is stored and loaditemwithoutval is set, the bare item definition is
            // returned so the caller still sees the item.
            if (loaditemwithoutval && itemid != null)
            {
                ditem = DfItemDao.Find((Guid)itemid);
                if (ditem != null) ret.Add(CreateItem(ditem, true, loadattributes));
            }
        }

        if (searchpredecessor && (ditem != null || itemid != null))
        {
             if (ditem == null)
                ditem = DfItemDao.Find((Guid)itemid);
            // Each step loads the predecessor and queries its values. For a chain C, then B, then
            // A, the result holds C's values, then B's first value, then A's first value. If a
            // predecessor id resolves to no item, the query falls back to the original itemid and
            // the loop then stops.
            while (ditem != null && ditem.Predecessor != null)
            {
                ditem = DfItemDao.Find((Guid)ditem.Predecessor);
                vals = DfValueDao.FindValue(ditem?.Id ?? itemid, relatedobject, user, date);
                if (vals != null && vals.Count > 0)
                {
                    ret.Add(CreateItem(vals[0], loaditem, loadattributes: loadattributes));
                }
            }
        }


        if (loadhistory)
        {
            LoadHistory(ret);
        }

        return ret;
    }

    /// <summary>
    /// With loaditem it builds the full DTO: group, '|'-split value list (for example "A|B|C" gives
    /// three entries), validity window, the stored value's fields, and a rights-based read-only
    /// flag. Without loaditem only the value's own fields are copied and no rights check runs.
    /// </summary>
    private DFItemValueDto CreateItem(DfValue val, bool loaditem,bool loadattributes)
    {
        DFItemValueDto ret = null;
        if (loaditem)
        {
            ret = val.DfItem.CreateDto(loadattributes).PopulateGroup(val.DfItem);
            if (!string.IsNullOrEmpty(val.DfItem.ValueList))
            {
                ret.Values = val.DfItem.ValueList.Split('|').ToList();
            }
            var item = val.DfItem;
            // The window comes from the first available source: the item's period, then the item's
            // own dates, then its group's dates, and otherwise the full DateTime range.
            if (item.Period != null)
            {
                ret.ValidFrom = item.Period.DateFrom;
                ret.ValidTo = item.Period.DateTo;
                ret.PeriodId = item.Period.Id;
            }
            else if (item.ValidFrom != null)
            {
                ret.ValidFrom = item.ValidFrom;
                ret.ValidTo = item.ValidTo;
            }
            else if (item.DfGroup.ValidFrom != null)
            {
                ret.ValidFrom = item.DfGroup.ValidFrom;
                ret.ValidTo = item.DfGroup.ValidTo;
            }
            else
            {
                ret.ValidFrom = DateTime.MinValue;
                ret.ValidTo = DateTime.MaxValue;
            }

            val.PopulateDto(ret);
            // Rights are checked only when the DTO is not already read-only, so this never makes
            // an item writable.
            if (!ret.IsReadOnly)
            { 
                var rd = GetRights(item.DfGroup.Id, SecurityService.CurrentUser.Id);
                if (rd == null)
                    ret.IsReadOnly = true;
                else
                    ret.IsReadOnly = !rd.CanWrite;
            }
        }
        else
        {
            ret = new DFItemValueDto();
            val.PopulateDto(ret);
        }

        return ret;
    }


    [Transaction]
    public OperationResultDto SaveValue(DFValueDto value, bool checkdatatype = false, bool validate = false)
    {
        var ret = new OperationResultDto();
        ret.ErrorMessages = new List<string>();
        
        if(validate){
            // Uses the "ProfileCanEdit" rule set with an empty parameter dictionary. Any non-OK
            // result returns all resolved messages as a Fail before anything is loaded.
            var validationResults = ValidationService.Validate(value,"ProfileCanEdit", new Dictionary<string, object>());
            if (validationResults.Result != Validation.Service.Contract.Dto.ValidationResult.OK)
            {
                ret.Result = OperationResultDto.OpResult.Fail;
                foreach(var s in validationResults.GetResolvedMessages())
                {
                    ret.ErrorMessages.Add(s);
                }
                return ret;
            }     
        }           
        
        var item = DfItemDao.Find(value.ItemId, false);
        AssertUtils.ArgumentNotNull(item, "DfItem");

        // Looks up an existing value for this item, object and author. Duplicates are logged and
        // reported in ErrorMessages, but the first one is still updated and the result can still
        // be OK.
        var vals = DfValueDao.FindValue(value.ItemId, value.RelatedObject, value.Author);
        DfValue val = null;
        if (vals != null && vals.Count > 0)
        {
            if (vals.Count > 1)
            {
                var msg = $"Found more dfvalues! {value.ItemId}, {value.RelatedObject}, {value.Author}";
                Log.Error(msg);
                ret.ErrorMessages.Add(msg);
            }

            val = vals[0];
        }

        if (val == null)
        {
            // A new value gets audit stamps and a stub DfItem that carries only the id, key and
            // data type copied from the loaded item.
            val = new DfValue();
            val.Adddate = DateTime.Now.ToUtcKind();
            val.Adduser = SecurityService.CurrentUser.Login;
            val.Owner = value.RelatedObject;
            val.DfItem = new DfItem { Id = value.ItemId, Key = item.Key, DataType = item.DataType };
        }
        else
        {
            // An unchanged value returns OK with the existing id and no save, history or message.
            // This comparison runs before the data-type check, so an unchanged value passes even
            // when the types differ.
            if (val.Value == value.Value)
            {
                Log.Information("Profile value for ID {Id} is the same, saving skipped", val.Id);
                ret.Result = OperationResultDto.OpResult.OK;
                ret.Id = val.Id;
                return ret;
            }
        }

        // The data-type check runs only on request and ignores case, so "String" matches "string".
        if (checkdatatype && !value.DataType.Equals(item.DataType, StringComparison.InvariantCultureIgnoreCase))
        {
            ret.Result = OperationResultDto.OpResult.Fail;
            var msg =
                $"Data type {value.DataType} not compatible with {item.DataType} for item {item.Id}";
            ret.ErrorMessages.Add(msg);
            Log.Error(msg);
            return ret;
        }

        val.Value = value.Value;
        // A null author leaves any user already on an existing value unchanged.
        if (value.Author != null)
        {
            val.User = new User { Id = (Guid)value.Author };
        }

        ret.Id = DfValueDao.Save(val).Id;
        // History is written after the save, so the history row copies the value as just stored.
        if (item.LogHistory == true)
        {
            SaveHistory(val);
        }

        // The message carries the item without its group. For a new value the stub item has no
        // period or dates, so its window is the full DateTime range.
        MessageBusManager.Bus.PublishWhenTransactionCompletes(new DFChangedMessage{DFItem=CreateItem(val.DfItem,false)});
        ret.Result = OperationResultDto.OpResult.OK;
        return ret;
    }

    [Transaction]
    public OperationResultDto DeleteValue(DFValueDto value,bool validate = true)
    {
        var ret = new OperationResultDto();
        
        if(validate){
            var validationResults = ValidationService.Validate(value,"ProfileCanEdit", new Dictionary<string, object>());
            if (validationResults.Result != Validation.Service.Contract.Dto.ValidationResult.OK)
            {
                ret.Result = OperationResultDto.OpResult.Fail;
                foreach(var s in validationResults.GetResolvedMessages())
                {
                    ret.ErrorMessages.Add(s);
                }
                return ret;
            }
            
        }
        
        DfValueDao.Delete(value.Id);
        var item = DfItemDao.Find(value.ItemId, false);
        AssertUtils.ArgumentNotNull(item, "DfItem");

        MessageBusManager.Bus.PublishWhenTransactionCompletes(new DFChangedMessage{DFItem=CreateItem(item,false)});
        
        ret.Result = OperationResultDto.OpResult.OK;
        return ret;
    }

    [Transaction]
    public OperationResultDto BulkSaveValuesByProfileKeys(Guid ownerId, Dictionary<string, string> values)
    {
        var result = new OperationResultDto
        {
            ErrorMessages = new List<string>()
        };

        var profileItems = DfItemDao.List(true);
        var dfValues = DfValueDao.FindValue(null, ownerId);


        foreach (var pair in values)
        {
            // Keys match exactly and are case-sensitive. An unknown key is reported but does not
            // stop the other keys. For example, {"a":"1","zz":"2"} with only "a" defined saves "a"
            // and returns Fail with one message.
            var profile = profileItems.FirstOrDefault(p => p.Key == pair.Key);
            if (profile == null)
            {
                var message = $"Recieved unknown profile key {pair.Key}";
                Serilog.Log.Warning(message);
                result.ErrorMessages.Add(message);
                continue;
            }

            // An existing value for the item is reused whatever its user. Otherwise a new value
            // with only item and owner set is created.
            var currentdfValue = dfValues.FirstOrDefault(v => v.DfItem.Id == profile.Id) ?? new DfValue
            {
                DfItem = profile,
                Owner = ownerId
            };

            currentdfValue.Value = pair.Value;

            DfValueDao.Save(currentdfValue);
        }

        result.Result = result.ErrorMessages.Any()
            ? OperationResultDto.OpResult.Fail
            : OperationResultDto.OpResult.OK;
        return result;
    }

    /// <summary>
    /// The H-prefixed fields copy the value row's own flag and change stamps, while the history
    /// row's own add and change stamps get the current UTC time and the current login. The user is
    /// stored as a bare id.
    /// </summary>
    void SaveHistory(DfValue val)
    {
        var hval = new DfValueHistory();
        var nw = DateTime.Now.ToUtcKind();
        hval.Adddate = nw;
        hval.Adduser = SecurityService.CurrentUser.Login;
        hval.DfItem = new DfItem(val.DfItem.Id);
        hval.Flag = ObjectState.Active;
        hval.HFlag = val.Flag;
        hval.HChangedate = val.Changedate;
        hval.HChangeuser = val.Changeuser;
        hval.Changedate = nw;
        hval.Changeuser = SecurityService.CurrentUser.Login;
        hval.Owner = val.Owner;
        if (val.User != null) hval.User = val.User.Id;
        else hval.User = null;
        hval.Value = val.Value;
        DfValueHistoryDao.Save(hval);
    }


    [Transaction(ReadOnly = true)]
    public IList<DFItemValueDto> SearchItems(GroupType type, IList<Guid> groups, Guid? userid, Guid? relatedobjectid, IList<string> filteredkeys)
    {
        return SearchItemsIm(type, groups, userid, relatedobjectid, filteredkeys: filteredkeys);
    }

    [Transaction(ReadOnly = true)]
    public IList<DFItemValueDto> SearchItems(GroupType type, IList<Guid> groups, Guid? userid, Guid? relatedobjectid,
        bool loadvalues = true, DateTime? date = null, bool validityfilter = true, IList<string> allowedkeys = null,
        bool loadattributes = false)
    {
        return SearchItemsIm(type, groups, userid, relatedobjectid, loadvalues, date, validityfilter, allowedkeys,
            loadattributes);
    }
    
    /// <summary>
    /// Finds the items of the groups the user may see, optionally attaches stored values for one
    /// object, and sets read-only from the current user's rights.
    /// </summary>
    [Transaction(ReadOnly = true)]
    public IList<DFItemValueDto> SearchItemsIm(GroupType type, IList<Guid> groups, Guid? userid, Guid? relatedobjectid,
        bool loadvalues = true, DateTime? date = null, bool validityfilter = true, IList<string> allowedkeys = null,
        bool loadattributes = false, IList<string> filteredkeys = null)
    {
        var uid = SecurityService.CurrentUser.Id;
        // The user id chooses the org units used for the group filter, and defaults to the current
        // user.
        if (userid != null) uid = (Guid) userid;
        var dfgr = new List<Guid>();
        // Only Person and Institution types give candidate groups. Any other type leaves the list
        // empty, so only the explicitly passed groups get searched.
        if (type == GroupType.Person)
        {
            dfgr = DFGroupTypes.Person.Select(x => x.GroupId).Distinct().ToList();
        }
        else if (type == GroupType.Institution)
        {
            dfgr = DFGroupTypes.Institution.Select(x => x.GroupId).Distinct().ToList();
        }

        var valdate = DateTime.Now.Date.ToUtcDate();
        if (date != null) valdate = (DateTime) date;
        
        IList<Guid> perou;
        {
            // Resolves the user's org units at the search date, then every group those units hold
            // any right on.
            var orgunits = PersonOrgUnits.ET[new PersonOrgUnitKey { UserId = uid, Date = valdate }];
            perou = orgunits.Select(x => x.OrgUnitId).ToList();
        }

        

        var perdf = DFRights.ET.Where(x => perou.Contains(x.OrgUnitId))
            .Select(x => x.GroupId).ToList();

        // Candidate groups are limited to those rights, but explicit groups are appended without a
        // rights filter. Candidates {G1,G2}, rights {G2,G3} and explicit {G4} give {G2,G4}.
        var searchedGroupIds = dfgr.Intersect(perdf).ToList();
        if (groups != null)
            searchedGroupIds.AddRange(groups);


        var values = DfItemDao.FindByGroups(searchedGroupIds, valdate, allowedkeys, filteredkeys: filteredkeys);
        var ret = CreateItemList(values, true);
        if (validityfilter)
        {
            // Both bounds are inclusive, and a null end means open-ended.
            ret = ret.Where(x => x.ValidFrom <= valdate && (x.ValidTo == null || x.ValidTo >= valdate)).ToList();
        }

        if (loadvalues && relatedobjectid != null)
        {
            AssertUtils.ArgumentNotNull(relatedobjectid, "object id");
        
            foreach (var itm in ret)
            {
                // Passes the caller's userid, which may be null, rather than the defaulted uid.
                // For a null user, GetUserOrDefaultValue matches only values that have no user.
                var va = GetUserOrDefaultValue(itm.ItemId, (Guid) relatedobjectid, userid);
                if (va != null)
                {
                    va.PopulateDto(itm);
                }
            }
        }

        foreach(var itm in ret)
        {
            if (!itm.IsReadOnly)
            { 
                // The rights check always uses the current user, even when the search ran for
                // another userid.
                var rd = GetRights(itm.Group.Id, SecurityService.CurrentUser.Id);
                if (rd == null)
                    itm.IsReadOnly = true;
                else
                    itm.IsReadOnly = !rd.CanWrite;
            }
        }
            
        
        return ret;
    }

    [Transaction]
    public IList<DFItemValueDto> SearchItems(DFSearchFilterDto searchfilter,
        bool loadvalues = true, DateTime? date = null, bool validityfilter = true,
        bool loadattributes = false)
    {
        var uid = SecurityService.CurrentUser.Id;
        if (searchfilter.UserId != null) uid = searchfilter.UserId.Value;
        var dfgr = new List<Guid>();
        if (searchfilter.Type == GroupType.Person)
        {
            dfgr = DFGroupTypes.Person.Select(x => x.GroupId).Distinct().ToList();
        }
        else if (searchfilter.Type == GroupType.Institution)
        {
            dfgr = DFGroupTypes.Institution.Select(x => x.GroupId).Distinct().ToList();
        }
        else if (searchfilter.Type == GroupType.PersonOrInstitution)
        {
            // The two type lists are concatenated, and duplicates do not matter because the list
            // is only used in an intersection.
            dfgr = DFGroupTypes.Person.Select(x => x.GroupId).Distinct().ToList();
            dfgr.AddRange(DFGroupTypes.Institution.Select(x => x.GroupId).Distinct().ToList());
        }

        var valdate = DateTime.Now.Date.ToUtcDate();
        if (date != null) valdate = (DateTime) date;

        IList<Guid> perou = null;
        IList<Guid> perdf = null;
        List<Guid> searchedGroupIds = null;
        // With DisableRightsCheck the group id list stays null and is passed to FindByGroups as
        // null.
        if (!searchfilter.DisableRightsCheck)
        {
            var orgunits = PersonOrgUnits.ET[new PersonOrgUnitKey { UserId = uid, Date = valdate }];
            perou = orgunits.Select(x => x.OrgUnitId).ToList();
            perdf = DFRights.ET.Where(x => perou.Contains(x.OrgUnitId))
                .Select(x => x.GroupId).ToList();
            // Unlike SearchItemsIm, an empty type list here means every group the user has rights
            // on, not no groups.
            searchedGroupIds = dfgr.Count == 0 ? perdf.ToList() : dfgr.Intersect(perdf).ToList();
        }

        var values = DfItemDao.FindByGroups(searchedGroupIds, valdate, string.IsNullOrEmpty(searchfilter.ItemKey)? null:new List<string>{searchfilter.ItemKey},
            string.IsNullOrEmpty(searchfilter.GroupKey)? null:new List<string>{searchfilter.GroupKey},
            searchfilter.ProductId, searchfilter.PredecessorId, null, filteredkeys: searchfilter.FilteredKeys);

        // Keeps items tied to the requested period and items without a period whose own dates
        // overlap the period's range. Items tied to another period are dropped. For example, an
        // item whose ValidFrom is after the period end is dropped, and one whose ValidTo is after
        // the period start is kept.
        if (searchfilter.PeriodId != null && searchfilter.Period!=null)
        {
            var from = searchfilter.Period.DateFrom;
            var to = searchfilter.Period.DateTo;
            values = values.Where(x =>
            {
                if (x.Period != null && x.Period.Id == searchfilter.PeriodId) return true;

                if (x.Period == null)
                {
                    if (x.ValidFrom != null && x.ValidFrom > to) return false;
                    if (x.ValidTo != null) return x.ValidTo > from;
                    return true;
                }

                return false;
            }).ToList();
        }

        var ret = CreateItemList(values, true);
        if (validityfilter)
        {
            ret = ret.Where(x => x.ValidFrom <= valdate && (x.ValidTo == null || x.ValidTo >= valdate)).ToList();
        }
        
        if(!string.IsNullOrEmpty(searchfilter.ItemKey))
        {
            // A case-sensitive substring match, so key "ab" also keeps "xaby".
            ret = ret.Where(x => x.Key.Contains(searchfilter.ItemKey)).ToList();
        }

        if (loadvalues)
        {
            if (searchfilter.RelatedObjectId != null)
            {
                AssertUtils.ArgumentNotNull(searchfilter.RelatedObjectId, "object id");

                foreach (var itm in ret)
                {
                    // Passes the filter's UserId, which may be null, not the defaulted uid.
                    var va = GetUserOrDefaultValue(itm.ItemId, (Guid) searchfilter.RelatedObjectId,
                        searchfilter.UserId);
                    if (va != null)
                    {
                        va.PopulateDto(itm);
                    }
                }
            }
        }
        
        
        foreach(var itm in ret)
        {
            if (!itm.IsReadOnly)
            { 
                var rd = GetRights(itm.Group.Id, SecurityService.CurrentUser.Id);
                if (rd == null)
                    itm.IsReadOnly = true;
                else
                    itm.IsReadOnly = !rd.CanWrite;
            }
        }
        
        return ret;
    }

    [Transaction]
    public OperationResultDto CopyProfiles(Guid source, Guid destination, List<Guid> related, Guid? userid, bool checkdatatype=false,bool checkvalueinlist=false)
    {
        var msg = new OperationResultDto();
        msg.ErrorMessages = new List<string>();
        msg.Result = OperationResultDto.OpResult.OK;
        int scnt = 0;
        int total = 0;
        foreach (var rel in related)
        {
            // userid is used here only as a read filter. The copied DTO has no author, so
            // SaveValue looks up and writes values that have no author.
            var all = GetValue(source, rel, userid, searchpredecessor: false);
            if (all.Any())
            {
                total += all.Count;
                foreach (var dfvalue in all)
                {
                    
                    // The destination item is reloaded for every value. A value missing from its
                    // '|' list sets Fail and adds no message of its own, only the summary below.
                    if (checkvalueinlist)
                    {
                        var dfi = DfItemDao.Find(destination, false);
                        var destinationItem = CreateItem(dfi, false);
                        if (!destinationItem.Values.Contains(dfvalue.Value))
                        {
                            
                            msg.Result = OperationResultDto.OpResult.Fail;
                            continue;
                        }
                    }

                    var value = new DFValueDto
                    {
                        ItemId = destination, RelatedObject = rel,Value = dfvalue.Value,DataType = dfvalue.DataType
                    };
                    try
                    {
                        var ret = SaveValue(value, checkdatatype);
                        if (ret.Result == OperationResultDto.OpResult.Fail)
                        {
                            msg.Result = OperationResultDto.OpResult.Fail;
                            foreach (var m in ret.ErrorMessages)
                            {
                                msg.ErrorMessages.Add(m);
                            }

                            continue;
                        }

                        scnt++;
                      
                       
                    }
                    catch (Exception ex)
                    {
                        msg.Result = OperationResultDto.OpResult.Fail;
                        msg.ErrorMessages.Add(ex.Message);
                        
                    }
                }

            }
        }

        // With 3 values read and 2 saved, the localized "msgBulkCopyProfiles" text is formatted
        // with 2 and 3.
        if (msg.Result == OperationResultDto.OpResult.Fail || scnt != total)
        {
            msg.ErrorMessages.Add(string.Format(Resource.Localize(() => "msgBulkCopyProfiles"), scnt, total));
        }

        return msg;
    }

    [Transaction]
    public OperationResultDto SetProfiles(Guid destination, List<Guid> related, Guid? userid, string value, bool validate = false)
    {
        var msg = new OperationResultDto();
        msg.ErrorMessages = new List<string>();
        msg.Result = OperationResultDto.OpResult.OK;
        if(validate){
            // The up-front check sees only the item id. Each SaveValue call below validates its
            // full DTO again when validate is set.
            var dtovalue = new Dalnetix.Common.Service.Contract.Dto.DF.DFValueDto();
            dtovalue.ItemId=destination;
            var validationResults = ValidationService.Validate(dtovalue,"ProfileCanEdit", new Dictionary<string, object>());
            if (validationResults.Result !=  Validation.Service.Contract.Dto.ValidationResult.OK)
            {
                msg.Result = OperationResultDto.OpResult.Fail;
                foreach(var s in validationResults.GetResolvedMessages())
                {
                    msg.ErrorMessages.Add(s);
                }
                return msg;
            }     
        }   
        foreach (var rel in related)
        {
            
            var dfvalue = new DFValueDto
            {
                ItemId = destination,
                RelatedObject = rel,
                Value = value,
                Author = userid,
            };
            try
            {
                var ret = SaveValue(dfvalue,false,validate);
                // The overall result follows the last successful save, but any earlier error is
                // kept because errors always set Fail and a later save never overwrites a Fail.
                if (msg.Result != OperationResultDto.OpResult.Fail) msg.Result = ret.Result ;
                if (ret.Result == OperationResultDto.OpResult.Fail)
                {
                    foreach(var m in ret.ErrorMessages)
                    {
                        msg.ErrorMessages.Add(m);
                    }
                    msg.Result = OperationResultDto.OpResult.Fail;

                    continue;

                }
            }
            catch (Exception ex)
            {
                msg.Result = OperationResultDto.OpResult.Fail;
                msg.ErrorMessages.Add(ex.Message);
                
            }
        }


        return msg;
    }
    
    [Transaction(ReadOnly = true)]
    public int ParallelTgCount(Guid tgid, Guid ownerid)
    {
        return DfValueDao.GetParallelProfileCount(tgid, ownerid);
    } 

    /// <summary>
    /// Among the user's org units at today's UTC date, picks a rights entry for the group that can
    /// write, then one that can read, then any entry. Callers treat null as read-only and otherwise
    /// use CanWrite, so one writable org unit is enough.
    /// </summary>
    private DFRightDto GetRights(Guid groupid, Guid userid)
    {
        var orgunits = PersonOrgUnits.ET[new PersonOrgUnitKey
            { UserId = userid, Date = DateTime.Now.ToUtcDate() }];
        var lst = orgunits.Select(x => x.OrgUnitId).ToList();
        DFRightDto ret = null;

        
        ret = DFRights.ET.FirstOrDefault(x =>
            lst.Contains(x.OrgUnitId) && x.GroupId == groupid && x.CanWrite);
        if (ret == null)
        {
            ret = DFRights.ET.FirstOrDefault(x =>
                lst.Contains(x.OrgUnitId) && x.GroupId == groupid && x.CanRead);
        }

        if (ret == null)
        {
            ret = DFRights.ET.FirstOrDefault(x =>
                lst.Contains(x.OrgUnitId) && x.GroupId == groupid);
        }
        return ret;
    }

    private List<DFItemValueDto> CreateItemList(IList<DfItem> items, bool loaddfgroup = false, bool loadattr = false)
    {
        var ret = new List<DFItemValueDto>();
        
        foreach (var i in items)
        {
            var dto = CreateItem(i, loaddfgroup,loadattr);
            ret.Add(dto);
        }

        return ret;
    }

    /// <summary>
    /// Builds the item DTO with no stored value and no rights check. Unlike the value overload, it
    /// tolerates a missing group when choosing the validity window.
    /// </summary>
    private static DFItemValueDto CreateItem(DfItem i, bool loaddfgroup = false, bool loadattr=false)
    {
        var dto = i.CreateDto(false);
        if (loaddfgroup)
        {
            dto.Group = i.DfGroup.CreateDto();
            if (dto.Group.Parent != null)
            {
                // The parent group is replaced by the cached group entry with the same id.
                dto.Group.Parent = DFGroups.ET[dto.Group.Parent.Id];
            }
        }

        if (i.Period != null)
        {
            dto.ValidFrom = i.Period.DateFrom;
            dto.ValidTo = i.Period.DateTo;
            dto.PeriodId = i.Period.Id;
        }
        else if (i.ValidFrom != null)
        {
            dto.ValidFrom = i.ValidFrom;
            dto.ValidTo = i.ValidTo;
        }
        else if (i.DfGroup != null && i.DfGroup.ValidFrom != null)
        {
            dto.ValidFrom = i.DfGroup.ValidFrom;
            dto.ValidTo = i.DfGroup.ValidTo;
        }
        else
        {
            dto.ValidFrom = DateTime.MinValue;
            dto.ValidTo = DateTime.MaxValue;
        }

        if (!string.IsNullOrEmpty(i.ValueList))
        {
            dto.Values = i.ValueList.Split('|').ToList();
        }

        return dto;
    }

    private void LoadHistory(IList<DFItemValueDto> values)
    {
    }

    /// <summary>
    /// Reads all values of the item for the object regardless of user, and picks one for the given
    /// owner or a user-less default. With values for user X and for no user, owner X gets X's value
    /// and owner Y gets the default. A null owner never matches a value that has a user.
    /// </summary>
    private DfValue GetUserOrDefaultValue(Guid itemid, Guid relatedobject, Guid? owner)
    {
        var vals = DfValueDao.FindValue(itemid, relatedobject);
        if (vals == null || vals.Count == 0) return null;

        if (vals.Count == 1)
        {
            if (vals[0].User == null || vals[0].User.Id == owner) return vals[0];
            return null;
        }
        // With several values, one that belongs to the given user wins over one with no user.
        return vals.FirstOrDefault(x => x.User != null && x.User.Id == owner)
               ?? vals.FirstOrDefault(x =>
        {
            if (x.User != null) return x.User.Id == owner;
            return true;
        }); 
    }
    
    [Transaction]
    public BaseResultDto SetTargetGroup(Guid targetId, bool isTargeted, Guid targetGroupId = default, Guid userId = default, Guid editorUserId = default)
    {
        // An unset user defaults to the current user, and an unset editor defaults to that user.
        if (userId == default)
        {
            userId = SecurityService.CurrentUser.Id;
        }
        if (editorUserId == default)
        {
            editorUserId = userId;
        }
        if (targetGroupId == default)
        {
            targetGroupId = new Guid(TargetGroupHelper.Settings);
        }
        var result = new BaseResultDto();
    
    
        // Searches only the special target-group group (type Others adds no other groups), without
        // the validity filter, so items outside their window can still be set.
        var profiles = this.SearchItems(GroupType.Others, new [] { DFSpecialGroups.TargetGroup.Id }.ToList(), userId, targetId, validityfilter: false);
        var targetGroup = profiles.FirstOrDefault(x => x.ItemId == targetGroupId);


        // Editability comes from the editor's target-group entries. No entry for the item means
        // editable, and both window bounds are inclusive against today's UTC date.
        var targetgrouplist = TargetGroups.ET[editorUserId];
        var targetgroup = targetgrouplist.FirstOrDefault(x => x.DfItemId == targetGroupId);
        var isTgEditable = true;
        if (targetgroup!=null)
        {
            var today = DateTime.UtcNow.Date;
            if ((targetgroup.EditableFrom == null || targetgroup.EditableFrom <= today) &&
                (targetgroup.EditableTo == null || targetgroup.EditableTo >= today))
            {
                isTgEditable = true;
            }
            else isTgEditable = false;
        }
        
        if (targetGroup != null && isTgEditable)
        {
            targetGroup.Value = isTargeted ? "1" : "0";
            targetGroup.RelatedObject = targetId;
            targetGroup.Author = userId;

            var saveResult = this.SaveValue(targetGroup,false,true);
            result.IsValid = saveResult.Result == OperationResultDto.OpResult.OK;
            if (!result.IsValid)
            {
                result.ErrorMessages = saveResult.ErrorMessages;
            }
        }
        else
        {
            result.IsValid = false;
            result.ErrorMessages = new List<string> {global::Dalnetix.Resources.SR.Messages.msg_notg};
        }
        
        return result;
    }
}
