/*
 * Contract for dynamic field values. It reads single values or lists for an item and a related
 * object, and searches items by group type or by a filter DTO. It saves, deletes, bulk saves,
 * copies or sets values, reporting through OperationResultDto, and also counts parallel target
 * groups and sets targeting.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract;

public interface IMaintainDynamicValuesService
{
    /// <summary>
    /// Both ids are nullable; loadattributes has no default here, unlike in the list overload.
    /// </summary>
    DFItemValueDto GetValue(Guid? valueid, Guid? itemid, bool loadattributes);


    /// <summary>
    /// By default it searches predecessors and loads the item, and skips history, items without
    /// values and attributes.
    /// </summary>
    IList<DFItemValueDto> GetValue(Guid? itemid, Guid? relatedobject, Guid? owner = null, DateTime? date = null,
        Guid? actid = null, bool searchpredecessor = true, bool loaditem = true, bool loadhistory = false,
        bool loaditemwithoutval = false, bool loadattributes = false);

    /// <summary>
    ///     Vyhleda a profiluje jednotlivé Dynamické Fieldy.
    /// </summary>
    /// <param name="type">Druh prohledávaného typu (stažení rejstříků, profily uživatele, profily zařízení...)</param>
    /// <param name="groups">Výchozí skupiny pro spuštění rekurze.</param>
    /// <param name="userid">Identifikace uživatele, pod kterým je rekurze prováděna. Vzhledem k nastaveným právům</param>
    /// <param name="relatedobjectid">Identifikace svázaného objektu</param>
    IList<DFItemValueDto> SearchItems(GroupType type, IList<Guid> groups, Guid? userid, Guid? relatedobjectid,
        IList<string> filteredkeys);

    /// <summary>
    /// This overload differs from the previous one only by its optional arguments. A call that
    /// passes just the first four arguments binds here, because the earlier overload requires
    /// filteredkeys.
    /// </summary>
    IList<DFItemValueDto> SearchItems(GroupType type, IList<Guid> groups, Guid? userid, Guid? relatedobjectid,
        bool loadvalues = true, DateTime? date = null, bool validityfilter = true, IList<string> allowedkeys = null, bool loadattributes = false);

    IList<DFItemValueDto> SearchItems(DFSearchFilterDto searchfilter, bool loadvalues = true,
        DateTime? date = null, bool validityfilter = true, bool loadattributes = false);

    /// <summary>
    /// Data type checking and validation are off by default, while DeleteValue validates by
    /// default.
    /// </summary>
    OperationResultDto SaveValue(DFValueDto value, bool checkdatatype = false, bool validate = false);
    OperationResultDto DeleteValue(DFValueDto value, bool validate = true);
    OperationResultDto BulkSaveValuesByProfileKeys(Guid ownerId, Dictionary<string, string> values);
    OperationResultDto CopyProfiles(Guid source, Guid destination,List<Guid> related, Guid? userid, bool checkdatatype = false,bool checkvalueinlist = false);
    OperationResultDto SetProfiles(Guid destination, List<Guid> related, Guid? userid, string value, bool validate = false);
    int ParallelTgCount(Guid tgid, Guid ownerid);

    /// <summary>
    /// Optional Guid parameters default to new() instead of being nullable.
    /// </summary>
    BaseResultDto SetTargetGroup(Guid targetId, bool isTargeted, Guid targetGroupId = new(), Guid userId = new(),
        Guid editorUserId = new());
}
