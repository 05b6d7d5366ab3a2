/*
 * Holds one dated entry with a name and two flags, IsHoliday and IsVacation, and can report
 * whether its date falls in a given range.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Holidays
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Holiday")]
    public class HolidayVO : BEVO
    {
        #region Ctor

        /// <summary>
        /// Both constructors start an entry with IsVacation true and IsHoliday at its default of
        /// false.
        /// </summary>
        public HolidayVO()
        {
            this.Id = Guid.NewGuid();
            this.IsVacation = true;
        }

        public HolidayVO(Guid pId)
        {
            this.Id = pId;
            this.IsVacation = true;
        }

        #endregion Ctor

        #region Properties

        [Synchronization]
        public DateTime Date { get; set; }

        [Synchronization]
        public string Name { get; set; }

        [Synchronization]
        public bool IsHoliday { get; set; }

        [Synchronization]
        public bool IsVacation { get; set; }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Checks the single Date against pDateFrom and pDateTo through the inherited IsDateValid
        /// helper.
        /// </summary>
        public bool IsValid(DateTime pDateFrom, DateTime pDateTo)
        {
            return IsDateValid(this.Date, pDateFrom, pDateTo);
        }

        #endregion Public methods

        #region Override methods

        /// <summary>
        /// The constructor sets IsVacation to true, but the copy then overwrites it from the
        /// source, so a source with false gives a clone with false.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            HolidayVO holidayVO = new HolidayVO();

            if (pCloneId)
            {
                holidayVO.Id = this.Id;
            }

            holidayVO.Date = this.Date;
            holidayVO.Name = this.Name;
            holidayVO.IsHoliday = this.IsHoliday;
            holidayVO.IsVacation = this.IsVacation;

            return holidayVO;
        }

        #endregion Override methods
    }
}
