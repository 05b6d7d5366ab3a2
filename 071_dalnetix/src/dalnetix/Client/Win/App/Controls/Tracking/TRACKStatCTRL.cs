/*
 * Shows one tracking value as read-only text. The constructor formats the field's value once into
 * a cached string, using the field's column format for its declared value type. RefreshData later
 * copies that string into the single text editor and locks it. Value returns the raw object and
 * Text the formatted string.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using dalnetix.Core.Values.Tracking;

namespace dalnetix.Client.Win.App.Controls.Tracking {
	public class TRACKStatCTRL : BaseTrackingStatCTRL {
		private object _value = null;
		private string _text = "";
		private IContainer components = null;
		private UltraTextEditor ultraTextEditor1;

		private static readonly Serilog.ILogger log = Serilog.Log.ForContext(
			MethodBase.GetCurrentMethod().DeclaringType);


		public TRACKStatCTRL() {
			InitializeComponent();
		}

		public TRACKStatCTRL(TrackingConfigFieldVO field) : this() {
			_value = field.TRACKValue;
			if (_value == null) {
				_text = "";
			} else {
				// With no column format, doubles keep at most two decimals and drop trailing
				// zeros, so 3.14159 shows as 3.14 and 2.0 as 2; other types use their own
				// ToString.
				if (string.IsNullOrEmpty(field.ColumnFormat)) {
					if (_value.GetType() == typeof(double)) {
						_text = ((double)_value).ToString("0.##");
					} else {
						_text = _value.ToString();
					}
				} else {
					try {
						// The cast follows the declared ValueType, not the runtime type, so a
						// mismatch throws and is handled by the catch; value types not listed here
						// leave the text empty.
						switch (field.ValueType) {
							case TrackingConfigFieldVO.ValueTypeEnum.WholeNumber: {
									_text = ((int)_value).ToString(field.ColumnFormat);
									break;
								}
							case TrackingConfigFieldVO.ValueTypeEnum.Double: {
									_text = ((double)_value).ToString(field.ColumnFormat);
									break;
								}
							case TrackingConfigFieldVO.ValueTypeEnum.DecimalNumber: {
									_text = ((decimal)_value).ToString(field.ColumnFormat);
									break;
								}
							case TrackingConfigFieldVO.ValueTypeEnum.Date: {
									_text = ((System.DateTime)_value).ToString(field.ColumnFormat);
									break;
								}
							case TrackingConfigFieldVO.ValueTypeEnum.Time: {
									_text = ((System.DateTime)_value).ToString(field.ColumnFormat);
									break;
								}
						}
					} catch (Exception ex) {
						// A failed cast or a bad format string falls back to the unformatted value
						// and logs the format, the caption and the value.
						_text = _value.ToString();
						log.Error(ex, "Error {2}.ToString({0}) for tracking field {1}",
							field.ColumnFormat, field.Caption, _value.ToString());
					}
				}
			}
		}

		public override object Value => _value;
		public virtual string Text => _text;
		public override Control FormulaControl => ultraTextEditor1;

		public override void RefreshData() {
			ultraTextEditor1.Text = _text;
			// The shown value cannot be edited, whatever state the editor was in before.
			ultraTextEditor1.ReadOnly = true;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.ultraTextEditor1 = new UltraTextEditor();
			this.SuspendLayout();
			this.ultraTextEditor1.Location = new Point(0, 0);
			this.ultraTextEditor1.Name = "ultraTextEditor1";
			this.ultraTextEditor1.Size = new Size(102, 21);
			this.ultraTextEditor1.TabIndex = 0;
			this.ultraTextEditor1.Text = "ultraTextEditor1";
			this.ultraTextEditor1.Appearance.TextHAlign = HAlign.Right;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.ultraTextEditor1);
			this.Name = "TRACKStatCTRLl";
			this.Size = new Size(103, 24);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
