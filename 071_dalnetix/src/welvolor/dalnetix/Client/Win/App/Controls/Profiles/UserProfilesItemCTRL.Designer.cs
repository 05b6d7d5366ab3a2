using welvolor.Common.Utils;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolTip;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.App.Controls.Profiles
{
	public class UserProfilesItemCTRL : AppBaseUserControl
	{
		private Control valueControl;

		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl _parentTabControl;

		private bool _tabInformed;

		private IContainer components;

		private TableLayoutPanel tlpItem;

		private UltraLabel lblName;

		private UltraLabel lblPredecessorValue;

		private UltraTextEditor teNote;

		private UltraToolTipManager toolTipManager;

		private UltraPictureBox btnHistory;

		private UserProfileValueVO _upValue = new UserProfileValueVO();

		private string _redStyleName = "PersonSearch_red_fields";

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UserProfileValueVO UPValue
		{
			get
			{
				return _upValue;
			}
			set
			{
				_upValue = value;
				RefreshData();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string RedStyleName
		{
			get
			{
				return _redStyleName;
			}
			set
			{
				_redStyleName = value;
			}
		}

		[Browsable(false)]
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ParentTabControl
		{
			get
			{
				if (_parentTabControl == null)
				{
					Control control;
					for (control = this; !control.GetType().Equals(typeof(Infragistics.Win.UltraWinTabControl.UltraTabPageControl)); control = control.Parent)
					{
					}
					_parentTabControl = control as Infragistics.Win.UltraWinTabControl.UltraTabPageControl;
				}
				return _parentTabControl;
			}
		}

		[Browsable(false)]
		private bool TabInformed
		{
			get
			{
				return _tabInformed;
			}
			set
			{
				_tabInformed = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanRead { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanWrite { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowNote { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowHistory { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowPredecessor { get; set; }

		public UserProfilesItemCTRL()
		{
			InitializeComponent();
			InitializeComponents();
		}

		private void InitializeComponents()
		{
			WinFormStyleHelper.Instance.LoadResources(this);
			localizeUserControlControls(this);
			toolTipManager.GetUltraToolTip(btnHistory).ToolTipText = SharedStringsHelper.Text("btnShowHistory", "Show history");
			btnHistory.Image = global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstLargeGetImageFromName("history.png");
		}

		public void RefreshData()
		{
			if (tlpItem.Controls.ContainsKey(UPValue.Id.ToString()))
			{
				tlpItem.Controls.Remove(valueControl);
			}
			switch (UPValue.UPItem.Type.TypeKey)
			{
				case "STRING":
					{
						valueControl = new UltraTextEditor();
						if (UPValue.Value != "")
						{
							((UltraTextEditor)valueControl).Text = UPValue.Value;
						}
						else if (UPValue.UPItem.DefaultValue != "")
						{
							((UltraTextEditor)valueControl).Text = UPValue.UPItem.DefaultValue;
						}
						((UltraControlBase)(UltraTextEditor)valueControl).StyleSetName = IGStyleSetName;
						((TextEditorControlBase)(UltraTextEditor)valueControl).ValueChanged += UserProfilesItemCTRL_STRING_Validated;
						break;
					}
				case "INTEGER":
					{
						int result2;
						valueControl = new UltraNumericEditor();
						((UltraNumericEditor)valueControl).Nullable = true;
						((UltraNumericEditor)valueControl).NumericType = NumericType.Integer;
						if (UPValue.Value != "" && int.TryParse(UPValue.Value, out result2))
						{
							((UltraNumericEditor)valueControl).Value = result2;
						}
						else if (UPValue.UPItem.DefaultValue != "" && int.TryParse(UPValue.UPItem.DefaultValue, out result2))
						{
							((UltraNumericEditor)valueControl).Value = result2;
						}
						else
						{
							((UltraNumericEditor)valueControl).Value = null;
						}
						((UltraControlBase)(UltraNumericEditor)valueControl).StyleSetName = IGStyleSetName;
						((UltraNumericEditorBase)(UltraNumericEditor)valueControl).ValueChanged += UserProfilesItemCTRL_INTEGER_Validated;
						break;
					}
				case "DOUBLE":
					{
						valueControl = new UltraNumericEditor();
						((UltraNumericEditor)valueControl).NumericType = NumericType.Double;
						((UltraNumericEditor)valueControl).Nullable = true;
						double result;
						if (UPValue.Value != "" && (double.TryParse(UPValue.Value, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out result) || double.TryParse(UPValue.Value, out result)))
						{
							((UltraNumericEditor)valueControl).Value = result;
						}
						else if (UPValue.UPItem.DefaultValue != "" && double.TryParse(UPValue.UPItem.DefaultValue, out result))
						{
							((UltraNumericEditor)valueControl).Value = result;
						}
						else
						{
							((UltraNumericEditor)valueControl).Value = null;
						}
						((UltraControlBase)(UltraNumericEditor)valueControl).StyleSetName = IGStyleSetName;
						((UltraNumericEditorBase)(UltraNumericEditor)valueControl).ValueChanged += UserProfilesItemCTRL_DOUBLE_Validated;
						break;
					}
				case "DATE":
					{
						valueControl = new UltraDateTimeEditor();
						((UltraDateTimeEditor)valueControl).Nullable = true;
						if (UPValue.Value != "" && DateTime.TryParse(UPValue.Value, out var result3))
						{
							((UltraDateTimeEditor)valueControl).Value = result3;
						}
						else if (UPValue.UPItem.DefaultValue != "" && DateTime.TryParse(UPValue.UPItem.DefaultValue, out result3))
						{
							((UltraDateTimeEditor)valueControl).Value = result3;
						}
						else
						{
							((UltraDateTimeEditor)valueControl).Value = null;
						}
						((UltraControlBase)(UltraDateTimeEditor)valueControl).StyleSetName = IGStyleSetName;
						((UltraDateTimeEditor)valueControl).ValueChanged += UserProfilesItemCTRL_DATE_Validated;
						break;
					}
				case "LIST":
					{
						valueControl = new UltraComboEditor();
						((UltraComboEditor)valueControl).DropDownStyle = DropDownStyle.DropDownList;
						((TextEditorControlBase)(UltraComboEditor)valueControl).Nullable = true;
						string[] array = UPValue.UPItem.ListValues.Split('|');
						for (int i = 0; i < array.Length; i++)
						{
							((UltraComboEditor)valueControl).Items.Add(array[i], array[i]);
						}
						if (UPValue.Value != "")
						{
							foreach (ValueListItem item in ((UltraComboEditor)valueControl).Items)
							{
								if (item.DisplayText == UPValue.Value)
								{
									((UltraComboEditor)valueControl).SelectedItem = item;
									break;
								}
							}
						}
						else if (UPValue.UPItem.DefaultValue != "")
						{
							foreach (ValueListItem item2 in ((UltraComboEditor)valueControl).Items)
							{
								if (item2.DisplayText == UPValue.UPItem.DefaultValue)
								{
									((UltraComboEditor)valueControl).SelectedItem = item2;
									break;
								}
							}
						}
						else
						{
							((UltraComboEditor)valueControl).SelectedItem = null;
						}
						((UltraControlBase)(UltraComboEditor)valueControl).StyleSetName = IGStyleSetName;
						((TextEditorControlBase)(UltraComboEditor)valueControl).ValueChanged += UserProfilesItemCTRL_LIST_Validated;
						break;
					}
				case "CHECKLIST":
					{
						valueControl = new welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL();
						((welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL)valueControl).DataSource = UPValue.UPItem.ListValues.Split('|');
						if (UPValue.Value != null)
						{
							((welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL)valueControl).SelectedValueMembers = UPValue.Value.Split('|');
						}
						else if (!string.IsNullOrEmpty(UPValue.UPItem.DefaultValue))
						{
							((welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL)valueControl).SelectedValueMembers = UPValue.UPItem.DefaultValue.Split('|');
						}
						((welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL)valueControl).RefreshData();
						((welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL)valueControl).IGStyleSetName = IGStyleSetName;
						((welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL)valueControl).SelectionChanged += UserProfilesItemCTRL_CHECKLIST_Validated;
						break;
					}
				case "BINARY":
					valueControl = new UserProfilesBinaryDataSubItemCTRL();
					((UserProfilesBinaryDataSubItemCTRL)valueControl).FileName = UPValue.Value;
					((UserProfilesBinaryDataSubItemCTRL)valueControl).ChangeDate = UPValue.ChangedDate;
					((UserProfilesBinaryDataSubItemCTRL)valueControl).EnableForRead();
					((UserProfilesBinaryDataSubItemCTRL)valueControl).IGStyleSetName = IGStyleSetName;
					((UserProfilesBinaryDataSubItemCTRL)valueControl).RedStyleName = RedStyleName;
					((UserProfilesBinaryDataSubItemCTRL)valueControl).UPValue = UPValue;
					((UserProfilesBinaryDataSubItemCTRL)valueControl).BinaryDataChanged += UserProfilesItemCTRL_BinaryDataChanged;
					break;
				case "TIMESPAN":
					{
						valueControl = new UltraDateTimeEditor();
						((UltraDateTimeEditor)valueControl).DropDownButtonDisplayStyle = ButtonDisplayStyle.Never;
						((UltraDateTimeEditor)valueControl).FormatProvider = CultureInfo.InvariantCulture;
						((UltraDateTimeEditor)valueControl).FormatString = "HH:mm";
						((UltraDateTimeEditor)valueControl).MaskInput = "{time}";
						((UltraDateTimeEditor)valueControl).Nullable = true;
						if (UPValue.Value != "" && TimeSpan.TryParse(UPValue.Value, out var result4))
						{
							((UltraDateTimeEditor)valueControl).DateTime = DateTime.Now.Date.Add(result4);
						}
						else if (UPValue.UPItem.DefaultValue != "" && TimeSpan.TryParse(UPValue.UPItem.DefaultValue, out result4))
						{
							((UltraDateTimeEditor)valueControl).DateTime = DateTime.Now.Date.Add(result4);
						}
						else
						{
							((UltraDateTimeEditor)valueControl).Value = null;
						}
						((UltraControlBase)(UltraDateTimeEditor)valueControl).StyleSetName = IGStyleSetName;
						((UltraDateTimeEditor)valueControl).ValueChanged += UserProfilesItemCTRL_TIMESPAN_Validated;
						break;
					}
				case "BOOLEAN":
					valueControl = new UltraCheckEditor();
					if (UPValue.Value != "")
					{
						((UltraToggleEditorBase)(UltraCheckEditor)valueControl).Checked = UPValue.Value == "1";
					}
					else if (UPValue.UPItem.DefaultValue != "")
					{
						((UltraToggleEditorBase)(UltraCheckEditor)valueControl).Checked = UPValue.UPItem.DefaultValue == "1";
					}
					else
					{
						((UltraToggleEditorBase)(UltraCheckEditor)valueControl).Checked = false;
					}
					((UltraControlBase)(UltraCheckEditor)valueControl).StyleSetName = IGStyleSetName;
					((UltraToggleEditorBase)(UltraCheckEditor)valueControl).CheckedChanged += UserProfilesItemCTRL_BOOLEAN_Validated;
					break;
				default:
					valueControl = new UltraLabel();
					((UltraLabel)valueControl).Text = SharedStringsHelper.Text("UP_unknownType", "Unknown Type");
					break;
			}
			base.Visible = CanRead || CanWrite;
			valueControl.Enabled = CanWrite && !UPValue.UPItem.IsDynamic;
			teNote.Enabled = CanWrite && !UPValue.UPItem.IsDynamic;
			if (!tlpItem.Controls.Contains(valueControl))
			{
				tlpItem.Controls.Add(valueControl);
			}
			lblName.Text = UPValue.UPItem.Name;
			if (UPValue.UPItem.Predacessor != null)
			{
				UserProfileValueVO firstValueForItem = UserProfileValueBO.GetFirstValueForItem(UPValue, true);
				if (firstValueForItem != null)
				{
					lblPredecessorValue.Text = firstValueForItem.Value;
				}
				else
				{
					lblPredecessorValue.Text = "";
				}
			}
			else
			{
				lblPredecessorValue.Visible = false;
				lblPredecessorValue.Enabled = false;
			}
			btnHistory.Visible = UPValue.UPItem.LogHistory;
			btnHistory.Enabled = UPValue.UPItem.LogHistory;
			teNote.Text = UPValue.Note;
			teNote.Visible = UPValue.UPItem.ShowNote && (CanRead || CanWrite);
			teNote.Enabled = UPValue.UPItem.ShowNote && CanWrite;
			valueControl.Dock = DockStyle.Fill;
			valueControl.Name = UPValue.Id.ToString();
			if (!ShowHistory)
			{
				tlpItem.ColumnStyles[2].Width = 0f;
			}
			if (!ShowNote)
			{
				tlpItem.ColumnStyles[3].Width = 0f;
			}
			if (!ShowPredecessor)
			{
				tlpItem.ColumnStyles[4].Width = 0f;
			}
			toolTipManager.GetUltraToolTip(lblName).ToolTipText = UPValue.UPItem.Description;
			toolTipManager.GetUltraToolTip(teNote).ToolTipText = UPValue.Note;
			toolTipManager.GetUltraToolTip(valueControl).ToolTipText = _upValue.Value;
		}

		private void UserProfilesItemCTRL_CHECKLIST_Validated(object sender, EventArgs e)
		{
			string text = "";
			object[] selectedValueMembers = ((welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL)valueControl).SelectedValueMembers?.Cast<object>().ToArray();
			foreach (object obj in selectedValueMembers)
			{
				text = text + ((text == "") ? "" : "|") + obj.ToString();
			}
			_upValue.Value = text;
			if (_upValue.IsDirty)
			{
				((welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL)valueControl).IGStyleSetName = RedStyleName;
				letTheTabKnowAboutChange(sender);
			}
		}

		private void UserProfilesItemCTRL_LIST_Validated(object sender, EventArgs e)
		{
			if (((UltraComboEditor)valueControl).SelectedItem != null)
			{
				_upValue.Value = ((UltraComboEditor)valueControl).SelectedItem.DisplayText.ToString();
				if (_upValue.IsDirty)
				{
					((UltraControlBase)(UltraComboEditor)valueControl).StyleSetName = RedStyleName;
					letTheTabKnowAboutChange(sender);
				}
			}
		}

		private void UserProfilesItemCTRL_DATE_Validated(object sender, EventArgs e)
		{
			if (((UltraDateTimeEditor)valueControl).Value != null)
			{
				_upValue.Value = ((UltraDateTimeEditor)valueControl).DateTime.Date.ToShortDateString();
			}
			else
			{
				_upValue.Value = null;
			}
			if (_upValue.IsDirty)
			{
				((UltraControlBase)(UltraDateTimeEditor)valueControl).StyleSetName = RedStyleName;
				letTheTabKnowAboutChange(sender);
			}
		}

		private void UserProfilesItemCTRL_TIMESPAN_Validated(object sender, EventArgs e)
		{
			if (((UltraDateTimeEditor)valueControl).Value != null)
			{
				_upValue.Value = ((UltraDateTimeEditor)valueControl).DateTime.ToString("HH:mm");
			}
			else
			{
				_upValue.Value = null;
			}
			if (_upValue.IsDirty)
			{
				((UltraControlBase)(UltraDateTimeEditor)valueControl).StyleSetName = RedStyleName;
				letTheTabKnowAboutChange(sender);
			}
		}

		private void UserProfilesItemCTRL_INTEGER_Validated(object sender, EventArgs e)
		{
			if (((UltraNumericEditor)valueControl).Value != null && ((UltraNumericEditor)valueControl).Value != DBNull.Value)
			{
				_upValue.Value = ((UltraNumericEditor)valueControl).Value.ToString();
			}
			else
			{
				_upValue.Value = null;
			}
			if (_upValue.IsDirty)
			{
				((UltraControlBase)(UltraNumericEditor)valueControl).StyleSetName = RedStyleName;
				letTheTabKnowAboutChange(sender);
			}
		}

		private void UserProfilesItemCTRL_DOUBLE_Validated(object sender, EventArgs e)
		{
			if (((UltraNumericEditor)valueControl).Value != null && ((UltraNumericEditor)valueControl).Value != DBNull.Value)
			{
				double num = (double)((UltraNumericEditor)valueControl).Value;
				_upValue.Value = num.ToString(CultureInfo.InvariantCulture);
			}
			else
			{
				_upValue.Value = null;
			}
			if (_upValue.IsDirty)
			{
				((UltraControlBase)(UltraNumericEditor)valueControl).StyleSetName = RedStyleName;
				letTheTabKnowAboutChange(sender);
			}
		}

		private void UserProfilesItemCTRL_STRING_Validated(object sender, EventArgs e)
		{
			if (((UltraTextEditor)valueControl).Text != null)
			{
				_upValue.Value = ((UltraTextEditor)valueControl).Text;
				if (_upValue.IsDirty)
				{
					((UltraControlBase)(UltraTextEditor)valueControl).StyleSetName = RedStyleName;
					letTheTabKnowAboutChange(sender);
				}
			}
		}

		private void UserProfilesItemCTRL_BOOLEAN_Validated(object sender, EventArgs e)
		{
			_upValue.Value = (((UltraCheckEditor)valueControl).Checked ? "1" : "0");
			if (_upValue.IsDirty)
			{
				((UltraControlBase)(UltraCheckEditor)valueControl).StyleSetName = RedStyleName;
				letTheTabKnowAboutChange(sender);
			}
		}

		private void btnShowHistory_Click(object sender, EventArgs e)
		{
			GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.UserProfilesHistoryFRM, UPValue);
		}

		private void teNote_TextChanged(object sender, EventArgs e)
		{
			UPValue.Note = teNote.Text;
			if (UPValue.IsDirty)
			{
				teNote.StyleSetName = RedStyleName;
				letTheTabKnowAboutChange(sender);
			}
		}

		private void UserProfilesItemCTRL_BinaryDataChanged(object sender, EventArgs e)
		{
			(sender as UserProfilesBinaryDataSubItemCTRL).IGStyleSetName = RedStyleName;
			letTheTabKnowAboutChange(sender);
		}

		private void letTheTabKnowAboutChange(object sender)
		{
			if (UPValue.IsDirty && !TabInformed && (ParentTabControl.Tab.Tag == null || !ParentTabControl.Tab.Tag.ToString().Equals("*")))
			{
				ParentTabControl.Tab.Tag = "*";
				ParentTabControl.Tab.Text += " *";
				TabInformed = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			tlpItem = new System.Windows.Forms.TableLayoutPanel();
			lblName = new Infragistics.Win.Misc.UltraLabel();
			lblPredecessorValue = new Infragistics.Win.Misc.UltraLabel();
			teNote = new UltraTextEditor();
			btnHistory = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			toolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(components);
			tlpItem.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)teNote).BeginInit();
			SuspendLayout();
			tlpItem.ColumnCount = 5;
			tlpItem.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10f));
			tlpItem.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35f));
			tlpItem.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15f));
			tlpItem.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25f));
			tlpItem.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15f));
			tlpItem.Controls.Add(lblName, 0, 0);
			tlpItem.Controls.Add(lblPredecessorValue, 4, 0);
			tlpItem.Controls.Add(teNote, 3, 0);
			tlpItem.Controls.Add(btnHistory, 2, 0);
			tlpItem.Dock = System.Windows.Forms.DockStyle.Fill;
			tlpItem.Location = new System.Drawing.Point(0, 0);
			tlpItem.Name = "tlpItem";
			tlpItem.RowCount = 1;
			tlpItem.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpItem.Size = new System.Drawing.Size(824, 30);
			tlpItem.TabIndex = 0;
			appearance.TextVAlignAsString = "Middle";
			lblName.Appearance = appearance;
			lblName.Dock = System.Windows.Forms.DockStyle.Fill;
			lblName.Location = new System.Drawing.Point(3, 3);
			lblName.Name = "lblName";
			lblName.Size = new System.Drawing.Size(144, 25);
			lblName.TabIndex = 0;
			lblName.Text = "[Item Name]";
			appearance2.TextVAlignAsString = "Middle";
			lblPredecessorValue.Appearance = appearance2;
			lblPredecessorValue.Dock = System.Windows.Forms.DockStyle.Fill;
			lblPredecessorValue.Location = new System.Drawing.Point(713, 3);
			lblPredecessorValue.Name = "lblPredecessorValue";
			lblPredecessorValue.Size = new System.Drawing.Size(108, 25);
			lblPredecessorValue.TabIndex = 1;
			lblPredecessorValue.Text = "[Predacessor]";
			teNote.Dock = System.Windows.Forms.DockStyle.Fill;
			teNote.Location = new System.Drawing.Point(524, 3);
			teNote.Name = "teNote";
			teNote.Size = new System.Drawing.Size(183, 21);
			teNote.TabIndex = 4;
			teNote.TextChanged += teNote_TextChanged;
			btnHistory.BorderShadowColor = System.Drawing.Color.Empty;
			btnHistory.Cursor = System.Windows.Forms.Cursors.Hand;
			btnHistory.Location = new System.Drawing.Point(493, 3);
			btnHistory.Name = "btnHistory";
			btnHistory.Size = new System.Drawing.Size(25, 25);
			btnHistory.TabIndex = 5;
			btnHistory.Click += new System.EventHandler(btnShowHistory_Click);
			toolTipManager.ContainingControl = this;
			toolTipManager.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Office2007;
			toolTipManager.ToolTipImage = ToolTipImage.Info;
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(tlpItem);
			Margin = new System.Windows.Forms.Padding(1);
			Name = "UserProfilesItemCTRL";
			Size = new System.Drawing.Size(824, 30);
			tlpItem.ResumeLayout(false);
			tlpItem.PerformLayout();
			((System.ComponentModel.ISupportInitialize)teNote).EndInit();
			ResumeLayout(false);
		}
	}
}
