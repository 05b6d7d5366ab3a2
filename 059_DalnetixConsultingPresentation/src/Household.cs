/*
 * View model for a whole household that adds shared monthly income, independent income and
 * expenses, a name, an institution and a consultant owner to the monthly amounts kept by
 * HouseholdBase. The constructor hands the first three amounts to the base class and sets the
 * common ones through protected setters, so later only this class and derived classes can change
 * them. Every setter ignores an equal value and otherwise raises a change for its property, plus a
 * change for the computed total when an income part changes.
 */
using TelsaVio.Core.Values;
using System;
using System.Reactive.Linq;
using ReactiveUI;

namespace Dalnetix.Consulting.Presentation;

public class Household : HouseholdBase
{
    /// <summary>
    /// Set once in the constructor and exposed read-only through Institution.
    /// </summary>
    private readonly InstitutionVO institution;
    private int commonMonthlyIncome;
    private int commonMonthlyIndependentIncome;
    private int commonMonthlyExpenses;
    private string name;
    private PersonVO consultantOwner;
    private UserVO consultantOwnerUser;

    public InstitutionVO Institution { get { return institution; } }

    public Household(
        string name,
        InstitutionVO institution,
        int monthlyIncome = 0,
        int independentMonthlyIncome = 0,
        int monthlyExpense = 0,
        int commonMonthlyIncome = 0,
        int commonIndependentMonthlyIncome = 0,
        int commonMonthlyExpense = 0)
        : base(monthlyIncome, independentMonthlyIncome, monthlyExpense)
    {
        this.institution = institution;
        Name = name;
        CommonMonthlyExpenses = commonMonthlyExpense;
        CommonMonthlyIncome = commonMonthlyIncome;
        CommonMonthlyIndependentIncome = commonIndependentMonthlyIncome;
    }

    /// <summary>
    /// Computed on each read with no backing field; for example, 20000 common income and 5000
    /// independent income give 25000, which is why both income setters raise its change.
    /// </summary>
    public int CommonMonthlyIncomeTotal => CommonMonthlyIncome + CommonMonthlyIndependentIncome;
    public int CommonMonthlyIncome
    {
        get { return commonMonthlyIncome; }
        protected set
        {
            if (commonMonthlyIncome == value)
            {
                return;
            }

            commonMonthlyIncome = value;

            RaisePropertyChanged(nameof(CommonMonthlyIncomeTotal));
            RaisePropertyChanged(nameof(CommonMonthlyIncome));
        }
    }

    public int CommonMonthlyIndependentIncome
    {
        get { return commonMonthlyIndependentIncome; }
        protected set
        {
            if (commonMonthlyIndependentIncome == value)
            {
                return;
            }

            commonMonthlyIndependentIncome = value;

            RaisePropertyChanged(nameof(CommonMonthlyIncomeTotal));
            RaisePropertyChanged(nameof(CommonMonthlyIndependentIncome));
        }
    }

    public int CommonMonthlyExpenses
    {
        get { return commonMonthlyExpenses; }
        protected set
        {
            if (commonMonthlyExpenses == value)
            {
                return;
            }

            commonMonthlyExpenses = value;

            RaisePropertyChanged(nameof(CommonMonthlyExpenses));
        }
    }

    public string Name
    {
        get { return name; }
        private set
        {
            // Name has only a private setter, so after construction it stays as given; passing
            // null leaves it null and raises no change.
            if (string.Equals(name, value))
            {
                return;
            }

            name = value;

            RaisePropertyChanged(nameof(Name));
        }
    }

    public PersonVO ConsultantOwner
    {
        get { return consultantOwner; }
        set
        {
            // Static Equals handles a null on either side before it compares the objects.
            if (Equals(consultantOwner, value))
            {
                return;
            }
            consultantOwner = value;
            RaisePropertyChanged(nameof(ConsultantOwner));
        }
    }

    public UserVO ConsultantOwnerUser
    {
        get { return consultantOwnerUser; }
        set
        {
            if (Equals(consultantOwnerUser, value))
            {
                return;
            }
            consultantOwnerUser = value;
            RaisePropertyChanged(nameof(ConsultantOwnerUser));
        }
    }

    /// <summary>
    /// Returns 0 whatever date is passed, the same as the base class.
    /// </summary>
    public override int CaclulateIncomeToDate(DateTime dateTime)
    {
        return 0;
    }
}
