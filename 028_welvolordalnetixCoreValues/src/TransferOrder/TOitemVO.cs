/*
 * Describes one product line of a transfer order template: pricing, discount limits, display flags
 * and an XML settings document, with links to the product, template, item type and currency. Most
 * members are plain storage with no checks. Only the field initializers give non-null or non-zero
 * starting values.
 */
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using System.Xml;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class TOitemVO : BaseVO
    {
        #region Proprieties

        public decimal DefaultValue
        {
            get { return _DefaultValue; }
            set { _DefaultValue = value; }
        }
        /// <summary>
        /// Starts at 0, so an item reads 0 until a value is assigned, while Price stays null.
        /// </summary>
        private decimal _DefaultValue = 0;

        public decimal? Price
        {
            get { return _Price; }
            set { _Price = value; }
        }
        private decimal? _Price;

        public int Sorder
        {
            get { return _Sorder; }
            set { _Sorder = value; }
        }
        private int _Sorder;

        public ProductVO Product
        {
            get { return _Product; }
            set { _Product = value; }
        }
        private ProductVO _Product;

        public TOtemplateVO TOtemplate
        {
            get { return _TOtemplate; }
            set { _TOtemplate = value; }
        }
        private TOtemplateVO _TOtemplate;

        public TOitemTypeVO Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        private TOitemTypeVO _Type;

        public CurrencyVO Currency
        {
            get { return _Currency; }
            set { _Currency = value; }
        }
        private CurrencyVO _Currency;

        /// <summary>
        /// Null and 0 stay distinct for these three discount values, and nothing here derives
        /// CalculatedDefaultDiscount from DefaultDiscount.
        /// </summary>
        public decimal? DefaultDiscount { get; set; }

        public decimal? CalculatedDefaultDiscount { get; set; }

        public decimal? MaximalDiscount { get; set; }

        public bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
        }
        /// <summary>
        /// Items start enabled and visible, while ForcedEnabled starts false.
        /// </summary>
        private bool _Enabled = true;

        public bool Visible
        {
            get { return _Visible; }
            set { _Visible = value; }
        }
        private bool _Visible = true;

        public int TopProductSold { get; set; }


        public XmlDocument Settings { get; set; }
        /// <summary>
        /// A byte, so the count ranges from 0 to 255.
        /// </summary>
        public byte Decimals { get; set; }
        public bool StockOut { get; set; }
        public bool FixMaxDiscount2 { get; set; }
        public decimal MaxDiscountBySaleDiscount { get; set; }
        public decimal? MaxDiscount2BySaleDiscount { get; set; }
        public List<SalesDiscountVO> Discounts
        {
            get { return _Discounts; }
            set { _Discounts = value; }
        }
        /// <summary>
        /// Starts as an empty list so callers can add discounts at once; assigning null replaces
        /// it, and later reads return null.
        /// </summary>
        private List<SalesDiscountVO> _Discounts = new List<SalesDiscountVO>();

        public Guid? GroupId { get; set; }


        public bool ForcedEnabled
        {
            get { return _ForcedEnabled; }
            set { _ForcedEnabled = value; }
        }
        private bool _ForcedEnabled = false;

        #endregion Proprieties

        #region Constructors

        public TOitemVO() { }

        public TOitemVO(Guid pId): base()
        {
            Id = pId;
        }

        #endregion Constructors
    }
}
