/*
 * Caches exchange rates from ExchangeRateBO in one instance and filters them by source currency,
 * reading directly from ExchangeRateBO while DisableStaticLists is set.
 */
using System.Collections.Generic;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Values.Finance;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class ExchangeRateSL
    {
        public static readonly ExchangeRateSL Instance = new ExchangeRateSL();
        private List<ExchangeRateVO> _list;
        private ExchangeRateSL() { reload(); }

        public List<ExchangeRateVO> List
        {
            get { return TelsaVio.Core.Values.BaseVO.DisableStaticLists ? TelsaVio.Core.Objects.Finance.ExchangeRateBO.listAll() : _list; }
        }

        /// <summary>
        /// Returns a new list of every rate whose SourceCurrencyCode equals the argument exactly,
        /// in list order. The list is empty, not null, when none match.
        /// </summary>
        public List<ExchangeRateVO> getItemBySourceCurrencyCode(string pSourceCurrencyCode)
        {
            List<ExchangeRateVO> retVal = new List<ExchangeRateVO>();
            foreach (ExchangeRateVO item in List)
            {
                if (item.SourceCurrencyCode.Equals(pSourceCurrencyCode))
                    retVal.Add(item);
            }
            return retVal;
        }

        public void reload()
        {
            _list = TelsaVio.Core.Objects.Finance.ExchangeRateBO.listAll();
        }
    }
}
