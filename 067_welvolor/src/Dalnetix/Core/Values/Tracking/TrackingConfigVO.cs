/*
 * Tracking configuration header: key, caption, description, sort order, language, caption
 * wrapping, the ordered list of field definitions, raw XML data and an optional validity period.
 * ConfigValidFrom and ConfigValidTo are read from that period.
 */
using System;
using System.Xml;
using welvolor.dalnetix.Core.Values;
using System.Collections.Generic;
using TelsaVio.Core.Values;

namespace dalnetix.Core.Values.Tracking
{

    public class TrackingConfigVO : BaseVO
    {
        private string _key = "";
        private string _caption = "";
        private string _descr = "";
        /// <summary>
        /// The sort order starts at -1 and the language at "en" until set.
        /// </summary>
        private int _sortOrder = -1;
        private bool _wrapCaption;

        /// <summary>
        /// Starts as an empty list, so Fields is non-null unless it is replaced with null.
        /// </summary>
        private List<TrackingConfigFieldVO> _fields = new List<TrackingConfigFieldVO>();
        private string _lang = "en";

        private XmlDocument _data;

        private PeriodVO _period;

        public TrackingConfigVO()
        {
        }

        public TrackingConfigVO(Guid pId)
        {
            Id = pId;
        }

        public string Key { get => _key; set => _key = value; }
        public string Caption { get => _caption; set => _caption = value; }
        public string Description { get => _descr; set => _descr = value; }
        public int SortOrder { get => _sortOrder; set => _sortOrder = value; }
        public List<TrackingConfigFieldVO> Fields { get => _fields; set => _fields = value; }
        public string Language { get => _lang; set => _lang = value; }

        public bool WrapCaption { get => _wrapCaption; set => _wrapCaption = value; }

        /// <summary>
        /// Without a period the configuration is unbounded: From reads DateTime.MinValue and To
        /// reads DateTime.MaxValue. Both setters ignore assignments, so validity can change only
        /// through Period.
        /// </summary>
        public DateTime ConfigValidFrom
        {
            get
            {
                if (_period != null)
                    return _period.DateFrom;

                return DateTime.MinValue;
            }
            set { }
        }

        public DateTime ConfigValidTo
        {
            get
            {
                if (_period != null)
                    return _period.DateTo;
                return DateTime.MaxValue;
            }
            set { }
        }

        public XmlDocument Data { get => _data; set => _data = value; }
        public PeriodVO Period { get => _period; set => _period = value; }
    }
}
