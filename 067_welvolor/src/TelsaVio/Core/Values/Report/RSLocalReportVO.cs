/*
 * Describes a report that is processed locally. It holds the report file path and string-keyed
 * dictionaries of parameters, data sources and data sets. It also holds a map from a string key to
 * a list of parameters. All dictionaries start empty, but each has a setter, so a caller can
 * replace one with another instance or with null.
 */
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values.SearchObjects;

namespace TelsaVio.Core.Values.Report
{
    public class RSLocalReportVO
    {
        private string _reportPath = "";
        /// <summary>
        /// These dictionaries use the default string comparer, which is case-sensitive, so "Region"
        /// and "region" are stored as separate entries.
        /// </summary>
        private Dictionary<string, RSReportParameterVO> _reportParameters = new Dictionary<string, RSReportParameterVO>();
        private Dictionary<string, RSReportDataSourceVO> _dataSources = new Dictionary<string, RSReportDataSourceVO>();
        private Dictionary<string, RSDataSetVO> _dataSets = new Dictionary<string, RSDataSetVO>();
        /// <summary>
        /// Nothing in this type fills or checks this map, so only callers decide which parameter
        /// lists sit under which key and keep them consistent with ReportParameters.
        /// </summary>
        private Dictionary<string, List<RSReportParameterVO>> _dependentParameters = new Dictionary<string, List<RSReportParameterVO>>();


        public string ReportPath { get { return _reportPath; } set { _reportPath = value; } }

        public Dictionary<string, RSReportParameterVO> ReportParameters
        {
            get
            {
                return _reportParameters;
            }
            set
            {
                _reportParameters = value;
            }
        }

        public Dictionary<string, RSReportDataSourceVO> DataSources
        {
            get
            {
                return _dataSources;
            }
            set
            {
                _dataSources = value;
            }
        }

        public Dictionary<string, RSDataSetVO> DataSets
        {
            get
            {
                return _dataSets;
            }
            set
            {
                _dataSets = value;
            }
        }

        public Dictionary<string, List<RSReportParameterVO>> DependentParameters
        {
            get
            {
                return _dependentParameters;
            }
            set
            {
                _dependentParameters = value;
            }
        }
    }
}
