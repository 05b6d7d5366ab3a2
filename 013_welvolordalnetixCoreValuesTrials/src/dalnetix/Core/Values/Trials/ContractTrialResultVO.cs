using System;
using TelsaVio.Core.Values;

namespace dalnetix.Core.Values.Trials
{
    /// <summary>
    /// Namespace differs from the other trial types in these files: dalnetix.Core.Values.Trials.
    /// </summary>
    public class ContractTrialResultVO : BaseVO
    {
        /// <summary>
        /// Overrides the sync name, so these sync as "ContractTrialResult".
        /// </summary>
        public override string SyncName => "ContractTrialResult";
        public ContractTrialResultVO()
        {
            Id = Guid.NewGuid();
        }
        public ContractTrialResultVO(Guid pId)
        {
            Id = pId;
        }

        public Guid ContractId { get; set; }
        public Guid TrialResultId { get; set; }

        /// <summary>
        /// Marks the link for removal; the contract processors delete such links instead of saving them.
        /// </summary>
        public bool IsForDelete { get; set; }
    }
}
