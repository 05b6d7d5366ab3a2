/*
 * Loads a household institution by its ID and returns its persons together with its values, or
 * returns its budget profile rows from the data layer. One shared instance serves every caller.
 * Each member lookup builds a fresh InstitutionBO, so no state is kept between calls.
 */
namespace Dalnetix.Consulting.Business
{
	using System;
	using System.Collections.Generic;
	using TelsaVio.Core.Objects;
	using TelsaVio.Core.Values;
	using Serilog;
	using Dalnetix.Data.Sql.Consulting;
	using Dalnetix.Core.Values.Consulting;

	public class BudgetAnalysisService
	{
		//Log
		private static readonly ILogger log = Log.ForContext<BudgetAnalysisService>();

		private static readonly BudgetAnalysisService instance = new BudgetAnalysisService();
		
		#region Constructor

		private BudgetAnalysisService() { }
	
		#endregion
		
		#region Properties
		
		public static BudgetAnalysisService Instance 
		{
			get {
				return instance;
			}
		}

		#endregion

		#region Business 

		/// <summary>
		/// find() must run before IsLoaded is checked. An unknown ID throws ApplicationException,
		/// so the persons list is read only for a loaded institution.
		/// </summary>
		public Tuple<IEnumerable<PersonVO>, InstitutionVO> GetHouseholdMembers(Guid institutionID)
		{
			InstitutionBO institution = new InstitutionBO(institutionID);
			institution.find();

			if (!institution.IsLoaded) {
				throw new ApplicationException(string.Format("Institution ID '{0} does not exist.'", institutionID.ToString()));
			}

			return new Tuple<IEnumerable<PersonVO>, InstitutionVO>(institution.getPersonsList(true), institution.Values);
		}

		/// <summary>
		/// Loads and checks the institution the same way as GetHouseholdMembers; only the persons
		/// list call differs.
		/// </summary>
		public Tuple<IEnumerable<PersonVO>, InstitutionVO> GetHouseholdMembersOrderedBySpec(Guid institutionID)
		{
			InstitutionBO institution = new InstitutionBO(institutionID);
			institution.find();

			if (!institution.IsLoaded) {
				throw new ApplicationException(string.Format("Institution ID '{0} does not exist.'", institutionID.ToString()));
			}

			return new Tuple<IEnumerable<PersonVO>, InstitutionVO>(institution.getPersonsListOrderedBySpec(), institution.Values);
		}

		public IEnumerable<BudgetProfileVO> GetHouseholdBudgetProfileValues(Guid institutionID)
		{
			// Unlike the member lookups, this neither builds nor loads an InstitutionBO, so no
			// existence check is made in this class.
			return BudgetProfileDO.Instance.GetInstitutionBudgetProfileValues(institutionID);
		}

		#endregion
	}
}
