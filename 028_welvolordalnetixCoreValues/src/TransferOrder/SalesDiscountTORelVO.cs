/*
 * Links one SalesDiscountVO to one TOtemplateVO, and reports "SalesDiscountTORel" through the
 * SyncName override.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class SalesDiscountTORelVO : BaseVO
    {
        #region [Abstract implementations]

        public override string SyncName { get { return "SalesDiscountTORel"; } }

        #endregion [Abstract implementations]

        #region Constructors

        public SalesDiscountTORelVO() { }

        /// <summary>
        /// Passes the id to the base constructor instead of assigning Id after base() as the other
        /// constructors here do.
        /// </summary>
        public SalesDiscountTORelVO(System.Guid id) : base(id) { }

        #endregion Constructors

        #region Proprieties

        public SalesDiscountVO SalesDiscount { get; set; }

        public TOtemplateVO TOTemplate { get; set; }

        #endregion Proprieties
    }
}
