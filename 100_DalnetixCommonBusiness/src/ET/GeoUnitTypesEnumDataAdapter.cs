/*
 * Supplies the geo-unit-type enumeration table by converting every record that GeoUnitTypeDao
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
	public class GeoUnitTypesEnumDataAdapter : IEnumerationDataAdapter<GeoUnitTypeDto>
	{
		public IDao<Domain.GeoUnitType> GeoUnitTypeDao { get; set; }

		public IEnumerable<GeoUnitTypeDto> GetData()
		{
			// ToList runs the conversion here instead of handing the caller a deferred query.
			return GeoUnitTypeDao.List().Select(AddressExt.CreateDto).ToList();
		}
	}
}
