/*
 * Works out a tracking field's equation through the form's shared UltraCalcManager and shows the
 * result, formatted, in a read-only, right-aligned text editor. RefreshData chooses the equation,
 * asks the calc manager for the value, keeps the raw result as Value and shows the formatted text.
 * An error or empty result leaves the cell blank. FormulaControl hands out the inner editor so
 * that other formulas can refer to this cell. Only the two-argument constructor sets the field and
 * the calc manager; with the parameterless one, RefreshData always shows an empty cell.
 */
using Infragistics.Win;
using Infragistics.Win.CalcEngine;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win.UltraWinEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using dalnetix.Core.Values.Tracking;

namespace dalnetix.Client.Win.App.Controls.Tracking {
	/// <summary>
	/// Read-only statistic cell whose value is the field's runtime equation worked out by the calc
	/// manager of the form, formatted with the field's column format.
	/// </summary>
	public class CALCStatCTRL : BaseTrackingStatCTRL {
		private readonly TrackingConfigFieldVO _field;
		private readonly UltraCalcManager _calcManager;
		private object _value = null;
		private IContainer components = null;
		private UltraTextEditor txtValue;

		private static readonly Serilog.ILogger log = Serilog.Log.ForContext(
			MethodBase.GetCurrentMethod().DeclaringType);

		public CALCStatCTRL() {
			InitializeComponent();
		}

		public CALCStatCTRL(TrackingConfigFieldVO field, UltraCalcManager calcManager) : this() {
			_field = field;
			_calcManager = calcManager;
		}

		public override object Value => _value;
		public override Control FormulaControl => txtValue;

		/// <summary>
		/// Works the equation out again and shows it. Without a calc manager or equation, or when
		/// the equation fails, the cell is empty.
		/// </summary>
		public override void RefreshData() {
			_value = null;
			string text = "";
			// A non-empty RuntimeEquation wins over Equation; with no field the equation is null,
			// so nothing is calculated.
			string equation = _field == null ? null : (string.IsNullOrEmpty(_field.RuntimeEquation) ? _field.Equation : _field.RuntimeEquation);
			if (_calcManager != null && !string.IsNullOrEmpty(equation)) {
				try {
					UltraCalcValue result = _calcManager.Calculate(equation);
					// Error, null and DBNull results all leave _value null and the text empty, so
					// Value and the display agree.
					if (!result.IsError && !result.IsNull && !result.IsDBNull) {
						_value = result.Value;
						text = format(_value);
					}
				} catch (UltraCalcException ex) {
					log.Error(ex, "Error calculating {0} for tracking field {1}", equation, _field.Caption);
				}
			}
			txtValue.Text = text;
			txtValue.ReadOnly = true;
		}

		/// <summary>
		/// Without a column format, a double is rounded to at most two decimals (3.14159 shows as
		/// "3.14") and other values use the current culture. With a format, a DateTime is formatted
		/// directly and anything else is first converted to double; a failed conversion or format
		/// falls back to the plain current-culture text.
		/// </summary>
		private string format(object value) {
			if (string.IsNullOrEmpty(_field.ColumnFormat)) {
				return value is double d ? d.ToString("0.##") : Convert.ToString(value, CultureInfo.CurrentCulture);
			}
			try {
				return value is DateTime date
					? date.ToString(_field.ColumnFormat)
					: Convert.ToDouble(value, CultureInfo.CurrentCulture).ToString(_field.ColumnFormat);
			} catch (FormatException) {
				return Convert.ToString(value, CultureInfo.CurrentCulture);
			} catch (InvalidCastException) {
				return Convert.ToString(value, CultureInfo.CurrentCulture);
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.txtValue = new UltraTextEditor();
			this.SuspendLayout();
			this.txtValue.Location = new Point(0, 0);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new Size(102, 21);
			this.txtValue.TabIndex = 0;
			this.txtValue.Appearance.TextHAlign = HAlign.Right;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.txtValue);
			this.Name = "CALCStatCTRL";
			this.Size = new Size(103, 24);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
