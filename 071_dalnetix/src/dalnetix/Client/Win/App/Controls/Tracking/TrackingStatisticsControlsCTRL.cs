/*
 * Builds a grid of caption and value pairs for a list of tracking fields. RefreshData clears the
 * table and creates one value control per field: a formatted stored value for TRACK fields, or a
 * control bound to the shared calc manager for CALC fields. Each visible field gets a styled label
 * and its control on the next free cells, while hidden fields get a control and a refresh but no
 * place in the table. Fields must be set before RefreshData runs, and ResetData disposes what the
 * previous build created.
 */
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinCalcManager;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using System.ComponentModel;
using dalnetix.Core.Values.Tracking;

namespace dalnetix.Client.Win.App.Controls.Tracking {
	public class TrackingStatisticsControlsCTRL : AppBaseUserControl {
		private UltraCalcManager _calcManager = null;
		private IContainer components = null;
		private TableLayoutPanel tableLayoutPanel1;
		private ToolTip toolTip1;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraCalcManager CalcManager { 
			get => _calcManager;
			set => _calcManager = value;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<TrackingConfigFieldVO> Fields { get; set; }

		private List<BaseTrackingStatCTRL> _statControls = new List<BaseTrackingStatCTRL>();

		public TrackingStatisticsControlsCTRL() {
			InitializeComponent();
		}

		/// <summary>
		/// Disposing a child removes it from the panel, so the loop keeps taking index 0 until the
		/// panel is empty; the tracked controls are then disposed and the list emptied.
		/// </summary>
		public void ResetData() {
			while (tableLayoutPanel1.Controls.Count > 0) {
				tableLayoutPanel1.Controls[0].Dispose();
			}
			foreach (BaseTrackingStatCTRL oldCtrl in _statControls) {
				oldCtrl?.Dispose();
			}
			tableLayoutPanel1.Controls.Clear();
			_statControls.Clear();
		}

		public void RefreshData() {
			int col = 0;
			int row = 0;
			int count = 0;
			// After this loop fieldsCount holds the number of visible fields, which decides
			// whether a wrap may add another row.
			int fieldsCount = Fields.Count;
			foreach (TrackingConfigFieldVO field in Fields) {
				if (field.Hidden) {
					fieldsCount--;
				}
			}
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			this.tableLayoutPanel1.RowCount = 1;
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 250));
			ResetData();

			foreach (TrackingConfigFieldVO field in this.Fields) {
				var ctrl = this.getStatControl(field);
				if (ctrl == null) {
					switch (field.TrackingFieldType) {
						case TrackingConfigFieldVO.TrackingFieldTypeEnum.TRACK:
							ctrl = new TRACKStatCTRL(field);
							break;
						case TrackingConfigFieldVO.TrackingFieldTypeEnum.CALC:
							ctrl = new CALCStatCTRL(field, this._calcManager);
							// tooltip with equation
							this.toolTip1.SetToolTip(ctrl, field.RuntimeEquation);
							break;
					}
					ctrl.IGStyleSetName = this.IGStyleSetName;
					_statControls.Add(ctrl);

					if (!field.Hidden) {
						UltraLabel lbl = new UltraLabel();
						lbl.AutoSize = true;
						lbl.Location = new Point(3, 0);
						lbl.Name = "label_" + field.Key;
						lbl.Size = new Size(29, 26);
						lbl.Text = this.LocalizeKey(field.Key, field.Caption);
						if (!field.ExplicitAppearanceExists) {
							lbl.StyleSetName = this.IGStyleSetName;
						} else {
							TrackingStatisticsControlsCTRL.UpdateAppearance(field, lbl.Appearance);
						}
						tableLayoutPanel1.Controls.Add(lbl, col++, row);
						tableLayoutPanel1.Controls.Add(ctrl, col++, row);
						// Each visible field steps past the label column, the value column and one
						// more, so col reaches 3; with the panel's two columns every field
						// therefore wraps to a new row.
						col++;
						if (col >= tableLayoutPanel1.ColumnCount) {
							col = 0;
							// A row is added only while more visible fields follow: with three
							// visible fields, rows are added when count is 0 and 1, giving
							// RowCount 3 and no empty trailing row.
							if (count < fieldsCount - 1) {
								tableLayoutPanel1.RowCount++;
								// Row styles are rebuilt as copies of the first one, so every row
								// shares its sizing.
								RowStyle rstyle = tableLayoutPanel1.RowStyles[0];
								tableLayoutPanel1.RowStyles.Clear();
								for (int i = 0; i < tableLayoutPanel1.RowCount; i++) {
									tableLayoutPanel1.RowStyles.Add(new RowStyle(
										rstyle.SizeType, rstyle.Height));
								}
								row++;
							}
						}
						count++;
					}
				}
				// The key is stored so getStatControl can match this control to its field.
				ctrl.FieldKey = field.Key;
				ctrl.RefreshData();
			}
			// The designer's two 50 percent columns are replaced by auto-sized ones, so each
			// column fits its widest label or value.
			tableLayoutPanel1.ColumnStyles.Clear();
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Linear search by FieldKey that returns the first match, or null when no control has the
		/// field's key.
		/// </summary>
		private BaseTrackingStatCTRL getStatControl(TrackingConfigFieldVO field) {
			foreach (BaseTrackingStatCTRL ctrl in _statControls) {
				if (ctrl != null && field != null) {
					if (ctrl.FieldKey == field.Key) return ctrl;
				}
			}
			return null;
		}

		public static void UpdateAppearance(TrackingConfigFieldVO field, AppearanceBase Appearance) {
			// Only settings present in the format are applied: an empty font name or colour
			// string, or an unset flag, keeps the appearance's current value.
			if (field.Format == null) return;
			if (field.Format.FontName != "") {
				Appearance.FontData.Name = field.Format.FontName;
			}
			if (field.Format.FontSize.HasValue) {
				Appearance.FontData.SizeInPoints = field.Format.FontSize.Value;
			}
			if (field.Format.FontAsItalic.HasValue) {
				Appearance.FontData.Italic = field.Format.FontAsItalic.Value ? DefaultableBoolean.True : DefaultableBoolean.False;
			}
			if (field.Format.FontAsBold.HasValue) {
				Appearance.FontData.Bold = field.Format.FontAsBold.Value ? DefaultableBoolean.True : DefaultableBoolean.False;
			}
			if (field.Format.FontAsUnderline.HasValue) {
				Appearance.FontData.Underline = field.Format.FontAsUnderline.Value ? DefaultableBoolean.True : DefaultableBoolean.False;
			}
			if (field.Format.ForeColor != "") {
				Appearance.ForeColor = TrackingConfigFieldVO.FormatInfo.GetColorFromString(field.Format.ForeColor);
			}
			if (field.Format.BackColor != "") {
				Appearance.BackColor = TrackingConfigFieldVO.FormatInfo.GetColorFromString(field.Format.BackColor);
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new Container();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.toolTip1 = new ToolTip(this.components);
			this.SuspendLayout();
			this.tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.tableLayoutPanel1.AutoScroll = true;
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.CellBorderStyle = TableLayoutPanelCellBorderStyle.None;
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.tableLayoutPanel1.Location = new Point(3, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
			this.tableLayoutPanel1.Size = new Size(245, 27);
			this.tableLayoutPanel1.TabIndex = 0;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoScroll = true;
			this.AutoSize = true;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "TrackingStatisticsControlsCTRL";
			this.Size = new Size(248, 31);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
