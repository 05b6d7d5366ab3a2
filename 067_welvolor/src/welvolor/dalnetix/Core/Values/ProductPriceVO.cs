/*
 * Holds one price of a product: a decimal amount, a currency string, a price type, an optional geo
 * unit and three Idno strings. It also carries a VOStates value through IStateVO.
 */
using System;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;

namespace welvolor.dalnetix.Core.Values
{
    public class ProductPriceVO : BaseVO, IStateVO
    {
        ProductVO _product;
        ProductPriceTypeVO _type;
        /// <summary>
        /// decimal keeps exact decimal digits. No conversion happens here, and Currency is just a
        /// stored string.
        /// </summary>
        decimal _price;
        String _currency;
        /// <summary>
        /// Never initialized, so State reads the VOStates value 0 until it is set.
        /// </summary>
        VOStates _state;



        public ProductVO Product
        {
            get { return _product; }
            set { _product = value; }
        }

        public ProductPriceTypeVO Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public decimal Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public String Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        public string Idno1 { get; set; }
        public string Idno2 { get; set; }
        public string Idno3 { get; set; }

        public ProductPriceVO()
        {

        }
        public ProductPriceVO(Guid id): base(id)
        {

        }

        public VOStates State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        public GeoUnitVO GeoUnit { get; set; }
    }
}
