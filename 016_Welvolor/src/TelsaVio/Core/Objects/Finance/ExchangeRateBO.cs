/*
 * Wraps an ExchangeRateVO for the business-object interface and gives the full list of exchange
 * rates read through the ExchangeRateDO singleton.
 */
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Data.Sql.Finance;

namespace TelsaVio.Core.Objects.Finance
{
	public class ExchangeRateBO : IBusinessObject
	{

		ExchangeRateVO _vo = new ExchangeRateVO();

		public ExchangeRateBO() { }
		public ExchangeRateBO(ExchangeRateVO pVO) {
			_vo = pVO == null ? new ExchangeRateVO() : pVO;
		}

		public ExchangeRateVO Values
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
        /// Rows come back as the data layer reads them, with no linking or conversion added.
        /// </summary>
        public static List<ExchangeRateVO> listAll()
        {
            return ExchangeRateDO.Instance.listAll();
        }
    }
}
