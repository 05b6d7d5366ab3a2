/*
 * Serializable value object for a report group, holding a name, a description and an
 * IsDetailDisplayed flag, each a plain property over a private field with no checks. Name and
 * Description start as null and the flag as false until set, and the Guid constructor only assigns
 * the inherited Id.
 */
using System;

using TelsaVio.Core.Values;


namespace welvolor.dalnetix.Core.Values.Report
{
    [Serializable]
    public class ReportGroupVO : BaseVO
    {
        #region Constructors
        public ReportGroupVO()
        { }
        public ReportGroupVO(Guid pId)
        { Id = pId; }
        #endregion Constructors

        #region Inproperties
        private String _name;
        private String _desc;

        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public String Description
        {
            get { return _desc; }
            set { _desc = value; }
        }
        #endregion Inproperties

        #region Properties
        private bool _displayDetail;

        public bool IsDetailDisplayed
        {
            get { return _displayDetail; }
            set { _displayDetail = value; }
        }

        #endregion Properties
    }
}
