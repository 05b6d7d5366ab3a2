using System;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class SpecialOfferCodeForDistributor
    {

        /// <summary>
        /// Distributor ID
        /// </summary>
        public Guid DistributorId { get; set; }
        /// <summary>
        /// Special Offer code
        /// </summary>
        public String Code { get; set; }
        /// <summary>
        /// FSM type key that the code applies to, as a string.
        /// </summary>
        public String FSMTypeKey { get; set; }
    }
}
