/*
 * Flat copy of a diary that replaces the Owner, WhoReviewed and MoneyTransferWhoReviewed user
 * objects with their Guid ids and copies every other listed field as is. The DiaryVO constructor
 * flattens a diary into this form, and CopyTo builds a new DiaryVO back from it. A round trip
 * therefore keeps the ids of those three users but none of their other data. Both directions also
 * run the BaseVO Clone between the two objects.
 */
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using System;

namespace welvolor.dalnetix.Core.Values.Finance.ExpenseDiary
{
    public class DiarySimpleVO : BaseVO
    {
        public DiarySimpleVO()
        {
        }

        public DiarySimpleVO(DiaryVO vo)
        {
            // Needs a non-null vo, since Clone is called on it before anything else. It runs first
            // so that the explicit assignments below set these fields whatever Clone writes into
            // this object.
            vo.Clone(this);
            // The null-conditional access turns a missing user into a null id instead of throwing;
            // WhoReviewed and MoneyTransferWhoReviewed are handled the same way.
            this.OwnerId = vo.Owner?.Id;
            this.WhoReviewedId = vo.WhoReviewed?.Id;
            this.Period = vo.Period;
            this.DateStarted = vo.DateStarted;
            this.DateCompleted = vo.DateCompleted;
            this.DateReviewed = vo.DateReviewed;
            this.OpeningBalance = vo.OpeningBalance;
            this.ClosingBalance = vo.ClosingBalance;
            this.TotalExpense = vo.TotalExpense;
            this.TotalIncome = vo.TotalIncome;
            this.Status = vo.Status;
            this.Currency = vo.Currency;
            this.PaymentNoCash = vo.PaymentNoCash;
            this.PaymentNoVisa = vo.PaymentNoVisa;
            this.MoneyTransferStatus = vo.MoneyTransferStatus;
            this.MoneyTransferDateReviewed = vo.MoneyTransferDateReviewed;
            this.MoneyTransferWhoReviewedId = vo.MoneyTransferWhoReviewed?.Id;
            this.ReopenedTo = vo.ReopenedTo;
            this.PostingDate = vo.PostingDate;
        }

        public Guid? OwnerId { get; set; }
        public Guid? WhoReviewedId { get; set; }
        public TelsaVio.Core.Values.Finance.ExpenseDiary.PeriodVO Period { get; set; }
        public DateTime DateStarted { get; set; }
        public DateTime DateCompleted { get; set; }
        public DateTime DateReviewed { get; set; }
        public double OpeningBalance { get; set; }
        public double ClosingBalance { get; set; }
        public double TotalExpense { get; set; }
        public double TotalIncome { get; set; }
        public DiaryVO.DiaryStatus Status { get; set; }
        public string Currency { get; set; }
        public string PaymentNoCash { get; set; }
        public string PaymentNoVisa { get; set; }
        public DiaryVO.DiaryMoneyTransferStatus MoneyTransferStatus { get; set; }
        public DateTime MoneyTransferDateReviewed { get; set; }
        public Guid? MoneyTransferWhoReviewedId { get; set; }
        public DateTime ReopenedTo { get; set; }
        public DateTime PostingDate { get; set; }

        /// <summary>
        /// Builds a new DiaryVO from these fields. A null user id yields a null user, and a set id
        /// yields a UserVO carrying only that id, so OwnerId X gives Owner = new UserVO(X).
        /// </summary>
        public DiaryVO CopyTo()
        {
            var vo = new DiaryVO
            {
                Owner = OwnerId != null ? new UserVO(OwnerId.Value) : null,
                WhoReviewed = WhoReviewedId != null ? new UserVO(WhoReviewedId.Value) : null,
                Period = Period,
                DateStarted = DateStarted,
                DateCompleted = DateCompleted,
                DateReviewed = DateReviewed,
                OpeningBalance = OpeningBalance,
                ClosingBalance = ClosingBalance,
                TotalExpense = TotalExpense,
                TotalIncome = TotalIncome,
                Status = Status,
                Currency = Currency,
                PaymentNoCash = PaymentNoCash,
                PaymentNoVisa = PaymentNoVisa,
                ReopenedTo = ReopenedTo,
                PostingDate = PostingDate,
                MoneyTransferStatus = MoneyTransferStatus,
                MoneyTransferDateReviewed = MoneyTransferDateReviewed,
                MoneyTransferWhoReviewed = MoneyTransferWhoReviewedId != null ? new UserVO(MoneyTransferWhoReviewedId.Value) : null,
            };

            // Runs after the object initializer, so anything the base Clone writes into vo
            // replaces the values set above for the same members.
            this.Clone(vo);
            return vo;
        }
    }
}
