/*
 * Wraps one TrackingDiaryVO, a vehicle tracking diary for a car and a period, and reads and writes
 * it through TrackingDiaryDO.Instance. generateEntries is the usual first step. It reloads the
 * stored entries, adds an entry for each missing day and a default value for each missing day
 * field, and then the sum, count and lookup helpers read EntryDictionary or its validity-filtered
 * view. getTRACKValue turns a report key into a computed object, and many keys are built from
 * other keys through recursive calls. UpdateDiary pushes such values into the driver's matching
 * expense diary. The module setting is static and shared, while the VO belongs to each instance.
 */
using PRIVONOR.Eforms.Contract;
using Seltevan.Common.Utils;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.StaticLists;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values.Trials;
using welvolor.dalnetix.Data.Sql;
using dalnetix.Core.Values.Tracking;
using dalnetix.Data.Sql.Tracking;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.ExpenseDiary.Service.Contract;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Transactions;

namespace dalnetix.Core.Objects.Tracking
{
	public class TrackingDiaryBO
	{
		private static readonly ILogger Log = Serilog.Log.ForContext<TrackingDiaryBO>();

		/// <summary>
		/// Null until the ExpenseDiaryModuleSetting getter first runs. After that it holds the
		/// loaded setting for the life of the process, shared by every instance.
		/// </summary>
		private static TelsaVio.Core.Values.Finance.ExpenseDiary.ExpenseDiaryModuleSetting? _ms;

		private static readonly object lockObj = new object();


		// Properties
		private static TelsaVio.Core.Values.Finance.ExpenseDiary.ExpenseDiaryModuleSetting ExpenseDiaryModuleSetting
		{
			get
			{
				// The lock makes the null check and the load a single step, so concurrent first
				// readers load the setting only once and later reads skip the load. The return can
				// sit outside the lock because the field only ever changes from null to a value.
				lock (lockObj)
				{
					if (_ms is null)
						_ms = ModuleSettingBO.Load<TelsaVio.Core.Values.Finance.ExpenseDiary.ExpenseDiaryModuleSetting>();
				}

				return _ms;
			}
		}
		// Fields
		private TrackingDiaryVO _vo = new TrackingDiaryVO();

		// Constructors
		public TrackingDiaryBO()
		{
		}

		/// <summary>
		/// Keeps the caller's VO reference rather than a copy, so changes made through this
		/// instance show up in the caller's object. A null argument is replaced by an empty VO.
		/// </summary>
		public TrackingDiaryBO(TrackingDiaryVO pVO)
		{
			_vo = pVO ?? new TrackingDiaryVO();;
		}

		// Properties
		public TrackingDiaryVO Values { get => _vo; set => _vo = value; }


		// DAO methods
		public bool find(CarAndDriverVO pCarAndDriver, TrackingPeriodVO pPeriod)
		{
			// The data layer fills _vo in place. Period and Car are assigned only when a diary is
			// found, and only the car of the car-driver link is stored, not the driver.
			if (TrackingDiaryDO.Instance.find(_vo, pCarAndDriver, pPeriod))
			{
				_vo.Period = pPeriod;
				_vo.Car = pCarAndDriver.Car;
				return true;
			}
			return false;
		}

		public bool find(CarVO pCar, TrackingPeriodVO pPeriod)
		{
			// Same as the car-driver overload, but it looks the diary up by car alone. Callers
			// such as copyBalancesToNextDiary and getTrackingValueList use it to open a diary for
			// another period.
			if (TrackingDiaryDO.Instance.find(_vo, pCar, pPeriod))
			{
				_vo.Period = pPeriod;
				_vo.Car = pCar;
				return true;
			}
			return false;
		}

		/// <summary>
		/// The data layer makes the selection and fills both lists in one call. This class adds
		/// nothing to which diaries end up in either list.
		/// </summary>
		public static void GetDiariesToSetToNewStatus(UserVO? currentUser, out List<TrackingDiaryVO> toBeOpened, out List<TrackingDiaryVO> toBeCompleted)
			=> TrackingDiaryDO.Instance.GetDiariesToSetToNewStatus(currentUser, out toBeOpened, out toBeCompleted);

		public bool updateStatus(TrackingDiaryVO.DiaryStatus pNewStatus, UserVO pChangeUser, bool pChangeLog)
		{
			// The new status is set on the VO before it is persisted, so the in-memory status has
			// already changed when the update returns false.
			_vo.Status = pNewStatus;
			return TrackingDiaryDO.Instance.updateStatus(_vo, pChangeUser);
		}

		public Dictionary<Guid, TrackingEntryVO> loadEntries(bool loadValues)
		{
			// Returns the data layer's dictionary without storing it on the VO. generateEntries
			// assigns the result to EntryDictionary itself.
			return TrackingDiaryDO.Instance.loadEntries(_vo, loadValues);
		}

		public void generateEntries(TrackingConfigBO pConfig, UserVO? pChangeUser, bool pSaveEntries, DateTime? pDateFrom, DateTime? pDateTo)
		{
			// Without a period there is no date range to fill, so nothing is loaded, generated or
			// saved.
			if (_vo.Period is null)
			{
				return; // no period, NO WAY...
			}

			// A requested bound is used only when it is set, not default, and inside the period;
			// otherwise the period bound applies. Its time part is dropped. Example: for a period
			// from day 1 to day 31, pDateFrom on day 10 gives dateFrom day 10, and a pDateFrom
			// before day 1 gives day 1. A pDateFrom after the period end is kept, which leaves
			// dateFrom after dateTo, so the day loop below does not run.
			DateTime dateFrom = (pDateFrom.HasValue && pDateFrom.Value != default && pDateFrom.Value.Date >= _vo.Period.DateStart) ? pDateFrom.Value.Date : _vo.Period.DateStart;
			DateTime dateTo = (pDateTo.HasValue && pDateTo.Value != default && pDateTo.Value.Date <= _vo.Period.DateEnd) ? pDateTo.Value.Date : _vo.Period.DateEnd;
			// The clamped range is stored on the VO as its validity range, next to the entries
			// generated for it.
			_vo.DateFromInclValidity = dateFrom;
			_vo.DateToInclValidity = dateTo;

			// Régi bejegyzések, értékek
			_vo.EntryDictionary = loadEntries(true);

			// Mező definíiók
			List<TrackingConfigFieldVO> dayFields = pConfig.getFieldsByGroup(TrackingConfigFieldVO.GroupEnum.DAYS);

			// Fetched once for the whole range. Contains compares whole DateTime values, so a loop
			// day (midnight) matches only holiday dates that carry no time part.
			var holidayDates = new List<DateTime>(ScheduleDayBO.getHolidayAndVacationDates(dateFrom, dateTo));

			// Végigmegyünk minden napon
			int SOrder = 1; // Sorder számláló bejegyzésekhez - sorbarendezés
			for (DateTime day = dateFrom; day <= dateTo; day = day.AddDays(1))
			{
				// Load / set entry
				bool newEntry = false;
				// The lookup matches on the date part only. An existing entry is reused, and only
				// its missing values are added below.
				TrackingEntryVO entry = getEntryFromEntryDictionary(day);
				if (entry is null)
				{
					entry = new TrackingEntryVO();

					newEntry = true;
					// A new entry points back to this diary and starts with an empty status. It
					// joins EntryDictionary, keyed by its Id, only after its values are filled.
					entry.Diary = _vo;
					entry.Sorder = SOrder;
					entry.Status = "";
					entry.Date = day;
				}
				SOrder++;


				// SOrderInner counts fields the same way, so a new value takes its field's 1-based
				// position in dayFields even when earlier fields already had values.
				int SOrderInner = 1;
				foreach (TrackingConfigFieldVO field in dayFields)
				{
					bool newValue = false;
					// Existing values are never overwritten here, so stored input survives
					// regeneration. Only fields without a value object get a default.
					TrackingValueVO value = getValueFromValueDictionary(entry, field.Key);
					if (value == null)
					{
						value = new TrackingValueVO();
						newValue = true;
						value.Entry = entry;
						value.Field = field.Key;
						value.Sorder = SOrderInner;

						// Date fields default to the day as yyyy-MM-dd text. The holiday flag
						// becomes "True" or "False" from the holiday list.
						if (field.Key == "TRACK_DATE")
						{
							value.Value = day.ToString("yyyy-MM-dd");
						}
						else if (field.Key == "TRACK_DAYOFWEEK")
						{
							// Uses the DayOfWeek enum number, so Sunday is "0" and Saturday is
							// "6".
							value.Value = ((int)day.DayOfWeek).ToString();
						}
						else if (field.Key == "TRACK_DAYISHOLIDAY")
						{
							// We calculate the property 
							value.Value = holidayDates.Contains(day).ToString();
						}
						else if (field.Key == "TRACK_PERIODSTARTKM")
						{
							// Copies the diary's stored StartKm as text.
							value.Value = Values.StartKm.ToString();
						}
						else if (field.Key == "TRACK_PERIODSTARTKM_USER")
						{
							// csak ideiglenesen nullázzuk, vissza lesz írva
							value.Value = 0.ToString();
						}
						else if (field.ValueType == TrackingConfigFieldVO.ValueTypeEnum.Bool)
						{
							// alapból is legyen false-ra állítva
							value.Value = false.ToString();
						}
						else
						{
							// Any other field starts null, so the sum and count helpers skip it
							// until a value is entered.
							value.Value = null;
						}
					}
					SOrderInner++;
					if (newValue)
					{
						// Values are keyed by field key, one per field per entry. Add cannot meet
						// a duplicate here, because newValue is set only when the lookup found
						// nothing.
						entry.ValueDictionary.Add(value.Field, value);
					}
				}
				if (newEntry)
				{
					_vo.EntryDictionary.Add(entry.Id, entry);
				}
			}

			// Not calculated fields - Períódus óta - Írják majd a gui-n át
			_vo.EntryDictionary.ToList().ForEach((KeyValuePair<Guid, TrackingEntryVO> kvp) =>
			{
				TrackingEntryVO bo = kvp.Value;

				// Runs for every entry in EntryDictionary, including stored entries outside the
				// generated range, and is recomputed per entry with the same result. The int cast
				// truncates: 1234.9 becomes "1234". This replaces the temporary 0 written for
				// TRACK_PERIODSTARTKM_USER above.
				var userStartKm = ((int)calculateUserStartKm(pConfig)).ToString();
				// The ToList snapshot is iterated, and only the Value of the matching value object
				// is replaced. The dictionary's contents stay the same.
				bo.ValueDictionary.ToList().Where((KeyValuePair<string, TrackingValueVO> kvp2) => kvp2.Key == "TRACK_PERIODSTARTKM_USER").ToList().ForEach((KeyValuePair<string, TrackingValueVO> kvp3) =>
				{
					kvp3.Value.Value = userStartKm;
				});
			});

			// Passes true for saveOnlyNew.
			if (pSaveEntries)
			{
				saveEntries(true, pChangeUser);
			}
		}

		public double calculateClosingKm(TrackingConfigBO pConfig)
		{
			// The start km plus every km-calculating field summed over the validity-filtered
			// entries. Example: StartKm 1000 and km values 20 and 35 on two days give 1055.
			double vegzoKm = _vo.StartKm
				 + calculateSUM(pConfig.getKmCalculatingFields());
			return vegzoKm;
		}

		public double calculateUserStartKm(TrackingConfigBO pConfig)
		{
			// Passing a dictionary selects the dictionary overload of calculateSUM, which runs
			// over whatever EntryDictionaryFilteredOutValidityFromBeginning holds. generateEntries
			// writes this figure into every TRACK_PERIODSTARTKM_USER value.
			double indulo = _vo.StartKm
				 + calculateSUM(pConfig.getKmCalculatingFields(), _vo.EntryDictionaryFilteredOutValidityFromBeginning);

			return indulo;
		}

		/// <summary>
		/// Sums the given fields over entries within the diary's validity. With a car-driver, only
		/// days covered by one of that driver's links to the car are counted, each day once.
		/// </summary>
		public double calculateSUM(List<TrackingConfigFieldVO> atrributedFields, CarAndDriverVO carAndDriver = null)
		{
			// Without a car-driver the whole validity view is used in place of this empty
			// dictionary.
			Dictionary<Guid, TrackingEntryVO> EntryDictionary = new();
			if (carAndDriver is null)
			{
				EntryDictionary = _vo.EntryDictionaryFilteredByValidity;
			}
			else // osztjuk azzal amire kell
			{
				// Collects every link of the same car to the same user, compared by user Id. A
				// link with no user matches a carAndDriver with no user, because two null Ids
				// compare equal.
				List<CarAndDriverVO> cads = CarDO.Instance.listFor(carAndDriver.Car).Where(c => c.User?.Id == carAndDriver.User?.Id).ToList();
				foreach (var kvp in _vo.EntryDictionaryFilteredByValidity)
				{
					foreach (CarAndDriverVO cad in cads)
					{
						// A default ValidFrom or ValidTo means that side is open. Example: for a
						// link valid from day 10 to day 20, an entry on day 15 is kept and one on
						// day 25 is not.
						if ((cad.ValidFrom == default || kvp.Value.Date >= cad.ValidFrom) &&
							(cad.ValidTo == default || kvp.Value.Date <= cad.ValidTo))
						{
							// Uses the indexer rather than Add, so a day covered by two
							// overlapping links is stored, and therefore summed, only once.
							EntryDictionary[kvp.Key] = kvp.Value;
						}
					}
				}
			}

			return calculateSUM(atrributedFields, EntryDictionary);
		}

		public double calculateSUM(List<TrackingConfigFieldVO> atrributedFields, Dictionary<Guid, TrackingEntryVO> entryDictionary)
		{
			double aggregateValue = 0;
			// Fields that are missing or null are skipped. Values are parsed with the invariant
			// culture, and text that does not parse adds nothing. Example: "12.5" and "7" give
			// 19.5. An empty dictionary or field list gives 0.
			foreach (var kvp in entryDictionary)
			{
				foreach (TrackingConfigFieldVO field in atrributedFields)
				{
					try
					{
						if (kvp.Value.ValueDictionary.ContainsKey(field.Key) && kvp.Value.ValueDictionary[field.Key].Value is not null)
						{
							if (double.TryParse(kvp.Value.ValueDictionary[field.Key].Value, CultureInfo.InvariantCulture, out double dblval))
							{
								aggregateValue += dblval;
							}
						}
					}
					catch (Exception)
					{
					}
				}
			}
			return aggregateValue;
		}

		public int calculateCount(List<TrackingConfigFieldVO> atrributedFields)
		{
			// Counts over the validity-filtered entries.
			return calculateCount(atrributedFields, _vo.EntryDictionaryFilteredByValidity);
		}

		public int calculateCount(List<TrackingConfigFieldVO> atrributedFields, Dictionary<Guid, TrackingEntryVO> entryDictionary)
		{
			// Counts non-null values whatever their text, so an empty string counts, and so does
			// the "False" default that generateEntries gives bool fields. Example: three entries
			// holding "False", "False" and null give 2.
			int count = 0;
			foreach (var kvp in entryDictionary)
			{
				foreach (TrackingConfigFieldVO field in atrributedFields)
				{
					try
					{
						if (kvp.Value.ValueDictionary.ContainsKey(field.Key) && kvp.Value.ValueDictionary[field.Key].Value is not null)
						{
							count++;
						}
					}
					catch (Exception)
					{
					}
				}
			}
			return count;
		}

		public double calculateTrueCount(List<TrackingConfigFieldVO> atrributedFields)
		{
			// Counts in an int but returns a double, which getTRACKValue boxes as a double.
			int count = 0;
			foreach (var kvp in _vo.EntryDictionaryFilteredByValidity)
			{
				foreach (TrackingConfigFieldVO field in atrributedFields)
				{
					try
					{
						if (kvp.Value.ValueDictionary.ContainsKey(field.Key) && kvp.Value.ValueDictionary[field.Key].Value is not null)
						{
							// intnek is próbáljuk parse-olni, mert ha integerrel jön be, akkor nem jó a BOOLEAN.PARSE
							var boolvalue = false;
							int intvalue = 0;
							// bool.TryParse ignores case, so "True" and "true" count and "False"
							// does not. Text that is not a boolean is tried as an integer: "1" and
							// "3" count, while "0", "-2" and "abc" do not.
							if (bool.TryParse(kvp.Value.ValueDictionary[field.Key].Value, out boolvalue))
							{
								if (boolvalue)
								{
									count++;
								}
							}
							else if (int.TryParse(kvp.Value.ValueDictionary[field.Key].Value, out intvalue) && intvalue > 0)
							// csak a 0-nál nagyobb számokat számoljuk
							{
								count++;
							}
						}
					}
					catch (Exception)
					{
					}
				}
			}
			return count;
		}

		public void copyBalancesToNextDiary(TrackingConfigBO trackingConfig, UserVO? pChangeUser, bool copyKMBonus, bool onlyWhenOpen)
		{
			// Returns without changes when the car has no next period or no diary for it.
			TrackingPeriodVO nextPeriodVo = TrackingPeriodBO.getNextForCar(Values.Car, Values.Period);
			if (nextPeriodVo == null)
			{
				return; // nincs kov. időszak
			}
			TrackingDiaryBO nextDiary = new TrackingDiaryBO();
			if (!nextDiary.find(Values.Car, nextPeriodVo))
			{
				return; // nincs kov. rekord
			}
			else
			{
				// With onlyWhenOpen, a next diary in any status other than Open is left unchanged.
				if (onlyWhenOpen && (nextDiary.Values.Status != TrackingDiaryVO.DiaryStatus.Open))
				{
					return; // csak ha Open
				}

				// Rounds the closing km to zero decimals with MathHelper.roundnum and casts it to
				// int. It then becomes the next diary's start km, which is persisted at once.
				double sum = calculateClosingKm(trackingConfig); // LEKEREKITEST KERTEK NEVVEL KAPCSOLATBAN!
				nextDiary.updateStartKm((int)MathHelper.roundnum(sum, 0), pChangeUser);
				// This diary's end tank volume becomes the next diary's start tank volume, and a
				// null value is copied as null.
				nextDiary.updateStartTankVolume(Values.EndTankVolume, pChangeUser);

				if (copyKMBonus)
				{
					// The bonus is copied only when asked for and set. A null bonus leaves the
					// next diary's bonus as it was.
					if (Values.KilometerBonus.HasValue)
					{
						nextDiary.updateKilometerBonus(Values.KilometerBonus.Value, pChangeUser);
					}
				}
			}
		}

		public void updateStartKm(int startKM, UserVO? pChangeUser)
		{
			// Each update method sets one VO field and then passes the whole VO to the data-layer
			// method for that field, so the VO changes before persistence runs.
			_vo.StartKm = startKM;
			TrackingDiaryDO.Instance.updateStartKm(_vo, pChangeUser);
		}

		public void updateStartTankVolume(double? startTankVolume, UserVO? pChangeUser)
		{
			this._vo.StartTankVolume = startTankVolume;
			TrackingDiaryDO.Instance.updateStartTankVolume(this._vo, pChangeUser);
		}

		public void updateEndTankVolume(double? endTankVolume, UserVO? pChangeUser)
		{
			this._vo.EndTankVolume = endTankVolume;
			TrackingDiaryDO.Instance.updateEndTankVolume(this._vo, pChangeUser);
		}

		public void updateKilometerBonus(double? kilometerBonus, UserVO? pChangeUser)
		{
			this._vo.KilometerBonus = kilometerBonus;
			TrackingDiaryDO.Instance.updateKilometerBonus(this._vo, pChangeUser);
		}

		public void saveEntries(bool saveOnlyNew, UserVO? pChangeUser)
		{
			// saveOnlyNew is passed on to the data layer. generateEntries calls this with true.
			TrackingDiaryDO.Instance.saveEntries(_vo, saveOnlyNew, pChangeUser);
		}

		/// <summary>
		/// These static helpers pass a single value or entry straight to the data layer without
		/// touching any instance state.
		/// </summary>
		public static void saveTrackingValueVO(TrackingValueVO pVO, UserVO? pChangeUser)
		{
			TrackingDiaryDO.Instance.saveTrackingValueVO(pVO, pChangeUser);
		}

		public static void deleteTrackingValueVO(TrackingValueVO pVO, UserVO? pChangeUser)
		{
			TrackingDiaryDO.Instance.deleteTrackingValueVO(pVO, pChangeUser);
		}

		public static void saveTrackingEntryVO(TrackingEntryVO pVO, UserVO? pChangeUser)
		{
			TrackingDiaryDO.Instance.saveTrackingEntryVO(pVO, pChangeUser);
		}

		// List methods
		public static List<TrackingDiaryVO> listForCar(CarVO pCar)
		{
			return TrackingDiaryDO.Instance.listForCar(pCar);
		}

		/// <summary>
		/// Returns the data layer's DataSet for a period title unchanged.
		/// </summary>
		public static DataSet ListWithPersonForPeriod(string periodTitle)
		{
			return TrackingDiaryDO.Instance.ListWithPersonForPeriod(periodTitle);
		}

		public static List<TrackingDiaryVO> ListForPeriod(Guid pPeriodId)
		{
			return TrackingDiaryDO.Instance.ListForPeriod(pPeriodId);
		}

		public static List<TrackingBalanceVO> listBalancesForDateOUAndType(DateTime pDateFrom, DateTime pDateTo, List<OrgUnitVO> pOrgUnitList, bool getPrimary, bool getSpare)
		{
			return TrackingDiaryDO.Instance.listBalancesForDateOUAndType(pDateFrom, pDateTo, pOrgUnitList, getPrimary, getSpare);
		}

		// Sync DAO methods
		public static bool SyncSave(DataRow pData)
		{
			return TrackingDiaryDO.Instance.SyncSave(pData);
		}

		public List<TrackingEntryVO> getSortedEntryList()
		{
			// Orders by date, then by Sorder for entries on the same date.
			return Values.EntryDictionary.Values.OrderBy(p => p.Date).ThenBy(p => p.Sorder).ToList();
		}

		public static TrackingEntryVO? getTrackingEntryVO(TrackingDiaryVO? pDiary, Guid pEntryId)
		{
			// Returns null for a null diary or an unknown entry Id instead of throwing.
			if (pDiary is null)
			{
				return null;
			}
			if (!pDiary.EntryDictionary.ContainsKey(pEntryId))
			{
				return null;
			}
			return pDiary.EntryDictionary[pEntryId];
		}

		public static TrackingValueVO? getTrackingValueVO(TrackingDiaryVO? pDiary, TrackingEntryVO? pEntry, string pKey)
		{
			// Returns null when either the diary or the entry is missing, and otherwise looks up
			// by the entry's Id.
			if (pDiary is null || pEntry is null)
			{
				return null;
			}

			return getTrackingValueVO(pDiary, pEntry.Id, pKey);
		}

		public static TrackingValueVO? getTrackingValueVO(TrackingDiaryVO? pDiary, Guid pEntryId, string pKey)
		{
			if (pDiary is null)
			{
				return null;
			}
			TrackingEntryVO? entry = getTrackingEntryVO(pDiary, pEntryId);
			if (entry is null)
			{
				return null;
			}
			// Returns null when the entry has no value for the key.
			if (entry.ValueDictionary.TryGetValue(pKey, out TrackingValueVO? value))
			{
				return value;
			}
			return null;
		}

		public static List<TrackingValueVO> getTrackingValueList(TrackingConfigBO pConfig, CarVO pCar, DateTime pDate, string pExpenseType, out bool pIsDiaryOpen)
		{
			// Set before any early return, so a missing period or diary reports the diary as not
			// open.
			pIsDiaryOpen = false;

			List<TrackingConfigFieldVO> fields = pConfig.getFieldsForExpense(pExpenseType);

			// Only the first period returned for the date is used.
			List<TrackingPeriodVO> periods = TrackingPeriodBO.ListForDates(pDate, pDate);
			if (periods.Count == 0)
			{
				// Returns null, not an empty list, when there is no period or no diary for the
				// car.
				return null;
			}
			TrackingDiaryBO diary = new TrackingDiaryBO();
			if (!diary.find(pCar, periods[0]))
			{
				return null;
			}
			pIsDiaryOpen = (diary.Values.Status == TrackingDiaryVO.DiaryStatus.Open);
			// Generates entries without saving and without a change user, so the requested day
			// gets an entry and default values. Values created this way exist only in this
			// temporary diary.
			diary.generateEntries(pConfig, null, false, null, null);
			// The lookup matches the date part, so a time on pDate does not matter. For a date
			// outside the period the entry is null, getValueFromValueDictionary returns null, and
			// the list stays empty.
			TrackingEntryVO entry = diary.getEntryFromEntryDictionary(pDate);

			List<TrackingValueVO> ret = new List<TrackingValueVO>();

			foreach (TrackingConfigFieldVO field in fields)
			{
				TrackingValueVO value = diary.getValueFromValueDictionary(entry, field.Key);
				if (value != null)
				{
					// Keeps the order of getFieldsForExpense and skips fields with no value
					// object.
					ret.Add(value);
				}
			}
			return ret;
		}

		/// <summary>
		/// These sync helpers pass a DataRow straight to the data layer and return its result.
		/// </summary>
		public static bool SyncSaveTrackingValue(DataRow row) => TrackingDiaryDO.Instance.SyncSaveTrackingValue(row);

		public static bool SyncSaveTrackingEntry(DataRow row) => TrackingDiaryDO.Instance.SyncSaveTrackingEntry(row);

		public static bool SyncSaveTrackingBalance(DataRow row) => TrackingDiaryDO.Instance.SyncSaveTrackingBalance(row);

		public static object getTRACKValue(string TRACKkey, TrackingDiaryBO trackingDiaryBO, TrackingConfigBO config, TrackingPeriodVO period, CarAndDriverVO carAndDriver, TrackingConfigFieldVO field = null, bool isDriverSpecific = false)
		{
			// Stays null for an unknown key or when a case's required inputs are missing. Each
			// case checks only the inputs it reads. Composite cases call this method recursively,
			// and several unbox the nested results with (double).
			object ret = null;
			switch (TRACKkey)
			{
				// The driver and car cases read attributes straight from the link and are null
				// when any object on the path is null.
				case "TRACK_PERSONALNUMBER":
					if (carAndDriver is not null && carAndDriver.User is not null && carAndDriver.User.Details is not null)
					{
						ret = carAndDriver.User.Details.PersonalNo;
					}
					break;
				case "TRACK_CARPLATE":
					if (carAndDriver is not null && carAndDriver.Car is not null)
					{
						ret = carAndDriver.Car.CarPlate;
					}
					break;
				case "TRACK_DRIVERCARPLATE":
					if (carAndDriver is not null && carAndDriver.User is not null && carAndDriver.User.Details is not null)
					{
						ret = carAndDriver.User.Details.CarLicenceNo;
					}
					break;
				case "TRACK_INITIAL_KM":
					if (trackingDiaryBO is null)
					{
						break;
					}
					// Returns the stored start km, not a recomputed value.
					ret = trackingDiaryBO.Values.StartKm;
					break;
				case "TRACK_CLOSING_KM":
					if (trackingDiaryBO is null)
					{
						break;
					}
					// Uses calculateClosingKm, which is the start km plus the km fields over the
					// validity view.
					ret = trackingDiaryBO.calculateClosingKm(config);
					break;
				case "TRACK_PERIOD_CAPTION":
					if (period is null)
					{
						break;
					}
					ret = period.Title;
					break;
				case "TRACK_DRIVER_USERNAME":
					if (carAndDriver is not null && carAndDriver.User is not null)
					{
						ret = carAndDriver.User.UserName;
					}
					break;
				case "TRACK_STARTTANKVOLUME":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					ret = trackingDiaryBO.Values.StartTankVolume;
					break;
				case "TRACK_ENDTANKVOLUME":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					ret = trackingDiaryBO.Values.EndTankVolume;
					break;
				case "TRACK_AVG_CONSUMPTION":// átlagfogyasztás
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					// Consumption per 100 km: (start tank - end tank + fuel added) / km * 100.
					// Example: 40 - 30 + 50 = 60 litres over 1000 km gives 6. Missing tank volumes
					// count as 0. Zero km gives Infinity or NaN, not an exception.
					double summedFuelValueAtt4 = trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.Fuel));
					double summedKMValueForFuelTypes = trackingDiaryBO.calculateSUM(config.getKmCalculatingFields());
					ret = (
						  (trackingDiaryBO.Values.StartTankVolume ?? 0.0) // nyitó
						- (trackingDiaryBO.Values.EndTankVolume ?? 0.0) // záró
						+
						   summedFuelValueAtt4) // üzemanyag - tankolt
						/ summedKMValueForFuelTypes // km
						* 100 // 100km-re 🡒ez csak akkor jelenik meg, ha IntegerMezoTípus számít km-nek. 
						;
					break;
				case "TRACK_PRIVATE_KM":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}

					// Restricted to the driver's link days only when isDriverSpecific is set. The
					// business km case below always covers the whole diary.
					ret = trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.PrivateKM), isDriverSpecific ? carAndDriver : null);
					break;
				case "TRACK_BUSINESS_KM":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					ret = trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.BusinessKM));
					break;
				case "TRACK_TOTAL_KM":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					ret = trackingDiaryBO.calculateSUM(config.getKmCalculatingFields(), isDriverSpecific ? carAndDriver : null);
					break;
				case "TRACK_PRIVATE_KM_MINUS_BONUS":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					// A missing bonus counts as 0. Example: 800 private km with a 300 bonus gives
					// 500.
					var allPrivateKM = trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.PrivateKM));
					var kmBonus = trackingDiaryBO.Values.KilometerBonus ?? 0;
					ret = allPrivateKM - kmBonus;
					break;
				case "TRACK_TOTAL_LITER":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					ret = trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.Fuel), isDriverSpecific ? carAndDriver : null);
					break;
				case "TRACK_TOTAL_PAYMENT":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					ret = trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.PRICE));
					break;
				case "TRACK_AVG_LITER_PRICE":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}

					// Price sum divided by fuel sum. Example: 150 over 100 litres gives 1.5. Zero
					// fuel gives Infinity or NaN, which is left to the caller.
					ret = trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.PRICE)) /
					trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.Fuel));
					break;
				case "TRACK_PRIVATE_KM_PRICE":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					// The first local holds private km minus bonus and the third holds the average
					// litre price. The result is (km / 100) * consumption * price. Example: 500
					// km, 6 l/100 km and 1.5 give 45. Zero km, or a consumption or price that is
					// Infinity or NaN, gives 0.0.
					double avgLiterPrice = (double)getTRACKValue("TRACK_PRIVATE_KM_MINUS_BONUS", trackingDiaryBO, config, period, carAndDriver);
					double avgConsumption = (double)getTRACKValue("TRACK_AVG_CONSUMPTION", trackingDiaryBO, config, period, carAndDriver);
					double privateKm = (double)getTRACKValue("TRACK_AVG_LITER_PRICE", trackingDiaryBO, config, period, carAndDriver);
					if (avgLiterPrice == 0 || double.IsInfinity(avgConsumption) || double.IsInfinity(privateKm) || double.IsNaN(avgConsumption) || double.IsNaN(privateKm))
					{
						ret = 0.0;
						break;
					}
					ret = (avgLiterPrice / 100) * avgConsumption * privateKm;
					break;
				case "TRACK_CAR_PRIVATE_KM_PRICE":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					// Same as TRACK_PRIVATE_KM_PRICE, but uses the car's nominal consumption
					// instead of the measured one.
					double avgLiterPrice1 = (double)getTRACKValue("TRACK_PRIVATE_KM_MINUS_BONUS", trackingDiaryBO, config, period, carAndDriver);
					double avgConsumption1 = (double)getTRACKValue("TRACK_CAR_AVG_CONSUMPTION", trackingDiaryBO, config, period, carAndDriver);
					double privateKm1 = (double)getTRACKValue("TRACK_AVG_LITER_PRICE", trackingDiaryBO, config, period, carAndDriver);
					if (avgLiterPrice1 == 0 || double.IsInfinity(avgConsumption1) || double.IsInfinity(privateKm1) || double.IsNaN(avgConsumption1) || double.IsNaN(privateKm1))
					{
						ret = 0.0;
						break;
					}
					ret = (avgLiterPrice1 / 100) * avgConsumption1 * privateKm1;
					break;
				case "TRACK_DIET":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					ret = trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.Diet));
					break;
				case "TRACK_MEALTICKET":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					// Counts true or positive meal-ticket values rather than summing them.
					ret = trackingDiaryBO.calculateTrueCount(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.MealTicket));
					break;
				case "TRACK_SUM_SPECIFICNUMBER1":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					// Each TRACK_SUM_SPECIFICNUMBER case sums the fields carrying its attribute
					// over the whole validity view.
					ret = trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.SpecificNumber1));
					break;
				case "TRACK_SUM_SPECIFICNUMBER2":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					ret = trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.SpecificNumber2));
					break;
				case "TRACK_SUM_SPECIFICNUMBER3":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					ret = trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.SpecificNumber3));
					break;
				case "TRACK_SUM_SPECIFICNUMBER4":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					ret = trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.SpecificNumber4));
					break;
				case "TRACK_SUM_SPECIFICNUMBER5":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					ret = trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.SpecificNumber5));
					break;
				case "TRACK_SUM_SPECIFICNUMBER6":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					ret = trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.SpecificNumber6));
					break;
				case "TRACK_TOTAL_LITER_PROFILED":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					double summedFuelValueAtt4Profiled = trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.Fuel));
					// Adds the profile values named in field.CarUserPeriodProfilesFUEL for this
					// car, user and period, so a field must be passed for this key.
					double summedFuelAndCarUserPeriodProfileValues = SumProfileValues(period, carAndDriver, field.CarUserPeriodProfilesFUEL);
					ret = summedFuelValueAtt4Profiled + summedFuelAndCarUserPeriodProfileValues;
					break;
				case "TRACK_AVG_CONSUMPTION_PROFILED":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					double summedFuelValueAtt4Profiled1 = trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.Fuel));
					double summedKMValueForFuelTypesProfiled = trackingDiaryBO.calculateSUM(config.getKmCalculatingFields());
					double summedCarUserPeriodProfileValues = SumProfileValues(period, carAndDriver, field.CarUserPeriodProfilesFUEL);
					// The same as TRACK_AVG_CONSUMPTION, plus the profiled fuel litres in the
					// numerator.
					ret = (
						  (trackingDiaryBO.Values.StartTankVolume ?? 0.0) // nyitó
						- (trackingDiaryBO.Values.EndTankVolume ?? 0.0) // záró
						+
						   summedFuelValueAtt4Profiled1 + // üzemanyag - tankolt
						summedCarUserPeriodProfileValues // profilozott üzemanyag - liter
						) / summedKMValueForFuelTypesProfiled // km
						* 100 // 100km-re 🡒ez csak akkor jelenik meg, ha IntegerMezoTípus számít km-nek. 
						;
					break;
				case "TRACK_AVG_LITER_PRICE_PROFILED":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					// (price sum + PHM profile values) / (fuel sum + FUEL profile values), with
					// both profile lists taken from field.
					double summedPaymentValueAtt8Profiled = SumProfileValues(period, carAndDriver, field.CarUserPeriodProfilesPHM);
					double summedFuelValueAtt4Profiled2 = SumProfileValues(period, carAndDriver, field.CarUserPeriodProfilesFUEL);
					ret = (trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.PRICE)) + summedPaymentValueAtt8Profiled) /
					(trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.Fuel)) + summedFuelValueAtt4Profiled2);
					break;
				case "TRACK_PRIVATE_KM_PRICE_PROFILED":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					double avgLiterPriceProfiled = (double)getTRACKValue("TRACK_PRIVATE_KM_MINUS_BONUS", trackingDiaryBO, config, period, carAndDriver);
					// Passes field on so the nested profiled keys can read their profile key
					// lists.
					double avgConsumptionProfiled = (double)getTRACKValue("TRACK_AVG_CONSUMPTION_PROFILED", trackingDiaryBO, config, period, carAndDriver, field);
					double privateKmProfiled = (double)getTRACKValue("TRACK_AVG_LITER_PRICE_PROFILED", trackingDiaryBO, config, period, carAndDriver, field);
					if (avgLiterPriceProfiled == 0.0 || double.IsInfinity(avgConsumptionProfiled) || double.IsInfinity(privateKmProfiled) || double.IsNaN(avgConsumptionProfiled) || double.IsNaN(privateKmProfiled))
					{
						ret = 0.0;
						break;
					}

					ret = (avgLiterPriceProfiled / 100) * avgConsumptionProfiled * privateKmProfiled;
					break;
				case "TRACK_CAR_AVG_CONSUMPTION":
					if (carAndDriver is null || carAndDriver.Car is null)
					{
						break;
					}
					// The car's nominal consumption, or 0 when it is not set.
					ret = carAndDriver.Car.AverageConsumption ?? 0;
					break;
				case "TRACK_CAR_AVG_CONSUMPTION_MULTIPLY_1_2":
					if (carAndDriver is null || carAndDriver.Car is null)
					{
						break;
					}
					// The nominal consumption raised by 20 percent: 6 gives 7.2.
					ret = (carAndDriver.Car.AverageConsumption ?? 0) * 1.2;
					break;
				case "TRACK_CONSUMPTION_OVER_AVERAGE":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null || carAndDriver is null || carAndDriver.Car is null)
					{
						break;
					}
					double avgConsumptionAir = (double)getTRACKValue("TRACK_AVG_CONSUMPTION", trackingDiaryBO, config, period, carAndDriver);
					double avgConsumptionCar = (double)getTRACKValue("TRACK_CAR_AVG_CONSUMPTION", trackingDiaryBO, config, period, carAndDriver);
					double privateKmTOF1 = (double)getTRACKValue("TRACK_PRIVATE_KM", trackingDiaryBO, config, period, carAndDriver);
					double summ1 = trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.BECAUSEOF_CONSUMPTION_OVER_AVERAGE));
					double summ2 = trackingDiaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.BECAUSEOF_CONSUMPTION_OVER_AVERAGE_2));
					double mAvgConsumptionCar2 = (double)getTRACKValue("TRACK_CAR_AVG_CONSUMPTION_MULTIPLY_1_2", trackingDiaryBO, config, period, carAndDriver);
					double totalPriceTOF1 = (double)getTRACKValue("TRACK_TOTAL_PAYMENT", trackingDiaryBO, config, period, carAndDriver);
					double totalLitreTOF1 = (double)getTRACKValue("TRACK_TOTAL_LITER", trackingDiaryBO, config, period, carAndDriver);
					// Example: measured 8 and nominal 6 l/100 km over 500 private km with both
					// extra sums 0 give (2 * 500 / 100) = 10 litres. With 1500 paid for 1000
					// litres, the factor is 1.5 / 1.2 = 1.25, so the result is 12.5.
					ret = (((avgConsumptionAir - avgConsumptionCar) * (privateKmTOF1 + summ1) / 100)
						+ (((avgConsumptionAir - mAvgConsumptionCar2) * summ2) / 100))
						* (totalPriceTOF1 / totalLitreTOF1 / 1.2);
					break;
				case "TRACK_INITIAL_KM_USER":
					if (trackingDiaryBO is null)
					{
						break;
					}
					// Uses calculateUserStartKm, the same figure that generateEntries writes into
					// TRACK_PERIODSTARTKM_USER.
					ret = trackingDiaryBO.calculateUserStartKm(config);
					break;
				case "TRACK_CAR_CAPTION":
					if (carAndDriver is null || carAndDriver.Car is null)
					{
						break;
					}

					ret = carAndDriver.Car.Caption;
					break;
				case "TRACK_CAR_VIN":
					if (carAndDriver is null || carAndDriver.Car is null)
					{
						break;
					}
					ret = carAndDriver.Car.VIN;
					break;
				case "TRACK_CAR_TANKVOLUME":
					if (carAndDriver is null || carAndDriver.Car is null)
					{
						break;
					}

					// The car cases return the car's own attributes unchanged and are null when
					// there is no car.
					ret = carAndDriver.Car.TankVolume;
					break;
				case "TRACK_CAR_FUELTYPE_NAME":
					if (carAndDriver is null || carAndDriver.Car is null || carAndDriver.Car.FuelType is null)
					{
						break;
					}
					ret = carAndDriver.Car.FuelType.TypeName;
					break;
				case "TRACK_CAR_IS_SPARECAR":
					if (carAndDriver is null || carAndDriver.Car is null)
					{
						break;
					}
					ret = carAndDriver.Car.IsSpareCar;
					break;
				case "TRACK_DRIVER_PERSONALCOSTCENTER_NO":
					if (carAndDriver is null || carAndDriver.User is null || carAndDriver.User.CostCenter is null)
					{
						break;
					}
					// Null when the driver has no cost center.
					ret = carAndDriver.User.CostCenter.No;
					break;
				case "TRACK_DRIVER_PERSONALCOSTCENTER_CAPTION":
					if (carAndDriver is null || carAndDriver.User is null || carAndDriver.User.CostCenter is null)
					{
						break;
					}
					ret = carAndDriver.User.CostCenter.Caption;
					break;
				case "TRACK_TOTAL_LITER_FOR_PRIVATE_KM":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					double avgConsumptionNoProfiled = (double)getTRACKValue("TRACK_AVG_CONSUMPTION", trackingDiaryBO, config, period, carAndDriver);
					double privateKmNoProfiled = (double)getTRACKValue("TRACK_PRIVATE_KM", trackingDiaryBO, config, period, carAndDriver);
					// Example: 6 l/100 km over 500 private km gives 30 litres.
					ret = (avgConsumptionNoProfiled * privateKmNoProfiled) / 100d;
					break;
				case "TRACK_PERIOD_USER_START_DATE":
					if (carAndDriver is null || period is null)
					{
						break;
					}
					// A default ValidFrom, or one outside the period, gives the period start. A
					// ValidFrom inside the period replaces it. Example: a link starting on day 10
					// of a period from day 1 to day 31 gives day 10.
					ret = carAndDriver.ValidFrom == default ? period.DateStart :
						(carAndDriver.ValidFrom >= period.DateStart && carAndDriver.ValidFrom <= period.DateEnd ? carAndDriver.ValidFrom : period.DateStart);
					break;
				case "TRACK_PERIOD_USER_END_DATE":
					if (carAndDriver is null || period is null)
					{
						break;
					}
					// Unlike the start date, an unbounded validity end is recognised by
					// DateTime.MaxValue, not by default. A validity end inside the period replaces
					// the period end; otherwise the period end is kept.
					ret = carAndDriver.ValidTo == DateTime.MaxValue ? period.DateEnd :
						(carAndDriver.ValidTo >= period.DateStart && carAndDriver.ValidTo <= period.DateEnd ? carAndDriver.ValidTo : period.DateEnd);
					break;
				case "TRACK_PERIOD_START_DATE":
					if (period is null)
					{
						break;
					}
					// The raw period bounds, whatever the driver's link.
					ret = period.DateStart;
					break;
				case "TRACK_PERIOD_END_DATE":
					if (period is null)
					{
						break;
					}
					ret = period.DateEnd;
					break;
				// TOF jelentés
				case "TRACK_AGGOF_TF_TANKVOLUME3_X_TRACK_AVG_LITER_PRICE_PLUS_TRACK_AGGOF_TF_FUEL2":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}

					// TRACK_AGGOF_TF_TANKVOLUME3 and TRACK_AGGOF_TF_FUEL2 have no case of their
					// own, so the default branch resolves them from config fields TF_TANKVOLUME3
					// and TF_FUEL2. A missing part counts as 0.0. Example: 5 * 1.5 + 20 = 27.5.
					object AggofTFTankvolume3 = getTRACKValue("TRACK_AGGOF_TF_TANKVOLUME3",
						trackingDiaryBO, config, period, carAndDriver);
					object AvgLiterPrice = getTRACKValue("TRACK_AVG_LITER_PRICE",
						trackingDiaryBO, config, period, carAndDriver);
					object AggofTFFuel2 = getTRACKValue("TRACK_AGGOF_TF_FUEL2",
						trackingDiaryBO, config, period, carAndDriver);
					if (AggofTFTankvolume3 is null)
					{
						AggofTFTankvolume3 = 0.0;
					}
					if (AvgLiterPrice is null)
					{
						AvgLiterPrice = 0.0;
					}
					if (AggofTFFuel2 is null)
					{
						AggofTFFuel2 = 0.0;
					}

					ret = ((double)AggofTFTankvolume3 * (double)AvgLiterPrice) + (double)AggofTFFuel2;
					break;
				case "TRACK_PRIVATE_KM_PRICE_MINUS_(_TRACK_AGGOF_TF_TANKVOLUME3_X_TRACK_AVG_LITER_PRICE_PLUS_TRACK_AGGOF_TF_FUEL2_)":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					// The private km price minus the TOF amount above, with each missing part
					// taken as 0.0.
					object AggofTFTankvolume3_X_TrackAvgLiterPricePlusTrackAggofTFFuel2 = getTRACKValue("TRACK_AGGOF_TF_TANKVOLUME3_X_TRACK_AVG_LITER_PRICE_PLUS_TRACK_AGGOF_TF_FUEL2",
						trackingDiaryBO, config, period, carAndDriver);

					object PrivateKmPrice = getTRACKValue("TRACK_PRIVATE_KM_PRICE",
						trackingDiaryBO, config, period, carAndDriver);
					if (AggofTFTankvolume3_X_TrackAvgLiterPricePlusTrackAggofTFFuel2 is null)
					{
						AggofTFTankvolume3_X_TrackAvgLiterPricePlusTrackAggofTFFuel2 = 0.0;
					}
					if (PrivateKmPrice is null)
					{
						PrivateKmPrice = 0.0;
					}

					ret = (double)PrivateKmPrice - (double)AggofTFTankvolume3_X_TrackAvgLiterPricePlusTrackAggofTFFuel2;
					break;
				case "TRACK_PRIVATE_KM_PRICE_WITH_VOLUME_DIFF_INLAND_MINUS_(TRACK_AGGOF_TF_TANKVOLUME3_X_TRACK_AVG_LITER_PRICE_INLAND_PLUS_TRACK_AGGOF_TF_FUEL2)":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					// The inland counterpart of the previous case, built from the
					// volume-difference private price and the inland TOF amount.
					object trackPrPriceWithVDInland = getTRACKValue("TRACK_PRIVATE_KM_PRICE_WITH_VOLUME_DIFF_INLAND",
						trackingDiaryBO, config, period, carAndDriver);

					object trackAggofTFTankvolume3_X_TrackAvgLiterPriceInlandPlusTrackAggofTFFuel2 = getTRACKValue("TRACK_AGGOF_TF_TANKVOLUME3_X_TRACK_AVG_LITER_PRICE_INLAND_PLUS_TRACK_AGGOF_TF_FUEL2",
						trackingDiaryBO, config, period, carAndDriver);
					if (trackPrPriceWithVDInland is null)
					{
						trackPrPriceWithVDInland = 0.0;
					}
					if (trackAggofTFTankvolume3_X_TrackAvgLiterPriceInlandPlusTrackAggofTFFuel2 is null)
					{
						trackAggofTFTankvolume3_X_TrackAvgLiterPriceInlandPlusTrackAggofTFFuel2 = 0.0;
					}

					ret = (double)trackPrPriceWithVDInland - (double)trackAggofTFTankvolume3_X_TrackAvgLiterPriceInlandPlusTrackAggofTFFuel2;
					break;
				case "TRACK_TOTAL_LITER_INLAND": // a Belföldi dieselből fizetünk adót azért azokat nem kell számolni itt.
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					// Total litres minus the TF_TANKVOLUME3 aggregate, with a missing part taken
					// as 0.0.
					object trackTotalLiter = getTRACKValue("TRACK_TOTAL_LITER",
						trackingDiaryBO, config, period, carAndDriver);

					object TrackAggofTFTankvolume3 = getTRACKValue("TRACK_AGGOF_TF_TANKVOLUME3",
						trackingDiaryBO, config, period, carAndDriver);

					if (TrackAggofTFTankvolume3 is null)
					{
						TrackAggofTFTankvolume3 = 0.0;
					}
					if (trackTotalLiter is null)
					{
						trackTotalLiter = 0.0;
					}


					ret = (double)trackTotalLiter - (double)TrackAggofTFTankvolume3;
					break;
				case "TRACK_TOTAL_LITER_WITH_VOLUME_DIFF":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					// Total litres plus the start tank minus the end tank. Example: 50 + 40 - 30 =
					// 60. isDriverSpecific can limit the litre sum to the driver's link days, but
					// the tank volumes always come from the diary.
					object trackTotalLit = getTRACKValue("TRACK_TOTAL_LITER",
						trackingDiaryBO, config, period, carAndDriver, null, isDriverSpecific);
					object trackStartTankVolume = getTRACKValue("TRACK_STARTTANKVOLUME",
						trackingDiaryBO, config, period, carAndDriver, null, isDriverSpecific);

					object trackEndTankVolume = getTRACKValue("TRACK_ENDTANKVOLUME",
						trackingDiaryBO, config, period, carAndDriver, null, isDriverSpecific);

					if (trackTotalLit is null)
					{
						trackTotalLit = 0.0;
					}

					if (trackStartTankVolume is null)
					{
						trackStartTankVolume = 0.0;
					}

					if (trackEndTankVolume is null)
					{
						trackEndTankVolume = 0.0;
					}


					ret = (double)trackTotalLit + (double)trackStartTankVolume - (double)trackEndTankVolume;
					break;
				case "TRACK_TOTAL_PRIVATE_LITER_WITH_VOLUME_DIFF":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					// The first local holds private km, not litres. The result is km * consumption
					// / 100, so 500 km at 6 l/100 km gives 30.
					object trackTotalPrivateLit3 = getTRACKValue("TRACK_PRIVATE_KM",
						trackingDiaryBO, config, period, carAndDriver, field, isDriverSpecific);

					object
						trackAvgConsumptionWithVolumeDiff
						= getTRACKValue("TRACK_AVG_CONSUMPTION_WITH_VOLUME_DIFF",

						trackingDiaryBO, config, period, carAndDriver, field, isDriverSpecific);

					if (trackTotalPrivateLit3 is null)
					{
						trackTotalPrivateLit3 = 0.0;
					}

					if (trackAvgConsumptionWithVolumeDiff is null)
					{
						trackAvgConsumptionWithVolumeDiff = 0.0;
					}

					ret = (double)trackTotalPrivateLit3 * (double)trackAvgConsumptionWithVolumeDiff / 100.0;
					break;
				case "TRACK_PRIVATE_KM_PRICE_WITH_VOLUME_DIFF_INLAND":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					// (private litres - TF_TANKVOLUME3) * inland litre price. Example: (30 - 5) *
					// 1.5 = 37.5.
					object trackTotalPrivateLit2 = getTRACKValue("TRACK_TOTAL_PRIVATE_LITER_WITH_VOLUME_DIFF",
						trackingDiaryBO, config, period, carAndDriver, null, isDriverSpecific);

					object trackAggofTFTankvolume3 = getTRACKValue("TRACK_AGGOF_TF_TANKVOLUME3",
						trackingDiaryBO, config, period, carAndDriver, null, isDriverSpecific);

					object trackAvgLiterPriceInland = getTRACKValue("TRACK_AVG_LITER_PRICE_INLAND",
						trackingDiaryBO, config, period, carAndDriver, null, isDriverSpecific);

					if (trackTotalPrivateLit2 is null)
					{
						trackTotalPrivateLit2 = 0.0;
					}

					if (trackAggofTFTankvolume3 is null)
					{
						trackAggofTFTankvolume3 = 0.0;
					}

					if (trackAvgLiterPriceInland is null)
					{
						trackAvgLiterPriceInland = 0.0;
					}


					ret = ((double)trackTotalPrivateLit2 - (double)trackAggofTFTankvolume3) * (double)trackAvgLiterPriceInland;
					break;
				case "TRACK_PRIVATE_KM_PRICE_WITH_VOLUME_DIFF_INLAND_ALL_FOR_DRIVER":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					// Adds the same inland amount over every car linked to the driver within the
					// period, using that car's diaries for the current diary's period Id, with
					// each link as the driver filter. A NaN diary result is left out. carAndDriver
					// and period are dereferenced here without checks.
					double ret_privateSumm = 0;
					foreach (CarAndDriverVO cad in CarBO.listForUser(carAndDriver.User, period.DateStart, period.DateEnd))
					{
						foreach (TrackingDiaryVO diaryvo in listForCar(cad.Car).Where(t => t.Period.Id == trackingDiaryBO.Values.Period.Id))
						{
							TrackingDiaryBO diaryBO = new TrackingDiaryBO(diaryvo);
							diaryBO.loadEntries(true);
							var privateKmWD = getTRACKValue("TRACK_TOTAL_PRIVATE_LITER_WITH_VOLUME_DIFF", diaryBO, config, period, cad, null, true);
							var aggofTFTankvolume3 = getTRACKValue("TRACK_AGGOF_TF_TANKVOLUME3", diaryBO, config, period, cad, null, true);
							var avgLiterPriceInland = getTRACKValue("TRACK_AVG_LITER_PRICE_INLAND", diaryBO, config, period, cad, null, true);
							if (privateKmWD is null) { privateKmWD = 0.0; }
							if (aggofTFTankvolume3 is null) { aggofTFTankvolume3 = 0.0; }
							if (avgLiterPriceInland is null) { avgLiterPriceInland = 0.0; }
							var temp_retval = (((double)privateKmWD - (double)aggofTFTankvolume3) * (double)avgLiterPriceInland);
							if (!double.IsNaN(temp_retval))
							{
								ret_privateSumm += temp_retval;
							}
						}
					}
					ret = ret_privateSumm;
					break;
				case "TRACK_DIET_ALL_FOR_DRIVER":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					// Sums diet over the same set of diaries, each limited to the days of its
					// car-driver link, and leaves out NaN results.
					double ret_dietSumm = 0;
					foreach (CarAndDriverVO cad in CarBO.listForUser(carAndDriver.User, period.DateStart, period.DateEnd))
					{
						foreach (TrackingDiaryVO diaryvo in listForCar(cad.Car).Where(t => t.Period.Id == trackingDiaryBO.Values.Period.Id))
						{
							TrackingDiaryBO diaryBO = new TrackingDiaryBO(diaryvo);
							diaryBO.loadEntries(true);
							var diet = diaryBO.calculateSUM(config.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.Diet), cad);
							if (!double.IsNaN(diet))
							{
								ret_dietSumm += diet;
							}
						}
					}
					ret = ret_dietSumm;
					break;

				case "TRACK_AVG_LITER_PRICE_INLAND":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					// Total payment divided by inland litres. Example: 150 / 100 gives 1.5. A null
					// litre figure returns null at once.
					object trackTotalPayment = getTRACKValue("TRACK_TOTAL_PAYMENT",
						trackingDiaryBO, config, period, carAndDriver);

					object trackTotalLiterInland = getTRACKValue("TRACK_TOTAL_LITER_INLAND",
						trackingDiaryBO, config, period, carAndDriver);
					if (trackTotalLiterInland == null)
					{
						return null;
					}
					else
					{
						if (trackTotalPayment == null)
						{
							trackTotalPayment = 0.0;
						}


						ret = (double)trackTotalPayment / (double)trackTotalLiterInland;

						// A NaN result (0 / 0) with GetPreviousPeriodForAvgFuelPrice on is
						// replaced by the value from the previous period's diary, generated
						// without saving. That call runs this same logic, so it can keep stepping
						// back through earlier periods while the result stays NaN.
						if (double.IsNaN((double)ret) && ExpenseDiaryModuleSetting.GetPreviousPeriodForAvgFuelPrice)
						{
							var prevPeriodVo = TrackingPeriodBO.getPreviousForCar(carAndDriver.Car, period);
							if (prevPeriodVo != null)
							{
								TrackingDiaryBO prevDiary = new TrackingDiaryBO();
								if (prevDiary.find(carAndDriver, prevPeriodVo))
								{
									prevDiary.generateEntries(config, carAndDriver.User, false, null, null);
									ret = getTRACKValue("TRACK_AVG_LITER_PRICE_INLAND", prevDiary, config, prevPeriodVo, carAndDriver);
								}
							}

						}
					}
					// A non-zero payment over zero litres gives Infinity, which is reported as
					// 0.0.
					if (double.IsInfinity((double)ret))
					{
						ret = 0.0;
					}
					break;
				case "TRACK_AVG_CONSUMPTION_WITH_VOLUME_DIFF":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}
					// Litres including the tank difference divided by km, times 100. Example: 60
					// litres over 1000 km gives 6. Zero km gives Infinity or NaN.
					object trackTotalLiterAtt4
						= getTRACKValue("TRACK_TOTAL_LITER_WITH_VOLUME_DIFF",
						trackingDiaryBO,
						config,
						period,
						carAndDriver, null, isDriverSpecific);
					object trackTotalKm
						= getTRACKValue("TRACK_TOTAL_KM",
						trackingDiaryBO,
						config,
						period,
						carAndDriver, null, isDriverSpecific);
					if (trackTotalKm == null)
						return null;

					if (trackTotalLiterAtt4 == null)
					{
						trackTotalLiterAtt4 = 0.0;
					}

					ret = ((double)trackTotalLiterAtt4 /
						(double)trackTotalKm) * 100.0;
					break;
				case "TRACK_AGGOF_TF_TANKVOLUME3_X_TRACK_AVG_LITER_PRICE_INLAND_PLUS_TRACK_AGGOF_TF_FUEL2":
					if (trackingDiaryBO is null || trackingDiaryBO.Values is null)
					{
						break;
					}

					// The inland counterpart of the TOF amount. Here a missing TF_FUEL2 value
					// makes the whole key return null, while the non-inland case uses 0.0.
					object AggofTFTankvolume3b = getTRACKValue("TRACK_AGGOF_TF_TANKVOLUME3",
						trackingDiaryBO, config, period, carAndDriver);
					object AvgLiterPriceInlandb = getTRACKValue("TRACK_AVG_LITER_PRICE_INLAND",
						trackingDiaryBO, config, period, carAndDriver);
					object AggofTFFuel2b = getTRACKValue("TRACK_AGGOF_TF_FUEL2",
						trackingDiaryBO, config, period, carAndDriver);
					if (AggofTFTankvolume3b is null)
					{
						AggofTFTankvolume3b = 0.0;
					}
					if (AvgLiterPriceInlandb is null)
					{
						AvgLiterPriceInlandb = 0.0;
					}
					if (AggofTFFuel2b is null)
					{
						return null;
					}

					ret = ((double)AggofTFTankvolume3b * (double)AvgLiterPriceInlandb) + (double)AggofTFFuel2b;
					break;
				default:
					// Only keys without an explicit case reach here, since the switch matches
					// those first. The rest of the key names a config field, so
					// TRACK_AGGOF_TF_FUEL2 reads TF_FUEL2. Numeric fields are summed, bool fields
					// are true-counted (both boxed as double), and other fields get a non-null
					// count boxed as int. An unknown field or a null diary leaves null.
					if (TRACKkey.StartsWith("TRACK_AGGOF_"))
					{
						string fieldKey_AggOf = TRACKkey.Replace("TRACK_AGGOF_", "").Trim();
						TrackingConfigFieldVO fieldFromKey_AggOf = config.getFieldByKey(fieldKey_AggOf);
						if (fieldFromKey_AggOf != null && trackingDiaryBO != null)
						{
							List<TrackingConfigFieldVO> fieldList = new List<TrackingConfigFieldVO>();
							fieldList.Add(fieldFromKey_AggOf);
							if (fieldFromKey_AggOf.ValueType == TrackingConfigFieldVO.ValueTypeEnum.Double
								|| fieldFromKey_AggOf.ValueType == TrackingConfigFieldVO.ValueTypeEnum.WholeNumber
								|| fieldFromKey_AggOf.ValueType == TrackingConfigFieldVO.ValueTypeEnum.DecimalNumber)
							{
								ret = trackingDiaryBO.calculateSUM(fieldList);
							}
							else if (fieldFromKey_AggOf.ValueType == TrackingConfigFieldVO.ValueTypeEnum.Bool)
							{
								ret = trackingDiaryBO.calculateTrueCount(fieldList);
							}
							else
							{
								ret = trackingDiaryBO.calculateCount(fieldList);
							}
						}
					}
					else if (TRACKkey.StartsWith("TRACK_ROUNDEDAGGOF_"))
					{
						// Like TRACK_AGGOF_, but a numeric sum is rounded to zero decimals and
						// boxed as long, and a bool true-count is boxed as int.
						string fieldKey_AggOf = TRACKkey.Replace("TRACK_ROUNDEDAGGOF_", "").Trim();
						TrackingConfigFieldVO fieldFromKey_AggOf = config.getFieldByKey(fieldKey_AggOf);
						if (fieldFromKey_AggOf != null && trackingDiaryBO != null)
						{
							List<TrackingConfigFieldVO> fieldList = new List<TrackingConfigFieldVO>();
							fieldList.Add(fieldFromKey_AggOf);
							if (fieldFromKey_AggOf.ValueType == TrackingConfigFieldVO.ValueTypeEnum.Double
								|| fieldFromKey_AggOf.ValueType == TrackingConfigFieldVO.ValueTypeEnum.WholeNumber
								|| fieldFromKey_AggOf.ValueType == TrackingConfigFieldVO.ValueTypeEnum.DecimalNumber)
							{
								ret = (long)MathHelper.roundnum(trackingDiaryBO.calculateSUM(fieldList), 0);
							}
							else if (fieldFromKey_AggOf.ValueType == TrackingConfigFieldVO.ValueTypeEnum.Bool)
							{
								ret = (int)trackingDiaryBO.calculateTrueCount(fieldList);
							}
							else
							{
								ret = trackingDiaryBO.calculateCount(fieldList);
							}
						}
					}
					break;
			}

			return ret;
		}

		private static double SumProfileValues(TrackingPeriodVO period, CarAndDriverVO carAndDriver, List<string> pProfileKeys)
		{
			// Returns 0 for a null key list. Each key is looked up for the car, the user and
			// period.Period, and empty or unparseable values are skipped. Parsing uses the current
			// culture, unlike calculateSUM.
			double ret = 0;
			if (pProfileKeys == null)
			{
				return ret;
			}

			foreach (string profileKey in pProfileKeys)
			{
				UserProfileValueVO profileValue = UserProfileValueBO.GetValueForTargetAndItemKey(profileKey, UserProfileGroupTypeVO.GroupTypeEnum.CAR_USER_PERIOD_PROFILE, carAndDriver.Car.Id, carAndDriver.User, period.Period);
				if (profileValue != null)
				{
					if (!string.IsNullOrEmpty(profileValue.Value))
					{
						double val = double.NaN;
						if (double.TryParse(profileValue.Value, out val))
						{
							ret = ret + val;
						}
					}
				}
			}

			return ret;
		}

		public DataSet createGridDataset(TrackingConfigBO trackingConfig, DateTime? pDateFrom, DateTime? pDateTo)
		{
			// Clamps the range like generateEntries but keeps the time parts. _vo.Period must be
			// set.
			DateTime dateFrom = (pDateFrom.HasValue && pDateFrom.Value != default && pDateFrom.Value >= _vo.Period.DateStart) ? pDateFrom.Value : _vo.Period.DateStart;
			DateTime dateTo = (pDateTo.HasValue && pDateTo.Value != default && pDateTo.Value <= _vo.Period.DateEnd) ? pDateTo.Value : _vo.Period.DateEnd;

			// Dataset creation
			DataSet ret = new DataSet();
			DataTable dt = ret.Tables.Add();
			// ID_3052 holds the entry Id, so a grid row can be mapped back to its entry. Each DAYS
			// field of type UNKNOWN adds one string column named by its key.
			dt.Columns.Add("ID_3052", typeof(Guid));
			List<TrackingConfigFieldVO> fields = trackingConfig.getFieldsByGroupAndType(TrackingConfigFieldVO.GroupEnum.DAYS, TrackingConfigFieldVO.TrackingFieldTypeEnum.UNKNOWN);
			foreach (TrackingConfigFieldVO field in fields)
			{
				dt.Columns.Add(field.Key, typeof(string));
			}

			// Data filling
			foreach (TrackingEntryVO entry in getSortedEntryList())
			{
				// Rows follow date then Sorder order, and entries outside the range are skipped.
				if (entry.Date > dateTo || entry.Date < dateFrom)
				{
					continue;
				}

				DataRow dr = dt.NewRow();
				dr["ID_3052"] = entry.Id;
				foreach (TrackingConfigFieldVO field in fields)
				{
					// A field with no value leaves its cell DBNull.
					if (dr.Table.Columns.IndexOf(field.Key) >= 0 && entry.ValueDictionary.ContainsKey(field.Key))
					{
						dr[field.Key] = entry.ValueDictionary[field.Key].Value;
					}
				}
				dt.Rows.Add(dr);
			}
			return ret;
		}

		public TrackingEntryVO getEntryFromEntryDictionary(DateTime date)
		{
			// A linear scan that skips null entries. The first entry whose date part matches wins,
			// so with two entries on one day, the dictionary's order decides which is returned.
			foreach (var kvp in _vo.EntryDictionary)
			{
				if (kvp.Value is not null)
				{
					if (kvp.Value.Date.Date == date.Date)
					{
						return kvp.Value;
					}
				}
			}
			return null;
		}

		public TrackingEntryVO getEntryFromEntryDictionaryFilredByValidity(DateTime date)
		{
			// Same as getEntryFromEntryDictionary, but scans only the validity-filtered entries.
			foreach (var kvp in _vo.EntryDictionaryFilteredByValidity)
			{
				if (kvp.Value is not null)
				{
					if (kvp.Value.Date.Date == date.Date)
					{
						return kvp.Value;
					}
				}
			}
			return null;
		}

		private TrackingValueVO getValueFromValueDictionary(TrackingEntryVO entry, string field)
		{
			// Returns null for a null entry or a field with no value object.
			TrackingValueVO ret = null;
			if (entry == null)
			{
				return null;
			}

			if (entry.ValueDictionary.TryGetValue(field, out ret))
			{
				return ret;
			}
			return null;
		}

		public static double GetTrackingValuesSum(TrackingValueVO pTrackingValue
											, Guid pEDEntryTrackingSystemId)
		{
			// Passes the value and expense-diary entry Id straight to the data layer.
			return TrackingDiaryDO.Instance.GetTrackingValuesSum(pTrackingValue
															   , pEDEntryTrackingSystemId);
		}

		public double calculateSUMOnEntry(List<TrackingConfigFieldVO> atrributedFields, TrackingEntryVO entry)
		{
			// Sums one entry's values. double.Parse throws on bad text, which is caught, so that
			// field adds nothing. A null entry gives 0 because the exception is caught for each
			// field.
			double aggregateValue = 0;

			foreach (TrackingConfigFieldVO field in atrributedFields)
			{
				try
				{
					if (entry.ValueDictionary.ContainsKey(field.Key) && entry.ValueDictionary[field.Key].Value is not null)
					{
						aggregateValue += double.Parse(entry.ValueDictionary[field.Key].Value, CultureInfo.InvariantCulture);
					}
				}
				catch (Exception)
				{
				}
			}

			return aggregateValue;
		}

		/// <summary>
		/// Can calculate to determine if there is any user input (editable) in any fields for any entries
		/// </summary>
		/// <returns></returns>
		public bool HasUserEnterAnyData(TrackingConfigBO pConfig)
		{
			// True when any validity-filtered entry has an editable field whose value is non-null
			// for non-bool fields, or is not exactly "False" for bool fields. The comparison is on
			// the exact text, so "True" counts and a lowercase "false" would also count.
			var editableFields = pConfig.getUserEditableFields();

			return Values.EntryDictionaryFilteredByValidity.Any(entry => entry.Value.ValueDictionary.Any(v => editableFields.Any(ef => ef.Key == v.Key)
				&& v.Value is not null && ((editableFields.FirstOrDefault(i => i.Key == v.Value.Field).ValueType != TrackingConfigFieldVO.ValueTypeEnum.Bool
				&& v.Value.Value is not null) || (editableFields.FirstOrDefault(i => i.Key == v.Value.Field).ValueType == TrackingConfigFieldVO.ValueTypeEnum.Bool
				&& v.Value.Value != false.ToString()))));
		}

		public static List<DiaryBO> UpdateDiary(CarAndDriverVO carAndDriver, bool isImpersonating, List<CopyValuesFromTrackingDiarySetting> copyItems, TrackingConfigBO trackingConfig,
			string edDefaultPaymentType, UserVO currentUserVO, DateTime dateStart, DateTime dateEnd, TrackingDiaryVO selectedDiary, TrackingPeriodVO selectedPeriod)
		{
			// Holds at most one diary, because the loop stops at the first expense diary whose
			// period matches.
			List<DiaryBO> ret = new List<DiaryBO>();

			foreach (DiaryVO ed in DiaryBO.listForOwner(carAndDriver.User))
			{
				DiaryBO ret_ed = new DiaryBO(ed);	// We use a new diary, because it is a changed state, since we have to save it

				// Requires both period bounds to match exactly, times included.
				if (ed.Period.DateStart == dateStart && ed.Period.DateEnd == dateEnd)
				{
					if (ret_ed.IsEditable)
					{
						// Settings with no PeriodId apply to every period, and the others only to
						// their own period.
						foreach (CopyValuesFromTrackingDiarySetting setting in copyItems.Where(s => !s.PeriodId.HasValue || s.PeriodId == ed.Period.Id))
						{
							// The value comes from a fresh wrapper around selectedDiary without
							// generateEntries. The as double? conversion drops any non-double
							// result, so counts boxed as int, text, dates and null skip the
							// setting.
							double? trackingValue = getTRACKValue(setting.TrackingDiaryValueKey, new TrackingDiaryBO(selectedDiary), trackingConfig, selectedPeriod, carAndDriver) as double?;
							if (trackingValue.HasValue)
							{
								// Either entry type can be null when no type has the configured
								// key, and it is passed on as is.
								EntryTypeVO? positiveEntryType = ExpenseDiaryEntryTypeSL.Instance.List.FirstOrDefault(et => et.TypeKey == setting.PositiveValueTypeKey);
								EntryTypeVO? negativeEntryType = ExpenseDiaryEntryTypeSL.Instance.List.FirstOrDefault(et => et.TypeKey == setting.NegativeValueTypeKey);
								var defaultPaymentType = EDPaymentTypeSL.Instance.getItemByKey(edDefaultPaymentType);
								// When the default payment type key is unknown, every setting is
								// skipped without logging.
								if (defaultPaymentType is not null)
								{
									ret_ed.UpdateDriversLogEntry(setting, positiveEntryType, negativeEntryType, defaultPaymentType, trackingValue.Value, carAndDriver.User, currentUserVO, isImpersonating);
								}
							}
						}
						ret.Add(ret_ed);
						break;
					}
					else
					{
						// A matching diary that is not editable stops the search too, and nothing
						// is added to the result.
						Log.Warning("Expense diary {Id} is not editable, tracking diary cannot be updated", ed.Id);
						break;
					}
				}
			}

			return ret;
		}
	}
}
