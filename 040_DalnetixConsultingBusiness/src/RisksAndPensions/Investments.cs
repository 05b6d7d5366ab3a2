/*
 * Holds the inputs of a savings calculation, the target value and the years, plus one instance of
 * each option. It raises PropertyChanged when an input or the selection changes. Calculate hands
 * the same two inputs to every option, and each option stores its own MonthlyAmount, so results
 * are read from the options afterwards. Changing Value or YearsOfInvestment does not recalculate
 * by itself.
 */
using Dalnetix.Core.Values;
using Dalnetix.Core.Values.Consulting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Dalnetix.Consulting.Business.RisksAndPensions
{
    public class Investments : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        private double _value;
        private double _yearsOfInvestment;
        private InvestmentType _selectedInvestmentType;

        private List<InvestmentType> investmentTypes = new();

        public List<InvestmentType> InvestmentTypes => investmentTypes;

        public double Value
        {
            get { return _value; }
            // Raises PropertyChanged only when the new value differs from the stored one.
            set { if (_value != value) { _value = value; NotifyPropertyChanged(nameof(Value)); } }
        }

        public double YearsOfInvestment
        {
            get { return _yearsOfInvestment; }
            set { if (_yearsOfInvestment != value) { _yearsOfInvestment = value; NotifyPropertyChanged(nameof(YearsOfInvestment)); } }
        }

        public Investments()
        {
            investmentTypes.Add(new InvestmentTypeNone());
            investmentTypes.Add(new InvestmentSavingAccount());
            investmentTypes.Add(new InvestmentHousingSaving());
            investmentTypes.Add(new InvestmentPensionSaving());
            investmentTypes.Add(new InvestmentBondsFund());
            investmentTypes.Add(new InvestmentBalancedFund());
            investmentTypes.Add(new InvestmentStockFund());
            
            // Starts with the no-rate option selected. The setter raises PropertyChanged here, but
            // no handler can be attached yet.
            SelectedInvestmentType = investmentTypes.First();
        }

        public void Calculate()
        {
            foreach(var investmentType in InvestmentTypes)
            {
                // Every option is recalculated, not just the selected one, so switching the
                // selection needs no new calculation.
                investmentType.CalculateAmount(Value, YearsOfInvestment);
            }
        }

        public InvestmentType SelectedInvestmentType
        {
            get { return _selectedInvestmentType; }
            set { if (!Object.Equals(_selectedInvestmentType, value)) { _selectedInvestmentType = value; NotifyPropertyChanged(nameof(SelectedInvestmentType)); } }
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
