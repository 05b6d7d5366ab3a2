/*
 * Wraps one tracking period value object for lookups, and offers static queries over periods, all
 * going through TrackingPeriodDO. Each list returned is sorted with PeriodSortComparer, and moving
 * to the previous or next period works by position in that sorted list. Table rows are saved one
 * at a time through SyncSave.
 */
using System;
using System.Collections.Generic;
using dalnetix.Core.Values.Tracking;
using dalnetix.Data.Sql.Tracking;

namespace dalnetix.Core.Objects.Tracking
{
    public class TrackingPeriodBO
    {
        TrackingPeriodVO _vo = new TrackingPeriodVO();

        public TrackingPeriodBO()
        {
        }

        /// <summary>
        /// A null argument is replaced with an empty value object, so Values is non-null after
        /// either constructor.
        /// </summary>
        public TrackingPeriodBO(TrackingPeriodVO pVO)
        {
            _vo = pVO == null ? new TrackingPeriodVO() : pVO;
        }

        public TrackingPeriodVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public static List<TrackingPeriodVO> listForCar(CarVO pCar)
        {
            List<TrackingPeriodVO> list = TrackingPeriodDO.Instance.listForCar(pCar);
            list.Sort(new TrackingPeriodVO.PeriodSortComparer());
            return list;
        }

        public static List<TrackingPeriodVO> listForCar(CarVO pCar, DateTime pFromDate)
        {
            List<TrackingPeriodVO> list = TrackingPeriodDO.Instance.listForCar(pCar, pFromDate);
            list.Sort(new TrackingPeriodVO.PeriodSortComparer());
            return list;
        }

        /// <summary>
        /// Loads and sorts all periods for the car, then scans for the current Id from the end.
        /// Example: with sorted periods A, B, C and current B, it returns A; with current A the
        /// loop stops before index 0, so null is returned, as it is when the Id is not in the list.
        /// </summary>
        public static TrackingPeriodVO getPreviousForCar(CarVO pCar, TrackingPeriodVO pCurrentPeriod)
        {
            List<TrackingPeriodVO> list = TrackingPeriodDO.Instance.listForCar(pCar);
            list.Sort(new TrackingPeriodVO.PeriodSortComparer());

            for (int i = list.Count - 1; i > 0; i--)
            {
                if (list[i].Id.Equals(pCurrentPeriod.Id))
                {
                    return list[i - 1];
                }
            }

            return null;
        }

        public static TrackingPeriodVO getNextForCar(CarVO pCar, TrackingPeriodVO pCurrentPeriod)
        {
            List<TrackingPeriodVO> list = TrackingPeriodDO.Instance.listForCar(pCar);
            list.Sort(new TrackingPeriodVO.PeriodSortComparer());

            // Starts at the second-to-last item, so the last period has no successor and yields
            // null; with A, B, C and current B it returns C.
            for (int i = list.Count - 2; i >= 0; i--)
            {
                if (list[i].Id.Equals(pCurrentPeriod.Id))
                {
                    return list[i + 1];
                }
            }

            return null;
        }

        public static List<TrackingPeriodVO> list()
        {
            List<TrackingPeriodVO> list = TrackingPeriodDO.Instance.list();
            list.Sort(new TrackingPeriodVO.PeriodSortComparer());
            return list;
        }

        public static List<TrackingPeriodVO> ListForDates(DateTime pDateFrom, DateTime pDateTo)
        {
            List<TrackingPeriodVO> list = TrackingPeriodDO.Instance.listForDates(pDateFrom, pDateTo);
            list.Sort(new TrackingPeriodVO.PeriodSortComparer());
            return list;
        }

        public static void SyncSaveTable(System.Data.DataTable pTable)
        {
            // Each row's SyncSave result is discarded, so the loop goes on past rows that report
            // failure.
            foreach (System.Data.DataRow r in pTable.Rows)
            {
                SyncSave(r);
            }
        }
        public static bool SyncSave(System.Data.DataRow pData)
        {
            return TrackingPeriodDO.Instance.SyncSave(pData);
        }

        public bool find()
        {
            if (TrackingPeriodDO.Instance.find(_vo))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces Values with a new object holding only pId before searching; the previous
        /// contents are lost whether or not a match is found.
        /// </summary>
        public bool find(Guid pId)
        {
            _vo = new TrackingPeriodVO(pId);
            return find();
        }
    }
}
