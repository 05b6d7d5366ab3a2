/*
 * Shared helpers for the risk and pension services. They load person and household profiles and
 * person records. They also provide the numeric steps that turn net income into gross income and a
 * calculation base, and that give a pension age, using values from CalculationConstants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace Dalnetix.Consulting.Business.RisksAndPensions
{
  public class RiskAndPensionsServiceBase
  {
    protected UserDfProfile GetPersonProfile(Guid personId, Guid householdId)
    {
      return new UserDfProfile(personId, householdId);
    }

    public HouseholdDfProfile GetHouseholdProfile(Guid householdId)
    {
      return new HouseholdDfProfile(householdId);
    }

    /// <summary>
    /// Builds a PersonVO holding only the id, has PersonDO.Instance.find fill it, and returns that
    /// same instance.
    /// </summary>
    protected PersonVO GetPerson(Guid personId)
    {
      var person = new PersonVO(personId);
      PersonDO.Instance.find(person);
      return person;
    }

    /// <summary>
    /// Age 65, 2 early years, start age 20 and 1.5 percent give (65 − 2 − 20) × 1.5 = 64.5.
    /// </summary>
    protected double CaclulatePercentAssesment(int age, double avgAgeStartPensionInsurance, double csszPercent, double earlyYears = 0)
    {
      return (age - earlyYears - avgAgeStartPensionInsurance) * csszPercent;
    }

    /// <summary>
    /// Solves net = gross × (W_SUPER_GROSS − W_TAX × W_SUPER_GROSS − W_HEALTH_CARE − W_SOCIAL_CARE)
    /// + W_TAX_DISCOUNT for gross.
    /// </summary>
    protected double CalculateGrossIncome(double netIncome)
    {
      return (netIncome - CalculationConstants.Instance.GetConstant("W_TAX_DISCOUNT")) /
             (CalculationConstants.Instance.GetConstant("W_SUPER_GROSS") -
             CalculationConstants.Instance.GetConstant("W_TAX") *
             CalculationConstants.Instance.GetConstant("W_SUPER_GROSS") -
             CalculationConstants.Instance.GetConstant("W_HEALTH_CARE") -
             CalculationConstants.Instance.GetConstant("W_SOCIAL_CARE"));
    }

    protected double CalculateBase(double grossIncome)
    {
      return CalculateReduction(grossIncome, CalculationConstants.Instance.GetCalculationBaseTable());
    }

    protected int CalculatePensionAge(PersonVO person, HouseholdDfProfile householdProfile)
    {
      int pensionAge = 0;
      var pensionAgeTable = CalculationConstants.Instance.GetPensionAgeTable();
      // With no birth date, the current year is used as the table key.
      int year = person.BirthDate.HasValue ? person.BirthDate.Value.Year : DateTime.Now.Year;
      var pensionAgeRecord = pensionAgeTable[year];
      if (person.Gender == PersonVO.PersonGender.Female)
      {
        // Only the female age depends on the number of children in the household.
        pensionAge = pensionAgeRecord.GetFemaleAge(householdProfile.Children.Count());
      }
      else
      {
        pensionAge = pensionAgeRecord.MaleAge;
      }

      return pensionAge;
    }

    /// <summary>
    /// Applies tiered rates. Each key is a tier's upper bound and its value is the rate for the
    /// part of the input inside that tier, and SortedDictionary keeps keys ascending. With {10000:
    /// 1.0, 20000: 0.5} and an input of 15000, the tiers give 10000 + 5000 × 0.5 = 12500. Input
    /// above the largest key adds nothing.
    /// </summary>
    protected double CalculateReduction(double numberToBeReduced, SortedDictionary<double, double> reductionTable)
    {
      var reducedNum = 0.0;
      double lastMaxVal = 0;
      foreach (var key in reductionTable)
      {
        var limitRange = key.Key - lastMaxVal;
        var usedRangeNum = Math.Min(numberToBeReduced, limitRange);
        reducedNum += usedRangeNum * key.Value;
        numberToBeReduced -= limitRange;
        lastMaxVal = key.Key;
        if (numberToBeReduced <= 0)
          break;
      }
      return reducedNum;
    }
  }
}
