/*
 * Shows the targets (persons and institutions) of an expense diary entry in a grid and lets the
 * user add or remove them. Targets live in `_entry`; `refreshItemsDS` copies them into the grid's
 * DataTable, and each change goes into `_entry` first, after which the table is rebuilt. A target
 * can be added through a browse dialog, whose completion arrives through a token-matched callback.
 * It can also be added by typing in a placeholder row: `CellChange` fills a list of names,
 * `CellListSelect` fills the row, and `AfterRowUpdate` or `Validating` creates the target. When no
 * entry exists yet, the control raises `CreateEntryForTarget` so the host can supply one. Set
 * `ExpenseDiary` before `ExpenseDiaryEntry`, because the entry setter refreshes nothing while the
 * diary is null.
 */
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;

using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Values;

using System.ComponentModel;
using welvolor.dalnetix.Client.Win.Base.Controls;
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Core.Objects;

namespace TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary {
	public partial class TargetSelectorCTRL : AppBaseUserControl {
		/// <summary>
		/// Event data for requests the control sends to its host. `Target` stays null when the
		/// one-argument constructor is used, which is the only one the code below calls.
		/// </summary>
		public class ActionRequestedEventArgs : EventArgs {
			private RequestedActions _action;
			private EntryTargetVO _target;
			public RequestedActions Action {
				get { return _action; }
			}
			public EntryTargetVO Target {
				get { return _target; }
			}

			public ActionRequestedEventArgs(RequestedActions pAction) {
				_action = pAction;
			}

			public ActionRequestedEventArgs(RequestedActions pAction, EntryTargetVO pTarget) {
				_action = pAction;
				_target = pTarget;
			}
		}
		public delegate void ActionRequestedEventHandler(object sender, ActionRequestedEventArgs e);
		public enum RequestedActions : byte {
			None,
			CreateEntryForTarget
		}

		private DiaryBO _diary;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DiaryBO ExpenseDiary {
			get { return _diary; }
			set { _diary = value; }
		}
		private EntryBO _entry;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public EntryBO ExpenseDiaryEntry {
			get { return _entry; }
			// The refresh runs only if `_diary` is already set, so assign the diary first.
			set { _entry = value; refreshData(); }
		}

		/// <summary>
		/// Set to true by browsing, removing and adding lines, and set back to false only when the
		/// grid table is initialised. Callers must reset it themselves after saving.
		/// </summary>
		private bool _isChanged = false;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsChanged {
			get { return _isChanged; }
			set { _isChanged = value; }
		}

		private EditorWithCombo cboTargets = new EditorWithCombo();
		private DataSet _targetsDS = new DataSet("Targets");
		private DataSet _personsDS = new DataSet();
		private Infragistics.Win.Misc.UltraLabel lblCounter;
		private ImprovedPanelCTRL panButt;
		private DialogListener _browsePersonDL = new DialogListener();
		private DialogListener _browseInstDL = new DialogListener();

		/// <summary>
		/// Returns false while no diary is assigned, which hides every editing button in
		/// `refreshData` and keeps placeholder rows read-only.
		/// </summary>
		public bool IsEditable {
			get {
				if (_diary == null) return false;
				return _diary.IsEditable;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public EntryTargetVO SelectedTarget {
			// Maps the active grid row to a target through its hidden `cId` cell. It returns null
			// when no row is active, the id cell is empty, or no entry is set. Errors are shown to
			// the user and also give null.
			get {
				try {
					if (grdTargets.ActiveRow != null) {
						UltraGridCell cell = grdTargets.ActiveRow.Cells["cId"];
						if (cell.Value != null && cell.Value != DBNull.Value && !cell.Value.Equals("") && _entry != null) {
							return _entry.getTargetById((Guid)cell.Value);
						}
					}
					return null;
				} catch (Exception ex) {
					AppSession.showErrorMessage(ex);
					return null;
				}
			}
			set {
				try {
					// Null clears both the active row and the selection.
					if (value == null) {
						grdTargets.ActiveRow = null;
						grdTargets.Selected.Rows.Clear();
						return;
					}
					// Linear search by target id; the first match becomes active and selected.
					// With no match, the current selection is left as it is.
					for (int i = 0; i < grdTargets.Rows.Count; i++) {
						UltraGridRow row = grdTargets.Rows[i];
						if (((Guid)row.Cells["cId"].Value).Equals(value.Id)) {
							grdTargets.ActiveRow = row;
							row.Selected = true;
							break;
						}
					}
				} catch (Exception ex) {
					AppSession.showErrorMessage(ex);
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool EnableAddPersons {
			get { return cmdAddDoctor.Enabled; }
			// Shows or hides the person add and add-line buttons together. The remove button can
			// only be turned on here, never off.
			set {
				cmdAddDoctor.Enabled = value;
				cmdAddDoctor.Visible = value;
				cmdAddLine.Enabled = value;
				cmdAddLine.Visible = value;
				cmdRemoveDoctor.Enabled = cmdRemoveDoctor.Enabled || value;
				// Turning persons off drops every person target from the entry, so `_entry` must
				// already be set. Matches are collected first and removed afterwards, so the
				// targets collection is not changed while it is being enumerated.
				if (!value) {
					List<EntryTargetVO> targetForDel = new List<EntryTargetVO>();
					foreach (EntryTargetVO target in _entry.Values.Targets) {
						if (target.ReferencedObject is PersonVO) targetForDel.Add(target);
					}
					foreach (EntryTargetVO target in targetForDel) {
						_entry.removeTarget(target);
					}
					refreshItemsDS();
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool EnableAddInstitutions {
			get { return cmdAddInst.Enabled; }
			// Works like `EnableAddPersons`, but for institution targets and the institution add
			// button.
			set {
				cmdAddInst.Enabled = value;
				cmdAddInst.Visible = value;
				cmdRemoveDoctor.Enabled = cmdRemoveDoctor.Enabled || value;
				if (!value) {
					List<EntryTargetVO> targetForDel = new List<EntryTargetVO>();
					foreach (EntryTargetVO target in _entry.Values.Targets) {
						if (target.ReferencedObject is InstitutionVO) targetForDel.Add(target);
					}
					foreach (EntryTargetVO target in targetForDel) {
						_entry.removeTarget(target);
					}
					refreshItemsDS();
				}
			}
		}

		public event ActionRequestedEventHandler OnActionRequestedEventHandler;
		/// <summary>
		/// Raises the request only when a handler is attached. Handlers run synchronously, so a
		/// host that creates the entry is done before the caller checks `_entry` again.
		/// </summary>
		protected void OnActionRequested(ActionRequestedEventArgs e) {
			if (OnActionRequestedEventHandler != null) OnActionRequestedEventHandler(this, e);
		}

		public TargetSelectorCTRL() {
			try {
				InitializeComponent();
				// Runtime setup needs the application session and the image list, so it is skipped
				// in the designer.
				if (!base.IsDesignMode) InitializeComponents();
			} catch (Exception ex) {
				AppSession.showErrorMessage(ex);
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region -= Datasource functions =-
		/// <summary>
		/// Rebuilds the rows, then sets button visibility. A button is shown only if the diary is
		/// editable and the button is enabled, and the add-line button follows the person add
		/// button.
		/// </summary>
		private void refreshData() {
			try {
				if (_diary == null) return;
				refreshItemsDS();
				cmdAddDoctor.Visible = IsEditable && cmdAddDoctor.Enabled;
				cmdAddInst.Visible = IsEditable && cmdAddInst.Enabled;
				cmdRemoveDoctor.Visible = IsEditable;
				cmdAddLine.Visible = IsEditable && cmdAddDoctor.Enabled;
			} catch (Exception ex) {
				AppSession.showErrorMessage(ex);
			}
		}
		/// <summary>
		/// Builds the single table behind the grid. The primary key on `cId` lets
		/// `cmdAddLine_Click` find the placeholder row with `Rows.Find`, and it also means target
		/// ids must be unique.
		/// </summary>
		private void initializeItemsDS() {
			try {
				_targetsDS = new DataSet("Targets");
				_targetsDS.Tables.Add("Main");
				_targetsDS.Tables[0].Columns.Add("cId", typeof(Guid));
				_targetsDS.Tables[0].Columns.Add("cRefObjId", typeof(Guid));
				_targetsDS.Tables[0].Columns.Add("cName", typeof(string));
				_targetsDS.Tables[0].Columns.Add("cExtId", typeof(string));
				_targetsDS.Tables[0].PrimaryKey = new DataColumn[] { _targetsDS.Tables[0].Columns["cId"] };

				grdTargets.DataSource = _targetsDS;
				UltraGridBand grid1Band = grdTargets.DisplayLayout.Bands[0];
				grid1Band.Columns["cId"].Hidden = true;
				grid1Band.Columns["cRefObjId"].Hidden = true;
				grid1Band.Columns["cName"].Header.Caption = base.LocalizeKey("grdTargets_cName", "Name");
				grid1Band.Columns["cExtId"].Header.Caption = base.LocalizeKey("grdTargets_cExtId", "Ext.Id");
				int pos = 0;
				grid1Band.Columns["cName"].Header.VisiblePosition = pos++;
				grid1Band.Columns["cExtId"].Header.VisiblePosition = pos++;
				grid1Band.Columns["cName"].Width = 280;
				grid1Band.Columns["cExtId"].Width = 160;

				// Only the name can be typed into; the external id is filled by code when a person
				// is picked.
				grid1Band.Columns["cName"].CellActivation = Activation.AllowEdit;
				grid1Band.Columns["cName"].AutoCompleteMode = Infragistics.Win.AutoCompleteMode.SuggestAppend;
				grid1Band.Columns["cName"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDown;
				grid1Band.Columns["cName"].Editor = cboTargets;
				grid1Band.Columns["cExtId"].CellActivation = Activation.Disabled;

			} catch (Exception ex) {
				AppSession.showErrorMessage(ex);
			}
			// Runs even if setup failed, so the control starts out unchanged.
			IsChanged = false;
		}

		private void refreshItemsDS() {
			try {
				// The selection is captured before the rows are cleared, because clearing drops
				// the active row. It is restored afterwards by matching the id.
				EntryTargetVO selTarget = SelectedTarget;
				DataTable dt = _targetsDS.Tables[0];
				dt.Rows.Clear();
				// With no entry the grid stays empty and the counter keeps its previous text.
				if (_entry == null) return;
				foreach (EntryTargetVO target in _entry.Values.Targets) {
					DataRow dr = dt.NewRow();
					dr["cId"] = target.Id;
					dr["cRefObjId"] = target.ReferencedObject.Id;
					dr["cName"] = target.Name;
					dr["cExtId"] = target.IdNo1;
					dt.Rows.Add(dr);
				}
				if (selTarget != null) SelectedTarget = selTarget;
				// Targets of any other type count toward neither number. For example, two persons
				// and one institution give "Selected Persons: 2, Selected Institutions: 1".
				int instCount = _entry.Values.Targets.Count(p => p.ReferencedObject is InstitutionVO);
				int persCount = _entry.Values.Targets.Count(p => p.ReferencedObject is PersonVO);
				lblCounter.Text = string.Format(base.LocalizeKey("persInstTargetCount", "Selected Persons: {0}, Selected Institutions: {1}"), persCount, instCount);
			} catch (Exception ex) {
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Starts a new token and subscribes the completion handler before asking for the browse
		/// form. The return value is the listener's result read straight after the request, so it
		/// reflects this dialog only if completion arrived before `DemandFormDisplay` returned. The
		/// click handlers ignore it.
		/// </summary>
		private bool browseDoctor() {
			try {
				_browsePersonDL.NewToken();
				GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browsePersonDL.EventExtHandler;
				GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDataBrowse, new object[] { true, _browsePersonDL.Token, "person", GuiRequestor.DialogCompletedNotifyType.DialogCompletedExt });
				return _browsePersonDL.DialogResult.Equals(DialogResult.OK);
			} catch (Exception ex) {
				AppSession.showErrorMessage(ex);
				return false;
			}
		}

		private bool browseInstitution() {
			try {
				_browseInstDL.NewToken();
				GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browseInstDL.EventExtHandler;
				// Uses the same browse form type as persons; the "institution" argument selects
				// what is browsed.
				GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDataBrowse, new object[] { true, _browseInstDL.Token, "institution", GuiRequestor.DialogCompletedNotifyType.DialogCompletedExt });
				return _browseInstDL.DialogResult.Equals(DialogResult.OK);
			} catch (Exception ex) {
				AppSession.showErrorMessage(ex);
				return false;
			}
		}
		#endregion

		#region -= Designer replacement functions =-
		private void InitializeComponents() {
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;

			initializeItemsDS();

			_browsePersonDL.EventExtHandler = browsePerson_DialogCompletedExt;
			_browseInstDL.EventExtHandler = browseInst_DialogCompletedExt;
			cmdAddDoctor.Click += cmdAddDoctor_Click;
			cmdRemoveDoctor.Click += cmdRemoveDoctor_Click;
			cmdAddInst.Click += cmdAddInst_Click;

			base.localizeUserControlControls(this);

			cePerson = new UltraDropDown();
			cePerson.DisplayMember = "Pers_SortName";
			cePerson.Name = "cePerson";
			cePerson.ValueMember = "Workpl_Id";
			this.Controls.Add(cePerson);

			this.grdTargets.DisplayLayout.ValueLists.Add("Persons");
			this.grdTargets.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.True;
			this.grdTargets.DisplayLayout.Override.AllowAddNew = AllowAddNew.Yes;
			this.grdTargets.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
			this.grdTargets.AfterCellUpdate += new CellEventHandler(this.grdTargets_AfterCellUpdate);
			this.grdTargets.InitializeRow += new InitializeRowEventHandler(this.grdTargets_InitializeRow);
			this.grdTargets.KeyPress += new KeyPressEventHandler(this.grdTargets_KeyPress);
			this.grdTargets.CellChange += new CellEventHandler(this.grdTargets_CellChange);
			this.grdTargets.AfterEnterEditMode += new EventHandler(this.grdTargets_AfterEnterEditMode);
			this.grdTargets.CellListSelect += new CellEventHandler(this.grdTargets_CellListSelect);
			this.grdTargets.AfterRowUpdate += new RowEventHandler(this.grdTargets_AfterRowUpdate);

			if (AppSession.Instance.SystemInfo.Values.ED_PL_Customisation) {
				cmdAddInst.Enabled = false;
				cmdAddLine.Enabled = false;
				cmdRemoveDoctor.Enabled = false;
				cmdAddDoctor.Enabled = false;
			}

			cmdAddLine.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("Add.png");
			cmdAddDoctor.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("User_add.png");
			cmdAddInst.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("Institution_add.png");
			cmdRemoveDoctor.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("Delete.png");
		}

		/// <summary>
		/// Completions whose token is not the current one belong to other dialogs and are ignored.
		/// The handler unsubscribes itself on both OK and cancel, and it marks the control changed
		/// in either case.
		/// </summary>
		private void browsePerson_DialogCompletedExt(object sender, DialogCompletedEventArgs e) {
			try {
				if (!e.Token.Equals(_browsePersonDL.Token)) return;
				_browsePersonDL.Parameters = e.Parameters;
				_browsePersonDL.DialogResult = e.DialogResult;
				if (e.DialogResult.Equals(DialogResult.OK)) {
					// `Parameters[0]` must be an `ArrayList` of `PersonBO`. If there is no entry,
					// the host is asked to create one before each person is added. If it still
					// does not, that person is skipped.
					foreach (PersonBO person in (ArrayList)e.Parameters[0]) {
						if (_entry == null) OnActionRequested(new ActionRequestedEventArgs(RequestedActions.CreateEntryForTarget));
						if (_entry != null) _entry.addTarget(person);
					}
					refreshItemsDS();
				}
				GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browsePersonDL.EventExtHandler;
				this.IsChanged = true;
			} catch (Exception ex) {
				AppSession.showErrorMessage(ex);
			}
		}

		private void browseInst_DialogCompletedExt(object sender, DialogCompletedEventArgs e) {
			try {
				if (!e.Token.Equals(_browseInstDL.Token)) return;
				_browseInstDL.Parameters = e.Parameters;
				_browseInstDL.DialogResult = e.DialogResult;
				if (e.DialogResult.Equals(DialogResult.OK)) {
					// Same flow as for persons; here the list must hold `InstitutionBO` items.
					foreach (InstitutionBO inst in (ArrayList)e.Parameters[0]) {
						if (_entry == null) OnActionRequested(new ActionRequestedEventArgs(RequestedActions.CreateEntryForTarget));
						if (_entry != null) _entry.addTarget(inst);
					}
					refreshItemsDS();
				}
				GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browseInstDL.EventExtHandler;
				this.IsChanged = true;
			} catch (Exception ex) {
				AppSession.showErrorMessage(ex);
			}
		}

		private void cmdAddDoctor_Click(object sender, EventArgs e) {
			browseDoctor();
		}
		private void cmdRemoveDoctor_Click(object sender, EventArgs e) {
			// Marked changed before the removal, so it stays marked even if the removal fails.
			this.IsChanged = true;
			try {
				_entry.removeTarget(SelectedTarget);
				refreshItemsDS();
			} catch (Exception ex) {
				AppSession.showErrorMessage(ex);
			}
		}



		/// <summary>
		/// Copies a new external id into the target behind the active row. Placeholder rows have no
		/// target, so their edits stay only in the grid until the row is committed.
		/// </summary>
		private void grdTargets_AfterCellUpdate(object sender, CellEventArgs e) {
			try {
				if (this.SelectedTarget != null && e.Cell.Column.Key.Equals("cExtId")) {
					this.SelectedTarget.IdNo1 = e.Cell.Value.ToString();
				}
			} catch (Exception ex) {
				AppSession.showErrorMessage(ex);
			}
		}

		private void cmdAddLine_Click(object sender, EventArgs e) {
			try {
				DataTable dt = ((DataSet)grdTargets.DataSource).Tables[0];
				// At most one placeholder exists at a time. It is recognised by the empty id,
				// which the primary key lookup finds.
				if (dt.Rows.Count == 0 || dt.Rows.Find(Guid.Empty) == null) {
					DataRow newRow = dt.NewRow();
					newRow["cId"] = Guid.Empty;
					newRow["cRefObjId"] = Guid.Empty;
					newRow["cName"] = base.LocalizeKey("txtStartTypingName", "(start typing name...)");
					newRow["cExtId"] = "";
					dt.Rows.Add(newRow);
				}
				this.IsChanged = true;
			} catch (Exception ex) {
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Placeholder rows are shown in gray. Names are read-only on every row except an editable
		/// placeholder, which becomes the active cell in edit mode so typing starts at once.
		/// </summary>
		private void grdTargets_InitializeRow(object sender, InitializeRowEventArgs e) {
			try {
				Guid id = e.Row.Cells["cId"].Value is Guid ? (Guid)e.Row.Cells["cId"].Value : Guid.Empty;
				if (id == Guid.Empty) {
					e.Row.Appearance.BackColor = Color.WhiteSmoke;
					e.Row.Appearance.ForeColor = Color.Gray;
				}
				e.Row.Cells["cName"].Activation = Activation.Disabled;
				if (IsEditable && id.Equals(Guid.Empty)) {
					e.Row.Cells["cName"].Activation = Activation.AllowEdit;
					grdTargets.ActiveCell = e.Row.Cells["cName"];
					grdTargets.PerformAction(UltraGridAction.EnterEditMode);
				}
			} catch (Exception ex) {
				AppSession.showErrorMessage(ex);
			}
		}

		private void grdTargets_KeyPress(object sender, KeyPressEventArgs e) {
			try {
				// Enter (carriage return) in the name cell leaves edit mode, which commits the
				// cell and any list choice. Anywhere else it commits the whole row, which fires
				// `AfterRowUpdate`.
				if (e.KeyChar == '\u000d' && grdTargets.ActiveRow != null) {
					if (grdTargets.ActiveCell != null && grdTargets.ActiveCell.Column.Key.Equals("cName")) {
						grdTargets.PerformAction(UltraGridAction.ExitEditMode);
					} else {
						grdTargets.ActiveRow.Update();
					}
				}
			} catch (Exception ex) {
				AppSession.showErrorMessage(ex);
			}
		}

		private void grdTargets_CellChange(object sender, CellEventArgs e) {
			try {
				// Inline person lookup exists only while persons may be added.
				if (!EnableAddPersons) return;
				if (e.Cell.Column.Key.Equals("cName")) {
					// Only the first typed character triggers a query; later characters use the
					// list already loaded. The list is closed first so it can be refilled.
					if (e.Cell.Text.Length == 1) {
						string sChar = e.Cell.Text;
						if (e.Cell.DroppedDown) e.Cell.DroppedDown = false;
						_personsDS = PersonBO.listByFirstLastNamesLetterDS(sChar, AppSession.Instance.DataOwnerUser.Values.Person.Id, AppSession.Instance.DataOwnerUser.Values.Id, false, DateTime.Now, AppSession.Instance.FilterByTag);
						ValueList lstPer = grdTargets.DisplayLayout.ValueLists["Persons"];
						lstPer.ValueListItems.Clear();
						DataTable dt = _personsDS.Tables[0];
						for (int i = 0; i < dt.Rows.Count; i++) {
							// The list value is the workplace id, and the text is the sort name
							// followed by the district in brackets. For example, name N and
							// district D give "N [D]".
							lstPer.ValueListItems.Add(_personsDS.Tables[0].Rows[i]["Workpl_Id"], string.Format("{0} [{1}]", dt.Rows[i]["Pers_SortName"].ToString(), dt.Rows[i]["Distr_Name"].ToString()));
						}
						// The list is attached to the whole column, so every row's name cell uses
						// the latest query.
						e.Cell.Column.ValueList = lstPer;
						try {
							// Reopening the list and placing the caret after the first character
							// can fail while the cell is changing; such failures are ignored.
							e.Cell.DroppedDown = true;
							e.Cell.SelStart = 1;
						} catch { }
					} else if (e.Cell.Text.Length == 0 && e.Cell.DroppedDown) {
						e.Cell.DroppedDown = false;
					}
				}
			} catch (Exception ex) {
				AppSession.showErrorMessage(ex);
			}
		}

		private void grdTargets_AfterEnterEditMode(object sender, EventArgs e) {
			try {
				UltraGridRow row = grdTargets.ActiveRow;
				// A placeholder gets normal colours once editing starts. Its prompt text is wiped
				// only while no person has been picked, so a chosen name is kept.
				if (!(row.Cells["cId"].Value is Guid) || (Guid)row.Cells["cId"].Value == Guid.Empty) {
					row.Appearance.BackColor = Color.White;
					row.Appearance.ForeColor = Color.Black;
					if (row.Cells["cRefObjId"].Value.Equals(Guid.Empty)) row.Cells["cName"].Value = "";
				}
			} catch (Exception ex) {
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Fills the row from the chosen list item by resolving its workplace id to a person. The
		/// hidden `cRefObjId` holds the person id and `cExtId` holds the workplace address name. No
		/// target is created yet; that happens when the row is committed.
		/// </summary>
		private void grdTargets_CellListSelect(object sender, CellEventArgs e) {
			try {
				UltraGridCell cell = grdTargets.ActiveCell;
				UltraGridRow row = grdTargets.ActiveRow;
				if (cell.Column.Key.Equals("cName")) {
					if (cell.Column.ValueList == null || cell.Column.ValueList.SelectedItemIndex < 0)
						return;
					PersonBO personSel = new PersonBO();
					if (!personSel.findByWorkplace((Guid)cell.Column.ValueList.GetValue(cell.Column.ValueList.SelectedItemIndex)))
						return;
					row.Cells["cRefObjId"].Value = personSel.Values.Id;
					row.Cells["cName"].Value = personSel.Values.SortName;
					row.Cells["cExtId"].Value = personSel.Workplace.getAddressName();
				}
			} catch (Exception ex) {
				AppSession.showErrorMessage(ex);
			}
		}

		private void grdTargets_AfterRowUpdate(object sender, RowEventArgs e) {
			try {
				// Acts only for a row with no matching target whose person has been picked, so
				// committing existing rows does nothing. If the person is not found, no target is
				// added, but the rebuild still removes the placeholder.
				if (SelectedTarget == null && e.Row.Cells["cRefObjId"].Value != null && !e.Row.Cells["cRefObjId"].Value.Equals(Guid.Empty)) {
					PersonBO person = new PersonBO((Guid)e.Row.Cells["cRefObjId"].Value);
					if (person.find(false)) {
						EntryTargetVO target = new EntryTargetVO(person.Values);
						target.IdNo1 = e.Row.Cells["cExtId"].Value.ToString();
						if (_entry == null) OnActionRequested(new ActionRequestedEventArgs(RequestedActions.CreateEntryForTarget));
						if (_entry != null) _entry.addTarget(target);
					}
					// A new row is requested, then the table is rebuilt from the entry, so the
					// placeholder is replaced by the real target row.
					grdTargets.PerformAction(UltraGridAction.AddNewRow);
					refreshItemsDS();
				}
			} catch (Exception ex) {
				AppSession.showErrorMessage(ex);
			}
		}

		private void cmdAddInst_Click(object sender, EventArgs e) {
			browseInstitution();
		}

		private void grdTargets_CellDataError(object sender, CellDataErrorEventArgs e) {
			// On normal exit a bad value is reverted and editing continues with no error dialog.
			// On forced exit only the dialog is suppressed.
			if (!e.ForceExit) {
				e.StayInEditMode = true;
				e.RaiseErrorEvent = false;
				e.RestoreOriginalValue = true;
			} else { e.RaiseErrorEvent = false; }
		}

		#endregion

		/// <summary>
		/// Leaving the grid runs the commit logic for the active row, so a person that was picked
		/// but not committed with Enter is still added. It uses the current cell values without
		/// calling `Update` on the row.
		/// </summary>
		private void grdTargets_Validating(object sender, CancelEventArgs e) {
			if (this.grdTargets.ActiveRow != null) {
                this.grdTargets_AfterRowUpdate(sender, new RowEventArgs(this.grdTargets.ActiveRow));
			}
		}
    }
}
