/*
 * Describes one column of the map report by its text plus two note strings. It does not derive
 * from ReportItemVO, so it cannot be placed in ReportVO.ReportItems.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.ReportGenerator
{
    public class MapReportColumnVO
    {
        #region Instance Variables

        private string text;
        private string note1;
        private string note2;
        #endregion


        /// <summary>
        /// The parameterless constructor lets serializers and object initializers create an
        /// instance with all three strings null.
        /// </summary>
        public MapReportColumnVO()
        {
        }

        /// <summary>
        /// Sets Text through the property, while Note1 and Note2 stay null.
        /// </summary>
        public MapReportColumnVO(string pText)
        { 
            this.Text = pText;
        }

        #region Properties

        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

        public string Note1
        {
            get
            {
                return this.note1;
            }
            set
            {
                this.note1 = value;
            }
        }

        public string Note2
        {
            get
            {
                return this.note2;
            }
            set
            {
                this.note2 = value;
            }
        }

        #endregion
    }
}
