/*
 * Passes reads and writes of a user's speed measurement history straight to
 * SpeedMeasurementHistoryDO, through one shared instance created on first use. It derives from
 * BaseBO but does not call ApplyChangesToList or ApplyChangesToItem.
 */
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.Administration;

namespace Welvolor.Dalnetix.AdminTool.BLL.Administration
{
    public class SpeedMeasurementHistoryBO : BaseBO
    {
        private static SpeedMeasurementHistoryBO instance;

        public static SpeedMeasurementHistoryBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SpeedMeasurementHistoryBO();
                }
                return instance;
            }
        }

        /// <summary>
        /// The data object applies the filter by user; nothing is filtered here.
        /// </summary>
        public List<SpeedMeasurementHistoryVO> ListMeasurementsForUser(UserVO pUser)
        {
            return SpeedMeasurementHistoryDO.Instance.ListMeasurementsForUser(pUser);
        }

        public void SaveMeasurement(SpeedMeasurementHistoryVO history)
        {
            SpeedMeasurementHistoryDO.Instance.SaveMeasurement(history);
        }
    }
}
