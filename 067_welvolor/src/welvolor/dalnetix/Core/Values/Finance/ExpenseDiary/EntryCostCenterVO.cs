/*
 * Assigns a cost center to a diary entry, which it refers to by Guid, and carries an IsForDelete
 * flag under the sync name EntryCostCenter.
 */
using System;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;

namespace welvolor.dalnetix.Core.Values.Finance.ExpenseDiary
{
    public class EntryCostCenterVO : BaseVO
    {
        private Guid _EntryId;
        public Guid EntryId
        {
            get { return _EntryId; }
            set { _EntryId = value; }
        }

        private CostCenterVO _CostCenter;
        public CostCenterVO CostCenter
        {
            get { return _CostCenter; }
            set { _CostCenter = value; }
        }

        private bool _IsForDelete;
        public bool IsForDelete
        {
            get { return _IsForDelete; }
            set { _IsForDelete = value; }
        }

        public override string SyncName
        {
            get { return "EntryCostCenter"; }
        }

        public EntryCostCenterVO()
        {
        }

        public EntryCostCenterVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Copies only EntryId and CostCenter, the latter as the same reference. Id comes from the
        /// parameterless constructor and IsForDelete is false, so the copy is never marked for
        /// deletion even when the source is.
        /// </summary>
        public EntryCostCenterVO Clone()
        {
            return new EntryCostCenterVO { CostCenter = this.CostCenter, EntryId = this.EntryId };
        }

    }
}
