/*
 * Supplies the Institution dynamic-field items that DFService.SearchItems returns with
 * AllowedKeys, optionally narrowed to the data types in AllowedDataTypes.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.EnumerationTables;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Common.Business.ET
{
  public class InstitutionSearchProfileDataAdapter : IEnumerationDataAdapter<DFItemValueDto>
	{
		public IMaintainDynamicValuesService DFService { get; set; }

    public IList<string> AllowedKeys { get; set; }
    public IList<string> AllowedDataTypes { get; set; }

		public IEnumerable<DFItemValueDto> GetData()
		{
			var values = DFService.SearchItems(GroupType.Institution, null, null, null, false, null, true, AllowedKeys);
      if (values != null && AllowedDataTypes != null && AllowedDataTypes.Count > 0)
      {
        // Data types compare case-insensitively, so an allowed "String" keeps items of type
        // "string". A null or empty AllowedDataTypes keeps every item.
        values = values.Where(x => AllowedDataTypes.Any((dt) => dt.ToLowerInvariant() == x.DataType.ToLowerInvariant())).ToList();
      }
			return values;
		}
	}
}
