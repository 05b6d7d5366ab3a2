/*
 * Builds the sales discount profile enumeration. Each profile value from the DAO is split on '|'
 * into separate DFItemValueDto entries keyed by the profile's item id. Null values and empty
 * pieces are skipped, and exact duplicates are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.EnumerationTables;
using Dalnetix.TOrder.Dao.Contract;
using Spring.Util;

namespace Dalnetix.TOrder.Service.ET
{
  public class SalesDiscountProfileDataAdapter : IEnumerationDataAdapter<DFItemValueDto>
  {
    public ISalesDiscountTorelDao SalesDiscountTorelDao { get; set; }

    public IEnumerable<DFItemValueDto> GetData()
    {
      var lst = new List<DFItemValueDto>();
      foreach (var it in SalesDiscountTorelDao.GetSalesDiscountProfiles())
      {
        var arr = it.Value?.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        if (arr == null)
          continue;

        foreach (var vl in arr)
        {
          DFItemValueDto dfitemval = new DFItemValueDto()
          {
            Value = vl,
            ItemId = it.Key
          };
          // The duplicate check is case-sensitive and scans the whole list. For example, "A|B|A"
          // for item X gives only X/A and X/B.
          if (!lst.Any(x => x.ItemId == dfitemval.ItemId && x.Value == vl))
          {
            lst.Add(dfitemval);
          }
        }
      }

      return lst;
    }
  }
}
