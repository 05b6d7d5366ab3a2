/*
 * Holds the contract form's validation, amount-entry, contract-type and print logic. Changing the
 * contract type drives most of it: the handler re-reads custom fields, enables or clears amount
 * entries, and can replace entries with predefined cost-center amounts. It can also force a
 * supplier choice from database targets and refreshes print templates and next states.
 * checkDataComplete first copies edited control values into the custom fields through populateCF,
 * then combines the business-object checks with a second validation and reports the result in a
 * message box. Print asks the injected ContractService for a file, copies it into the export
 * folder under a timestamped name and opens it.
 */
using welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using dalnetix.Client.Win.SharedResources;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Core;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WinClient.Core;

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract
{
	public partial class ContractFRM : TelsaVio.Client.Win.Base.Services.AppBaseForm, IObjectSelector
	{
		/// <summary>
		/// Returns true only when both the contract's own completeness check and ValidateBySpring
		/// pass. If the second check fails with no message text, false is returned without showing
		/// a dialog.
		/// </summary>
		private bool checkDataComplete(bool pShowSuccess, string actionKey = null)
		{
			// Must run first so that controls the user edited have their values written into
			// FieldValue before the custom fields are gathered.
			populateCF();

			_contract.CustomFields = _addedControls.Select(p => p.FieldValue).ToList();

			// Stays default when the contract type has no budget-validation field or the field's
			// text fails invariant-culture parsing. The call below then falls back to
			// PotentialSignDate.
			DateTime customfieldValue = default;

			if (MS.CustomFieldTakenForValidationOfBudget.ContainsKey(_contract.Values.Type.TypeKey) &&
			    _contract.CustomFields != null && _contract.CustomFields.Exists(p =>
				    p.COField.Id == MS.CustomFieldTakenForValidationOfBudget[_contract.Values.Type.TypeKey]))
			{
				DateTime.TryParse(
					_contract.CustomFields.Find(p =>
						p.COField.Id == MS.CustomFieldTakenForValidationOfBudget[_contract.Values.Type.TypeKey]).Value,
					CultureInfo.InvariantCulture, DateTimeStyles.None, out customfieldValue);
			}

			// Passes only enabled controls' field values as the first list and all of them as the
			// second, together with the data territory and module settings.
			var str = _contract.CheckDataComplete(
				_addedControls.FindAll(a => a.GetEnabled()).Select(p => p.FieldValue).ToList(),
				_addedControls.Select(p => p.FieldValue).ToList(), AppSession.Instance.SystemInfo.Values.DataTeritory,
				MS,
				customfieldValue != default ? customfieldValue : _contract.PotentialSignDate);



			// Reassigned so ValidateBySpring sees the current field values after the completeness
			// check.
			_contract.CustomFields = _addedControls.Select(p => p.FieldValue).ToList();

			var success = ContractMultiChangeStateViewModel.ValidateBySpring(_contract, actionKey, out var errorMessage,
				out var closeMessage);

			if (errorMessage != string.Empty)
			{
				// Appends the second validator's message on a new line so both sets of problems
				// are shown together.
				str = $"{str}{Environment.NewLine}{errorMessage}";
			}

			if (success == false || !string.IsNullOrEmpty(str))
			{
				if (!string.IsNullOrEmpty(str))
				{
					// Prefixes the missing-data caption, separated by a blank line, before the
					// collected messages.
					str = $"{Strings.msgMissing}\r\n\r\n{str}";
					AppMessageBox.Show(str, Strings.msgValidation,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				return false;
			}

			if (pShowSuccess)
			{
				AppMessageBox.Show(Strings.msgValidationInfo, Strings.msgValidation, MessageBoxButtons.OK,
					MessageBoxIcon.Information);
			}

			return true;
		}

		private void discardContract()
		{
			if (AppMessageBox.Show(Strings.msgSureDiscard, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
			    DialogResult.Yes)
			{
				// Discarding reloads the contract data, which drops unsaved edits; nothing happens
				// when the user answers No.
				refreshData();
			}
		}

		private void addNewAmount()
		{
			// Adding is silently ignored once the displayed entries reach
			// ContractBO.MaxEntryCount.
			if (_contract.Values.DisplayEntries.Count >= ContractBO.MaxEntryCount)
			{
				return;
			}

			// A fresh, empty entry is bound to the amount editor; it is not added to the contract
			// here.
			_coEntryVO = new CoEntryVO {};
			contractAmountCZCTRL1.CoEntry = _coEntryVO;

			refreshDataAmount();
		}

		private void deleteAmount()
		{
			// Requires an active row, a first band with an "Id" column and a Yes answer, checked
			// in that order, so the question is asked only when a row can actually be identified.
			if (grdData.ActiveRow != null && grdData.DisplayLayout.Bands.Count > 0
			                              && grdData.DisplayLayout.Bands[0].Columns.Exists("Id") &&
			                              AppMessageBox.Show(LocalizeKey("msgSureDeleteAmount", "Are you sure to delete this amount?"), "Question",
				                              MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				var id = grdData.ActiveRow.GetCellValue(grdData.DisplayLayout.Bands[0].Columns["Id"]);

				if (id != null)
				{
					// The cell value is assumed to be a Guid; the contract is marked dirty so the
					// deletion counts as an unsaved change.
					_contract.deleteEntryById((Guid) id);
					_contract.Values.SetDirty();
				}

				// The items source is rebuilt before the total is refreshed, so the grid and the
				// total both reflect the removal.
				initializeItemsDS();
				refreshDataAmount();
			}
		}

		private void refreshDataAmount()
		{
			if (tabMain.Tabs["tabAmounts"].Visible)
			{
				// The custom format puts a literal space before the hundreds, so 1234.5 shows as
				// "1 234.50", using the current culture's decimal separator.
				lblTotalNum.Text = _contract.Amount.ToString("# ##0.00");
				lblTotal.Visible = true;
			}
			else
			{
				lblTotalNum.Text = string.Empty;
				lblTotal.Visible = false;
			}
		}

		#region CoType Event Handlers

		private void lstCoType_SelectionChanged(object sender, EventArgs e)
		{
			// Captured before the assignment so LoadNextStates at the end runs only when the type
			// really changed.
			var previousCoType = _contract.Values?.Type;
			var changedType = (previousCoType != SelectedCoType);

			_contract.Values.Type = SelectedCoType;
			// While _isChanging is set, the type change alone does not mark the contract dirty.
			if (_isChanging == false)
				_contract.Values.SetDirty();

			

			PopulateRoleCombo();
			PopulateComboManufacturer();
			hideContractNumberLabelByCoType();
			loadCustomFields(false, null);
			// Custom-field values are copied into the contract only when the form is not showing a
			// temporary clone.
			if (_temporaryClone == false)
			{
				changeContractValuesCF();
			}

			if (lstCoType.SelectedItem != null)
			{
				if ((Guid) lstCoType.SelectedItem.DataValue != _contract.Values.Type.Id)
					_contract.Values.SetDirty();
			}

			// For types in NoAmountsCoTypes, amount editing is disabled. Existing non-deleted
			// positive entries are deleted either automatically, when the setting suppresses the
			// dialog, or after the user confirms.
			if (_contract.Values.Type != null && MS.NoAmountsCoTypes.Contains(_contract.Values.Type.TypeKey))
			{
				contractAmountCZCTRL1.Enabled = false;
				if (grdData.DisplayLayout.Bands[0].Columns.Exists("Amount"))
				{
					grdData.DisplayLayout.Bands[0].Columns["Amount"].CellActivation = Activation.Disabled;
				}

				if (_contract.Values.Entries != null && _contract.Values.Entries.Count > 0)
				{
					if (_contract.Values.Entries.Any(p => p.Amount > 0 && !p.IsDeleted) && (MS.DontDisplayDialogWhenAutoEraseAmounts || StyledMessageBoxFRM.Show(SharedStringsHelper.Text("contr_deleteEntries_header", "Contract Entries"), SharedStringsHelper.Text("contr_deleteEntries_body", "Selected contract type has no entries allowed and there are some on this contract. Would you like to delete them?"), StyledMessageBoxFRM.StyledMessageBoxButton.YesNo, StyledMessageBoxFRM.StyledMessageBoxImage.QuestionMark) == DialogResult.Yes))
					{
						_contract.DeleteAllEntries();
					}
				}
			}
			else
			{
				// For other types, amount editing follows the role-based edit permission.
				contractAmountCZCTRL1.Enabled = _canEditByRole;
			}

			if (_isChanging==false && _contract.Values.Type != null)
			{

				// Cost centers allocated to the contract owner; a predefined amount is used only
				// if its cost center is among them.
				var ccAloc= CostCenterBO.listAllocatedForRefObj(_contract.Values.Owner).Cast<BERelationCCALLOCVO>().ToList();

				var fromPredefined =MS.DefaultAmountsByCoTypeForCC.Where(p =>
				{
					if (p.CoTypeKey==_contract.Values.Type.TypeKey)
					{
						// The reference date is SignatureDate, or CreatedDate when no signature
						// date is set (MinValue). A rule matches when ValidFrom <= reference <=
						// ValidTo, both ends inclusive.
						if (p.ValidFrom <= (_contract.Values.SignatureDate == DateTime.MinValue
							    ? _contract.Values.CreatedDate
							    : _contract.Values.SignatureDate))
						{
							if (p.ValidTo >= (_contract.Values.SignatureDate == DateTime.MinValue
								    ? _contract.Values.CreatedDate
								    : _contract.Values.SignatureDate))
							{
								return ccAloc.Any(x=>x.CostCenter.Id.Equals(p.CostCenter.Id));
							}
						}
					}
					return false;
				}).ToList();

				if (fromPredefined!=null && fromPredefined.Count>0)
				{
					// Any matching rule replaces all current entries, including ones the user
					// entered, with one entry per rule.
					_contract.DeleteAllEntries();
					foreach (var defAm in fromPredefined)
					{
						// Each entry gets the next entry number and the primary currency code, or
						// an empty code when _priCur is null.
						var entry = new CoEntryVO()
						{
							ContractId = _contract.Values.Id,
							CostCenter = CostCenterSL.Instance.getItemById(defAm.CostCenter.Id),
							No = _contract.NewEntryNo,
							Currency = _priCur != null ? _priCur.Code : "",
							Amount = defAm.Amount
						};
						// The new entry's own dirty flag is cleared before it is added.
						entry.ResetDirty();
						
						_contract.addEntry(entry);

					}
				}
			}

			initializeItemsDS();
			refreshDataAmount();

			handleParentVisible();
			LoadPrintTemplates();
			showTabCommissions();
			if (contractListWithToolbarCTRL1 != null)
				contractListWithToolbarCTRL1.LoadPrintTemplates();

			if (_contract.Values.IsNew)
			{
				// For a new contract, checks whether the parent contract's supplier is allowed;
				// fieldKeys and list return the custom fields and database targets involved.
				var allowedForProgram =
					ContractBO.checkParentContractSupplierForThisContract(_contract.Values, _contract.Values.ParentContract, MS,
						AppSession.Instance.DataOwnerUser.Roles, out var fieldKeys, out var list);

				if (allowedForProgram == false)
				{
					var target = SelectTargetFromDatabase(ContractBO.CreateValueFromTargetFromDatabaseList(list));

					// With no target chosen, the supplier is cleared and the supplier combo is
					// limited to the listed targets. The message names the relevant custom fields,
					// joined with ';'.
					if (target == null)
					{
						_contract.ResetSupplier();
						LoadTargetsInSupplierCombo(list);
						var customFields =
							COFieldSL.Instance.List.Where(f => fieldKeys.Any(k => k == f.Key))
								.Select(f => f.DisplayName);
						var customFieldsString = string.Join(';', customFields);
						StyledMessageBoxFRM.Show(
							Strings.capInfo,
							string.Format(Strings.msgChooseASupplierFromTheListOfTargetsFromDatabase, customFieldsString),
							StyledMessageBoxFRM.StyledMessageBoxButton.Ok, StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);
					}
					else
					{
						var vo = ContractBO.CreateVOFromTargetFromDatabaseInfo(target);
						// comboChanging is held true while the supplier is browsed and reset
						// before HandleRepOrCustomerChange runs the dependent updates once.
						comboChanging = true;

						if (target.TargetType == ContractBO.TargetFromDatabaseInfo.TargetTypeEnum.Person)
						{
							browsePersonWorker(new PersonBO(vo as PersonVO));
						}

						if (target.TargetType == ContractBO.TargetFromDatabaseInfo.TargetTypeEnum.Institution)
						{
							browseInstitutionWorker(new InstitutionBO(vo as InstitutionVO));
						}

						comboChanging = false;
						HandleRepOrCustomerChange();
					}
				}
			}

			if (_contract.Values.Type != null && string.IsNullOrEmpty(_contract.Values.Supplier))
			{
				// When no supplier is set, the type's default supplier from the eform module
				// settings is used. The id is looked up as a person first, then as an institution.
				var suppl = EformService.GetModuleSettings().Types.FirstOrDefault(x => x.Id == _contract.Values.Type.Id)
					?.UiSettings?.DefaultSupplier;
				if (suppl != null)
				{
					var person = new PersonBO(suppl.Value);
					var org = new InstitutionBO(suppl.Value);
					if (person.find(false))
					{
						browsePersonWorker(person);
					}
					else if (org.find())
					{
						browseInstitutionWorker(org);
					}
				}
			}


			if (_contract.Values.Type != null)
			{
				// A type restricted to persons and/or institutions enables only the matching
				// browse buttons; an unrestricted type enables both.
				if (_contract.Values.Type.TypeDetail.IsForPersons || _contract.Values.Type.TypeDetail.IsForInstitutions)
				{
					lstSupplierPicker.ButtonsRight["btBrowseOrganization"].Enabled = _contract.Values.Type.TypeDetail.IsForInstitutions;
					lstSupplierPicker.ButtonsRight["btBrowsePerson"].Enabled = _contract.Values.Type.TypeDetail.IsForPersons;
				}
				else
				{
					lstSupplierPicker.ButtonsRight["btBrowseOrganization"].Enabled = true;
					lstSupplierPicker.ButtonsRight["btBrowsePerson"].Enabled = true;
				}
			}

			if (changedType && !_isChanging)
			{
				LoadNextStates();
			}
		}

		private void LoadTargetsInSupplierCombo(List<ContractBO.TargetFromDatabaseInfo> targets)
		{
			// Set so that filling the combo does not trigger the supplier selection logic; cleared
			// at the end.
			comboChanging = true;

			lstSupplierPicker.Text = _contract.Values.Supplier;
			lstSupplierPicker.Enabled = true;

			// Both browse buttons are disabled, so the supplier can only be picked from the listed
			// targets.
			lstSupplierPicker.ButtonsRight["btBrowsePerson"].Enabled = false;
			lstSupplierPicker.ButtonsRight["btBrowseOrganization"].Enabled = false;

			lstSupplierPicker.DropDownStyle = DropDownStyle.DropDown;
			lstSupplierPicker.Items.Clear();
			// The persons data set is replaced on every call. Only person targets become rows;
			// institution targets are not listed.
			_personsDS = new DataSet();

			var dt = new DataTable();
			dt.Columns.Add("Pers_Id");
			dt.Columns.Add("Workpl_Id");
			dt.Columns.Add("Pers_SortName");
			foreach (var target in targets.FindAll(t => t.TargetType == ContractBO.TargetFromDatabaseInfo.TargetTypeEnum.Person))
			{
				DataRow dr = dt.NewRow();
				var person = new PersonBO(new PersonVO(target.Id));
				// Loads the person with the workplace so the row can carry Workpl_Id next to
				// Pers_Id.
				person.findWithWorkplace(true);
				dr["Pers_Id"] = person.Values.Id;
				dr["Workpl_Id"] = person.Workplace.Values.Id;
				dr["Pers_SortName"] = target.DisplayName;

				lstSupplierPicker.Items.Add(dr, dr["Pers_SortName"].ToString());
			}

			_personsDS.Tables.Add(dt);
			comboChanging = false;
		}

		void hideContractNumberLabelByCoType()
		{
			// When the setting list is null, the labels keep whatever visibility they already had.
			if (MS.HideContractNumberForCoTypes != null)
			{
				if (_contract != null && _contract.Values != null && _contract.Values.Type != null &&
				    MS.HideContractNumberForCoTypes.Contains(_contract.Values.Type.TypeKey))
				{
					lblContractNumber.Visible = false;
					lblContract.Visible = false;
				}
				else
				{
					lblContractNumber.Visible = true;
					lblContract.Visible = true;
				}
			}
		}

		#endregion

		/// <summary>
		/// Not serialized by the form designer; the SpringObject attribute names the object that
		/// supplies it.
		/// </summary>
		[SpringObject("ContractService")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IContractService ContractService { get; set; }

		[SpringObject("EformService")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PRIVONOR.Eforms.IEformService EformService { get; set; }


		#region Print & Export

		/// <summary>
		/// pdf selects the output format requested from ContractService.Print. Every failure inside
		/// is caught and shown through AppSession.showErrorMessage.
		/// </summary>
		private void Print(bool pdf)
		{
			try
			{
				if (tbmMain.Tools.Exists("tbMain_cmbPrintTemplate") &&
				    ((ComboBoxTool) (tbmMain.Tools["tbMain_cmbPrintTemplate"])).SelectedItem != null)
				{
					// When configured, the contract is saved and validated, showing a success
					// message, before printing.
					if (MS.SaveAndValidateBeforePrint)
					{
						saveContract();
						checkDataComplete(true);
					}

					bool print = true;

					// A missing signature date (MinValue) only asks for confirmation; answering No
					// skips the print.
					if (MS.CheckDateSignedBeforePrint && _contract.Values.SignatureDate == DateTime.MinValue)
					{
						print = AppMessageBox.Show(LocalizeKey("CO_SignDateNotSuppliedBeforePrint",
							                          "Date of Signature was not supplied. Would you like to print contract anyway?"),
							                          LocalizeKey("Co_Warning", "Warning"),
							                          MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
					}

					if (print)
					{
						byte[] seedImageBytes = null;
						// When the setting is on, the transparent seed image is encoded as PNG
						// bytes and passed to the service; otherwise null is sent.
						var includeSeedIntoExportedFile = AppSession.Instance.GetModuleSetting<ApplicationModuleSetting>()
							.IncludeSeedIntoExportedFile;
						if (includeSeedIntoExportedFile)
						{
							seedImageBytes =
								CopyImageToByteArray(ImageListFRM.Instance.ilstGetImageFromName("TransparentSeed.png"), ImageFormat.Png);
						}

						var tmp = (CoTempVO) ((ComboBoxTool) (tbmMain.Tools["tbMain_cmbPrintTemplate"])).SelectedItem.DataValue;
						var fileName = ContractService.Print(_contract.Values.Id, tmp.Id, pdf, includeSeedIntoExportedFile,
							seedImageBytes);

						// The file is named "Co" plus a 14-digit local timestamp and keeps the
						// extension of the file the service returned. The export folder falls back
						// to a fixed drive path when it is unset.
						var newFileName = Path.Combine(
							AppSession.Instance.SystemInfo.Values.ExportFolder??@"D:\",
							"Co" + DateTime.Now.ToString("yyyyMMddHHmmss") + Path.GetExtension(fileName));
						File.Copy(fileName, newFileName);

						CommonGuiServices.SaveToHiddenFolder(newFileName);

						ShellHelper.OpenFile(newFileName);
					}
				}
				else
				{
					StyledMessageBoxFRM.Show(LocalizeKey("Co_Warning", "Warning"), LocalizeKey("Co_selectTemplate", "Select template first"), StyledMessageBoxFRM.StyledMessageBoxButton.Ok, StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);
				}
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Encodes the image in the given format into memory and returns the bytes; the stream is
		/// disposed on return.
		/// </summary>
		private static byte[] CopyImageToByteArray(Image theImage, ImageFormat imageFormat)
		{
			using (var ms = new MemoryStream())
			{
				theImage.Save(ms, imageFormat);
				return ms.ToArray();
			}
		}

		#endregion

		private void populateCF()
		{
			foreach (var parameterCo in _addedControls)
			{
				// Only fields not yet marked dirty are compared. When the control's string differs
				// from the stored value, the value is overwritten and the field marked dirty.
				if (!parameterCo.FieldValue.IsDirty)
				{
					var valueForLabel = parameterCo.FieldValue.Label;
					var valueForControl = "";
					valueForControl = GetStringValueFromControl(parameterCo);
					if (parameterCo.FieldValue.Value != valueForControl || parameterCo.FieldValue.Label != valueForLabel &&
					    (parameterCo.FieldValue.COField.Type == "person_from_database" || parameterCo.FieldValue.COField.Type == "institution_from_database"||parameterCo.FieldValue.COField.Type == "targets_from_database"))
					{
						parameterCo.FieldValue.Value = valueForControl;
						parameterCo.FieldValue.SetDirty();
					}
				}
			}
		}
	}
}
