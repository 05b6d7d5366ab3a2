/*
 * Returns the UpRight records listed by UpRightDao, each mapped to an UpRightDto and collected
 * into a new list on every call.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto.UP;
using Dalnetix.Core.Dao;
using Dalnetix.EnumerationTables;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Common.Business.ET
{
    public class UpRightsEnumDataAdapter : IEnumerationDataAdapter<UpRightDto>
    {
        public IDao<UpRight> UpRightDao { get; set; }

        public IEnumerable<UpRightDto> GetData()
        {
            return UpRightDao.List(true).Select(UpValueExt.CreateDto).ToList();
        }
    }
}
