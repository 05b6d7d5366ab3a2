// Stand-in for Infragistics.Win.UltraWinCalcManager and Infragistics.Win.CalcEngine (Infragistics
// Windows Forms formula calculation): the calc manager component, its settings, named references
// and error events, and the formula value type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.CalcEngine;

namespace Infragistics.Win.CalcEngine
{
    public interface IFormulaValueConverter
    {
        object ConvertFromUltraCalcValue(UltraCalcValue formulaResult, object context);
        UltraCalcValue ConvertToUltraCalcValue(object cellValue, object context);
    }

    public class UltraCalcValue
    {
        public UltraCalcValue(object value) { Value = value; }

        public object Value { get; }
        public bool IsError => Value is UltraCalcErrorValue;

        public bool IsNull => Value == null;
        public bool IsDBNull => Value is DBNull;
        public bool IsDateTime => Value is DateTime;

        public double ToDouble(IFormatProvider provider) => Convert.ToDouble(Value, provider);
        public decimal ToDecimal() => Convert.ToDecimal(Value);
        public DateTime ToDateTime(IFormatProvider provider) => Convert.ToDateTime(Value, provider);
        public string ToString(IFormatProvider provider) => Convert.ToString(Value, provider);

        public UltraCalcErrorValue ToErrorValue() => Value as UltraCalcErrorValue;
    }

    /// <summary>The error a formula evaluated to.</summary>
    public class UltraCalcErrorValue
    {
        public UltraCalcErrorValue(string message) { Message = message; }
        public string Message { get; }
    }

    public class UltraCalcException : Exception
    {
        public UltraCalcException() { }
        public UltraCalcException(string message) : base(message) { }
    }
}

namespace Infragistics.Win.UltraWinCalcManager
{
    public enum CalcErrorIconAlignment { Default }
    public enum CalcFrequency { Synchronous, Asynchronous, Manual }

    /// <summary>
    /// The calculation engine of the grids and editors. The stand-in evaluates a formula of plain
    /// arithmetic with System.Data's expression evaluator (a formula it cannot read throws
    /// UltraCalcException, as the screens expect); references into grids are not resolved.
    /// </summary>
    public class UltraCalcManager : Component
    {
        private readonly Dictionary<object, CalcSettings> _settings = new Dictionary<object, CalcSettings>();

        public UltraCalcManager() { }
        public UltraCalcManager(IContainer container) { container?.Add(this); }

        public int AsynchronousCalcDuration { get; set; }
        public int AsynchronousCalcInterval { get; set; }
        public CalcFrequency CalcFrequency { get; set; }
        public object ContainingControl { get; set; }
        public bool DeferredCalculationsEnabled { get; set; }
        public NamedReferencesCollection NamedReferences { get; } = new NamedReferencesCollection();

        public event EventHandler CalculationsCompleted;
        /// <summary>
        /// None of the formula error events is raised by this stub; the Infragistics calc manager
        /// raises them when a formula fails.
        /// </summary>
        public event FormulaCalculationErrorEventHandler FormulaCalculationError;
        public event FormulaCircularityErrorEventHandler FormulaCircularityError;
        public event FormulaCalculationErrorEventHandler FormulaReferenceError;
        public event FormulaSyntaxErrorEventHandler FormulaSyntaxError;

        public UltraCalcValue Calculate(string formula)
        {
            if (string.IsNullOrWhiteSpace(formula)) return new UltraCalcValue(null);
            try
            {
                return new UltraCalcValue(new System.Data.DataTable().Compute(formula, null));
            }
            catch (Exception ex) when (ex is System.Data.EvaluateException || ex is System.Data.SyntaxErrorException)
            {
                throw new UltraCalcException(ex.Message);
            }
        }

        /// <summary>
        /// The settings are only stored in this stub, and no formula is evaluated into the
        /// component's property, whereas the Infragistics calc manager keeps that property
        /// calculated.
        /// </summary>
        public void SetCalcSettings(object component, CalcSettings settings) => _settings[component] = settings;

        /// <summary>Recalculates; nothing is pending in the stand-in, so the pass completes at once.</summary>
        public void ReCalc() => CalculationsCompleted?.Invoke(this, EventArgs.Empty);
        /// <summary>
        /// The timeout is ignored in this stub.
        /// </summary>
        public void ReCalc(long millisecondsTimeout) => ReCalc();

        /// <summary>
        /// Both suspend calls do nothing in this stub, so calculation is never held back as it is
        /// in Infragistics until the matching resume.
        /// </summary>
        public void SuspendCalc() { }
        public void SuspendNotificationProcessing() { }
    }

    public class CalcSettings
    {
        /// <summary>
        /// referencedProperties and errorIconAlignment are dropped by this stub.
        /// </summary>
        public CalcSettings(string name, string formula, object referencedProperties, string propertyName, CalcErrorIconAlignment errorIconAlignment, Type dataType)
        {
            Name = name;
            Formula = formula;
            PropertyName = propertyName;
            DataType = dataType;
        }

        public string Name { get; }
        public string Formula { get; set; }
        public string PropertyName { get; }
        public Type DataType { get; }
    }

    public class NamedReference
    {
        /// <summary>
        /// category and tag are dropped by this stub.
        /// </summary>
        public NamedReference(string key, string formula, object category, object tag)
        {
            Key = key;
            Formula = formula;
        }

        public string Key { get; }
        public string Formula { get; set; }
    }

    public class NamedReferencesCollection : IEnumerable<NamedReference>
    {
        private readonly List<NamedReference> _items = new List<NamedReference>();

        public NamedReference this[string key] => _items.First(r => r.Key == key);

        public void AddRange(object[] references)
        {
            foreach (NamedReference reference in references) _items.Add(reference);
        }

        public IEnumerator<NamedReference> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class FormulaCalculationErrorEventArgs : EventArgs
    {
        public FormulaCalculationErrorEventArgs(string errorDisplayText) { ErrorDisplayText = errorDisplayText; }
        public string ErrorDisplayText { get; }
    }
    public delegate void FormulaCalculationErrorEventHandler(object sender, FormulaCalculationErrorEventArgs e);

    public class FormulaCircularityErrorEventArgs : EventArgs
    {
        public FormulaCircularityErrorEventArgs(string errorDisplayText) { ErrorDisplayText = errorDisplayText; }
        public string ErrorDisplayText { get; }
    }
    public delegate void FormulaCircularityErrorEventHandler(object sender, FormulaCircularityErrorEventArgs e);

    public class FormulaSyntaxErrorEventArgs : EventArgs
    {
        public FormulaSyntaxErrorEventArgs(string errorDisplayText) { ErrorDisplayText = errorDisplayText; }
        public string ErrorDisplayText { get; }
    }
    public delegate void FormulaSyntaxErrorEventHandler(object sender, FormulaSyntaxErrorEventArgs e);
}
