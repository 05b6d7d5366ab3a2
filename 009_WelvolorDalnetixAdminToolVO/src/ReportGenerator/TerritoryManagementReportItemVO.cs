/*
 * Holds one row of the territory management report: a config name, the field it refers to, hidden,
 * fixed and edit flags, a position and width, a short name and group, a date range as text, and
 * two equation strings. It derives from ReportItemVO and is registered in ReportVO.ReportItems for
 * XML serialization. All properties store values without checks, whether they use a backing field
 * or are auto-properties.
 */
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.ReportGenerator
{
    public class TerritoryManagementReportItemVO : ReportItemVO
    {
        #region Instance Variables

        private string config;
        #endregion

        public TerritoryManagementReportItemVO()
        {
        }

        public string Config
        {
            get
            {
                return config;
            }
            set
            {
                config = value;
            }
        }

        private System.String fieldField;

        public string Field
        {
            get
            {
                return this.fieldField;
            }
            set
            {
                this.fieldField = value;
            }
        }

        /// <summary>
        /// Initializing to default(bool) gives false, the same as leaving it unset, so Hidden
        /// starts false.
        /// </summary>
        private System.Boolean hiddenField = default(System.Boolean);

        public bool Hidden
        {
            get
            {
                return this.hiddenField;
            }
            set
            {
                this.hiddenField = value;
            }
        }

        private System.Boolean fixedField;

        public bool Fixed
        {
            get
            {
                return this.fixedField;
            }
            set
            {
                this.fixedField = value;
            }
        }

        /// <summary>
        /// Position and Width default to 0 and have no range checks, so negative values are stored
        /// as given.
        /// </summary>
        private System.Int32 positionField;

        public int Position
        {
            get
            {
                return this.positionField;
            }
            set
            {
                this.positionField = value;
            }
        }

        private System.Boolean editField;

        public bool Edit
        {
            get
            {
                return this.editField;
            }
            set
            {
                this.editField = value;
            }
        }

        private System.Int32 widthField;

        public int Width
        {
            get
            {
                return this.widthField;
            }
            set
            {
                this.widthField = value;
            }
        }

        private System.String shortNameField;

        public string ShortName
        {
            get
            {
                return this.shortNameField;
            }
            set
            {
                this.shortNameField = value;
            }
        }

        private System.String groupField;

        public string Group
        {
            get
            {
                return this.groupField;
            }
            set
            {
                this.groupField = value;
            }
        }

        /// <summary>
        /// DateFrom and DateTo are strings here, unlike the DateTime dates of the other report
        /// items, so their format is whatever the producer wrote.
        /// </summary>
        public string DateFrom { get; set; }

        public string DateTo { get; set; }

        public string Equation { get; set; }

        /// <summary>
        /// Equation_calculated is stored independently of Equation, and nothing in this class
        /// computes one from the other.
        /// </summary>
        public string Equation_calculated { get; set; }
    }
}
