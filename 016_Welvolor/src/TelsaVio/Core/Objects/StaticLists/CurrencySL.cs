/*
 * Caches the currency list from CurrencyBO in a shared instance and finds a currency by code; with
 * DisableStaticLists set, the list is read afresh each time.
 */
using System;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Values.Finance;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class CurrencySL
    {
        private System.Collections.Generic.List<CurrencyVO> _list;
        public CurrencySL() { reload(); }
        public static readonly CurrencySL Instance = new CurrencySL();

        public System.Collections.Generic.List<CurrencyVO> List
        {
            get { return TelsaVio.Core.Values.BaseVO.DisableStaticLists ? TelsaVio.Core.Objects.Finance.CurrencyBO.listAll() : _list; }
        }

        public CurrencyVO getCurrencyByCode(string currencyCode)
        {
            foreach (CurrencyVO currencyVO in List)
            {
                // An exact, case-sensitive match on Code; the method returns null when nothing
                // matches.
                if (currencyVO.Code.Equals(currencyCode)) return currencyVO;
            }
            return null;
        }
        /// <summary>
        /// Replaces the cached list, which reads ignore while DisableStaticLists is set.
        /// </summary>
        public void reload()
        {
            _list = TelsaVio.Core.Objects.Finance.CurrencyBO.listAll();
        }
    }
}
