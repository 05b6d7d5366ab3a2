/*
 * Supplies group DTOs by listing DfGroup rows and mapping each one with CreateRawDto, without
 * filtering.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.EnumerationTables;
using Dalnetix.Common.Dto.Helper;

namespace Dalnetix.Common.Business.ET
{
    public class DFGroupsDataAdapter : IEnumerationDataAdapter<DFGroupDto>
    {
        #region IEnumerationDataAdapter<DFGroupDto> Members

        public Dalnetix.Core.Dao.IDao<DfGroup> DFGroupDao { get; set; }

        public IEnumerable<DFGroupDto> GetData()
        {
            // This uses the raw mapping, while DFSpecialGroupsEnumDataAdapter maps the same entity
            // with CreateDto.
            return DFGroupDao.List(true).Select(DfValueExt.CreateRawDto).ToList();
        }

        #endregion
    }
}
