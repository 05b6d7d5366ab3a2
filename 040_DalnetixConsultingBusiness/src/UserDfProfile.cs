/*
 * Builds a person's budget and pension figures for one institution. The base constructor first
 * loads the cached profile fields. Load then sums this person's household budget values into
 * incomes, expenses and reserves, and reads flags, year counts and defaults through the base Get
 * methods. Sums come from the budget service, while the Christmas expense and the settings come
 * from the profile dictionary.
 */
using System;
using System.Linq;
using Dalnetix.Consulting.Business.RisksAndPensions;
using Dalnetix.Core.Values.Consulting;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace Dalnetix.Consulting.Business
{
    public class UserDfProfile : ProfileBase
	{
		Guid personId;
		Guid institutionId;

		public UserDfProfile(Guid personId, Guid institutionId) : base(personId)
		{
			this.personId = personId;
			this.institutionId = institutionId;

			// Runs after the base constructor has filled the profile dictionary, which the GetBool
			// and GetInt calls in Load depend on.
			Load();
		}

		public void Load()
		{
			// Keeps only values with owner type "P" whose owner id is this person.
			var x = BudgetAnalysisService.Instance.GetHouseholdBudgetProfileValues(institutionId).Where(p => p.OwnerType == "P" && p.OwnerId == personId).ToList();
			IncomeMain = x.Where(p => p.ItemKey == INCOME_MAIN).Sum(p => p.ItemValue);
			IncomeAux = x.Where(p => p.ItemKey == INCOME_AUX).Sum(p => p.ItemValue);
			IncomeOther = x.Where(p => p.ItemKey == INCOME_OTHER).Sum(p => p.ItemValue);
			IncomeMaternity = x.Where(p => p.ItemKey == INCOME_MATERNITY).Sum(p => p.ItemValue);
			IncomeRent = x.Where(p => p.ItemKey == INCOME_RENT).Sum(p => p.ItemValue);

			// Counts items whose group is EXPENSES itself or lies below it; the trailing slash
			// stops a sibling such as EXPENSES2 from matching. Keys on the ignore list are
			// skipped.
			Expenses = x.Where(p => (p.GroupsHierarchy == EXPENSES || p.GroupsHierarchy.StartsWith(EXPENSES + "/")) && !igonredExpenses.Contains(p.ItemKey)).Sum(p => p.ItemValue);
			var christmasExpense = GetInt(EXPENSE_CHRISTMAS);
			if (christmasExpense.HasValue)
			{
				// Spreads the yearly amount per month, so 6000 adds 500.
				Expenses += (christmasExpense.Value / 12d);
			}

			// Income leaves out IncomeOther and IncomeMaternity.
			Income = IncomeMain + IncomeAux + IncomeRent;

			Reserves = x.Where(p => p.ItemKey == RESERVE_1 || p.ItemKey == RESERVE_LI || p.ItemKey == RESERVE_SOME).Sum(p => p.ItemValue);

			DisabilityDegree = x.Where(p => p.ItemKey == DISABILITY_DEGREE).Select(p => p.ItemValue).FirstOrDefault();
			// A missing degree gives FirstOrDefault's 0, which is raised to 1.
			if (DisabilityDegree == 0) DisabilityDegree = 1;

			// Employees count as having sickness compensation even when the payer flag is off.
			IsSicknessCompensation = GetBool(PAYS_SICKNESS_INSURANCE) || GetBool(IS_EMPLOYEE);
			IsWageCompensation = GetBool(IS_EMPLOYEE);
			IsRegisteredSportsman = GetBool(IS_SPORTSMAN);
			IsEarlyPensionRequired = GetBool(IS_EARLY_PENSION_REQUIRED);
			IsRentIncomeConsidered = GetBool(IS_RENT_INCOME_CONSIDERED);

			// The defaults apply only for a missing field or a null value. Unparseable text gives
			// 0 from GetInt and skips the default.
			EarlyPensionYears = GetInt(EARLY_PENSION_YEARS) ?? 2;
			RequiredPensionValue = GetInt(REQUIRED_PENSION_VALUE) ?? (int)CalculationConstants.Instance.GetConstant("REQUIRED_PENSION_DEFAULT");
			LackYearsInCaseOfDeath = GetInt(LACK_DEATH_YEARS) ?? (int)CalculationConstants.Instance.GetConstant("YEARS_OF_LACK_DEFAULT");
			PensionYears = GetInt(PENSION_YEARS) ?? (int)CalculationConstants.Instance.GetConstant("PENSION_YEARS_DEFAULT");

			Occupation = GetString(OCCUPATION) ?? "[neznámá profese]";
			
			// When the field is missing, TargetCapitalChild keeps its previous value, which is 0
			// on the first load.
			var cap = GetInt(TARGET_CAPITAL_CHILD);
			if (cap.HasValue)
			{
				TargetCapitalChild = cap.Value;
			}
		}

		public int TargetCapitalChild { get; protected set; }
		public int DisabilityDegree { get; protected set; }
		public double Income { get; protected set; }
		public double IncomeRent { get; protected set; }
		public bool IsSicknessCompensation { get; protected set; }
		public bool IsWageCompensation { get; protected set; }
		public bool IsRegisteredSportsman { get; protected set; }
		public bool IsEarlyPensionRequired { get; protected set; }
		public bool IsRentIncomeConsidered { get; protected set; }
		public int EarlyPensionYears { get; protected set; }
		public int RequiredPensionValue { get; protected set; }
		public int LackYearsInCaseOfDeath { get; protected set; }
		public int PensionYears { get; protected set; }

		public string Occupation { get; private set; }
		public int Reserves { get; private set; }
	}
}
