/*
 * Supplies the geo-unit enumeration table by converting every record that GeoUnitDao lists with
 * AddressExt.CreateDto.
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
	public class GeoUnitsEnumDataAdapter : IEnumerationDataAdapter<GeoUnitDto>
	{
		public IDao<Domain.GeoUnit> GeoUnitDao { get; set; }

		public IEnumerable<GeoUnitDto> GetData()
		{
      // ToList runs the conversion here instead of handing the caller a deferred query.
      return GeoUnitDao.List().Select(AddressExt.CreateDto).ToList();
		}
	}
}
