/*
 * Holds one expense diary entry as plain values: its diary, entry type, status, net and gross
 * amounts, currency code and payment type. It offers two clone paths.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary
{
    [Serializable]
    [SynchronizationId("Id")]
    [EntityLocalizableKey("ED Entry")]
    public class EDEntryVO : BEVO
    {
        public EDEntryVO()
            : base()
        {
            this.Id = Guid.NewGuid();
        }

        public EDEntryVO(Guid pId)
            : base()
        {
            this.Id = pId;
        }

        [Synchronization]
        public Guid DiaryId { get; set; }

        [Synchronization]
        public Guid EntryTypeId { get; set; }

        [Synchronization]
        public string Status { get; set; }

        [Synchronization]
        public double Amount { get; set; }

        [Synchronization]
        public string Currency { get; set; }

        [Synchronization]
        public double AmountGross { get; set; }

        [Synchronization]
        public Guid PaymentTypeId { get; set; }

        /// <summary>
        /// Copies every field except DiaryId, which comes from pDiaryId, so an entry can be copied
        /// into another diary. Without pCloneId the copy keeps the new Guid from its constructor.
        /// </summary>
        public EDEntryVO Clone(Guid pDiaryId, bool pCloneId)
        {
            EDEntryVO Item = new EDEntryVO();
            if (pCloneId) { Item.Id = this.Id; } // Clone with the same Id
            Item.DiaryId = pDiaryId;
            Item.EntryTypeId = this.EntryTypeId;
            Item.Status = this.Status;
            Item.Amount = this.Amount;
            Item.Currency = this.Currency;
            Item.AmountGross = this.AmountGross;
            Item.PaymentTypeId = this.PaymentTypeId;
            return Item;
        }

        public override AtVO Clone(bool pCloneId)
        {
            // Keeps the copy in the same diary by passing this entry's own DiaryId.
            return this.Clone(this.DiaryId, pCloneId);
        }
    }
}
