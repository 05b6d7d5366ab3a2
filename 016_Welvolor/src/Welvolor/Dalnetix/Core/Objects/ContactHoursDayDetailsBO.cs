/*
 * Business object for the per-day details of contact hours, built without BaseBO. It keeps its own
 * value object in _vo and forwards find, save and delete to ContactHoursDayDetailsDO.Instance.
 * Static helpers list the entries of an owner and read the highest sequence number for an owner
 * and day. Others convert between day numbers and DayOfWeek values.
 */
using System;
using System.Collections;
using System.Data;

using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using TelsaVio.Data.Sql;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
    public class ContactHoursDayDetailsBO
    {
        /// <summary>
        /// Starts non-null and both constructors keep it so, but the Values setter stores whatever
        /// it is given.
        /// </summary>
        protected ContactHoursDayDetailsVO _vo = new ContactHoursDayDetailsVO();

        public ContactHoursDayDetailsBO()
        {
        }

        public ContactHoursDayDetailsBO(ContactHoursDayDetailsVO pVO)
        {
            this._vo = (pVO == null ? new ContactHoursDayDetailsVO() : pVO);
        }


        public ContactHoursDayDetailsVO Values
        {
            get
            {
                return this._vo;
            }
            set
            {
                this._vo = value;
            }
        }

        public IValueObject ValuesVO
        {
            get
            {
                return this._vo;
            }
        }

        /// <summary>
        /// True only when both times equal DateTime.MinValue, the default DateTime, so a detail
        /// with just one time set is not empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return _vo.TimeFrom == DateTime.MinValue
                    && _vo.TimeTo == DateTime.MinValue;
            }        
        }

        /// <summary>
        /// Same pattern as BaseBO.ensureLoaded: false for new values, true if already loaded,
        /// otherwise the result of find.
        /// </summary>
        public bool ensureLoaded()
        {
            if (_vo.IsNew)
                return false;

            return _vo.IsLoaded || find();
        }

        public bool find()
        {
            return ContactHoursDayDetailsDO.Instance.find(_vo);
        }
        /// <summary>
        /// Replaces _vo with a new value object built from the id before loading, so earlier field
        /// values are dropped.
        /// </summary>
        public bool find(Guid pId)
        {
            _vo = new ContactHoursDayDetailsVO(pId);
            return find();
        }

        /// <summary>
        /// pChangeLog is passed through to the data object together with the change user.
        /// </summary>
        public bool save(UserVO pChangeUser, bool pChangeLog)
        {
            return ContactHoursDayDetailsDO.Instance.save(_vo, pChangeUser, pChangeLog);
        }
        public bool delete(UserVO pChangeUser)
        {
            return ContactHoursDayDetailsDO.Instance.delete(_vo, pChangeUser);
        }

        public static ArrayList findAllByOwner(Guid id)
        {
            return ContactHoursDayDetailsDO.Instance.findAllByOwner(id); 
        }

        public static bool SyncSave(welvolor.dalnetix.Core.Values.ContactHoursDayDetailsVO pVO)
        {
            return welvolor.dalnetix.Data.Sql.ContactHoursDayDetailsDO.Instance.SyncSave(pVO);
        }

        public static bool SyncSave( DataRow pData)
        {
            return ContactHoursDayDetailsDO.Instance.SyncSave(pData);
        }

        /// <summary>
        /// Returns whatever the data object reports as the highest sequence for this owner and day
        /// number.
        /// </summary>
        public static int GetMaxSeq(Guid pOwner,  int pDay)
        {
            return ContactHoursDayDetailsDO.Instance.GetMaxSeq(pOwner, pDay);
        }

        /// <summary>
        /// Day numbers 1 to 6 map to Monday to Saturday and 0 maps to Sunday; any other number,
        /// including 7, yields Saturday. For example, 3 gives Wednesday and 0 gives Sunday.
        /// </summary>
        public static DayOfWeek MapToDayOfWeek(int i)
        {
            switch (i)
            {
                case 1: { return DayOfWeek.Monday; }
                case 2: { return DayOfWeek.Tuesday; }
                case 3: { return DayOfWeek.Wednesday; }
                case 4: { return DayOfWeek.Thursday; }
                case 5: { return DayOfWeek.Friday; }
                case 6: { return DayOfWeek.Saturday; }
                case 0: { return DayOfWeek.Sunday; }
            }
            return DayOfWeek.Saturday;
        }

        /// <summary>
        /// Sunday maps to 0, so MapToDayOfWeek(MapToDayNo(Sunday)) returns Sunday.
        /// </summary>
        public static int MapToDayNo(DayOfWeek pDay)
        {
            switch (pDay)
            {
                case DayOfWeek.Monday: { return 1; }
                case DayOfWeek.Tuesday: { return 2; }
                case DayOfWeek.Wednesday: { return 3; }
                case DayOfWeek.Thursday: { return 4; }
                case DayOfWeek.Friday: { return 5; }
                case DayOfWeek.Saturday: { return 6; }
                case DayOfWeek.Sunday: { return 0; }
            }
            // Reached only for values outside the seven named DayOfWeek members, and these also
            // give 0.
            return 0;
        }
    }
}
