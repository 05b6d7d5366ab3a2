/*
 * Serializable link row joining one SalesDiscount to one ToTemplate, with BeTypeNumber 621. Each
 * row holds exactly one discount and one template and no other data of its own.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    /// <summary>
    /// Väzba zľavy na šablónu objednávky.
    /// </summary>
    [Serializable]
    public class SalesDiscountTorel : BaseObject
    {
        #region CTor.

        /// <summary>
        /// Konštruktor.
        /// </summary>
        public SalesDiscountTorel()
        {
            BeTypeNumber = 621;
        }

        #endregion CTor.

        #region Properties

        public virtual SalesDiscount SalesDiscount { get; set; }

        public virtual ToTemplate ToTemplate { get; set; }
        #endregion Properties
    }
}
