/*
 * Supplies DfGroup DTOs mapped with CreateDto and narrowed to the groups whose Key appears in
 * Specials.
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
    public class DFSpecialGroupsEnumDataAdapter : IEnumerationDataAdapter<DFGroupDto>
    {
        #region IEnumerationDataAdapter<DFGroupDto> Members

        public IDao<DfGroup> DFGroupDao { get; set; }

        public IList<string> Specials
        {
            get; set;
        }

        public IEnumerable<DFGroupDto> GetData()
        {
            var list = DFGroupDao.List(true).Select(x => DfValueExt.CreateDto(x)).ToList();
            // A null Specials keeps every group and an empty list keeps none. Matching uses the
            // DTO's Key, not its Name, and is case-sensitive.
            if (Specials != null)
            {
                list = list.Where(x => Specials.Contains(x.Key)).ToList();
            }
            return list;
        }

        #endregion
    }
}
