/*
 * Holds the pension figures for one person: pension age, expected and early pension amounts, the
 * shortfall and the monthly savings needed, plus the client's choices about early pension and rent
 * income. Each setter raises PropertyChanged only when the value really changes. Save and
 * SaveIsRentIncomeConsidered write those choices through RiskParameterBase.SaveDfProfileValue,
 * keyed by Person.Id, so Person must be set before either is called.
 */
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace Dalnetix.Consulting.Business.RisksAndPensions
{
  public class Pension : ResultBase
  {
    /// <summary>
    /// The person set here is the owner whose Id every save writes under.
    /// </summary>
    public Pension(PersonVO person)
    {
      Person = person;
    }

    [ProfileValue("Q", Label = "Věk odchodu do důchodu")]
    public int PensionAge
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    [ProfileValue("R", Label = "Starobní důchod")]
    public int PensionValue
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    [ProfileValue("S", Label = "Starobní důchod při předdůchodu")]
    public int EarlyPensionValue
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
    /// Nullable, so an unset choice stays distinct from zero.
    /// </summary>
    [ProfileValue("PLP", Label = "Počet let v důchodu")]
    public int? PensionYears
    {
      get;
      set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }
    
    [ProfileValue("T", Label = "Chybí na PLP let penze")]
    public int LacksPension
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }
    
    [ProfileValue("U", Label = "Měsíční spořící částka")]
    public int MonthlySavings
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }
    
    [ProfileValue("CHD", Label = "Chci mít důchod")]
    public int? RequiredPensionValue
    {
      get;
      set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }
    
    /// <summary>
    /// RequiredPensionMin and RequiredPensionMax carry no ProfileValue attribute, unlike the
    /// properties around them.
    /// </summary>
    public int RequiredPensionMin
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    public int RequiredPensionMax
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    [ProfileValue("CHPD", Label = "Chci využít předdůchodu")]
    public bool? IsEarlyPensionRequired
    {
      get;
      set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    [ProfileValue("CHAP", Label = "Zohlednit výnos z pronájmu")]
    public bool? IsRentIncomeConsidered
    {
      get;
      set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    [ProfileValue("PLPD", Label = "Počet let předdůchodu")]
    public int? EarlyPensionYears
    {
      get;
      set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Fixed choice lists: 5 to 25 years in steps of five, and 2 to 5 years of early pension.
    /// </summary>
    public List<int> YearsOfPension { get; } = [5, 10, 15, 20, 25];
    public List<int> YearsOfEarlyPension { get; } = [2, 3, 4, 5];

    /// <summary>
    /// Writes three answers for Person.Id. The early-pension flag becomes "Ano" or "Ne", and null
    /// counts as "Ne". The early-pension years and the required pension become text, with "0" when
    /// unset. With no Person nothing is written, and the rent-income choice is not saved here.
    /// </summary>
    public void Save(UserVO changeUser)
    {
      if (Person == null) return;
      RiskParameterBase.SaveDfProfileValue("PENZE_CHCI_PREDDUCHOD", Person.Id, IsEarlyPensionRequired == true ? "Ano" : "Ne", changeUser);
      RiskParameterBase.SaveDfProfileValue("PENZE_POCLET_PREDDUCHOD", Person.Id, EarlyPensionYears.HasValue ? EarlyPensionYears.Value.ToString() : "0", changeUser);
      RiskParameterBase.SaveDfProfileValue("PENZE_CHCI_DUCHOD", Person.Id, RequiredPensionValue.HasValue ? RequiredPensionValue.Value.ToString() : "0", changeUser);
    }

    /// <summary>
    /// Saves only the rent-income choice, mapping true to "Ano" and false or null to "Ne". Person
    /// must already be set, since its Id is read directly.
    /// </summary>
    public void SaveIsRentIncomeConsidered(UserVO changeUser)
    {
      RiskParameterBase.SaveDfProfileValue("PENZE_ZVPRONAJEM", Person.Id, IsRentIncomeConsidered == true ? "Ano" : "Ne", changeUser);
    }
  }
}
