/*
 * Describes a named budget period with an optional validity range, an assignment count and a
 * primary currency code. IsValid compares a caller's date range with that validity range. Clone
 * copies every property, including the two without synchronization attributes.
 */
using System.Diagnostics.CodeAnalysis;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Budget
{
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Budget Period")]
    [Serializable]
    public class BudgetPeriodVO : BEVO
    {
        public BudgetPeriodVO()
        {
            this.Id = Guid.NewGuid();
        }

        public BudgetPeriodVO(Guid pId)
        {
            this.Id = pId;
        }
        #region public properties

        [Synchronization]
        public string Name { get; set; }

        [Synchronization]
        public DateTime? DateValidFrom { get; set; }

        [Synchronization]
        public DateTime? DateValidTo { get; set; }

        public int AssignmentCount { get; set; }

        public string PrimaryCurrencyCode { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// Without pCloneId the copy keeps the new Guid from its constructor.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            var c = new BudgetPeriodVO();

            if (pCloneId)
            {
                c.Id = this.Id;
            }

            c.Name = this.Name;

            c.DateValidFrom = this.DateValidFrom;

            c.DateValidTo = this.DateValidTo;

            c.AssignmentCount = this.AssignmentCount;

            c.PrimaryCurrencyCode = this.PrimaryCurrencyCode;

            return c;
        }

        /// <summary>
        /// Checks whether the specified date range intersects with the budget period validity.
        /// </summary>
        public bool IsValid(DateTime pDateFrom, DateTime pDateTo)
        {
            // Passes the nullable validity bounds on unchanged; AreDateRangesIntersecting decides
            // how a missing bound is treated.
            return AreDateRangesIntersecting(pDateFrom, pDateTo, this.DateValidFrom, this.DateValidTo);
        }

        #endregion
    }
}
