/*
 * Balance record tying a tracking period to a car, with starting kilometers, optional start and
 * end tank volumes and an optional kilometer bonus. It has the same shape as TrackingBalanceVO but
 * synchronizes under its own name.
 */
using System;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Core.Values.Tracking
{
    public class TrackingBalanceATVO : BaseVO
    {
        public override string SyncName { get { return "TrackingBalanceAT"; } }

        public TrackingBalanceATVO()
        {
            Id = new Guid();
        }

        public TrackingBalanceATVO(Guid pId) { Id = pId; }

        public TrackingPeriodVO Period { get; set; }
        public CarVO Car { get; set; }
        public int StartKM { get; set; }
        public double? StartTankVolume { get; set; }
        public double? EndTankVolume { get; set; }
        public double? KilometerBonus { get; set; }

    }
}
