/*
 * Balance record for one car in one tracking period: starting kilometers, optional start and end
 * tank volumes and an optional kilometer bonus, synchronized under the name TrackingBalance.
 */
using System;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Core.Values.Tracking
{
    public class TrackingBalanceVO : BaseVO
    {
        public override string SyncName { get { return "TrackingBalance"; } }

        public TrackingBalanceVO()
        {
            Id = new Guid();
        }

        public TrackingBalanceVO(Guid pId) { Id = pId; }

        public TrackingPeriodVO Period { get; set; }
        public CarVO Car { get; set; }
        public int StartKM { get; set; }
        public double? StartTankVolume { get; set; }
        public double? EndTankVolume { get; set; }
        public double? KilometerBonus { get; set; }

    }
}
