/*
 * One entry of an expense diary. It points back to its ExpenseDiary and carries the entry type,
 * date, EdEntryStatus, cost center, product and brand, amounts with VAT, and invoice and supplier
 * fields. It also holds review and approval data, the payment type and the geo unit, with child
 * lists for tracking values, up values and targets.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using Dalnetix.ExpenseDiary.Dao.Contract.ET;

namespace Dalnetix.ExpenseDiary.Dao.Contract.Domain
{
    [Serializable]
    public class EdEntry : BaseObject
    {
        public EdEntry()
        {
            BeTypeNumber = 3002;
        }   
        
        public virtual ExpenseDiary Diary {get; set;}
        public virtual DramerexType EdEntryType { get; set; }
        public virtual DateTime Date { get; set; }
        public virtual EdEntryStatus Status { get; set; }
        public virtual CostCenter CostCenter { get; set; }
        public virtual Product Product { get; set; }
        public virtual Brand Brand { get; set; }
        /// <summary>
        /// No is a plain int. IEdEntryDao.GetEntryNo returns an int for a diary id and a type
        /// string.
        /// </summary>
        public virtual int No { get; set; }
        public virtual decimal? Amount { get; set; }
        public virtual string Currency { get; set; }
        public virtual string Description { get; set; }
        public virtual string RevisionNote { get; set; }
        public virtual decimal? Vat { get; set; }
        public virtual decimal? AmountNet { get; set; }
        public virtual decimal? AmountGross { get; set; }
        /// <summary>
        /// UseGrossAmt is an int beside the nullable AmountNet and AmountGross. Nothing in this
        /// class decides which amount applies.
        /// </summary>
        public virtual int UseGrossAmt { get; set; }        
        public virtual string InVoiceNo { get; set; }
        public virtual DateTime? InVoiceDate { get; set; }
        public virtual string SupplNo { get; set; }
        public virtual decimal? AmountVat { get; set; }
        public virtual User ReviewBy {get; set;}
        public virtual DateTime? ReviewDate { get; set; }
        
        public virtual string SapAccount { get; set; }
        /// <summary>
        /// Approved is a free string. EdEntryApprovedStatus carries the Description codes "Y" and
        /// "N" for its Yes and No values.
        /// </summary>
        public virtual string Approved { get; set; }
        public virtual User ApprovedBy { get; set; }
        public virtual DateTime? ApprovedDate { get; set; }
        public virtual bool PaidVisa { get; set; }
        public virtual DramerexType PaymentType { get; set; }
        public virtual GeoUnit GeoUnit { get; set; }

        public virtual EdEntryDescription EdEntryDescription { get; set; }

        public virtual string Supplier { get; set; }

        /// <summary>
        /// The constructor does not create these lists, so on a new instance all three are null
        /// until they are assigned.
        /// </summary>
        public virtual IList<EdEntryTrackingEntry> EdEntryTrackingEntry { get; set; }

        public virtual IList<EdUpValue> EdUpValues { get; set; }
        public virtual IList<EdEntryTarget> Targets { get; set; }
    }
}
