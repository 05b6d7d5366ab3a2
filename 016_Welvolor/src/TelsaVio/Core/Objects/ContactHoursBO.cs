/*
 * Loads an owner's stored contact-hour entries and arranges them into seven DayDetails, one for
 * each day number from 0 to 6, each holding two time ranges. wrap groups the entries by day, sorts
 * each group with ContactHoursDayDetailsComparator and keeps the first two. Missing slots are
 * filled with placeholders that get fresh sequence numbers. Edits through DayDetails land in the
 * same VOs that save later checks, and only entries flagged dirty are written through
 * ContactHoursDayDetailsBO.
 */
using System;
using System.Collections;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects
{
    public class ContactHoursBO
    {

        private ArrayList _days = new ArrayList();

        /// <param name="pOwner">Owner</param>
        public ContactHoursBO(IValueObject pOwner) {
            // Loads immediately; pOwner must not be null, because its Id is read here.
            find(pOwner.Id);
        }

        public void Initialize() {
            resetDays();
        }

        /// <summary>
        /// Returns false only when the lookup returns null. An empty list still produces seven
        /// placeholder days, so the result is then true.
        /// </summary>
        public bool find(Guid pId)
        {
            bool lRetVal = false;
            ArrayList days = ContactHoursDayDetailsBO.findAllByOwner(pId);
            wrap(days, pId);
            if (_days.Count > 0)
            {
                lRetVal = true;
            }
            else {
                Initialize();
            }
            return lRetVal;
        }

        public bool save(UserVO pChangeUser, bool pChangeLog) {
            return processSave(pChangeUser, pChangeLog);
        }

        /// <summary>
        /// Gives every entry a new Id and the given owner and marks it dirty. The next save
        /// therefore writes the current hours as new records for that owner.
        /// </summary>
        public bool SetNewWithOwner(IValueObject pOwner)
        {

            foreach (DayDetails dd in _days)
            {
                dd.HoursDetail1.Id = Guid.NewGuid();
                dd.HoursDetail1.Owner = pOwner;
                dd.HoursDetail1.SetDirty();
                dd.HoursDetail2.Id = Guid.NewGuid();
                dd.HoursDetail2.Owner = pOwner;
                dd.HoursDetail2.SetDirty();
            }
            return true;
        }

        /// <summary>
        /// Searches linearly by day number and returns null for a number outside 0 to 6 or when no
        /// days were built.
        /// </summary>
        public DayDetails getDayDetails(int pDayNo) {
            foreach (DayDetails lDayDetails in _days)
            {
                if (lDayDetails.DayNo == pDayNo) 
                {
                    return lDayDetails;
                }
            }
            return null;
        }

        private void resetDays() {
            foreach (DayDetails dd in _days)
            {
                dd.Initialize();
            }
        }

        /// <summary>
        /// Saves each dirty entry through its own ContactHoursDayDetailsBO. The returned value is
        /// the result of the last save made, or false when no entry was dirty.
        /// </summary>
        private bool processSave(UserVO pChangeUser, bool pChangeLog)
        {
            bool lRetVal = false;
            foreach (DayDetails dd in _days)
            {
                if (dd.HoursDetail1.IsDirty)
                {
                    ContactHoursDayDetailsBO lDetailsHoursBO = new ContactHoursDayDetailsBO(dd.HoursDetail1);
                    lRetVal = lDetailsHoursBO.save(pChangeUser, pChangeLog);
                }

                if (dd.HoursDetail2.IsDirty)
                {
                    ContactHoursDayDetailsBO lDetailsHoursBO = new ContactHoursDayDetailsBO(dd.HoursDetail2);
                    lRetVal = lDetailsHoursBO.save(pChangeUser, pChangeLog);
                }
            }

            return lRetVal;
        }
        private void wrap(ArrayList pList, Guid pId)
        {
            // Starts a new list, so a repeated find replaces the days instead of adding to them.
            _days = new ArrayList();

            if (pList == null)
            {
                return;
            }

            ContactHoursDayDetailsComparator lComp = new ContactHoursDayDetailsComparator();

            for (int day = 0; day <= 6; day++)
            {
                ArrayList lDet = getDayDetail(day, pList);
                lDet.Sort(lComp);

                ContactHoursDayDetailsVO lHoursVO1;
                ContactHoursDayDetailsVO lHoursVO2;

                // Slot 1 takes the first sorted entry. Without one, it gets a placeholder for this
                // day and owner, numbered one past the highest stored sequence.
                if (lDet.Count >= 1)
                {
                    lHoursVO1 = lDet[0] as ContactHoursDayDetailsVO;
                }
                else
                {
                    lHoursVO1 = new ContactHoursDayDetailsVO();

                    lHoursVO1.DayNo = day;
                    lHoursVO1.Owner = new UnknownVO(pId);
                    lHoursVO1.Seq = ContactHoursDayDetailsBO.GetMaxSeq(pId, day) + 1;

                }
                // Slot 2 takes the second sorted entry; any third or later entry for the day is
                // not wrapped.
                if (lDet.Count >= 2)
                {
                    lHoursVO2 = lDet[1] as ContactHoursDayDetailsVO;
                }
                else
                {
                    lHoursVO2 = new ContactHoursDayDetailsVO();
                    lHoursVO2.DayNo = day;
                    lHoursVO2.Owner = new UnknownVO(pId);
                    int lSeq = ContactHoursDayDetailsBO.GetMaxSeq(pId, day) + 1;
                    // Keeps the two sequence numbers distinct. With no entries and a stored
                    // maximum of 4, slot 1 gets 5 and lSeq is again 5, so slot 2 gets 6. If slot 1
                    // was loaded with sequence 2, slot 2 gets 5.
                    lHoursVO2.Seq = (lSeq > lHoursVO1.Seq) ? lSeq : lHoursVO1.Seq + 1;
                }

                // The primary flag comes from slot 1, and the constructor copies it onto both
                // entries.
                ContactHoursBO.DayDetails lDayDetails = new DayDetails( lHoursVO1.DayNo, lHoursVO1, lHoursVO2, lHoursVO1.IsPrimary);
                _days.Add(lDayDetails);
            }
        }
        private ArrayList getDayDetail(int pDay, ArrayList pList)
        {
            ArrayList lRes = new ArrayList();
            foreach (ContactHoursDayDetailsVO lDetailsHoursVO in pList)
            {
                if (lDetailsHoursVO.DayNo == pDay)
                {
                    lRes.Add(lDetailsHoursVO);
                }
            }
            return lRes;
        }


        /// <summary>
        /// Represents one day's pair of time ranges. The time properties read and write straight
        /// through to the two VOs, so edits reach the objects that processSave later saves.
        /// </summary>
        public class DayDetails
        {
            private ContactHoursDayDetailsVO _hours1;
            private ContactHoursDayDetailsVO _hours2;
            private bool _primary;
            private int _dayNo = 1;

            public DayDetails(int pDayNo)
            {
                _hours1 = new ContactHoursDayDetailsVO();
                _hours2 = new ContactHoursDayDetailsVO();

                setDayNo(pDayNo);
            }

            /// <summary>
            /// Also writes the day number and primary flag onto both VOs, keeping the pair
            /// consistent with this object. Both VOs must be non-null.
            /// </summary>
            public DayDetails(int pDayNo, ContactHoursDayDetailsVO pHours1, ContactHoursDayDetailsVO pHours2, bool pPrimary)
            {
                DayNo = pDayNo;
                _hours1 = pHours1;
                _hours2 = pHours2;

                setDayNo(pDayNo);
                setPrimary(pPrimary);
            }
            public int DayNo
            {
                get
                {
                    return _dayNo;
                }
                set
                {
                    _dayNo = value;
                }
            }
            public ContactHoursDayDetailsVO HoursDetail1
            {
                get
                {
                    return _hours1;
                }
                set
                {
                    _hours1 = value;
                }
            }
            public ContactHoursDayDetailsVO HoursDetail2
            {
                get
                {
                    return _hours2;
                }
                set
                {
                    _hours2 = value;
                }
            }

            public DateTime TimeFrom1
            {
                get
                {
                    return _hours1.TimeFrom;
                }
                set
                {
                    _hours1.TimeFrom = value;
                }
            }

            public DateTime TimeTo1
            {
                get
                {
                    return _hours1.TimeTo;
                }
                set
                {
                    _hours1.TimeTo = value;
                }
            }

            public DateTime TimeFrom2
            {
                get
                {
                    return _hours2.TimeFrom;
                }
                set
                {
                    _hours2.TimeFrom = value;
                }
            }

            public DateTime TimeTo2
            {
                get
                {
                    return _hours2.TimeTo;
                }
                set
                {
                    _hours2.TimeTo = value;
                }
            }

            public bool IsPrimary
            {
                get
                {
                    return _primary;
                }
                // Goes through setPrimary so that both entries stay in step with the flag.
                set
                {
                    setPrimary(value);
                }
            }

            public void Initialize()
            {
                resetTime();
            }

            private void setPrimary(bool pPrimary)
            {
                _hours1.IsPrimary = pPrimary;
                _hours2.IsPrimary = pPrimary;

                _primary = pPrimary;
            }

            private void setDayNo(int pDay)
            {
                _hours1.DayNo = pDay;
                _hours2.DayNo = pDay;
            }

            /// <summary>
            /// DateTime.MinValue serves as the cleared state for all four times.
            /// </summary>
            private void resetTime()
            {
                _hours1.TimeFrom = DateTime.MinValue;
                _hours1.TimeTo = DateTime.MinValue;
                _hours2.TimeFrom = DateTime.MinValue;
                _hours2.TimeTo = DateTime.MinValue;
            }

        }
    }

}
