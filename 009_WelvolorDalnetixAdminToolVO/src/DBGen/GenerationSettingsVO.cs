/*
 * Holds a generation time window and a minimum free disk space value. Each of the three fields
 * sits behind a pass-through property that does no checks, so TimeFrom can be set later than
 * TimeTo and the disk space can be negative.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.DBGen
{
    public class GenerationSettingsVO
    {
        #region Fields (3)

        private DateTime _timeFrom;
        private DateTime _timeTo;
        private int _minimumFreeDiskSpace;

        #endregion Fields

        #region Properties (3) 

        public DateTime TimeFrom
        {
            get { return _timeFrom; }
            set { _timeFrom = value; }
        }

        public DateTime TimeTo
        {
            get { return _timeTo; }
            set { _timeTo = value; }
        }

        public int MinimumFreeDiskSpace
        {
            get { return _minimumFreeDiskSpace; }
            set { _minimumFreeDiskSpace = value; }
        }

        #endregion Properties 
    }

}
