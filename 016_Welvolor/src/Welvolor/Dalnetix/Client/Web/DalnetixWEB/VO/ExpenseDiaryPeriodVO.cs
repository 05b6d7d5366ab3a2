/*
 * Copies a period's id, title, start and end dates into a plain object with settable properties,
 * optionally adding a diary status or a flag for transfers not yet reviewed. The two extended
 * constructors first chain to the period constructor, then set one extra property each, leaving
 * the other at its default.
 */
using System;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Objects;

namespace Welvolor.Dalnetix.Client.Web.DalnetixWEB.VO
{
    public class ExpenseDiaryPeriodVO
    {
        #region Properties

        public Guid Id { get; set; }

        public string PeriodTitle { get; set; } = String.Empty;

        /// <summary>
        /// Both dates start at DateTime.MinValue when the object is built with the parameterless
        /// constructor.
        /// </summary>
        public DateTime PeriodDateStart { get; set; } = DateTime.MinValue;

        public DateTime PeriodDateEnd { get; set; } = DateTime.MinValue;

        #endregion

        #region Constructor

        public ExpenseDiaryPeriodVO() { }

        public ExpenseDiaryPeriodVO(PeriodVO pPeriod)
        {
            Id = pPeriod.Id;
            PeriodTitle = pPeriod.Title;
            PeriodDateStart = pPeriod.DateStart;
            PeriodDateEnd = pPeriod.DateEnd;
        }

        public ExpenseDiaryPeriodVO(PeriodVO pPeriod, DiaryVO.DiaryStatus pDiaryStatus) : this(pPeriod)
        {
            this.DiaryStatus = pDiaryStatus;
        }

        public ExpenseDiaryPeriodVO(PeriodVO pPeriod, bool pContainsNotReviewedTransfers) : this(pPeriod)
        {
            this.ContainsNotReviewedTransfers = pContainsNotReviewedTransfers;
        }
        #endregion

        #region Properties

        public DiaryVO.DiaryStatus DiaryStatus { get; set; }

        public Boolean? ContainsNotReviewedTransfers { get; set; }   
        #endregion
    }
}
