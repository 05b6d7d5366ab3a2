/*
 * Business object for expense diary periods that wraps one PeriodVO and passes persistence to the
 * shared PeriodDO instance. Derived properties turn the stored status and dates into open, closed,
 * warning and should-close answers measured against today. Static methods return periods sorted
 * with PeriodSortComparer. listForUser trims that sorted list around the actual period, using the
 * history and future settings and the user's diaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Data.Sql.Finance.ExpenseDiary;
using System.Data;

namespace TelsaVio.Core.Objects.Finance.ExpenseDiary
{
    public class PeriodBO : IBusinessObject
    {
        private PeriodVO _vo = new PeriodVO();

        public PeriodBO() { }

        public PeriodBO(PeriodVO pVO)
        {
            _vo = pVO == null ? new PeriodVO() : pVO;
        }

        public PeriodVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }
        
        public bool IsOpen
        {
            get
            {
                return _vo.Status.Equals(PeriodVO.PeriodStatus.Open);
            }
        }

        public bool IsClosed
        {
            get
            {
                return _vo.Status.Equals(PeriodVO.PeriodStatus.Closed);
            }
        }

        public DateTime DateWarning
        {
            get
            {
                // An unset warning date (DateTime.MinValue) falls back to five days before
                // DateClose. For example, a period closing on the 30th with no DateWarn warns from
                // the 25th.
                if (!_vo.DateWarn.Equals(DateTime.MinValue))
                {
                    return _vo.DateWarn;
                }
                else
                {
                    return DateClose.AddDays(-5);
                }
            }
        }

        public DateTime DateClose
        {
            get
            {
                // An unset close date (DateTime.MinValue) falls back to the period's DateEnd.
                if (!_vo.DateClose.Equals(DateTime.MinValue))
                {
                    return _vo.DateClose;
                }
                else
                {
                    return _vo.DateEnd;
                }
            }
        }

        public bool IsInWarning 
        {
            // Only open periods can be in warning. The warning day itself counts, because the test
            // is <= DateTime.Today.
            get { return this.IsOpen && this.DateWarning <= DateTime.Today; }
        }

        public bool ShouldBeClosed
        {
            get { return this.IsOpen && this.DateClose <= DateTime.Today; }
        }

        public bool ensureLoaded()
        {
            if (_vo.IsNew) { return false; }
            return _vo.IsLoaded || find();
        }

        ///<summary>Finds period based on Id</summary>
        public bool find(Guid pId)
        {
            _vo = new PeriodVO(pId);
            return this.find();
        }

        public bool find()
        {
            if (!PeriodDO.Instance.find(_vo))
            {
                return false;
            }
            return true;
        }

        public bool save(UserVO pChangeUser)
        {
            return PeriodDO.Instance.save(_vo, pChangeUser);
        }

        public static bool SyncSave(PeriodVO pVO)
        {
            return PeriodDO.Instance.SyncSave(pVO);
        }

        static public bool SyncSave(DataRow pData)
        {
            return PeriodDO.Instance.SyncSave(pData);
        }

        public bool delete(UserVO pChangeUser)
        {
            return PeriodDO.Instance.delete(_vo, pChangeUser);
        }

        ///<summary>Lists all periods in the system.</summary>
        public static ArrayList listAll()
        {
            ArrayList periods = PeriodDO.Instance.listAll();
            // Sorted here so that callers, including the index arithmetic in listForUser, get
            // periods in PeriodSortComparer order.
            periods.Sort(new PeriodVO.PeriodSortComparer());
            return periods;
        }

        ///<summary>Lists periods as seen in CreateDiary window. Empty and older than settings are not listed</summary>
        public static ArrayList listForUser(UserVO pUser, bool pFullList)
        {
            return listForUser(pUser, pFullList, null);
        }

        public static ArrayList listForUser(UserVO pUser, bool pFullList, Dictionary<Guid, DiaryVO> pDiariesByPeriod)
        {
            ArrayList periods = listAll();
            if (!pFullList)
            {
                int periodsInHistory = SystemInfoBO.ShowPeriodsInHistory();
                int periodsInFuture = SystemInfoBO.ShowPeriodsInFuture();
                PeriodVO actualPeriod = Core.Objects.StaticLists.ExpenseDiaryPeriodSL.Instance.ActualPeriod;
                int indexOfActualPeriod = periods.IndexOf(actualPeriod);
                // Example: 20 periods, the actual period at index 10 and 2 future periods.
                // lastPeriodIndex is 13, so indexes 13 to 19 are removed, leaving 13 periods.
                int lastPeriodIndex = indexOfActualPeriod + periodsInFuture + 1; //exclusive
                if (lastPeriodIndex < periods.Count)
                {
                    periods.RemoveRange(lastPeriodIndex, periods.Count - lastPeriodIndex);
                }
                // With 3 history periods in the same example, firstPeriodIndex is 7, so up to 7
                // periods may be dropped from the front. At 0 or below, nothing is dropped.
                int firstPeriodIndex = indexOfActualPeriod - periodsInHistory; //inclusive
                if (firstPeriodIndex > 0)
                {
                    if (pDiariesByPeriod == null)
                    {
                        // The diary map is loaded only when the caller supplied none and front
                        // periods may be removed.
                        pDiariesByPeriod = DiaryBO.mapForOwnerByPeriod(pUser);
                    }
                    DiaryVO diary = new DiaryVO();
                    for (int i = 0; i < firstPeriodIndex; i++)
                    {
                        DiaryVO tmpDiary = null;
                        // Each pass looks at the current first period, because removals shift the
                        // list. With no user the lookup is skipped and diaryFound is false.
                        bool diaryFound = (pUser != null && pDiariesByPeriod.TryGetValue(((PeriodVO)periods[0]).Id, out tmpDiary));
                        if (diaryFound) { diary = tmpDiary; }

                        // A front period is removed when its diary is loaded and submitted, or
                        // when the diary checked has Unknown status. If no diary was found, the
                        // diary from the previous pass (or the initial new DiaryVO) is checked. A
                        // kept front period is tested again with the same result, so removal stops
                        // at the first kept period.
                        if ((diaryFound && !diary.IsNew && diary.IsLoaded && diary.Status == DiaryVO.DiaryStatus.Submitted)
                            || diary.Status == DiaryVO.DiaryStatus.Unknown)
                        {
                            periods.RemoveAt(0);
                        }
                    }
                }
            }
            return periods;
        }

        public bool updateStatus(PeriodVO.PeriodStatus pNewStatus, UserVO pChangeUser)
        {
            // The status is set on the held VO before persisting, so it stays changed even if the
            // update returns false.
            _vo.Status = pNewStatus;
            return this.updateStatus(pChangeUser);
        }

        public bool updateStatus(UserVO pChangeUser)
        {
            return PeriodDO.Instance.updateStatus(_vo, pChangeUser);
        }

        public bool IsDateInPeriodRange(DateTime pDate)
        {
            // Both ends are inclusive, so dates equal to DateStart or DateEnd count as inside the
            // period.
            if (_vo.DateStart > pDate || _vo.DateEnd < pDate)
            {
                return false;
            }
            return true;
        }

        public bool IsDateInPeriodRangeOrOlder(DateTime pDate)
        {
            // Only the upper bound is checked, so any date on or before DateEnd, however old,
            // returns true.
            if (_vo.DateEnd < pDate)
            {
                return false;
            }
            return true;
        }

        public static void SyncSaveTable(DataTable pTable)
        {
            // Each row's result is not checked, so a false from one row does not stop the later
            // rows.
            foreach (DataRow dr in pTable.Rows)
            {
                SyncSave(dr);
            }
        }

        public static ArrayList getPeriodsForMissingDiaries(UserVO pOwner, DateTime pDateStart) 
        {
            ArrayList periods = PeriodDO.Instance.getPeriodsForMissingDiaries(pOwner, pDateStart);
            periods.Sort(new PeriodVO.PeriodSortComparer());
            return periods;
        }

        public static ArrayList getPeriodsForExistingDiaries(UserVO pOwner, DateTime pDateStart) 
        {
            ArrayList periods = PeriodDO.Instance.getPeriodsForExistingDiaries(pOwner, pDateStart);
            periods.Sort(new PeriodVO.PeriodSortComparer());
            return periods;
        }

        public static List<PeriodVO> ListPeriodsForYear(int pYear)
        {
            return PeriodDO.Instance.ListPeriodsForYear(pYear);
        }

        public static List<PeriodVO> ListPeriodsFromTo(DateTime from, DateTime to)
        {
            return PeriodDO.Instance.ListPeriodsFromTo(from, to);
        }
    }
}
