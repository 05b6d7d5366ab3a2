/*
 * Holds one row of a budget report as plain settable values: amount and currency, budget name,
 * period, state, the user it concerns, who created it and when, and a validity window. It derives
 * from ReportItemVO, so instances can sit in the generator ReportVO.ReportItems list, which
 * registers BudgetReportItemVO for XML serialization. No property validates or converts what it is
 * given.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.ReportGenerator
{
    public class BudgetReportItemVO : ReportItemVO
    {
        #region Instance Variables

        /// <summary>
        /// Decimal keeps the amount exact, without binary rounding, and a new item reports 0 until
        /// Amount is set.
        /// </summary>
        private decimal amount;
        private string budget;
        private DateTime createdDate;
        private string createdUser;
        private string currency;
        /// <summary>
        /// Period and State are free text rather than parsed dates or enum values, so their format
        /// is up to whoever fills them.
        /// </summary>
        private string period;
        private string state;
        private string user;
        /// <summary>
        /// ValidFrom and ValidTo are independent, and nothing checks that one precedes the other;
        /// like CreatedDate, both read DateTime.MinValue until assigned.
        /// </summary>
        private DateTime validFrom;
        private DateTime validTo;

        #endregion

        #region Properties

        public decimal Amount
        {
            get
            {
                return this.amount;
            }
            set
            {
                this.amount = value;
            }
        }

        public string Budget
        {
            get
            {
                return this.budget;
            }
            set
            {
                this.budget = value;
            }
        }

        public DateTime CreatedDate
        {
            get
            {
                return this.createdDate;
            }
            set
            {
                this.createdDate = value;
            }
        }

        public string CreatedUser
        {
            get
            {
                return this.createdUser;
            }
            set
            {
                this.createdUser = value;
            }
        }

        public string Currency
        {
            get
            {
                return this.currency;
            }
            set
            {
                this.currency = value;
            }
        }

        public string Period
        {
            get
            {
                return this.period;
            }
            set
            {
                this.period = value;
            }
        }

        public string State
        {
            get
            {
                return this.state;
            }
            set
            {
                this.state = value;
            }
        }

        public string User
        {
            get
            {
                return this.user;
            }
            set
            {
                this.user = value;
            }
        }

        public DateTime ValidFrom
        {
            get
            {
                return this.validFrom;
            }
            set
            {
                this.validFrom = value;
            }
        }

        public DateTime ValidTo
        {
            get
            {
                return this.validTo;
            }
            set
            {
                this.validTo = value;
            }
        }

        #endregion
    }
}
