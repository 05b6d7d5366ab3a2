/*
 * Base special offer record with a distributor code, free and paid piece counts, and an optional
 * validity window.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class SpecialOfferDto : ObjectWithIdDto, IRatio
    {
        /// <summary>
        /// Used for calculating and relations
        /// </summary>
        public string DistributorCode { get; set; }
        private int? _free;
        private int? _paid;

        /// <summary>
        /// The getter turns null into 0, so setting Free to null and then reading it gives 0, never
        /// null.
        /// </summary>
        public Int32? Free { get => _free ?? 0; set => _free = value; }
        public Int32? Paid { get => _paid ?? 0; set => this._paid = value; }

        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
    }
}
