/*
 * Returns the SysInfo records that SysInfoDao lists for argument false, each mapped to a
 * SysInfoDto and collected into a new list on every call.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.EnumerationTables;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Common.Business.ET
{
    public class SysInfoTableEnumDataAdapter : IEnumerationDataAdapter<SysInfoDto>
    {
        public IDao<SysInfo> SysInfoDao { get; set; }

        public IEnumerable<SysInfoDto> GetData()
        {
            return SysInfoDao.List(false).Select(SysInfoExt.CreateDto).ToList();
        }
    }
}
