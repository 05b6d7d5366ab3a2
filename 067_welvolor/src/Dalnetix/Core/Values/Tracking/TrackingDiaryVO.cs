/*
 * Tracking diary of one car for one period, holding start and end readings, a status and its
 * entries keyed by id. Two lazily built views split the entries by the inclusive
 * DateFromInclValidity to DateToInclValidity window: one holds the entries inside it and the other
 * those before its start. Both caches are cleared only when EntryDictionary is replaced, so the
 * validity dates and entries must be in place before either view is first read.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;


namespace dalnetix.Core.Values.Tracking
{
	public class TrackingDiaryVO : BaseVO
	{
		private Dictionary<Guid, TrackingEntryVO> _EntryDictionaryFilteredByValidity;
		private Dictionary<Guid, TrackingEntryVO> _EntryDictionaryFilteredOutValidityFromBeginning;
		public override string SyncName { get { return "TrackingDiary"; } }

		/// <summary>
		/// The values are distinct bits stored in a byte.
		/// </summary>
		public enum DiaryStatus : byte { Unknown = 0x0, Open = 0x1, Completed = 0x2, Reviewed = 0x4, Present = 0x8, WhiteSpace = 0x10, ApprovedAsWaiting = 0x20 }

		private Dictionary<Guid, TrackingEntryVO> _entryDictionary = new Dictionary<Guid, TrackingEntryVO>();

		public TrackingDiaryVO()
		{
			Id = new Guid();
		}

		public TrackingDiaryVO(Guid pId) { Id = pId; }

		public TrackingPeriodVO Period { get; set; }
		public CarVO Car { get; set; }
		public DiaryStatus Status { get; set; }
		public int StartKm { get; set; }
		public double? StartTankVolume { get; set; }
		public double? EndTankVolume { get; set; }
		public double? KilometerBonus { get; set; }
		public DateTime ReopenedTo
		{
			get;
			set;
		}

		[XmlIgnore]
		public Dictionary<Guid, TrackingEntryVO> EntryDictionary
		{
			get { return _entryDictionary; }
			set { 
				_entryDictionary = value;
				_EntryDictionaryFilteredByValidity = null;
				_EntryDictionaryFilteredOutValidityFromBeginning = null;
			}
		}

		public DateTime DateFromInclValidity { get; set; }
        public DateTime DateToInclValidity { get; set; }

		[XmlIgnore]
		public Dictionary<Guid, TrackingEntryVO> EntryDictionaryFilteredByValidity
		{
			get
			{
				if (_EntryDictionaryFilteredByValidity == null) // defined as lazy-loading method
				{
					_EntryDictionaryFilteredByValidity = new();
					// Both bounds must be set. With either left at default, the view is the same
					// dictionary as EntryDictionary, not a copy, so later changes to one show in
					// the other.
					if (this.DateFromInclValidity != default && this.DateToInclValidity != default) {
						foreach (var item in EntryDictionary)
						{
							// Both ends are inclusive, so an entry dated exactly
							// DateToInclValidity is kept. A date-only upper bound leaves out later
							// times on that day.
							if ((item.Value.Date >= DateFromInclValidity) && (item.Value.Date <= DateToInclValidity))
							{
								_EntryDictionaryFilteredByValidity.Add(item.Key, item.Value);
							}
						}
					}
					else {					
					    _EntryDictionaryFilteredByValidity = this.EntryDictionary;
				    }
				}

				return _EntryDictionaryFilteredByValidity;
			}
		}

		[XmlIgnore]
		public Dictionary<Guid, TrackingEntryVO> EntryDictionaryFilteredOutValidityFromBeginning
		{
			get
			{
				if (_EntryDictionaryFilteredOutValidityFromBeginning == null) // defined as lazy-loading method
				{
					_EntryDictionaryFilteredOutValidityFromBeginning = new Dictionary<Guid, TrackingEntryVO>();
				    // Without a start bound this view stays empty. Entries strictly earlier than
				    // the start go here, which complements the lower edge of the filtered view.
				    if (this.DateFromInclValidity != default) {
                        foreach (var item in EntryDictionary)
                        {
                            if (item.Value.Date < DateFromInclValidity)
                            {
                                _EntryDictionaryFilteredOutValidityFromBeginning.Add(item.Key, item.Value);
                            }
                        }
                    }
				}

				return _EntryDictionaryFilteredOutValidityFromBeginning;
			}
		}
	}


}
