/*
 * Risk-coverage result for one person: income to secure, outstanding loans, and monthly, daily and
 * yearly shortfalls for death, disability, incapacity and hospitalization. Assigning
 * PersonWithProfile triggers Load, which refreshes that person's profile and rebuilds
 * RiskParameters with fifteen parameters read from it. The UserVO given to the constructor is kept
 * and passed into every parameter a reload creates, so all of them carry the same change user.
 */
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace Dalnetix.Consulting.Business.RisksAndPensions
{
  public class Risk1 : ResultBase
  {
    /// <summary>
    /// Written only by the PersonWithProfile setter, so every change of person goes through a
    /// reload.
    /// </summary>
    private PersonWithProfile personWithProfile;
    private readonly UserVO changeUser;
    /// <summary>
    /// Created once and reused. Load clears and refills it rather than replacing it, so a reference
    /// taken from RiskParameters stays the live list.
    /// </summary>
    private readonly PersonYesNoCollection riskParameters = new();

    public Risk1(UserVO changeUser)
    {
      this.changeUser = changeUser;
    }

    public PersonWithProfile PersonWithProfile
    {
      get => personWithProfile;
      // Does nothing for the same value. Otherwise it raises PropertyChanged before Load runs, so
      // handlers of that event still see the previous parameters. Setting null leaves the list
      // empty.
      set
      {
        if (personWithProfile == value) return;
        personWithProfile = value;
        OnPropertyChanged();
        Load(changeUser);
      }
    }

    /// <summary>
    /// The list is cleared first, so a null person ends with no parameters. Otherwise an unset
    /// DisabilityDegree defaults to the last entry of DisabilityDegrees, which is 3. The profile is
    /// then refreshed, and the parameters are added in a fixed order under the profile's OwnerId.
    /// </summary>
    private void Load(UserVO changeUser)
    {
      RiskParameters.Collection.Clear();
      if (personWithProfile == null) return;
      if (DisabilityDegree == null) DisabilityDegree = DisabilityDegrees.Last();
      // The refresh must come before the Add calls, because Add reads each Name and Value from
      // this profile.
      personWithProfile.Profile.RefreshProfile();
      RiskParameters.Collection.Clear();
      RiskParameters.Add(new RiskParameter("RIZIKA_SMRT_NEMOC", personWithProfile.Profile.OwnerId, changeUser), personWithProfile.Profile);
      RiskParameters.Add(new RiskParameter("RIZIKA_SMRT_ÚRAZ", personWithProfile.Profile.OwnerId, changeUser), personWithProfile.Profile);
      RiskParameters.Add(new RiskParameter("RIZIKA_SMRT_DOPRAVNI_NEHODA", personWithProfile.Profile.OwnerId, changeUser), personWithProfile.Profile);
      // The only parameter of the degree-list type; all the others are plain RiskParameter.
      RiskParameters.Add(new RiskParameterListDegrees("RIZIKA_INVALIDITA_STUPEN", personWithProfile.Profile.OwnerId, changeUser), personWithProfile.Profile);
      RiskParameters.Add(new RiskParameter("RIZIKA_INVALIDITA_NEMOC", personWithProfile.Profile.OwnerId, changeUser), personWithProfile.Profile);
      RiskParameters.Add(new RiskParameter("RIZIKA_INVALIDITA_URAZ", personWithProfile.Profile.OwnerId, changeUser), personWithProfile.Profile);
      RiskParameters.Add(new RiskParameter("RIZIKA_PRACNESCH_3TYDEN", personWithProfile.Profile.OwnerId, changeUser), personWithProfile.Profile);
      RiskParameters.Add(new RiskParameter("RIZIKA_PRACNESCH_1MESIC", personWithProfile.Profile.OwnerId, changeUser), personWithProfile.Profile);
      RiskParameters.Add(new RiskParameter("RIZIKA_PRACNESCH_2MESIC", personWithProfile.Profile.OwnerId, changeUser), personWithProfile.Profile);
      RiskParameters.Add(new RiskParameter("RIZIKA_PRACNESCH_RIZIKTEHU", personWithProfile.Profile.OwnerId, changeUser), personWithProfile.Profile);
      RiskParameters.Add(new RiskParameter("RIZIKA_URAZ_TRVALE_NASLEDKY", personWithProfile.Profile.OwnerId, changeUser), personWithProfile.Profile);
      RiskParameters.Add(new RiskParameter("RIZIKA_URAZ_DROBNY_URAZ", personWithProfile.Profile.OwnerId, changeUser), personWithProfile.Profile);
      RiskParameters.Add(new RiskParameter("RIZIKA_URAZ_DELSI_DOBA_LECENI", personWithProfile.Profile.OwnerId, changeUser), personWithProfile.Profile);
      RiskParameters.Add(new RiskParameter("RIZIKA_VAZNA_ONEMOCNENI", personWithProfile.Profile.OwnerId, changeUser), personWithProfile.Profile);
      RiskParameters.Add(new RiskParameter("RIZIKA_POBYT_V_NEMOCNICI", personWithProfile.Profile.OwnerId, changeUser), personWithProfile.Profile);
    }

    /// <summary>
    /// Returns the same collection instance for the object's lifetime; only its contents change on
    /// reload.
    /// </summary>
    public PersonYesNoCollection RiskParameters => riskParameters;

    [ProfileValue("C", Label = "Zajišťované příjmy")]
    public int IncomeToSecure
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }
    
    [ProfileValue("NUP", Label = "Nesplacené úvěry, půjčky")]
    public int OutstandingLoanAndCredit
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    [ProfileValue("D", Label = "Chybí v případě smrti")]
    public int LacksInCaseOfDeath
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    [ProfileValue("SD", Label = "Sirotčí důchod - stát")]
    public int OrphanPensionByState
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    [ProfileValue("E", Label = "Invalidní důchod - stát")]
    public int DisabilityPensionByState
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    [ProfileValue("F", Label = "Chybí měsíčně")]
    public int LacksMonthly
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    [ProfileValue("G", Label = "Chybí do penze")]
    public int LacksYearlyTillPension
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    [ProfileValue("H", Label = "Pracovní nechopnost - stát")]
    public int IncapacityByState
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    [ProfileValue("I", Label = "Chybí denně")]
    public int LacksDaily
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }
    [ProfileValue("J", Label = "Chybí včetně hospitalizace")]
    public int LacksIncludingHospitalization
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }
    
    [ProfileValue("K", Label = "Chybí za rok")]
    public int LacksYearly2
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Nullable, and unlike DisabilityDegree it gets no default in Load.
    /// </summary>
    [ProfileValue("N", Label = "Chybí za x let v případě smrti")]
    public int? YearsOfLackInCaseOfDeath
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Stays null until a person is loaded, when Load sets it to 3 if it is still unset. A degree
    /// already chosen is kept across reloads.
    /// </summary>
    [ProfileValue("SI", Label = "Stupeň invalidity")]
    public int? DisabilityDegree
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// A plain bool with no ProfileValue attribute, while Pension keeps the same choice as a
    /// nullable bool.
    /// </summary>
    public bool IsRentIncomeConsidered
    {
      get; set
      {
        if (field == value) return;
        field = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Load takes the last entry as the default degree, so reordering this list changes that
    /// default.
    /// </summary>
    public List<int> DisabilityDegrees { get; } = [1, 2, 3];

    /// <summary>
    /// Fixed choices of 5 to 25 years in steps of five.
    /// </summary>
    public List<int> YearsOfLackInCaseOfDeathList { get; } = [5, 10, 15, 20, 25];
  }
}
