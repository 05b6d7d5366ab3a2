/*
 * Wraps the rows of one generated report in a single list typed as the ReportItemVO base, so rows
 * of different kinds can share it. The XmlType attribute gives it the XML type name
 * GeneratorReportVO, separate from the ReportManagement ReportVO class.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.ReportGenerator
{
    [XmlType("GeneratorReportVO")]
    public class ReportVO
    {
        #region Instance Variables
        /// <summary>
        /// Starts as an empty list, so ReportItems is non-null unless a caller assigns null.
        /// </summary>
        private List<ReportItemVO> reportItems = new List<ReportItemVO>();

        #endregion


        #region Supporting Types

        /// <summary>
        /// Values are implicit and count from 0 in declaration order, so inserting a member shifts
        /// the number of every later one.
        /// </summary>
        public enum ReportType
        {
            QuestionairesReport, 
            UserDetailReport,
            UserGroupReport,
            OrgUnitReport,
            GroupsToBUReport,
            ProfilesReport,
            QuestionAnswerReport,
            ListItemReport,
            TerritoryManagementReport,
            CostCentersReportList,
            CostCentersReportMap,
            GeoUnitsReport,
            HPManagerReport,
            BudgetReport,
            CostCentersListAll,
        }

        #endregion

        public ReportVO()
        {
        }

        /// <summary>
        /// XmlSerializer writes derived objects in a base-typed list only for the types declared
        /// here; adding a new ReportItemVO subtype without an entry makes serialization throw.
        /// </summary>
        [XmlArrayItem(typeof(QuestionaireReportItemVO))]
        [XmlArrayItem(typeof(UserGroupReportItemVO))]
        [XmlArrayItem(typeof(UserDetailReportItemVO))]
        [XmlArrayItem(typeof(OrgUnitReportItemVO))]
        [XmlArrayItem(typeof(GroupsToBUReportItemVO))]
        [XmlArrayItem(typeof(ProfilesReportItemVO))]
        [XmlArrayItem(typeof(QuestionAnswerReportItemVO))]
        [XmlArrayItem(typeof(ListItemReportItemVO))]
        [XmlArrayItem(typeof(TerritoryManagementReportItemVO))]
        [XmlArrayItem(typeof(CostCentersReportItemVO))]
        [XmlArrayItem(typeof(HPManagerReportItemVO))]
        [XmlArrayItem(typeof(BudgetReportItemVO))]
        public List<ReportItemVO> ReportItems
        {
            get
            {
                return this.reportItems;
            }
            set
            {
                this.reportItems = value;
            }
        }
    }
}
