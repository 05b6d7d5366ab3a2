using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.VO.Holidays;
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.BLL.Holiday
{
    /// <summary>
    /// The HolidayBO class - Singleton (the constructor is protected instead of private because of the overrides)
    /// </summary>
    public class HolidayBO : BaseBO
    {
        #region Singleton
        private static HolidayBO instance;
        
        public static HolidayBO Instance
        {
            get
            {
                // Lazy creation without locking; concurrent first access may create more than one
                // instance.
                if (instance == null) { instance = new HolidayBO(); }
                return instance;
            }
        }


        /// <summary>
        /// Protected so subclasses can override members, as the class summary says.
        /// </summary>
        protected HolidayBO() { }
        #endregion

        #region Public Methods

        /// <summary>
        /// Lists all Holidays for the specified year
        /// </summary>
        /// <param name="pYear">For which year to list</param>
        /// <returns>List of holidays or empty list</returns>
        public List<HolidayVO> ListHolidays(int? pYear, bool pApplyRPEData)
        {
            // pYear is passed to the core calendar call as is, including null; pApplyRPEData
            // applies pending changes through RequestObjectContainer after mapping.
            try {
                var holidayVOs = new List<HolidayVO>();
                var holidayBOs = TelsaVio.Core.Objects.CalendarBO.ListHolidaysAndVacationsForYear(pYear);

                foreach (var holidayBO in holidayBOs) {
                    var holidayVO = HolidayFactory.CreateHolidayVO(holidayBO);
                    holidayVOs.Add(holidayVO);
                }
                if (pApplyRPEData) {
                    holidayVOs = RequestObjectContainer.ApplyChangesToList<HolidayVO>(holidayVOs);
                }

                return holidayVOs;
            }
            catch (Exception ex) {
                throw new BusinessException(ex.Message, ex);
            }
        }


        #endregion
    }
}
