using System;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    /// <summary>
    /// ValidFrom and ValidTo hide the base members of the same name, so the base and derived values
    /// are separate and depend on the static type used.
    /// </summary>
    public class DistribInstCodeWithValidityDto : DistribInstCodeDto
    {
        
        /// <summary>
        /// Platnost od kdy je chain platny
        /// </summary>
        public DateTime? ValidFrom { get; set; }

        /// <summary>
        /// Platnost do kdy je chain platny
        /// </summary>
        public DateTime? ValidTo { get; set; }

        /// <summary>
        /// Distributor key carried next to the code, as a string.
        /// </summary>
        public string DistributorKey { get; set; }
    }
}
