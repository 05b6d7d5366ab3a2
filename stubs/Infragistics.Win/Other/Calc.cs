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

        public double ToDouble(IFormatProvider provider) => Convert.ToDouble(Value, provider);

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

    public class UltraCalcManager : Component
    {
        public UltraCalcManager() { }
        public UltraCalcManager(IContainer container) { container?.Add(this); }
    }

    public class CalcSettings
    {
    }

    public class NamedReference
    {
    }

    public class FormulaCalculationErrorEventArgs : EventArgs { }
    public delegate void FormulaCalculationErrorEventHandler(object sender, FormulaCalculationErrorEventArgs e);

    public class FormulaCircularityErrorEventArgs : EventArgs { }
    public delegate void FormulaCircularityErrorEventHandler(object sender, FormulaCircularityErrorEventArgs e);

    public class FormulaSyntaxErrorEventArgs : EventArgs { }
    public delegate void FormulaSyntaxErrorEventHandler(object sender, FormulaSyntaxErrorEventArgs e);
}
