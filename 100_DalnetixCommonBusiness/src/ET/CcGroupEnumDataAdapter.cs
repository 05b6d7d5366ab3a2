/*
 * Returns every CC group from the DAO as DTOs, querying again on each call. ToList materializes
 * the result before it is returned.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Business.ET
{
    public class CcGroupEnumDataAdapter: IEnumerationDataAdapter<CcGroupDto>
    {
        public ICcGroupDao CcGroupDao { get; set; }

        #region Implementation of IEnumerationDataAdapter

        public IEnumerable<CcGroupDto> GetData()
        {
            return this.CcGroupDao.List().Select(x => x.CreateDto()).ToList();
        }

        #endregion
    }
}
