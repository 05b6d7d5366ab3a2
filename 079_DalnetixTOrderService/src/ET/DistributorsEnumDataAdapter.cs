/*
 * Provides the distributor enumeration table. GetData reads distributors through the injected
 * DistributorDao, turns each into a DistributorDto with DistributorExt.CreateDto, and returns them
 * as a list.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.EnumerationTables;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Dto.Helper;

namespace Dalnetix.TOrder.Service.ET
{
  public class DistributorsEnumDataAdapter : IEnumerationDataAdapter<DistributorDto>
  {
    public IDao<Distributor> DistributorDao { get; set; }
    
    #region IDataAdapter<DistributorDto,Guid> Members

    public IEnumerable<DistributorDto> GetData()
    {
      // List(true) is passed through as is, and ToList runs the query at once so callers get a
      // fixed list, not a deferred query.
      return DistributorDao.List(true).Select(DistributorExt.CreateDto).ToList();
    }

    #endregion
  }
}
