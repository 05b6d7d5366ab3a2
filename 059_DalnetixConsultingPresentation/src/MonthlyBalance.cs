/*
 * View model for one calendar month that holds the month's income and expense totals, the marker
 * items for each, and a month label. The date passed in is used only to build Day. Every setter
 * skips a value equal to the current one before it notifies bindings.
 */
using dalnetix.Client.Presentation.Shared;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using ReactiveUI;
using Dalnetix.Consulting.Presentation.Simulation;

namespace Dalnetix.Consulting.Presentation
{
    public class MonthlyBalance : BaseViewModel
    {
        private DateTime date;
        private int monthlyIncome;
        private int monthlyExpense;
        private List<MarkerItem> expenseItems;
        private List<MarkerItem> incomeItems;
        private string day;

        public MonthlyBalance(DateTime date)
        {
            this.date = date;
            // The slash in the format is replaced by the current culture's date separator, so the
            // label can differ between cultures.
            Day = this.date.ToString("MM/yyyy");
            // Both lists start empty, so bindings never see null unless a caller assigns it.
            this.IncomeMarkerItems = new List<MarkerItem>();
            this.ExpenseMarkerItems = new List<MarkerItem>();
        }

        public int MonthlyIncome
        {
            get { return monthlyIncome; }
            set
            {
                if (monthlyIncome == value)
                {
                    return;
                }
                this.RaiseAndSetIfChanged(ref monthlyIncome, value);
                RaisePropertyChanged(nameof(MonthlyIncome));
            }
        }

        public int MonthlyExpense
        {
            get { return monthlyExpense; }
            set
            {
                if (monthlyExpense == value)
                {
                    return;
                }
                this.RaiseAndSetIfChanged(ref monthlyExpense, value);
                RaisePropertyChanged(nameof(MonthlyExpense));
            }
        }

        public List<MarkerItem> ExpenseMarkerItems
        {
            get { return expenseItems; }
            set
            {
                // Compared by reference, so adding items to or removing them from the current list
                // raises no change; a new list must be assigned to refresh bindings.
                if (Equals(ExpenseMarkerItems, value))
                {
                    return;
                }

                expenseItems = value;

                RaisePropertyChanged(nameof(ExpenseMarkerItems));
            }
        }

        public List<MarkerItem> IncomeMarkerItems
        {
            get { return incomeItems; }
            set
            {
                if (Equals(IncomeMarkerItems, value))
                {
                    return;
                }

                incomeItems = value;

                RaisePropertyChanged(nameof(IncomeMarkerItems));
            }
        }

        public string Day
        {
            get { return day; }
            set
            {
                if (string.Equals(day, value))
                {
                    return;
                }

                this.RaiseAndSetIfChanged(ref day, value);
                RaisePropertyChanged(nameof(Day));
            }
        }
    }
}
