/*
 * Describes one questionnaire for the report generator: its name, key and description, a date
 * range, and three lists of type names kept as strings. The three lists are created lazily on
 * first read, so a producer can fill them with Add without allocating them, and a consumer gets no
 * null from a getter unless a null was just assigned. As a ReportItemVO subtype, it travels in
 * ReportVO.ReportItems, which declares it for XML serialization.
 */
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.ReportGenerator
{
    public class QuestionaireReportItemVO : ReportItemVO
    {
        #region Instance Variables

        private string name;
        private string key;
        private string description;
        /// <summary>
        /// DateFrom and DateTo default to DateTime.MinValue, and no ordering between them is
        /// enforced.
        /// </summary>
        private DateTime dateFrom;
        private DateTime dateTo;
        /// <summary>
        /// All three lists stay null until their property is read or assigned.
        /// </summary>
        private List<String> actTypes;
        private List<String> specTypes;
        private List<String> persTypes;
        #endregion

        #region Properties

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                key = value;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public DateTime DateFrom
        {
            get
            {
                return dateFrom;
            }
            set
            {
                dateFrom = value;
            }
        }

        public DateTime DateTo
        {
            get
            {
                return dateTo;
            }
            set
            {
                dateTo = value;
            }
        }

        public List<string> ActTypes
        {
            get
            {
                // Lazy creation works per list: assigning null to ActTypes resets it, and the next
                // read hands back a new empty list; SpecTypes and PersTypes behave the same way.
                if (actTypes == null)
                {
                    actTypes = new List<string>();
                }
                return actTypes;
            }
            set
            {
                actTypes = value;
            }
        }

        public List<string> SpecTypes
        {
            get
            {
                if (specTypes == null)
                {
                    specTypes = new List<string>();
                }
                return specTypes;
            }
            set
            {
                specTypes = value;
            }
        }

        public List<string> PersTypes
        {
            get
            {
                if (persTypes == null)
                {
                    persTypes = new List<string>();
                }
                return persTypes;
            }
            set
            {
                persTypes = value;
            }
        }

        #endregion
    }
}
