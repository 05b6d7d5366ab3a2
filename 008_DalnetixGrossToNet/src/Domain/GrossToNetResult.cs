/*
 * Records one gross-to-net result, linking sales data and a discount item to the discount, amount,
 * bonus and type that were computed. It can also point to a TO value and a warehouse transaction
 * item by id.
 */
using Dalnetix.Core.Domain;
using Dalnetix.GrossToNet.Contract.Dto;
using System;

namespace Dalnetix.GrossToNet.Domain
{
    public class GrossToNetResult : BaseObject
    {
        /// <summary>
        /// Unlike the other entities in this module, this class has no Guid constructor, so
        /// instances start with only BeTypeNumber set.
        /// </summary>
        public GrossToNetResult()
        {
            BeTypeNumber = 690;
        }

        public virtual Common.Domain.SalesData SalesData { get; set; }

        public virtual decimal Discount { get; set; }

        public virtual G2NDiscountItem DiscountItem { get; set; }

        public virtual int Amount { get; set; }

        public virtual decimal Bonus { get; set; }

        /// <summary>
        /// Both Guid ids default to Guid.Empty when they are never assigned.
        /// </summary>
        public virtual Guid TOValueId { get; set; }

        public virtual Guid WarehouseTransactionItemId { get; set; }

        public virtual string Type { get; set; }

    }
}
