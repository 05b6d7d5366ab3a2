/*
 * Plain settings holder for system report queries built on BaseVO. ListLimit and ResultStyle
 * default to 0, UseCache defaults to true, and the test name is trimmed on assignment.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Core.Values.SearchObjects
{
    public class SystemReportSearchVO: BaseVO
    {
        private int _listLimit = 0;
        private int _resultStyle = 0;
        private bool _useCache = true;
        private string _testname = "";

        public SystemReportSearchVO()
        { }

        public int ListLimit
        {
            get { return _listLimit; }
            set { _listLimit = value; }
        }

        public bool UseCache
        {
            get { return _useCache; }
            set { _useCache = value; }
        }

        public string TestName
        {
            get { return _testname; }
            // Assigning null makes Trim throw a NullReferenceException, so clear the name by
            // assigning "".
            set { _testname = value.Trim(); }
        }

        public int ResultStyle
        {
            get { return _resultStyle; }
            set { _resultStyle = value; }
        }
    }
}
