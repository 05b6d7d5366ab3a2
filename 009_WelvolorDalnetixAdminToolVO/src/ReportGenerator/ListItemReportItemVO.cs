/*
 * Flattens a list item into one report row that names its questionnaire, its list and the item
 * itself, each as text, for the generator's ReportItems collection.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.ReportGenerator
{
    public class ListItemReportItemVO : ReportItemVO
    {
        #region Instance Variables

        /// <summary>
        /// The field and property keep the spelling Questionaire, which is also the XML element
        /// name XmlSerializer writes for it.
        /// </summary>
        private string questionaire;
        private string list;
        private string item;
        #endregion

        public string Questionaire
        {
            get
            {
                return questionaire;
            }
            set
            {
                questionaire = value;
            }
        }

        public string List
        {
            get
            {
                return list;
            }
            set
            {
                list = value;
            }
        }

        public string Item
        {
            get
            {
                return item;
            }
            set
            {
                item = value;
            }
        }

    }
}
