/*
 * Carries one cost center row for a report: a name, a number, a group label and a validity range.
 * As a ReportItemVO subtype, it is one of the types ReportVO.ReportItems serializes.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.ReportGenerator
{
    public class CostCentersReportItemVO : ReportItemVO
    {
        #region Instance Variables

        private string name;
        /// <summary>
        /// Number is a string, so leading zeros or letters survive unchanged, and values sort as
        /// text rather than numerically.
        /// </summary>
        private string number;
        /// <summary>
        /// Group holds plain text here, not a CostCenterGroupVO reference.
        /// </summary>
        private string group;
        /// <summary>
        /// Both validity dates read DateTime.MinValue when the producer leaves them unset.
        /// </summary>
        private DateTime validFrom;
        private DateTime validTo;

        #endregion


        #region Properties

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public string Number
        {
            get
            {
                return this.number;
            }
            set
            {
                this.number = value;
            }
        }

        public string Group
        {
            get
            {
                return this.group;
            }
            set
            {
                this.group = value;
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
