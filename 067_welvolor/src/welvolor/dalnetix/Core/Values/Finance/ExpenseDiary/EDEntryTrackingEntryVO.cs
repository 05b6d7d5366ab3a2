/*
 * Tracking value recorded against an expense diary entry and optionally a car, with a free-text
 * Value that starts as an empty string. Clone(bool) makes a copy whose entry and car are fresh
 * id-only objects, optionally under a new Guid.
 */
using dalnetix.Core.Values.Tracking;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using System;

namespace welvolor.dalnetix.Core.Values.Finance.ExpenseDiary
{
    public class EDEntryTrackingEntryVO : BaseVO
    {
        public override string SyncName
        {
            get { return "EDEntryTrackingEntry"; }
        }

        private TrackingValueVO _TrackingValue;
        public TrackingValueVO TrackingValue
        {
            get { return _TrackingValue; }
            set { _TrackingValue = value; }
        }

        private EntryVO _EDEntry;
        public EntryVO EDEntry
        {
            get { return _EDEntry; }
            set { _EDEntry = value; }
        }

        private CarVO _Car;
        public CarVO Car
        {
            get { return _Car; }
            set { _Car = value; }
        }
        private string _Value = "";
        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        public EDEntryTrackingEntryVO()
        {
        }

        public EDEntryTrackingEntryVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Requires EDEntry to be non-null, because its Id is read unconditionally. A null Car
        /// becomes a new empty CarVO, so the copy never has a null Car. TrackingValue is assigned
        /// as is rather than rebuilt from an id.
        /// </summary>
        public EDEntryTrackingEntryVO Clone(bool pNewId)
        {
            EDEntryTrackingEntryVO vo = new EDEntryTrackingEntryVO();
            Clone(vo);
            if (pNewId)
            {
                vo.Id = Guid.NewGuid();
            }
            vo.EDEntry = new EntryVO(EDEntry.Id);
            if (Car != null)
            {
                vo.Car = new CarVO(Car.Id);
            }
            else
            {
                vo.Car = new CarVO();
            }
            vo.Value = Value;
            vo.TrackingValue = TrackingValue;

            return vo;
        }
    }
}
