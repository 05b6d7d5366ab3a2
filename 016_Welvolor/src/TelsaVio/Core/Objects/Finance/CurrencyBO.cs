/*
 * CurrencyBO wraps a CurrencyVO and loads currency lists with their exchange rates attached. It
 * picks the primary or secondary currency valid on a date from the cached CurrencySL list and
 * converts amounts into those currencies. A conversion looks up the source currency in CurrencySL
 * and returns the amount unchanged when the codes match. Otherwise it multiplies by the rate from
 * GetExchangeRateToCurrency and rounds to two decimals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Data.Sql.Finance;

namespace TelsaVio.Core.Objects.Finance
{
	public class CurrencyBO : IBusinessObject
	{
		CurrencyVO _vo = new CurrencyVO();

		public CurrencyBO() { }
		public CurrencyBO(CurrencyVO pVO) {
			_vo = pVO == null ? new CurrencyVO() : pVO;
		}

		/// <summary>
		/// Appends to ExchangeRatesList every rate from ExchangeRateSL whose source currency
		/// matches this code; a currency without a code gets none. It only appends, so a second run
		/// on the same VO repeats entries.
		/// </summary>
		private void getExchangeRatesForCurrency()
		{
			if (!string.IsNullOrEmpty(_vo.Code))
			{
				foreach (ExchangeRateVO err in ExchangeRateSL.Instance.getItemBySourceCurrencyCode(_vo.Code ))
					_vo.ExchangeRatesList.Add(err);
            }
		}

		public CurrencyVO Values
		{
			get { return _vo; }
			set { _vo = value; }
		}

		#region interface IBusinessObject Members
		public IValueObject ValuesVO {
			get { return _vo; }
		}
		#endregion

		/// <summary>
		/// The VOs in the returned list get their rates attached in place through a throwaway BO.
		/// </summary>
		public static List<CurrencyVO> listAll()
		{
			List<CurrencyVO> lista = CurrencyDO.Instance.listAll();
			foreach (CurrencyVO pt in lista)
				new CurrencyBO(pt).getExchangeRatesForCurrency();
			return lista;
		}

        /// <summary>
        /// Example: 100.456 at a rate of 1.5 gives 150.684, rounded to 150.68; Math.Round uses
        /// banker's rounding at exact midpoints.
        /// </summary>
        public static double getAmountInPrimaryCurrencyForDate(double origAmount, string origCurrencyCode, DateTime targetDate)
        {
            var originalCurrency = CurrencySL.Instance.getCurrencyByCode(origCurrencyCode);
			var targetCurrency = CurrencyBO.getPrimaryCurrencyForDate(targetDate);

			if (originalCurrency.Code.Equals(targetCurrency.Code))
				return origAmount;

			double exchangeRate = new CurrencyBO(originalCurrency).GetExchangeRateToCurrency(targetCurrency.Code);
			return Math.Round(origAmount * exchangeRate, 2);
		}

        public static double getAmountInSecondaryCurrencyForDate(double origAmount, string origCurrencyCode, DateTime targetDate)
        {
            var targetCurrency = CurrencyBO.getSecondaryCurrencyForDate(targetDate);
            // When no secondary currency is valid on that date, the result is 0 instead of a
            // converted amount.
            if (targetCurrency == null)
                return 0;

            var originalCurrency = CurrencySL.Instance.getCurrencyByCode(origCurrencyCode);
			if (originalCurrency.Code.Equals(targetCurrency.Code))
				return origAmount;

			double exchangeRate = new CurrencyBO(originalCurrency).GetExchangeRateToCurrency(targetCurrency.Code);
			return Math.Round(origAmount * exchangeRate, 2);
		}

        /// <summary>
        /// PrimaryFrom is inclusive and PrimaryTo exclusive, so on the day one window ends the next
        /// currency's window can take over; a missing bound is open. The first match in list order
        /// wins, and null comes back when none fits.
        /// </summary>
        public static CurrencyVO getPrimaryCurrencyForDate(DateTime date)
        {
            var foundCurrency = CurrencySL.Instance.List.FirstOrDefault(cr =>
                   (!cr.PrimaryFrom.HasValue || cr.PrimaryFrom <= date) &&
                   (!cr.PrimaryTo.HasValue || cr.PrimaryTo > date)
            );
            
            return foundCurrency;
        }

        public static CurrencyVO getSecondaryCurrencyForDate(DateTime date)
        {
            foreach (CurrencyVO cur in CurrencySL.Instance.List)
            {
                // Skips any currency that has no secondary window at all, so later currencies
                // are still considered.
                if (!cur.SecondaryFrom.HasValue && !cur.SecondaryTo.HasValue)
                {
                    continue;
                }
                // Same bounds as for the primary currency: from is inclusive, to is exclusive, and
                // a missing bound is open.
                if (
                    (!cur.SecondaryFrom.HasValue || cur.SecondaryFrom <= date) &&
                    (!cur.SecondaryTo.HasValue || cur.SecondaryTo > date)
                )
                {
                    return cur;
                }
            }
            // The caller getAmountInSecondaryCurrencyForDate turns this null into a result of 0.
            return null;
        }

        /// <summary>
        /// Returns 1 both for the same code and when the ExchangeRates dictionary holds no entry
        /// for the target, so a missing rate leaves amounts unchanged instead of failing.
        /// </summary>
        public double GetExchangeRateToCurrency(string targetCurrencyCode)
        {
            if (_vo.Code.Equals(targetCurrencyCode))
                return 1;
            if (!_vo.ExchangeRates.ContainsKey(targetCurrencyCode))
                return 1;
            return _vo.ExchangeRates[targetCurrencyCode];
        }
    }
}
