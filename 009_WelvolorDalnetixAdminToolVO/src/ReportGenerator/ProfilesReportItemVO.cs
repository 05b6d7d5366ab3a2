/*
 * Represents one profile report row that ties an item to a group, a person, an institution and a
 * type, along with its values. Every property is a string stored as given, and the class joins the
 * generator's serializable ReportItems set as a ReportItemVO subtype.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.ReportGenerator
{
    public class ProfilesReportItemVO : ReportItemVO
    {
        #region Instance Variables

        private string item;
        private string group;
        private string person;
        private string institution;
        private string type;
        /// <summary>
        /// Values is a single string rather than a list, unlike MapReportItemVO.Values, so any
        /// joining or splitting of several values happens outside this class.
        /// </summary>
        private string values;
        #endregion

        /// <summary>
        /// An explicit public parameterless constructor, which XmlSerializer needs in order to
        /// rebuild the row.
        /// </summary>
        public ProfilesReportItemVO()
        {
        }

        public string Item
        {
            get
            {
                return this.item;
            }
            set
            {
                this.item = value;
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

        public string Person
        {
            get
            {
                return this.person;
            }
            set
            {
                this.person = value;
            }
        }

        public string Institution
        {
            get
            {
                return this.institution;
            }
            set
            {
                this.institution = value;
            }
        }

        public string Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        public string Values
        {
            get
            {
                return this.values;
            }
            set
            {
                this.values = value;
            }
        }
    }
}
