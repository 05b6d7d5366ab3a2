/*
 * Supplies group-type DTOs built from the DfGroupLink rows the DAO lists, narrowed to the names in
 * Specials when that list is set.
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
    public class DFGroupTypesEnumDataAdapter : IEnumerationDataAdapter<DFGroupTypeDto>
    {
        #region IEnumerationDataAdapter<DFGroupTypeDto> Members

        public IDao<DfGroupLink> DFGroupLinkDao { get; set; }

        public IList<string> Specials
        {
            get; set;
        }

        public IEnumerable<DFGroupTypeDto> GetData()
        {
            var list = DFGroupLinkDao.List(true).Select(DfValueExt.CreateDto).ToList();
            // A null Specials keeps every entry and an empty list keeps none. Names match exactly
            // and case-sensitively through the list's Contains.
            if (Specials != null)
            {
                list = list.Where(x => Specials.Contains(x.Name)).ToList();
            }
            return list;
        }

        #endregion
    }
}
