/*
 * Contract for universal profile values. It has one save path that validates, plus plain save and
 * delete paths without checks. It looks values up by target, group type, item, value or key, reads
 * values at a date, searches items and groups, and matches an item to its counterpart in another
 * group.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto.UP;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract;

public interface IUniversalProfilesService
{
    #region Save

    /// <summary>
    /// Saves and validates value
    /// </summary>
    OperationResultDto SaveAndValidateValue(UpValueDto value, bool checkdatatype = false, bool validate = false);

    #endregion

    /// <summary>
    /// This saves just one value without any validation or logic - just a straight CRUD forward
    /// </summary>
    public UpValueDto SaveValue(UpValueDto dto);

    /// <summary>
    /// Deletes value without any validations or checking
    /// </summary>
    void DeleteValue(Guid id);

    /// <summary>
    /// All filters are optional; filterByRoles is off by default.
    /// </summary>
    List<UpValueDto> GetItems(Guid? targetId = null, Guid? groupTypeId = null, Guid? itemId = null,
        bool filterByRoles=false);

    public List<UpValueDto> FindByValue(Guid profileId, string value);

    public UpItemDto FindByKey(UpGroupType groupType, string key);

    /// <summary>
    /// By default it searches predecessors and loads the item, and leaves out history and items
    /// without values.
    /// </summary>
    IList<UpItemValueDto> GetValue(Guid? itemid, Guid? relatedobject, DateTime? date = null,
        bool searchpredecessor = true, bool loaditem = true, bool loadhistory = false, bool loaditemwithoutval = false);

    UpItemValueDto GetValue(Guid itemid, Guid? id = null, Guid? relatedobject = null, Guid? user = null,
        DateTime? date = null);

    IList<UpItemValueDto> SearchItems(UpSearchFilterDto searchfilter, bool loadvalues = true,
        DateTime? date = null, bool validityfilter = true);

    /// <summary>
    /// disablerightscheck defaults to true unless a caller passes false.
    /// </summary>
    IList<UpGroupDto> SearchGroups(IList<Guid> types, IList<string> allowedkeys = null, Guid? userid = null,
        bool disablerightscheck = true);

    UpItemValueDto FindCorrespondingItemInOtherGroup(UpItemValueDto olditem, IList<UpItemValueDto> newgrp);
}
