/*
 * Supplies the geo-unit-tree enumeration table by converting every record that GeoUnitTreeDao
 * lists with AddressExt.CreateDto.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.EnumerationTables;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Common.Business.ET
{
	public class GeoUnitsTreeEnumDataAdapter : IEnumerationDataAdapter<GeoUnitTreeDto>
	{
		public IDao<Domain.GeoUnitTree> GeoUnitTreeDao { get; set; }

		public IEnumerable<GeoUnitTreeDto> GetData()
		{
			// ToList runs the conversion here instead of handing the caller a deferred query.
			return GeoUnitTreeDao.List().Select(AddressExt.CreateDto).ToList();
		}
	}
}
