using System.Diagnostics.CodeAnalysis;

namespace Welvolor.Dalnetix.AdminTool.VO.Administration
{
    /// <summary>
    /// This class holds a speed measurement of a user and is used to show the history of this measurement 
    /// </summary>
    public class SpeedMeasurementHistoryVO
    {
        #region public properties

        public UserVO User { get; set; }

        public DateTime Date { get; set; }

        /// <summary>
        /// One measured value per transfer size. The unit is not fixed here.
        /// </summary>
        public double Download4KB { get; set; }

        public double Download64KB { get; set; }

        public double Download512KB { get; set; }

        public double Download2MB { get; set; }

        public double Upload2MB { get; set; }

        #endregion

        #region constructor

        public SpeedMeasurementHistoryVO()
        {
        }
        #endregion constructor

    }
}
