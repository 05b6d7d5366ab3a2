/*
 * Holds one expense diary: its period, owner and reviewers, key dates, status, totals, currency,
 * payment numbers and transfer state, plus two child objects. The opening balance lives in an
 * OpenBalanceVO child and the reopening data in a DiaryReopenVO child. The OpenBalance and
 * ReopenedTo properties read and write through these children, so callers can work with plain
 * values. Clone copies every scalar field and clones both children against the clone's Id.
 */
using System;
using System.ComponentModel;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary
{
    [Serializable]
    [SynchronizationId("Id")]
    [EntityLocalizableKey("ExpenseDiary")]
    public class ExpenseDiaryVO : BEVO
    {
        public ExpenseDiaryVO()
            : base()
        {
            Id = Guid.NewGuid();
        }

        public ExpenseDiaryVO(Guid pId)
            : base()
        {
            Id = pId;
        }

        [Synchronization]
        public Guid PeriodId { get; set; }

        [Synchronization]
        public Guid OwnerId { get; set; }

        [Synchronization]
        public Guid ReviewerUserId { get; set; }

        /// <summary>
        /// DateStart, DateCompleted, DateReviewed and TransferDateRev are not nullable, so an unset
        /// one reads as DateTime.MinValue.
        /// </summary>
        [Synchronization]
        public DateTime DateStart { get; set; }

        [Synchronization]
        public DateTime DateCompleted { get; set; }

        [Synchronization]
        public DateTime DateReviewed { get; set; }

        [Synchronization]
        public string Status { get; set; }

        [Synchronization]
        public double CloseBalanace { get; set; }

        [Synchronization]
        public double TotalExpenses { get; set; }

        [Synchronization]
        public double TotalIncomes { get; set; }

        [Synchronization]
        public string Currency { get; set; }

        [Synchronization]
        public string PaymentNoCash { get; set; }

        [Synchronization]
        public string PaymentNoVisa { get; set; }

        [Synchronization]
        public string TransferStatus { get; set; }

        [Synchronization]
        public DateTime TransferDateRev { get; set; }

        [Synchronization]
        public Guid TransferReviewerUserId { get; set; }

        [ChildSynchronization]
        public OpenBalanceVO Balance { get; set; }
        /// <summary>
        /// Reads 0 when no balance child exists, and a write is silently dropped in that case.
        /// Balance must therefore be assigned before OpenBalance can hold any value other than 0.
        /// </summary>
        public double OpenBalance
        {
            get { if (this.Balance == null) { return 0; } else { return this.Balance.Balance; } }
            set { if (this.Balance != null) { this.Balance.Balance = value; } }
        }

        /// <summary>
        /// Unlike OpenBalance, a write creates the reopen child on demand, tied to the diary's Id
        /// at that moment. A later Id change is not carried into an existing Reopen. Setting null
        /// when there is no child still creates one, holding null.
        /// </summary>
        public DateTime? ReopenedTo
        {
            get { if (Reopen == null) { return null; } return this.Reopen.ReopenedTo; }
            set { if (Reopen == null) { Reopen = new DiaryReopenVO(); Reopen.ExpenseDiaryId = Id; } Reopen.ReopenedTo = value; }
        }

        [ChildSynchronization]
        [Browsable(false)]
        public DiaryReopenVO Reopen { get; set; }

        [Synchronization]
        public DateTime? LastSynchronization { get; set; }

        [Synchronization]
        public string OrgUnitsDisplayName { get; set; }

        [Synchronization]
        public string PersonType { get; set; }

        public override AtVO Clone(bool pCloneId)
        {
            ExpenseDiaryVO Item = new ExpenseDiaryVO();

            if (pCloneId) { Item.Id = Id;}
            Item.PeriodId = PeriodId;
            Item.OwnerId = OwnerId;
            Item.ReviewerUserId = ReviewerUserId;
            Item.DateStart = DateStart;
            Item.DateCompleted = DateCompleted;
            Item.DateReviewed = DateReviewed;
            Item.Status = Status;
            Item.CloseBalanace = CloseBalanace;
            Item.TotalExpenses = TotalExpenses;
            Item.TotalIncomes = TotalIncomes;
            Item.Currency = Currency;
            Item.PaymentNoCash = PaymentNoCash;
            Item.PaymentNoVisa = PaymentNoVisa;
            Item.TransferStatus = TransferStatus;
            Item.TransferDateRev = TransferDateRev;
            Item.TransferReviewerUserId = TransferReviewerUserId;
            Item.OrgUnitsDisplayName = this.OrgUnitsDisplayName;
            Item.PersonType = this.PersonType;

            // The reopen record is cloned with the clone's Id, like the balance.
            if (Reopen != null) { Item.Reopen = Reopen.Clone(pCloneId, Item.Id, System.Guid.Empty); }
            // Balance is also cloned against the clone's Id. With pCloneId false that is the new
            // Guid from the constructor, so both children point at the new diary.
            if (Balance != null) { Item.Balance = Balance.Clone(Item.Id, pCloneId); }
            return Item;
        }
    }
}
