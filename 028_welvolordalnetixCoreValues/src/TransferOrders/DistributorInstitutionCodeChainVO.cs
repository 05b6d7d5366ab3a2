using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrders
{
    /// <summary>
    /// The DistributorInstitutionCodeChainVO class represents the DistributorInstitutionCodeChain.
    /// </summary>
    public class DistributorInstitutionCodeChainVO : BaseVO
    {
        /// <summary>
        /// Fixed type number, distinct from the 5011 of DistributorInstitutionCodeVO; assignments
        /// are ignored.
        /// </summary>
        public override int BeTypeNumber { get { return 5015; } set { } }

        /// <summary>
        /// Fixed sync name for chain records.
        /// </summary>
        public override string SyncName
        {
            get { return "DistributorInstitutionCodeChain"; }
        }

        /// <summary>
        /// Gets or sets the Distributor
        /// </summary>
        /// <returns>The Distributor</returns>
        public DistributorVO Distributor { get; set; }

        /// <summary>
        /// Gets or sets the CustomerCode
        /// </summary>
        /// <returns>The CustomerCode</returns>
        public string CustomerCode { get; set; }

        /// <summary>
        /// Gets or sets the Chain
        /// </summary>
        /// <returns>The Chain</returns>
        public string Chain { get; set; }
    }
}
