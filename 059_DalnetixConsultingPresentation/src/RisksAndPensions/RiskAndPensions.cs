/*
 * Holds the risk, pension and investment figures for one household as a single shared view model
 * and recomputes them from the household profile. Calculate loads the profile by the household's
 * institution id and fills either the one-adult objects or the two-adult ones. It feeds each
 * pension shortfall into an investment calculation, then rebuilds per-child risks that read both
 * adult risk objects. Clear must run before Calculate, because only Clear assigns pension1 and
 * pension2, and Clear needs Person to be set.
 */
using Dalnetix.Consulting.Business;
using Dalnetix.Consulting.Business.RisksAndPensions;

using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using dalnetix.Client.Presentation.Shared;

namespace Dalnetix.Consulting.Presentation.RisksAndPensions;

public class RiskAndPensions: BaseViewModel
{
    /// <summary>
    /// Built once when the type is first used, with the current user's values, so a signed-in user
    /// must exist by then.
    /// </summary>
    private static readonly RiskAndPensions
        instance = new RiskAndPensions(AppSession.Instance.CurrentUser.Values);

    public static RiskAndPensions Instance => instance;

    private HouseholdMember person;
    public HouseholdMember Person
    {
          get => person;
          set
          {
              // Skips the change notification when the same value is assigned again.
              if (Equals(person, value))
                  return;
              person = value;
              RaisePropertyChanged("Person");
          }
    }

    private Household household;
    public Household Household
    {
        get => household;
        set
        {
            if (Equals(household, value))
                return;
            household = value;
            RaisePropertyChanged("Household");
        }
    }

    readonly Risk1 risk1;
    public Risk1 Risk1 => risk1;

    readonly Risk2 risk2;
    public Risk2 Risk2 => risk2;

    readonly List<RiskChild> riskChildren = new();
    public List<RiskChild> RiskChildren => riskChildren;

    Pension pension1;
    public Pension Pension1 => pension1;

    Pension pension2;
    public Pension Pension2 => pension2;

    Investments investments1 = new Investments();
    public Investments Investments1 => investments1;

    Investments investments2 = new Investments();
    public Investments Investments2 => investments2;

    private RiskAndPensions(UserVO changeUser)
    {
        risk1 = new Risk1(changeUser);
        risk2 = new Risk2(changeUser);
    }

    public void Calculate()
    {
       var householdProfile = RiskAndPensionsService.Instance.
          GetHouseholdProfile(Household.Institution.Id);

       // An empty adult list raises an ArgumentException; with more than two adults, only the
       // first two are used.
       if (!householdProfile.Adults.Any())
           throw new ArgumentException("No adults in household");

        if (householdProfile.Adults.Count == 1)
        {
            // With one adult, the second-person fields are nulled so figures from an earlier
            // two-adult run don't linger.
            risk2.PersonRisk1.PersonWithProfile = null!;
            risk2.PersonRisk2.PersonWithProfile = null!;

            risk2.PersonRisk1.Person = null!;
            risk2.PersonRisk2.Person = null!;

            pension2.Person = null!;

            risk1.PersonWithProfile = householdProfile.Adults[0];

            RiskAndPensionsService.Instance.ComputeRisk1(risk1, householdProfile.Adults[0].PersonVO, householdProfile, null!);
            RiskAndPensionsService.Instance.ComputePension(pension1, householdProfile.Adults[0].PersonVO, householdProfile);

            // Years left to invest are the pension age minus the current age, and the amount to
            // cover is the pension shortfall.
            investments1.YearsOfInvestment = pension1.PensionAge - 
                                              GetYears(pension1.Person.BirthDate);
            investments1.Value = pension1.LacksPension;
            InvestmentsService.Instance.Calculate(investments1);
            // The monthly amount of whichever investment type the calculation selected becomes the
            // pension's monthly savings.
            pension1.MonthlySavings = investments1.SelectedInvestmentType.MonthlyAmount;
        }
        else
        {
            // The reverse case: the single-adult risk is emptied before the two-adult risk is
            // filled.
            risk1.PersonWithProfile = null!;
            risk1.Person = null!;

            risk2.PersonRisk1.PersonWithProfile = householdProfile.Adults[0];
            risk2.PersonRisk2.PersonWithProfile = householdProfile.Adults[1];

            RiskAndPensionsService.Instance.ComputeRisk2(risk2, householdProfile.Adults[0].PersonVO,
            householdProfile.Adults[1].PersonVO, householdProfile);

            RiskAndPensionsService.Instance.ComputePension(pension1, householdProfile.Adults[0].PersonVO,
                householdProfile);

            RiskAndPensionsService.Instance.ComputePension(pension2,
            householdProfile.Adults[1].PersonVO, householdProfile);

            investments1.YearsOfInvestment = pension1.PensionAge - 
                                             GetYears(pension1.Person.BirthDate);
            investments1.Value = pension1.LacksPension;

            investments2.YearsOfInvestment = pension2.PensionAge - 
                                             GetYears(pension2.Person.BirthDate);
            investments2.Value = pension2.LacksPension;

            // Both investments get their inputs before either is calculated; each result is
            // written back to its own pension.
            InvestmentsService.Instance.Calculate(investments1);
            pension1.MonthlySavings = investments1.SelectedInvestmentType.MonthlyAmount;

            InvestmentsService.Instance.Calculate(investments2);
            pension2.MonthlySavings = investments2.SelectedInvestmentType.MonthlyAmount;
        }

        // Rebuilt on every run, so RiskChildren[i] lines up with Children[i] in the next loop.
        RiskChildren.Clear();
        foreach(var child in householdProfile.Children)
        {
            var riskChild = new RiskChild(child, AppSession.Instance.CurrentUser.Values);
            RiskChildren.Add(riskChild);
        }

        for (int i = 0; i < RiskChildren.Count; i++)
        {
            var riskChild = RiskChildren[i];
            var child = householdProfile.Children[i];
            // Each child risk receives both adult risk objects, one of which was nulled out above.
            RiskAndPensionsService.Instance.ComputeChildRisk(riskChild, 
            child.PersonVO.Id, Household.Institution.Id, risk1, risk2);
        }
    }

    public void Clear()
    {
        // Both pensions start from the same household member; Calculate then computes each for its
        // own adult.
        pension1 = new Pension(Person.Person);
        pension2 = new Pension(Person.Person);

        investments1 = new Investments();
        investments2 = new Investments();
    }

    internal int GetYears(DateTime? date)
    {
        if (date == null)
            return 0;

        // Counts calendar years only: a birth date in a year forty years back gives 40 even if the
        // birthday is still ahead. A missing date gives 0.
        return DateTime.Now.Year - date!.Value.Year;
    }
}
