/*
 * One dated row of a tracking diary, holding a status, a sort position, a back reference to its
 * diary and its values keyed by string. EntrySorderComparer orders entries by Sorder in ascending
 * order, and equal positions compare as 0, so an unstable sort leaves them in no defined order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;


using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Core.Values.Tracking
{
    public class TrackingEntryVO:BaseVO
    {
        /// <summary>
        /// Starts empty, so ValueDictionary is non-null unless it is replaced.
        /// </summary>
        private Dictionary<string, TrackingValueVO> _valueDictionary = new Dictionary<string, TrackingValueVO>();
        public class EntrySorderComparer : IComparer<TrackingEntryVO>
        {
            public int Compare(TrackingEntryVO f1, TrackingEntryVO f2)
            {
                int one = f1.Sorder;
                int other = f2.Sorder;
                return one.CompareTo(other);
            }
        }

        public override string SyncName { get { return "TrackingEntry"; } }
        public TrackingEntryVO()
        {
            Id = new Guid();
        }

        public TrackingEntryVO(Guid pId) { Id = pId; }

        public TrackingDiaryVO Diary { get; set; }
        public string Status { get; set; }
        public int Sorder { get; set; }
        public DateTime Date { get; set; }
        public Dictionary<string, TrackingValueVO> ValueDictionary
        {
            get { return _valueDictionary; }
            set { _valueDictionary = value; }
        }
    }
}
