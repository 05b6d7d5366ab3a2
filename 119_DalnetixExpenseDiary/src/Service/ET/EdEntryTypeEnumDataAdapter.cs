/*
 * Supplies the entry-type list for the current user. The whole group of types is built once and
 * cached, and then each call keeps only the types assigned to one of the user's groups.
 */
#region Using...

using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Business.ET;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.ET;
using Spring.Util;

#endregion

namespace Dalnetix.ExpenseDiary.Service.ET
{
  public class EdEntryTypeEnumDataAdapter : DramerexTypeEnumDataAdapter
  {
    public ISecurityService SecurityService { get; set; }
    public IDramerexTypeAssignmentDao DramerexTypeAssignmentDao { get; set; }

    public override IList<DramerexTypeDto> GetDataIm()
    {
      // The cache holds the unfiltered list under GetCacheName and all users share it; the user
      // filter below runs on every call, whether the list came from the cache or not.
      IList<DramerexTypeDto> itemDtos = Cache.Get<List<DramerexTypeDto>>(GetCacheName());
      if (itemDtos == null)
      {
        var item = DramerexTypeDao.FindByGroupKey(GroupKey).OrderBy(x => x.Sorder).ThenBy(x => x.Name).ToList();
        AssertUtils.ArgumentNotNull(item, "beitype group");
        // LikeKey narrows the list to types whose Key starts with it, after the sort by Sorder and
        // then Name.
        if (LikeKey != null)
        {
          item = item.Where(x => x.Key.StartsWith(LikeKey)).ToList();
        }
        itemDtos = item.Select(x => x.CreateDto()).ToList();

        Cache.Add(itemDtos, GetCacheName());
      }

      IList<DramerexTypeDto> dramerexTypeDtos = new List<DramerexTypeDto>();

      Guid userId = SecurityService.CurrentUser.Id;
      List<Guid> currentUserGroups = UserGroups.ET[userId].Select(x => x.Id).ToList();

      foreach (var itemDto in itemDtos)
      {
        // Runs one SearchAssignment query per type on each call; a type is kept when any row comes
        // back for it together with the user's group ids.
        if (DramerexTypeAssignmentDao.SearchAssignment(itemDto.Id, currentUserGroups).Any())
        {
          dramerexTypeDtos.Add(itemDto);
        }

      }
      return dramerexTypeDtos;
    }
  }
}
