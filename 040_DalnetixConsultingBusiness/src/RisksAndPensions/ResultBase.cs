/*
 * Base for the risk and pension result models: shared income, expenses, gross income and
 * calculation-base figures, plus the person they belong to, all reported through
 * INotifyPropertyChanged. Every setter returns early on an equal value, so assigning the same
 * value twice raises no event.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace Dalnetix.Consulting.Business.RisksAndPensions
{
  public class ResultBase : INotifyPropertyChanged
  {
    private PersonVO person;

    public event PropertyChangedEventHandler PropertyChanged;

    [ProfileValue("A1", Label = "Příjem")]
    public int Income1
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }
    
    [ProfileValue("A1P", Label = "Příjem")]
    public int Income1Pension
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    [ProfileValue("AL1", Label = "Příjem započítatelný")]
    public int IncomeLegal
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }

    [ProfileValue("B", Label = "Výdaje celkem")]
    public int Expenses
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }
    
    public double GrossIncome
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }
    
    public double CalculationBase
    {
      get; set
      {
        if (field == value)
          return;
        field = value;
        OnPropertyChanged();
      }
    }
    
    public virtual PersonVO Person
    {
      get => person;
      set
      {
        // Compared with Equals rather than ==, so any Equals override on PersonVO decides whether
        // the event fires.
        if (Equals(person, value))
          return;
        person = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// CallerMemberName supplies the calling property's name, so setters call this with no
    /// argument. The null-conditional call does nothing when no handler is attached.
    /// </summary>
    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
