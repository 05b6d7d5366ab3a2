/*
 * Holds one entry for the HPManager report: title, description, body content, author and
 * submitter, a validity window and a priority. Like the other generator item types, it derives
 * from ReportItemVO and is listed among the XmlArrayItem types of ReportVO.ReportItems, so it
 * serializes under its own element name. Its properties store values without checks or conversion.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.ReportGenerator
{
    public class HPManagerReportItemVO : ReportItemVO
    {
        #region Instance Variables

        private string title;
        private string description;
        /// <summary>
        /// Content is stored apart from Description, and neither is trimmed or length-limited here.
        /// </summary>
        private string content;
        private string author;
        private string submitter;
        /// <summary>
        /// The validity dates are not compared with each other, and unset ones read
        /// DateTime.MinValue.
        /// </summary>
        private DateTime validFrom;
        private DateTime validTo;
        /// <summary>
        /// Priority is a plain int that defaults to 0; no range is enforced, so ordering rules
        /// belong to the code that reads it.
        /// </summary>
        private int priority;

        #endregion


        #region Properties

        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }

        public string Content
        {
            get
            {
                return this.content;
            }
            set
            {
                this.content = value;
            }
        }

        public string Author
        {
            get
            {
                return this.author;
            }
            set
            {
                this.author = value;
            }
        }

        public string Submitter
        {
            get
            {
                return this.submitter;
            }
            set
            {
                this.submitter = value;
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

        public int Priority
        {
            get
            {
                return this.priority;
            }
            set
            {
                this.priority = value;
            }
        }

        #endregion
    }
}
