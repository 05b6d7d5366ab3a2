using System;
using System.Linq;
using TelsaVio.Core.Values;

namespace Dalnetix.Consulting.Business.RisksAndPensions
{
  /// <summary>
  /// The risk calculation for one adult and the pension calculation. The public methods read the
  /// person's profile from the household (loading it only when the household does not hold it) and
  /// hand plain figures to the Calculate methods, which fill in the result. All amounts are monthly
  /// net amounts unless named yearly or lump sum.
  /// </summary>
  public partial class RiskAndPensionsService
  {
    /// <summary>
    /// Days of a month used to turn a monthly shortfall into a daily one.
    /// </summary>
    private const double DaysInMonth = 30;

    /// <summary>
    /// Working hours of a 7-day week: the hourly assessment limits are the daily ones times 7 / 40.
    /// </summary>
    private const double WorkingHoursPerWeek = 40;

    /// <summary>
    /// Risk figures for one adult. The partner is the other adult of the household (null for a
    /// single adult); only their income is used, read from the profile they hold, so it does not
    /// matter whether the partner's own figures are computed yet. A disability degree or a period
    /// for the death gap that the user has not chosen is taken from the person's profile.
    /// </summary>
    public void ComputeRisk1(Risk1 risk1, PersonVO person, HouseholdDfProfile household, Risk1 partner)
    {
      var profile = GetProfile(person, household);

      risk1.DisabilityDegree ??= profile.DisabilityDegree;
      risk1.YearsOfLackInCaseOfDeath ??= profile.LackYearsInCaseOfDeath;

      var partnerProfile = partner?.PersonWithProfile?.Profile;
      var childMaxAge = CalculationConstants.Instance.GetConstant("CHILD_MAX_AGE");
      int orphans = household.Children.Count(c => GetYears(c.PersonVO.BirthDate) < childMaxAge);

      CalculateRisk1(risk1, person,
        GetYears(person.BirthDate),
        CalculatePensionAge(person, household),
        profile.IncomeMain + profile.IncomeAux,
        profile.IncomeRent,
        household.Expenses,
        partnerProfile?.Income ?? 0,
        household.OutstandingLoanAndCredit,
        orphans,
        !household.IsAlone,
        profile.IsWageCompensation,
        profile.IsSicknessCompensation);
    }

    /// <summary>
    /// Pension figures for one adult. The settings the user has not chosen yet (rent, pre-pension,
    /// required pension, years in pension) are taken from the person's profile.
    /// </summary>
    public void ComputePension(Pension pension, PersonVO person, HouseholdDfProfile household)
    {
      var profile = GetProfile(person, household);

      pension.IsRentIncomeConsidered ??= profile.IsRentIncomeConsidered;
      pension.IsEarlyPensionRequired ??= profile.IsEarlyPensionRequired;
      pension.EarlyPensionYears ??= profile.EarlyPensionYears;
      pension.RequiredPensionValue ??= profile.RequiredPensionValue;
      pension.PensionYears ??= profile.PensionYears;

      CalculatePension(pension, person,
        CalculatePensionAge(person, household),
        profile.IncomeMain + profile.IncomeAux,
        profile.IncomeRent,
        profile.Expenses);
    }

    /// <summary>
    /// Fills the risk figures of one adult from plain inputs:
    /// death: the household's expenses not covered by the partner's income (and by the rent when
    /// IsRentIncomeConsidered), at most this person's work income and 0 with no one to provide for,
    /// less the state orphan pensions, for YearsOfLackInCaseOfDeath years, plus the outstanding loans
    /// and TO_SECURE_BIAS; disability: the work income less the state disability pension of the
    /// chosen degree, monthly, yearly and until pension age; incapacity: the work income less the
    /// state compensation of the first month, per day.
    /// </summary>
    internal void CalculateRisk1(Risk1 risk, PersonVO person, int age, int pensionAge, double workIncome, double rentIncome,
      double householdExpenses, double partnerIncome, double outstandingLoans, int orphans, bool hasDependants,
      bool isWageCompensation, bool isSicknessCompensation)
    {
      var constants = CalculationConstants.Instance;

      risk.Person = person;
      risk.Income1 = Round(workIncome + rentIncome);
      risk.IncomeLegal = Round(workIncome);
      risk.Expenses = Round(householdExpenses);
      risk.GrossIncome = Math.Max(0, CalculateGrossIncome(workIncome));
      risk.CalculationBase = CalculateBase(risk.GrossIncome);
      risk.OutstandingLoanAndCredit = Round(outstandingLoans);

      // Death
      double rent = risk.IsRentIncomeConsidered ? rentIncome : 0;
      risk.IncomeToSecure = hasDependants
        ? Round(Math.Min(Math.Max(workIncome, 0), Math.Max(0, householdExpenses - partnerIncome - rent)))
        : 0;
      risk.OrphanPensionByState = orphans * CalculateOrphanPension(risk.CalculationBase, pensionAge);
      int yearsOfLack = risk.YearsOfLackInCaseOfDeath ?? (int)constants.GetConstant("YEARS_OF_LACK_DEFAULT");
      risk.LacksInCaseOfDeath = Math.Max(0, risk.IncomeToSecure - risk.OrphanPensionByState) * 12 * yearsOfLack
                                + risk.OutstandingLoanAndCredit
                                + (int)constants.GetConstant("TO_SECURE_BIAS");

      // Disability
      var degreeTable = constants.GetDisabilityDegreeTable();
      // A degree missing from the table (none chosen or a stored value out of range) counts as the
      // highest one.
      double degreeRate = degreeTable.TryGetValue(risk.DisabilityDegree ?? 0, out var rate) ? rate : degreeTable.Last().Value;
      risk.DisabilityPensionByState = CalculateStatePension(risk.CalculationBase, pensionAge, degreeRate);
      risk.LacksMonthly = Math.Max(0, risk.IncomeLegal - risk.DisabilityPensionByState);
      risk.LacksYearly2 = risk.LacksMonthly * 12;
      risk.LacksYearlyTillPension = risk.LacksYearly2 * Math.Max(0, pensionAge - age);

      // Incapacity
      risk.IncapacityByState = CalculateIncapacityCompensation(risk.GrossIncome, isWageCompensation, isSicknessCompensation);
      risk.LacksDaily = Math.Max(0, Round((risk.IncomeLegal - risk.IncapacityByState) / DaysInMonth));
      risk.LacksIncludingHospitalization = risk.LacksDaily + (int)constants.GetConstant("HOSPITALIZATION_BIAS");
    }

    /// <summary>
    /// Fills the pension figures from plain inputs: the state pension at pension age and, with the
    /// pre-pension years left uninsured, the reduced one; the shortfall is what the required pension
    /// lacks over PensionYears years after the state pension and the income kept in retirement (the
    /// rent when IsRentIncomeConsidered), plus, when pre-pension is required, the whole required
    /// pension less that income over the pre-pension years, in which no state pension is paid.
    /// </summary>
    internal void CalculatePension(Pension pension, PersonVO person, int pensionAge, double workIncome, double rentIncome, double expenses)
    {
      var constants = CalculationConstants.Instance;

      pension.Person = person;
      pension.Income1 = Round(workIncome + rentIncome);
      pension.IncomeLegal = Round(workIncome);
      pension.Expenses = Round(expenses);
      pension.GrossIncome = Math.Max(0, CalculateGrossIncome(workIncome));
      pension.CalculationBase = CalculateBase(pension.GrossIncome);
      pension.PensionAge = pensionAge;

      double csszPercent = constants.GetConstant("CSSZ_PERCENT");
      int earlyYears = pension.EarlyPensionYears ?? 0;
      pension.PensionValue = CalculateStatePension(pension.CalculationBase, pensionAge, csszPercent);
      pension.EarlyPensionValue = CalculateStatePension(pension.CalculationBase, pensionAge, csszPercent, earlyYears);
      pension.Income1Pension = Round(pension.IsRentIncomeConsidered == true ? rentIncome : 0);

      bool early = pension.IsEarlyPensionRequired == true && earlyYears > 0;
      int required = pension.RequiredPensionValue ?? (int)constants.GetConstant("REQUIRED_PENSION_DEFAULT");
      int yearsInPension = pension.PensionYears ?? (int)constants.GetConstant("PENSION_YEARS_DEFAULT");
      int statePension = early ? pension.EarlyPensionValue : pension.PensionValue;

      int lacks = Math.Max(0, required - statePension - pension.Income1Pension) * 12 * yearsInPension;
      if (early)
        lacks += Math.Max(0, required - pension.Income1Pension) * 12 * earlyYears;
      pension.LacksPension = lacks;

      // The required pension is chosen between what the person gets anyway and the current income.
      pension.RequiredPensionMin = statePension + pension.Income1Pension;
      pension.RequiredPensionMax = Math.Max(pension.Income1, pension.RequiredPensionMin);
    }

    /// <summary>
    /// State pension: the basic assessment plus the percentage assessment, i.e. the calculation
    /// base times the rate for every year insured from the average start up to pension age (less
    /// the uninsured early years).
    /// </summary>
    internal int CalculateStatePension(double calculationBase, int pensionAge, double ratePerYear, double earlyYears = 0)
    {
      var constants = CalculationConstants.Instance;
      double years = CaclulatePercentAssesment(pensionAge, constants.GetConstant("AVG_AGE_START_PENSION_INSURANCE"), ratePerYear, earlyYears);
      return Round(constants.GetConstant("BASE_ASSESMENT") + calculationBase * Math.Max(0, years));
    }

    /// <summary>
    /// Orphan pension for one child: the basic assessment plus ORPHAN_PENSION_FORMULA_PERCENT of the
    /// percentage assessment of the deceased's old-age pension.
    /// </summary>
    internal int CalculateOrphanPension(double calculationBase, int pensionAge)
    {
      var constants = CalculationConstants.Instance;
      double percentAssesment = calculationBase * Math.Max(0, CaclulatePercentAssesment(pensionAge,
        constants.GetConstant("AVG_AGE_START_PENSION_INSURANCE"), constants.GetConstant("CSSZ_PERCENT")));
      return Round(constants.GetConstant("BASE_ASSESMENT") + percentAssesment * constants.GetConstant("ORPHAN_PENSION_FORMULA_PERCENT"));
    }

    /// <summary>
    /// What the state pays in the first month of incapacity for work: for an employee the wage
    /// compensation from the reduced average hourly earnings (WAGE_COMPENSATION_MULTIPLIER), and for
    /// a person with sickness insurance the sickness benefit from the reduced daily assessment base
    /// (SICKNESS_COMPENSATION_MULTIPLIER). The daily base is the yearly gross income over 365 days;
    /// each base is reduced by its table, which pays nothing above its last limit.
    /// </summary>
    internal int CalculateIncapacityCompensation(double grossIncome, bool isWageCompensation, bool isSicknessCompensation)
    {
      var constants = CalculationConstants.Instance;
      double dailyBase = Math.Max(0, grossIncome) * 12 / 365;
      double hourlyBase = dailyBase * 7 / WorkingHoursPerWeek;

      double compensation = 0;
      if (isWageCompensation)
        compensation += CalculateReduction(hourlyBase, constants.GetHourlyAssesmentTable()) * constants.GetConstant("WAGE_COMPENSATION_MULTIPLIER");
      if (isSicknessCompensation)
        compensation += CalculateReduction(dailyBase, constants.GetDailyAssesmentTable()) * constants.GetConstant("SICKNESS_COMPENSATION_MULTIPLIER");
      return Round(compensation);
    }

    /// <summary>
    /// The profile the household loaded for the person, or a freshly loaded one when the person is
    /// not a member of it.
    /// </summary>
    private UserDfProfile GetProfile(PersonVO person, HouseholdDfProfile household)
    {
      return household.Persons.FirstOrDefault(p => p.PersonVO.Id == person.Id)?.Profile
             ?? GetPersonProfile(person.Id, household.InstitutionId);
    }

    private static int Round(double value) => (int)Math.Round(value, 0, MidpointRounding.AwayFromZero);
  }
}
