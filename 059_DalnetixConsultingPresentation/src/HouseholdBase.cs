/*
 * Base view model that holds monthly income, independent monthly income and monthly expense, with
 * MonthlyIncomeTotal as the sum of the two incomes. Because the setters are private, the
 * constructor is the only place the three amounts are set. Each setter skips an equal value and
 * otherwise raises change notifications.
 */
using dalnetix.Client.Presentation.Shared;
using System;
using System.Reactive.Linq;
using ReactiveUI;
using Dalnetix.Consulting.Presentation.Utilities;

namespace Dalnetix.Consulting.Presentation;

public class HouseholdBase : BaseViewModel
{
    private int monthlyIncome;
    private int independentMonthlyIncome;
    private int monthlyExpense;

    /// <summary>
    /// A zero argument matches the field default, so it raises no notification.
    /// </summary>
    public HouseholdBase(int monthlyIncome, int independentMonthlyIncome, int montlhyExpense)
    {
        MonthlyExpense = montlhyExpense;
        MonthlyIncome = monthlyIncome;
        IndependentMonthlyIncome = independentMonthlyIncome;
    }

    public int MonthlyIncome
    {
        get { return monthlyIncome; }
        private set
        {
            if (monthlyIncome == value)
            {
                return;
            }

            monthlyIncome = value;

            // MonthlyIncomeTotal has no backing field, so without this change notification
            // bindings would keep showing the old sum.
            RaisePropertyChanged(nameof(MonthlyIncomeTotal));
            RaisePropertyChanged(nameof(MonthlyIncome));
        }
    }

    public int IndependentMonthlyIncome
    {
        get { return independentMonthlyIncome; }
        private set
        {
            if (independentMonthlyIncome == value)
            {
                return;
            }

            independentMonthlyIncome = value;

            RaisePropertyChanged(nameof(MonthlyIncomeTotal));
            RaisePropertyChanged(nameof(IndependentMonthlyIncome));
        }
    }

    public int MonthlyExpense
    {
        get { return monthlyExpense; }
        private set
        {
            if (monthlyExpense == value)
            {
                return;
            }

            monthlyExpense = value;

            RaisePropertyChanged(nameof(MonthlyExpense));
        }
    }

    public int MonthlyIncomeTotal => MonthlyIncome + IndependentMonthlyIncome;

    /// <summary>
    /// Virtual so that a derived class can supply its own figure; here it returns 0 for any date.
    /// </summary>
    public virtual int CaclulateIncomeToDate(DateTime dateTime)
    {
        return 0;
    }

    internal int CalculateExpenseToDate(DateTime dateTime)
    {
        return 0;
    }
}
