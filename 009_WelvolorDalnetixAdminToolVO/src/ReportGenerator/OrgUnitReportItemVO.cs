/*
 * Carries one row of an org unit report, with the BU, org unit, name, type and manager all as
 * strings. It is a ReportItemVO subtype serialized through ReportVO.ReportItems.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.ReportGenerator
{
    public class OrgUnitReportItemVO : ReportItemVO
    {
        #region Instance Variables

        private string bu;
        private string orgUnit;
        private string name;
        /// <summary>
        /// The Type property reads and writes this personType field, so the XML element is named
        /// Type, not personType.
        /// </summary>
        private string personType;
        /// <summary>
        /// Manager holds text rather than a link to another row, so setting it triggers no lookup.
        /// </summary>
        private string manager;
        #endregion


        public OrgUnitReportItemVO()
        {
        }

        public string BU
        {
            get
            {
                return this.bu;
            }
            set
            {
                this.bu = value;
            }
        }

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

        public string Type
        {
            get
            {
                return personType;
            }
            set
            {
                personType = value;
            }
        }

        public string Manager
        {
            get
            {
                return manager;
            }
            set
            {
                manager = value;
            }
        }

    }
}
