using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Objects;

namespace welvolor.dalnetix.Core.Objects
{
	/// <summary>
	/// Wraps one PeriodVO and passes list, save, find and delete calls to PeriodDO.Instance.
	/// </summary>
	public class PeriodBO
	{
		PeriodVO _vo = new PeriodVO();


		public PeriodBO()
		{

		}

		public PeriodBO(PeriodVO pVO)
		{
			// A null argument is replaced by an empty PeriodVO, so _vo starts out non-null.
			_vo = (pVO == null) ? new PeriodVO() : pVO;
		}

		public PeriodVO Values
		{
			get { return _vo; }
			// The setter does no null check, so assigning null here makes later instance calls
			// throw.
			set { _vo = value; }
		}

		/// <summary>
		/// Returns List<PeriodTypeVO> 
		/// </summary>
		/// <returns> the list </returns>
		public static List<PeriodTypeVO> listPeriodTypes()
		{
			return PeriodDO.Instance.listPeriodTypes();
		}

		public static List<PeriodTypeVO> listPeriodTypesWithCount()
		{
			return PeriodDO.Instance.listPeriodTypesWithCount();
		}

		/// <summary>
		/// Returns List<PeriodVO> 
		/// </summary>
		/// <returns> the list </returns>
		public static List<PeriodVO> listPeriods()
		{
			return PeriodDO.Instance.listPeriods();
		}

		public static List<PeriodVO> listPeriodsWithCount()
		{
			return PeriodDO.Instance.listPeriodsWithCount();
		}

		/// <summary>
		/// Returns all of the periods which are attached to the business unit.
		/// </summary>
		/// <param name="pOrgUnit">Business Unit</param>
		/// <returns>Returns List<PeriodVO> </returns>
		public static List<PeriodVO> listAllPeriodsForBU(OrgUnitVO pOrgUnit)
		{
			return PeriodDO.Instance.listAllPeriodsForBU(pOrgUnit);
		}

		public static List<PeriodVO> listAllPeriodsForBU(OrgUnitVO pOrgUnit, string periodRelationKey)
		{
			return PeriodDO.Instance.listAllPeriodsForBU(pOrgUnit, periodRelationKey);
		}

		/// <summary>
		/// Returns all the available periods for the target group questionnaire
		/// </summary>
		/// <returns>Returns List<PeriodVO></returns>
		public static List<PeriodVO> listForTargetGroups()
		{
			return PeriodDO.Instance.listForTargetGroups();
		}

		///<summary>
		///saves period type record 
		///</summary>
		///<param name="pPeriodType">Period Type data</param>
		///<param name="pChangeUser">User data</param> 
		///<returns>Id of saved record</returns> 
		public static Guid savePeriodType(PeriodTypeVO pPeriodType, UserVO pChangeUser)
		{
			return PeriodDO.Instance.savePeriodType(pPeriodType, pChangeUser);
		}

		///<summary>
		///saves period record 
		///</summary>
		///<param name="pPeriod">Period data</param>
		///<param name="pChangeUser">User data</param> 
		///<returns>Id of saved record</returns> 
		public static Guid savePeriod(PeriodVO pPeriod, UserVO pChangeUser)
		{
			return PeriodDO.Instance.savePeriod(pPeriod, pChangeUser);
		}

		///<summary>
		///saves period assignment record 
		///</summary>
		///<param name="assignment">Period assignment data</param>
		///<param name="pChangeUser">User data</param> 
		///<returns>Id of saved record</returns> 
		public static Guid savePeriodAssignment(PeriodAssignmentVO assignment, UserVO pChangeUser)
		{
			return PeriodDO.Instance.savePeriodAssignment(assignment, pChangeUser);
		}

		///<summary>
		///saves period assignment record 
		///</summary>
		///<param name="assignment">Period assignment data</param>
		///<param name="periodAssignmentTypeKey">Period assignment type key</param>
		///<param name="pChangeUser">User data</param> 
		///<returns>Id of saved record</returns> 
		public static Guid savePeriodAssignment(PeriodAssignmentVO assignment, string periodAssignmentTypeKey, UserVO pChangeUser)
		{
			return PeriodDO.Instance.savePeriodAssignment(assignment, periodAssignmentTypeKey, pChangeUser);
		}

		///<summary>
		///saves period record 
		///</summary>
		///<param name="pChangeUser">User data</param> 
		///<returns>Id of saved record</returns> 
		public Guid savePeriod(UserVO pChangeUser)
		{
			// Writes the returned id back into the wrapped value, so a new period keeps its id
			// after the first save.
			return _vo.Id = PeriodDO.Instance.savePeriod(_vo, pChangeUser);
		}

		/// <summary>
		/// Returns List<PeriodAssignmentVO> 
		/// </summary>
		/// <returns> the list </returns>
		public static List<PeriodAssignmentVO> listPeriodAssignments(string pAssignmentTypeKey)
		{
			return PeriodDO.Instance.listPeriodAssignments(pAssignmentTypeKey);
		}

		public static List<PeriodAssignmentVO> listPeriodAssignmentsWithAllBUs(string pAssignmentTypeKey)
		{
			return PeriodDO.Instance.listPeriodAssignmentsWithAllBUs(pAssignmentTypeKey);
		}

		public static List<PeriodAssignmentVO> listPeriodAssignments(string pAssignmentTypeKey, OrgUnitVO pOrgUnit)
		{
			return PeriodDO.Instance.listPeriodAssignments(pAssignmentTypeKey, pOrgUnit);
		}

		/// <summary>
		/// Gets the number of calendar months that a period spans.
		/// </summary>
		/// <param name="pOrgUnit">The related organization unit.</param>
		/// <param name="pYear">The calendar year for which to retrieve the summary periods.</param>
		/// <param name="outPeriodList">The list of all periods.</param>
		/// <returns>The number of calendar months</returns>
		/// <exception cref="System.Exception">
		/// </exception>
		[Obsolete("Doesn't allow periods of different length")]
		public static int getNumberOfMonthsInAnnualSummaryPeriods(OrgUnitVO pOrgUnit, int pYear, int pDefaultCount, out List<PeriodVO> outPeriodList)
		{
			// The month count is the number of calendar months from DateFrom to DateTo inclusive,
			// counting across year ends.
			List<PeriodAssignmentVO> activeAssignments = listPeriodAssignments("REL_ANNSUM_PERIOD", pOrgUnit);
			outPeriodList = new List<PeriodVO>();

			int? monthCount = null;

			foreach (PeriodAssignmentVO activeAssigment in activeAssignments)
			{
				// Only periods that start in pYear are counted, so a period starting in the
				// previous year is skipped.
				if (activeAssigment.Period.DateFrom.Year == pYear)
				{
					// Example: March to May gives 5 - 3 + 1 = 3. A period that crosses a year end,
					// such as November to January, gives 12 + 1 - 11 + 1 = 3.
					int assignedMonthCount = (activeAssigment.Period.DateTo.Year - activeAssigment.Period.DateFrom.Year) * 12
						+ activeAssigment.Period.DateTo.Month - activeAssigment.Period.DateFrom.Month + 1;

					// Every matching period must span the same number of months, otherwise this
					// throws.
					if (monthCount != null && assignedMonthCount != monthCount)
					{
						throw new Exception("The periods for the annual summary don't have the same month count.");
					}

					monthCount = assignedMonthCount;

					outPeriodList.Add(activeAssigment.Period);
				}
			}

			// The common length must divide 12. For example 3 or 4 passes, while 5 throws. When no
			// period matched, this check is skipped.
			if (monthCount != null && 12 % monthCount != 0)
			{
				throw new Exception("12 isn't divisible by the number of months");
			}

			outPeriodList.Sort();

			// pDefaultCount is returned only when no assignment started in pYear; outPeriodList is
			// then empty.
			return monthCount?? pDefaultCount;
		}

		/// <summary>
		/// Uses the same filter as the obsolete method but checks no lengths, so periods of
		/// different lengths are allowed.
		/// </summary>
		public static List<PeriodVO> ListAnnualSummaryPeriods (OrgUnitVO orgUnit, int year)
		{
			List<PeriodAssignmentVO> activeAssignments = listPeriodAssignments("REL_ANNSUM_PERIOD", orgUnit);
			List<PeriodVO> outList = new List<PeriodVO>();

			foreach (PeriodAssignmentVO activeAssignment in activeAssignments)
			{
				if (activeAssignment.Period.DateFrom.Year == year)
				{
					outList.Add(activeAssignment.Period);
				}
			}

			// Sorting uses PeriodVO's own default comparison.
			outList.Sort();

			return outList;
		}

		/// <summary>
		/// Removes a period type
		/// </summary>
		/// <param name="pPeriodType">Period type data</param>
		/// <param name="pChangeUser">User data</param> 
		public static void deletePeriodType(PeriodTypeVO pPeriodType, UserVO pChangeUser)
		{
			PeriodDO.Instance.deletePeriodType(pPeriodType, pChangeUser);
		}

		/// <summary>
		/// Removes a period
		/// </summary>
		/// <param name="pChangeUser">User data</param> 
		public static void deletePeriod(PeriodVO pPeriod, UserVO pChangeUser)
		{
			PeriodDO.Instance.deletePeriod(pPeriod, pChangeUser);
		}

		/// <summary>
		/// Removes a period assignment
		/// </summary>
		/// <param name="pChangeUser">User data</param> 
		public static void deletePeriodAssignment(PeriodAssignmentVO pPeriodAssignment, UserVO pChangeUser)
		{
			PeriodDO.Instance.deletePeriodAssignment(pPeriodAssignment, pChangeUser);
		}

        /// <summary>
        /// A new value is never looked up and gives false. A value that is already loaded gives
        /// true without a database call.
        /// </summary>
        public bool ensureLoaded()
        {
            if (_vo.IsNew)
                return false;
            else if (!this._vo.IsLoaded)
                if (!this.find())
                    return false;
            return true;
        }
        
        /// <summary>
        ///  Loads the period. If object is sucesfully found returns true otherwise false.
        /// </summary>
        public bool find()
        {
            return PeriodDO.Instance.find(_vo);
        }

        /// <summary>
        ///  Loads the period with the given id. If object is sucesfully found returns true otherwise false.
        /// </summary>
        public bool find(Guid pId)
        {
            // Replaces the wrapped value, so any unsaved changes in the previous one are lost.
            _vo = new PeriodVO(pId);
            return find();
        }

		/// <summary>
		/// Returns all of the periods for the given date date.
		/// </summary>
		/// <param name="pDate">Input Date</param>
		/// <returns>List<PeriodVO> </returns>
		public static List<PeriodVO> listAllPeriodsForDate(DateTime pDate)
		{
			// Both ends are inclusive: a period whose DateTo equals pDate is included. Filtering
			// happens in memory over every period.
			List<PeriodVO> periods = new List<PeriodVO>();

			foreach (PeriodVO p in PeriodDO.Instance.listPeriods())
			{
				if (p.DateFrom <= pDate && p.DateTo >= pDate)
					periods.Add(p);
			}

			return periods;
		}

		/// <summary>
		/// Returns all the periods overlapping a given date range.
		/// </summary>
		/// <returns>Returns list<PeriodVO></returns>
		public static List<PeriodVO> listPeriodsForDateRange(DateTime pDateFrom, DateTime pDateTo)
		{
			return PeriodDO.Instance.listPeriodsForDateRange(pDateFrom, pDateTo);
		}

        /// <summary>
        /// Rows are saved one at a time and each SyncSave result is discarded. A throwing row stops
        /// the loop, and earlier rows stay saved.
        /// </summary>
        public static void SyncSaveTable(DataTable pTable)
        {
            foreach (DataRow dr in pTable.Rows)
            {
                SyncSave(dr);
            }
        }

        public static bool SyncSave(DataRow pData)
        {
            return PeriodDO.Instance.SyncSave(pData);
        }

    }
}
