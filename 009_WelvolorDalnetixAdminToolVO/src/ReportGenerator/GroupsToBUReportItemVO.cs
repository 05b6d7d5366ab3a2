/*
 * Represents one report line that links an org unit to a group, an optional subgroup and a right,
 * all kept as plain strings and registered in ReportVO.ReportItems for XML output.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.ReportGenerator
{
    public class GroupsToBUReportItemVO : ReportItemVO
    {
        #region Instance Variables

        private string orgUnit;
        private string group;
        /// <summary>
        /// Subgroup alone starts as an empty string, so readers get "" rather than null when no
        /// subgroup was set; the other fields start as null.
        /// </summary>
        private string subgroup = string.Empty;
        private string right;
        #endregion


        #region Properties

        public string OrgUnit
        {
            get
            {
                return this.orgUnit;
            }
            set
            {
                this.orgUnit = value;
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

        public string Subgroup
        {
            get
            {
                return this.subgroup;
            }
            set
            {
                this.subgroup = value;
            }
        }

        public string Right
        {
            get
            {
                return this.right;
            }
            set
            {
                this.right = value;
            }
        }

        #endregion
    }
}
