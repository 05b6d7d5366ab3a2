/*
 * Singleton service for risk results. For a couple it runs the single-person calculation once per
 * partner. For a child it takes the compensation amounts from one adult's shortfalls, raised to
 * minimums from CalculationConstants.
 */
using System;
using System.Linq;
using TelsaVio.Core.Values;
using Serilog;

namespace Dalnetix.Consulting.Business.RisksAndPensions
{
  public partial class RiskAndPensionsService : RiskAndPensionsServiceBase
  {
    private static readonly ILogger log = Log.ForContext<RiskAndPensionsService>();
    
    private static readonly RiskAndPensionsService instance = new();
    private RiskAndPensionsService() { }
    public static RiskAndPensionsService Instance => instance;
    
    /// <summary>
    /// Uses the difference in calendar years only. Someone born in December counts as 30 in January
    /// thirty years later, before the birthday. A null date gives 0.
    /// </summary>
    internal int GetYears(DateTime? date)
    {
      if (!date.HasValue) return 0;
      return DateTime.Now.Year - date.Value.Year;
    }

    /// <summary>
    /// Each partner is computed with the other partner's Risk1 passed as the last argument, and
    /// PersonRisk1 goes first.
    /// </summary>
    public void ComputeRisk2(Risk2 risk2, PersonVO person1, PersonVO person2, HouseholdDfProfile household)
    {
      ComputeRisk1(risk2.PersonRisk1, person1, household, risk2.PersonRisk2);
      ComputeRisk1(risk2.PersonRisk2, person2, household, risk2.PersonRisk1);
    }

    public void ComputeChildRisk(RiskChild riskChild, Guid personId, Guid householdId, Risk1 risk1, Risk2 risk2)
    {
      var personProfile = GetPersonProfile(personId, householdId);
      var householdProfile = GetHouseholdProfile(householdId);
      var person = GetPerson(personId);
      riskChild.Person = person;
      if (personProfile.IsRegisteredSportsman)
        riskChild.PermanentImpairment = (int)CalculationConstants.Instance.GetConstant("REG_SPORT_YES_VALUE");
      else 
        riskChild.PermanentImpairment = (int)CalculationConstants.Instance.GetConstant("REG_SPORT_NO_VALUE");
      // Picks the adult whose figures drive the child's amounts. With one adult it is risk1.
      // Otherwise it is the partner with the lower Income1; on equal income it is PersonRisk1 if
      // female, else PersonRisk2.
      Risk1 person1;
      if (householdProfile.Adults.Count == 1)
      {
        person1 = risk1;
      }
      else if (risk2.PersonRisk1.Income1 == risk2.PersonRisk2.Income1)
      {
        if (risk2.PersonRisk1.Person.Gender == PersonVO.PersonGender.Female)
        {
          person1 = risk2.PersonRisk1;
        }
        else
        {
          person1 = risk2.PersonRisk2;
        }
      }
      else if (risk2.PersonRisk1.Income1 < risk2.PersonRisk2.Income1)
      {
        person1 = risk2.PersonRisk1;
      }
      else
      {
        person1 = risk2.PersonRisk2;
      }

      // The result is the larger of person1.LacksDaily and CHILD_DAILY_COMP_MINIMUM, cast to int.
      // With LacksDaily 347 and a minimum of 300 it is 347.
      riskChild.DailyCompensation = (int)Math.Max(person1.LacksDaily / 10d * 10d, (int)CalculationConstants.Instance.GetConstant("CHILD_DAILY_COMP_MINIMUM"));
      // These two use the DailyCompensation just calculated above.
      riskChild.DailyHospitalizationCompensation = riskChild.DailyCompensation + (int)CalculationConstants.Instance.GetConstant("HOSPITALIZATION_BIAS");
      riskChild.PhysicalDamage = riskChild.DailyCompensation * (int)CalculationConstants.Instance.GetConstant("PHYSICAL_DAMAGE_MULTIPLIER");
      // The same pattern: the larger of person1.LacksYearly2 and the SERIOUS_DISEAE_MINIMUM
      // constant.
      riskChild.SeriousDiseases = (int)Math.Max(person1.LacksYearly2 / 10000d * 10000d, (int)CalculationConstants.Instance.GetConstant("SERIOUS_DISEAE_MINIMUM"));
    }

  }
}
