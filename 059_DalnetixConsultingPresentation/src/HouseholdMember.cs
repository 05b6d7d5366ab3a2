/*
 * View model for one household member that holds a name, a birth date, an occupation, an optional
 * person record and the monthly amounts inherited from HouseholdBase. Info, Age and AgeYears are
 * computed on read, so each setter also raises changes for the computed values that depend on it.
 * A missing birth date is replaced by one thirty years before construction, so BirthDate is never
 * null afterwards.
 */
using TelsaVio.Core.Values;
using System;
using ReactiveUI;


namespace Dalnetix.Consulting.Presentation;

/// <summary>
/// Represents a single member of a household.
/// </summary>
public class HouseholdMember : HouseholdBase
{
    private readonly TimeSpan StudentAge = new TimeSpan(15 * 365, 0, 0, 0);
    private PersonVO person;
    private string name;
    private DateTime? birthDate;
    private string occupation;

    public HouseholdMember(
        string name,
        DateTime? birthDate,
        int monthlyIncome,
        int independentMonthlyIncome,
        int monthlyExpense,
        int pensionValue,
        int disabilityPensionValue,
        string occupation,
        PersonVO person = null)
        : base(monthlyIncome, independentMonthlyIncome, monthlyExpense)
    {
        Occupation = occupation;
        Person = person;
        Name = name;
        if (birthDate.HasValue)
        {
            BirthDate = birthDate;
        }
        else
        {
            // Uses local time at construction, so the resulting age starts at about 30 and grows
            // with the clock.
            BirthDate = DateTime.Now.AddYears(-30);
        }
    }

    public PersonVO Person
    {
        get { return person; }
        private set
        {
            if (Equals(person, value))
            {
                return;
            }

            person = value;

            RaisePropertyChanged(nameof(Person));
        }
    }

    public string Name
    {
        get { return name; }
        private set
        {
            if (string.Equals(name, value))
            {
                return;
            }

            name = value;

            RaisePropertyChanged(nameof(Info));
            RaisePropertyChanged(nameof(Name));
        }
    }

    /// <summary>
    /// Formats the name, the birth date as day.month.year and the occupation, separated by commas;
    /// bindings see it change only through the setters that raise its notification.
    /// </summary>
    public string Info => string.Format("{0}, {1:dd.MM.yyyy}, {2}", Name, BirthDate, Occupation);

    public DateTime? BirthDate
    {
        get { return birthDate; }
        private set
        {
            if (Equals(BirthDate, value))
            {
                return;
            }

            birthDate = value;

            RaisePropertyChanged(nameof(Info));
            RaisePropertyChanged(nameof(Age));
            RaisePropertyChanged(nameof(AgeYears));
            RaisePropertyChanged(nameof(BirthDate));
        }
    }

    public TimeSpan? Age
    {
        get
        {
            // Recomputed from the current time on every read, so the value drifts with no change
            // notification.
            return BirthDate.HasValue
                ? DateTime.Now - BirthDate.Value
                : (TimeSpan?)null;
        }
    }

    public int AgeYears
    {
        get
        {
            // Adds the age span to the first day of year 1 and subtracts 1 from the resulting
            // year: an age of 365 days lands on the first day of year 2, which gives 1.
            return Age.HasValue
                        ? (new DateTime(1, 1, 1) + Age).Value.Year - 1
                        : 0;
        }
    }

    public string Occupation
    {
        get { return occupation; }
        set
        {
            if (string.Equals(occupation, value))
            {
                return;
            }

            occupation = value;

            RaisePropertyChanged(nameof(Info));
            RaisePropertyChanged(nameof(Occupation));
        }
    }
}
