/*
 * Holds one description of an expense type, with a sort order and an optional detail child that
 * carries SapAccount and DefaultVAT. These two properties pass through to the detail: a setter
 * creates the detail when a value arrives and drops it once both values are empty.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary
{
    [Serializable]
    [SynchronizationId("Id")]
    public class ExpenseTypeDescriptionVO : BEVO
    {

        #region Constructors

        public ExpenseTypeDescriptionVO() : base()
        {
            this.Id = Guid.NewGuid();
        }

        public ExpenseTypeDescriptionVO(Guid pId): base()
        {
            this.Id = pId;
        }

        #endregion
        
        #region Simple Properties

        [Synchronization]
        public Guid ExpenseTypeId { get; set; }

        [Synchronization]
        public string Description { get; set; }
        
        [Synchronization]
        public int Sorder { get; set; }

        #endregion

        #region Complex Properties

        [ChildSynchronization]
        public ExpenseTypeDetailVO Detail { get; set; }

        /// <summary>
        /// Example with no detail yet: setting "" creates nothing. Setting DefaultVAT to 20 then
        /// creates a detail with a new Guid, this ExpenseTypeId and this Id. Setting DefaultVAT
        /// back to null finds SapAccount empty and VAT unset, so the detail is discarded. The
        /// detail captures ExpenseTypeId and Id when it is created, so set those first.
        /// </summary>
        public string SapAccount { get { return this.Detail == null ? null : this.Detail.SapAccount; }  set {
            if (this.Detail == null && !string.IsNullOrEmpty(value)) { this.Detail = new ExpenseTypeDetailVO(Guid.NewGuid(), this.ExpenseTypeId, this.Id); }
            if (this.Detail != null) { this.Detail.SapAccount = value; }   
            if (this.Detail != null && string.IsNullOrEmpty(this.Detail.SapAccount)) { if (!this.Detail.DefaultVAT.HasValue) { this.Detail = null; } } // removed detail if nedd
        } }

        public double? DefaultVAT { get { return this.Detail == null ? null : this.Detail.DefaultVAT; }  set {
            if (this.Detail == null && value.HasValue) { this.Detail = new ExpenseTypeDetailVO(Guid.NewGuid(), this.ExpenseTypeId, this.Id); }
            if (this.Detail != null) { this.Detail.DefaultVAT = value; }
            if (this.Detail != null && string.IsNullOrEmpty(this.Detail.SapAccount)) { if (!this.Detail.DefaultVAT.HasValue) { this.Detail = null; } } // removed detail if nedd
        } }
        
        #endregion

        #region Methods
        public ExpenseTypeDescriptionVO Clone(bool pCloneId, Guid pExpenseTypeId)
        {
            ExpenseTypeDescriptionVO Item = new ExpenseTypeDescriptionVO();
            if (pCloneId) { Item.Id = this.Id; } // Clone with the same Id
            Item.ExpenseTypeId = pExpenseTypeId;
            Item.Description = this.Description;
            Item.Sorder = this.Sorder;
            // The detail is re-parented to pExpenseTypeId and the clone's Id, so copying under
            // another expense type moves the detail with it.
            if (this.Detail != null) { Item.Detail = this.Detail.Clone(pCloneId, pExpenseTypeId, Item.Id); }
            return Item;
        }

        public override AtVO Clone(bool pCloneId)
        {
            return this.Clone(pCloneId, this.ExpenseTypeId);
        }
        #endregion
    }
}
