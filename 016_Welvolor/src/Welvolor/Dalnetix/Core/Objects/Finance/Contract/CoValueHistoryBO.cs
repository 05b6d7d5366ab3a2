/*
 * Adds one static query to the generic BaseBO behaviour: it returns the stored value history for a
 * single contract field value, read through the CoValueHistoryDO singleton.
 */
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Data.Sql.Finance.Contract;
using TelsaVio.Core.Values;
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract
{
    public class CoValueHistoryBO : BaseBO<CoValueHistoryVO, CoValueHistoryDO>
    {
        public static List<CoValueHistoryVO> GetHistoryForCoFieldValue(CoFieldValueVO pCoFieldValue)
        {
            return CoValueHistoryDO.Instance.GetHistoryForCoFieldValue(pCoFieldValue);
        }
    }
}
