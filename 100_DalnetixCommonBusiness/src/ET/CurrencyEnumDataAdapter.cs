/*
 * Supplies the currency enumeration by asking CurrencyDao for the actual currencies and mapping
 * each one to a CurrencyDto through CurrencyExt.CreateDto.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Business.ET
{
    public class CurrencyEnumDataAdapter : IEnumerationDataAdapter<CurrencyDto>
    {

        public ICurrencyDao CurrencyDao { get; set; }

        #region IEnumerationDataAdapter<CurrencyDto> Members

        public IEnumerable<CurrencyDto> GetData()
        {
            // ToList makes the DAO query run inside GetData rather than when the caller enumerates
            // the result.
            return CurrencyDao.FindActualCurrency().Select(CurrencyExt.CreateDto).ToList();

        }

        #endregion
    }
}
