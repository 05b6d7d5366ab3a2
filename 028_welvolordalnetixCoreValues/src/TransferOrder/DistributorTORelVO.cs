/*
 * Pairs one DistributorVO with one TOtemplateVO; both references stay null until a caller sets
 * them.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class DistributorTORelVO : BaseVO
    {
        #region Proprieties

        public DistributorVO Distributor { get; set; }

        public TOtemplateVO TOTemplate { get; set; }

        #endregion Proprieties
    }
}
