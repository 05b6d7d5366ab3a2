/*
 * Supplies right DTOs by listing DfRight rows through DfRightDao and mapping each one with
 * DfValueExt.CreateDto, without filtering.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.EnumerationTables;
using Dalnetix.Core.Dao;
using Dalnetix.Common.Dto.Helper;

namespace Dalnetix.Common.Business.ET
{
    public class DFRightsEnumDataAdapter : IEnumerationDataAdapter<DFRightDto>
    {
        #region IEnumerationDataAdapter<DFRightDto> Members

        public IDao<DfRight> DfRightDao { get; set; }

        public IEnumerable<DFRightDto> GetData()
        {
            // ToList makes the query run inside GetData.
            return DfRightDao.List(true).Select(DfValueExt.CreateDto).ToList();
        }

        #endregion
    }
}
