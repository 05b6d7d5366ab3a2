/*
 * One owner's expense diary within an EdPeriod. It records the owner and reviewer, lifecycle
 * dates, an EdStatusTypes status, totals and closing balance in a currency, payment numbers and
 * transfer review data. It also holds child lists of reopen records and opening balances, each of
 * which points back to a diary.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using Dalnetix.ExpenseDiary.Dao.Contract.ET;

namespace Dalnetix.ExpenseDiary.Dao.Contract.Domain
{
    [Serializable]
    public class ExpenseDiary : BaseObject
    {
        public ExpenseDiary()
        {
            BeTypeNumber = 3000;
        }   
        public virtual EdPeriod Period {get; set;}
        public virtual User Owner {get; set;}
        public virtual User ReviewBy {get; set;}
        public virtual DateTime DateStart { get; set; }
        public virtual DateTime? DateComplete { get; set; }        
        public virtual DateTime? DateRevision { get; set; }
        /// <summary>
        /// Status uses the byte-backed EdStatusTypes enum, while TransferStatus below is a separate
        /// free string.
        /// </summary>
        public virtual EdStatusTypes Status { get; set; }   
        /// <summary>
        /// The closing balance and both totals are nullable, so null, meaning not set, stays
        /// distinct from zero.
        /// </summary>
        public virtual decimal? CloseBal { get; set; }   
        public virtual decimal? TotalExp { get; set; }      
        public virtual decimal? TotalInc { get; set; }
        public virtual string Currency { get; set; }
        public virtual string PaymentNoCache { get; set; }
        public virtual string PaymentNoVisa { get; set; }

        public virtual string TransferStatus { get; set; }
        public virtual DateTime? TransferDateRevision { get; set; }
        public virtual User TransferReviewBy { get; set; }
        public virtual DateTime? PostingDate { get; set; }

        public virtual IList<DiaryReopen> DiaryReopens { get; set; }
        public virtual IList<OpenBalance> OpenBalances { get; set; }
    }
}
