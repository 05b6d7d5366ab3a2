/*
 * Opens modal popup editors for dispatched commands and reports what the user chose. Each cdisp
 * method reads a loosely typed parameter array, builds a detail control, hosts it in a
 * PopupControlContainerFRM, shows it modally and passes the result back to GuiRequestor together
 * with the dialog token it was given. The wait cursor from pdispDefault(true) covers the building
 * phase and is reset before ShowDialog, and again in finally, so the cursor is restored even when
 * setup throws. Exceptions are shown through AppSession.showErrorMessage instead of propagating.
 * The helpers at the end find open shell documents by type and look up localized captions.
 */
#region · Using ·
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.App.Controls.ActRep;
using TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary;
using Dalnetix.Contract.Service.Contract;
using welvolor.dalnetix.Client.Win.App.Controls.Finance.ExpenseDiary;
using welvolor.Common.Utils;
#endregion

namespace TelsaVio.Client.Win.Base
{
	public partial class AppCommander
	{
		#region · Dispatch Methods · ...........................................................
		/// <summary>
		/// Expects pParams[0] to be a Dictionary&lt;string, object&gt; with the keys "Text",
		/// "dlgtoken" and "enabled", plus an optional "title". If "enabled" is missing, the indexer
		/// throws KeyNotFoundException; if it is null, the cast to bool throws. Either way the
		/// catch shows the error and no dialog opens. On OK the edited text is returned under both
		/// "Text" and "Value". On cancel no notification is sent.
		/// </summary>
		private void cdispTextEditor(object[] pParams)
		{
			try
			{
				pdispDefault(true);

				RichTextBox lRtxtTheCode = new RichTextBox();
				lRtxtTheCode.Dock = DockStyle.Fill;
				lRtxtTheCode.BorderStyle = BorderStyle.FixedSingle;

				// Never assigned, so ShowDialog gets a null owner and the popup centres on
				// whatever window WinForms picks as parent.
				Form lForm = null;

				GuiRequestor.DialogToken lDlgToken = null;
                bool lEnabled = true;
                string lTitle = LocalizeKey("TextEditorFRM", "Text Editor");

				if (pParams != null && pParams.Length > 0)
				{
					var lParams = pParams[0] as Dictionary<string, object>;
					if (lParams != null)
					{
						// A missing key throws here. A non-string value gives a null text through
						// the as-cast.
						lRtxtTheCode.Text = lParams["Text"] as string;
						lDlgToken = lParams["dlgtoken"] as GuiRequestor.DialogToken;
						lEnabled = (bool) lParams["enabled"];

						object lTmpTitle;
						// "title" is optional; a non-string value leaves the caption null rather
						// than keeping the localized default.
						if(lParams.TryGetValue("title", out lTmpTitle))
							lTitle = lTmpTitle as string; 
					}
				}

				var lFrmCtrlWrapper = new PopupControlContainerFRM();
                lFrmCtrlWrapper.StartPosition = FormStartPosition.CenterParent;
                lFrmCtrlWrapper.MinimumSize = new System.Drawing.Size(300, 300);
                lFrmCtrlWrapper.Size = new System.Drawing.Size(500, 400);
                lFrmCtrlWrapper.Text = lTitle;
                lFrmCtrlWrapper.EnableEnterAsDialogResultOK = false;
                // In read-only mode the OK button is hidden and the text box is locked, so the
                // editor acts as a viewer.
                lFrmCtrlWrapper.DisplayOkButton = lEnabled;
                lFrmCtrlWrapper.DetailControl = lRtxtTheCode;

                lRtxtTheCode.ReadOnly = !lEnabled;

				// The wait cursor is cleared before the modal call; otherwise it would stay on
				// while the user edits.
				pdispDefault(false);

                var lRet = lFrmCtrlWrapper.ShowDialog(lForm);
                if (lRet == DialogResult.OK) 
				{
                    var lRetObj = new Dictionary<string, object>
                    {
                        { "Text", lRtxtTheCode.Text }, 
                        {"Value", lRtxtTheCode.Text}
                    };

                    GuiRequestor.Instance.NotifyDialogCompletedExt(lRet, lDlgToken, lRetObj);
				}
				lFrmCtrlWrapper.Dispose();
			}
			catch (Exception argEx)
			{
				AppSession.showErrorMessage(argEx);
			}
			finally
			{
				pdispDefault(false);
			}
        }

        /// <summary>
        /// Uses the same dictionary contract as cdispTextEditor, plus an optional "options" entry.
        /// On OK, "Text" holds the selected item's display text and "Value" its data value; cancel
        /// sends nothing.
        /// </summary>
        private void cdispComboBox(object[] pParams)
        {
            try
            {
                pdispDefault(true);

                var cbo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
                cbo.AutoComplete = true;
                // With the Contains filter, typing "an" suggests every item whose text has "an"
                // anywhere in it, not only at the start.
                cbo.AutoSuggestFilterMode = Infragistics.Win.AutoSuggestFilterMode.Contains;
                cbo.Dock = DockStyle.Fill;

                Form lForm = null;

                GuiRequestor.DialogToken lDlgToken = null;
                bool lEnabled = true;
                string lTitle = LocalizeKey("ComboBoxFRM", "Option picker");

                if (pParams != null && pParams.Length > 0)
                {
                    var lParams = pParams[0] as Dictionary<string, object>;
                    if (lParams != null)
                    {
                        lDlgToken = lParams["dlgtoken"] as GuiRequestor.DialogToken;
                        lEnabled = (bool)lParams["enabled"];

                        object lTmpTitle;
                        object lTmpOptions;
                        if (lParams.TryGetValue("title", out lTmpTitle))
                            lTitle = lTmpTitle as string;

                        if (lParams.TryGetValue("options", out lTmpOptions))
                        {
                            // "options" must be a Dictionary<object, string> mapping data value to
                            // display text; any other type throws InvalidCastException, which the
                            // catch reports. Items appear in the dictionary's enumeration order.
                            foreach (var lOption in (Dictionary<object, string>)lTmpOptions)
                            {
                                cbo.Items.Add(lOption.Key, lOption.Value);
                            }
                        }
                    }
                }

                var lFrmCtrlWrapper = new PopupControlContainerFRM();
                lFrmCtrlWrapper.StartPosition = FormStartPosition.CenterParent;
                lFrmCtrlWrapper.MinimumSize = new System.Drawing.Size(300, 300);
                lFrmCtrlWrapper.Size = new System.Drawing.Size(500, 400);
                lFrmCtrlWrapper.Text = lTitle;
                lFrmCtrlWrapper.EnableEnterAsDialogResultOK = false;
                lFrmCtrlWrapper.DisplayOkButton = lEnabled;
                lFrmCtrlWrapper.DetailControl = cbo;
               

                cbo.ReadOnly = !lEnabled;

                pdispDefault(false);

                var lRet = lFrmCtrlWrapper.ShowDialog(lForm);
                if (lRet == DialogResult.OK)
                {
                    // Pressing OK with nothing selected returns null for both Text and Value.
                    var lRetObj = new Dictionary<string, object>
                    {
                        { "Text", cbo.SelectedItem?.DisplayText },
                        {"Value", cbo.SelectedItem?.DataValue}
                    };

                    GuiRequestor.Instance.NotifyDialogCompletedExt(lRet, lDlgToken, lRetObj);
                }
                lFrmCtrlWrapper.Dispose();
            }
            catch (Exception argEx)
            {
                AppSession.showErrorMessage(argEx);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Edits a set of person/institution targets. The incoming "Value" is the target id string,
        /// and the returned dictionary adds the display name, the selected target and the selector
        /// mode, so the caller can restore the same mode next time. Only OK triggers a
        /// notification.
        /// </summary>
        private void cdispPersInstSelectorGrid(object[] pParams)
		{
			try
			{
				pdispDefault(true);

				var lTarget = new welvolor.dalnetix.Client.Win.App.Controls.PersInstSelectorGridCTRL();

				// Settings are fetched before the parameters are read, so a failing service lookup
				// aborts the dialog via the catch.
				var settings =  Dalnetix.Core.ServiceLocator.Locator.Get<IContractService>("ContractService").GetSetting();

				// Each display-name query replaces the control's own only when the setting is
				// non-empty; a null or "" setting keeps the control's default.
				if (!string.IsNullOrEmpty(settings.PersonFromDatabaseDisplayNameQuery))
				{
					lTarget.PersonDisplayNameQuery = settings.PersonFromDatabaseDisplayNameQuery;
				}
				
				if (!string.IsNullOrEmpty(settings.InstitutionFromDatabaseDisplayNameQuery))
				{
					lTarget.InstitutionDisplayNameQuery = settings.InstitutionFromDatabaseDisplayNameQuery;
				}

				lTarget.Dock = DockStyle.Fill;
				lTarget.BorderStyle = BorderStyle.FixedSingle;

				Form lForm = null;

				GuiRequestor.DialogToken lDlgToken = null;
				bool lEnabled = true;
				string lTitle = LocalizeKey("PersInstSelectorGridCTRL", "Targets Editor");

				if (pParams != null && pParams.Length > 0)
				{
					var lParams = pParams[0] as Dictionary<string, object>;
					if (lParams != null)
					{
						lTarget.TargetIds = lParams["Value"] as string;
						lDlgToken = lParams["dlgtoken"] as GuiRequestor.DialogToken;
						lEnabled = (bool)lParams["enabled"];

						object lTmpTitle;
						object lTmpSingleTargetSelectorMode;
						if (lParams.TryGetValue("title", out lTmpTitle))
						{
							lTitle = lTmpTitle as string;
						}
						// Optional; when absent the control keeps its default mode. A non-bool
						// value throws on the cast.
						if (lParams.TryGetValue("SingleTargetSelectorMode", out lTmpSingleTargetSelectorMode))
						{
							lTarget.SingleTargetSelectorMode = (bool)lTmpSingleTargetSelectorMode;
						}
					}
				}

				var lFrmCtrlWrapper = new PopupControlContainerFRM();
				lFrmCtrlWrapper.StartPosition = FormStartPosition.CenterParent;
				lFrmCtrlWrapper.MinimumSize = new System.Drawing.Size(500, 400);
				lFrmCtrlWrapper.Size = new System.Drawing.Size(600, 400);
				lFrmCtrlWrapper.Text = lTitle;
				lFrmCtrlWrapper.EnableEnterAsDialogResultOK = false;
				lFrmCtrlWrapper.DisplayOkButton = lEnabled;
				lFrmCtrlWrapper.DetailControl = lTarget;
                // Enabling goes through the control's SetEnabled rather than ReadOnly, so the grid
                // decides which of its parts to lock.
                lTarget.SetEnabled(lEnabled);

				pdispDefault(false);

				var lRet = lFrmCtrlWrapper.ShowDialog(lForm);
				if (lRet == DialogResult.OK)
				{
					var lRetObj = new Dictionary<string, object>
									{
										{ "Text", lTarget.TargetsDisplayName}, 
										{ "Value", lTarget.TargetIds }, 
										{ "SelectedTarget", lTarget.SelectedTarget},
										{ "SingleTargetSelectorMode", lTarget.SingleTargetSelectorMode}
									};


					GuiRequestor.Instance.NotifyDialogCompletedExt(lRet, lDlgToken, lRetObj);
				}

				lFrmCtrlWrapper.Dispose();
			}
			catch (Exception argEx)
			{
				AppSession.showErrorMessage(argEx);
			}
			finally
			{
				pdispDefault(false);
			}
		}

		/// <summary>
		/// Unlike the dictionary-based dispatchers, this one scans pParams by exact runtime type:
		/// the last ArrayList becomes the questionnaire list and the last DialogToken the token.
		/// Subclasses of either type are ignored because GetType equality is used, and a null
		/// element throws at GetType. The caller is always notified, with a null questionnaire when
		/// the dialog is not confirmed with OK.
		/// </summary>
		private void cdispStdQnrSelector(object[] pParams)
		{
			try
			{
				pdispDefault(true);

				var lSQntSelector = new StdQnrSelectorCTRL();
				ArrayList lStdQntList = new ArrayList();
				GuiRequestor.DialogToken lDlgToken = null;

				if (pParams != null && pParams.Length > 0)
				{
					foreach (object lParam in pParams)
					{
						if (lParam.GetType().Equals(typeof(ArrayList))) 
						{
							lStdQntList = (ArrayList)lParam;
						}

						if (lParam.GetType().Equals(typeof(GuiRequestor.DialogToken))) 
						{
							lDlgToken = (GuiRequestor.DialogToken)lParam;
						}
					}
				}

				var lFrmCtrlWrapper = new PopupControlContainerFRM();
				lFrmCtrlWrapper.StartPosition = FormStartPosition.CenterParent;
				lFrmCtrlWrapper.MinimumSize = new System.Drawing.Size(300, 300);
				lFrmCtrlWrapper.Size = new System.Drawing.Size(600, 400);
				lFrmCtrlWrapper.Text = LocalizeKey("txtSelectContRep", "Choose contact report");
				lFrmCtrlWrapper.DetailControl = lSQntSelector;
				lFrmCtrlWrapper.DisplayOkButton = true;

				// The list is assigned after the control is attached to the popup; with no
				// ArrayList argument the selector receives an empty list.
				lSQntSelector.QnrList = lStdQntList;

                pdispDefault(false);

				// Called without an owner, unlike the other dispatchers, which pass lForm.
				var lRet = lFrmCtrlWrapper.ShowDialog();

				TelsaVio.Core.Values.StdQuestionaireVO lStdQnrVO =  null;
				if (lRet.Equals(DialogResult.OK))
				{
					lStdQnrVO = lSQntSelector.SelectedQnr;
				}
				lFrmCtrlWrapper.Dispose();

				//notitify window end
				GuiRequestor.Instance.NotifyDialogCompleted(lRet, lDlgToken, lStdQnrVO);
			}
			catch (Exception argEx)
			{
				AppSession.showErrorMessage(argEx);
			}
			finally
			{
				pdispDefault(false);
			}
		}

		/// <summary>
		/// Edits an expense or income diary entry. Parameters are matched by type with `is`, so
		/// their order does not matter: an EntryBO (required), an owner Form, a DialogToken and an
		/// optional dictionary with "IsEntryClonned", "edTrackingEntry" and "IsExpense". When
		/// "IsExpense" is absent the expense editor is used.
		/// </summary>
		private void cdispEDEntryDetail(object[] pParams)
		{
			try
			{
				pdispDefault(true);

				TelsaVio.Core.Objects.Finance.ExpenseDiary.EntryBO lExpenseDiaryEntry = null;
				Form lForm = null;
				var lGuiReqToken = default(GuiRequestor.DialogToken);
				bool lIsClonned = false;
				List<welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDEntryTrackingEntryVO> lEdETEntries = null;
				bool isExpense = true;

				if (pParams != null)
				{
					foreach (object lParam in pParams)
					{
						if (lParam is TelsaVio.Core.Objects.Finance.ExpenseDiary.EntryBO)
						{
							lExpenseDiaryEntry = (TelsaVio.Core.Objects.Finance.ExpenseDiary.EntryBO) lParam;
							continue;
						}

						if (lParam is Form)
						{
							lForm = (Form) lParam;
							continue;
						}

						if (lParam is GuiRequestor.DialogToken)
						{
							lGuiReqToken = (GuiRequestor.DialogToken) lParam;
							continue;
						}

						if(lParam is Dictionary<string, object>)
						{
							var lParameter = ((Dictionary<string, object>)lParam);
							if (lParameter.ContainsKey("IsEntryClonned"))
							{
								lIsClonned = (bool) lParameter["IsEntryClonned"];
							}
							if (lParameter.ContainsKey("edTrackingEntry"))
							{
								lEdETEntries = (List<welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDEntryTrackingEntryVO>)lParameter["edTrackingEntry"];
							}
							if (lParameter.ContainsKey("IsExpense"))
							{
								isExpense = (bool)lParameter["IsExpense"];
							}
						}


					}
				}

				// Without an entry there is nothing to edit; the exception goes straight to the
				// catch and becomes an error message, and the caller is not notified.
				if (lExpenseDiaryEntry == null)
				{
					throw new MissingFieldException("EntryBO parameter is missing");
				}
				
				var lFrmCtrlWrapper = new PopupControlContainerFRM();
				lFrmCtrlWrapper.StartPosition = FormStartPosition.CenterScreen;
				lFrmCtrlWrapper.MinimumSize = new System.Drawing.Size(500, 150);
				lFrmCtrlWrapper.Text = LocalizationHelper.Instance.getResString(this, "ExpenseEntryEditor_frmCaption", "Entry Editor");

				// The diary is rebuilt from the entry's Diary value and loaded before either
				// control receives it, because both controls' loadData run against this diary.
				TelsaVio.Core.Objects.Finance.ExpenseDiary.DiaryBO lExpenseDiary = new TelsaVio.Core.Objects.Finance.ExpenseDiary.DiaryBO(lExpenseDiaryEntry.Values.Diary);
				lExpenseDiary.ensureLoaded(false);
				var lCtrlBase = default(AppBaseUserControl);
				if (isExpense)
				{
					lCtrlBase = new ExpenseEntryDetailCTRL();

					var lExpDetailCtrl = (ExpenseEntryDetailCTRL) lCtrlBase;
					lExpDetailCtrl.ExpenseDiary = lExpenseDiary;
					lExpDetailCtrl.IsClonnning = lIsClonned;
					// loadData runs after the diary and clone flag are set but before the tracking
					// entries and the entry itself are assigned; keep this order when adding
					// properties.
					lExpDetailCtrl.loadData();
					lExpDetailCtrl.EdTrackingEntry = lEdETEntries;
					lExpDetailCtrl.ExpenseDiaryEntry = lExpenseDiaryEntry;
					// Only the expense branch ties the OK button to whether the diary is
					// user-editable; the income branch keeps the popup's default.
					lFrmCtrlWrapper.DisplayOkButton = ExpenseDiaryHelper.IsUserEditable(lExpenseDiary);
					lExpDetailCtrl.AdditionalInfoCTRL.RefreshData();
				}
				else
				{
					lCtrlBase = new IncomeEntryDetailCTRL();

					var lExpDetailCtrl = (IncomeEntryDetailCTRL) lCtrlBase;
					lExpDetailCtrl.ExpenseDiary = lExpenseDiary;
					lExpDetailCtrl.loadData();
					lExpDetailCtrl.ExpenseDiaryEntry = lExpenseDiaryEntry;
				}
				
				// Layout is suspended while style resources are applied, so the control lays out
				// once when ResumeLayout runs.
				lCtrlBase.SuspendLayout();
				WinFormStyleHelper.Instance.LoadResources(lCtrlBase);
				lCtrlBase.ResumeLayout();

				
				// Width is fixed and height follows the styled control, e.g. a 600-pixel-high
				// control gives a 1072×680 popup. This is why it runs after LoadResources.
				lFrmCtrlWrapper.Size = new System.Drawing.Size(1072, lCtrlBase.Size.Height + 80);
				lFrmCtrlWrapper.DetailControl = lCtrlBase;

				// The background image moves from the control to the form and is cleared on the
				// control, so it is drawn once, stretched across the whole popup.
				lFrmCtrlWrapper.BackgroundImage       = lCtrlBase.BackgroundImage;
				lFrmCtrlWrapper.BackColor             = lCtrlBase.BackColor;
				lCtrlBase.BackgroundImage                = null;
				lFrmCtrlWrapper.BackgroundImageLayout = ImageLayout.Stretch;
				lFrmCtrlWrapper.EnableEnterAsDialogResultOK = false;

				pdispDefault(false);
				
				// lRetry really means "done": the loop ends once it is true. Cancel nulls the
				// entry and ends. OK calls save(), and a false result shows the same form again,
				// e.g. OK→save false→reopen, then OK→save true→exit.
				var lRetry = false;
				DialogResult lRet;
				do
				{
					lRet = lFrmCtrlWrapper.ShowDialog(lForm);
					if (lRet != DialogResult.OK)
					{
						lExpenseDiaryEntry = null;
						lRetry             = true;
					}
					else
					{
						if (lCtrlBase is ExpenseEntryDetailCTRL)
						{
							var lExpDetailCtrl = (ExpenseEntryDetailCTRL) lCtrlBase;
							lRetry = lExpDetailCtrl.save();

							var lEntry = lExpDetailCtrl.ExpenseDiaryEntry;
							if (lEntry != null)
							{
								// The saved values are copied onto the EntryBO that came in, so
								// the caller's object reflects the edit and is also what gets
								// returned.
								lExpenseDiaryEntry.Values = lEntry.Values;
							}
						}
						else if (lCtrlBase is IncomeEntryDetailCTRL)
						{
							var lIncDetailCtrl = (IncomeEntryDetailCTRL) lCtrlBase;
							lRetry = lIncDetailCtrl.save();

							var lEntry = lIncDetailCtrl.ExpenseDiaryEntry;
							if (lEntry != null)
							{
								lExpenseDiaryEntry.Values = lEntry.Values;
							}
						}
					}
				} while (!lRetry);

				lFrmCtrlWrapper.Dispose();

				// Sent after the loop in every case: the DialogResult plus either the updated
				// entry or null on cancel.
				GuiRequestor.Instance.NotifyDialogCompleted(lRet, lGuiReqToken, lExpenseDiaryEntry);
			}
			catch (Exception argEx)
			{
				AppSession.showErrorMessage(argEx);
			}
			finally
			{
				pdispDefault(false);
			}
		}

		/// <summary>
		/// Edits one commission of a contract. The ContractDto, ContractCommissionDto and
		/// DialogToken are matched by type, and none is required, so nulls pass straight to the
		/// control. Enter confirms the dialog here, unlike the other dispatchers.
		/// </summary>
		private void cdispContractCommissionDetail(object[] pParams)
		{
			try
			{
				pdispDefault(true);

				Dalnetix.Contract.Service.Contract.Dto.ContractDto lContract = null;
				Form lForm = null;
				var lGuiReqToken = default(GuiRequestor.DialogToken);
				Dalnetix.Contract.Service.Contract.Dto.ContractCommissionDto lContractCommissionDto = null;

				if (pParams != null)
				{
					foreach (var lParam in pParams)
					{
						if (lParam is Dalnetix.Contract.Service.Contract.Dto.ContractDto)
						{
							lContract = (Dalnetix.Contract.Service.Contract.Dto.ContractDto)lParam;
							continue;
						}

						if (lParam is Dalnetix.Contract.Service.Contract.Dto.ContractCommissionDto)
						{
							lContractCommissionDto = (Dalnetix.Contract.Service.Contract.Dto.ContractCommissionDto)lParam;
							continue;
						}

						if (lParam is GuiRequestor.DialogToken)
						{
							lGuiReqToken = (GuiRequestor.DialogToken)lParam;
							continue;
						}
					}
				}

				var lFrmCtrlWrapper = new PopupControlContainerFRM();
				lFrmCtrlWrapper.StartPosition = FormStartPosition.CenterScreen;
				lFrmCtrlWrapper.MinimumSize = new System.Drawing.Size(500, 150);
				lFrmCtrlWrapper.Text = LocalizationHelper.Instance.getResString(this, "ContractCommissionDetail_frmCaption", "Commission Editor");


				var lContractCommissionDetailCtrl = new welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract.ContractCommissionDetailCTRL();

				lContractCommissionDetailCtrl.ThisContract = lContract;
				lContractCommissionDetailCtrl.ContractCommissionDto = lContractCommissionDto;
				lContractCommissionDetailCtrl.SetEnabled(true);
				lFrmCtrlWrapper.DisplayOkButton = true;


				lContractCommissionDetailCtrl.SuspendLayout();
				WinFormStyleHelper.Instance.LoadResources(lContractCommissionDetailCtrl);
				lContractCommissionDetailCtrl.ResumeLayout();

				lFrmCtrlWrapper.Size = new System.Drawing.Size(1072, lContractCommissionDetailCtrl.Size.Height + 100);
				lFrmCtrlWrapper.DetailControl = lContractCommissionDetailCtrl;

				lFrmCtrlWrapper.BackgroundImage = lContractCommissionDetailCtrl.BackgroundImage;
				lFrmCtrlWrapper.BackColor = lContractCommissionDetailCtrl.BackColor;
				lContractCommissionDetailCtrl.BackgroundImage = null;
				lFrmCtrlWrapper.BackgroundImageLayout = ImageLayout.Stretch;
				lFrmCtrlWrapper.EnableEnterAsDialogResultOK = true;

				pdispDefault(false);

				// Both branches set lRetry to true, so the dialog is shown at most once and the
				// SaveData result is not checked. The notification is sent only on OK, before the
				// form is disposed; cancel notifies nobody.
				var lRetry = false;
				do
				{
					var lRet = lFrmCtrlWrapper.ShowDialog(lForm);
					if (lRet != DialogResult.OK)
					{
						lRetry = true;
					}
					else
					{
						lContractCommissionDetailCtrl.SaveData();
						
						// Read back after SaveData, so the caller gets the control's current DTO,
						// which may be a different instance from the one passed in.
						lContractCommissionDto = lContractCommissionDetailCtrl.ContractCommissionDto;
						lRetry = true;

						GuiRequestor.Instance.NotifyDialogCompleted(lRet, lGuiReqToken, lContractCommissionDto);

					}
				} while (!lRetry);

				lFrmCtrlWrapper.Dispose();

			}
			catch (Exception argEx)
			{
				AppSession.showErrorMessage(argEx);
			}
			finally
			{
				pdispDefault(false);
			}
		}

		
		#endregion

		#region · Private Methods ·
       
		/// <summary>
		/// Maps true to the wait cursor and false to the default one. Errors are shown rather than
		/// thrown, so a failure here does not escape from the dispatchers' finally blocks.
		/// </summary>
		private void pdispDefault(bool pShow)
		{
			try
			{
				if (pShow)
					showCursor(Cursors.WaitCursor);
				else
					showCursor(Cursors.Default);
			}
			catch(Exception argEx)
			{
				AppSession.showErrorMessage(argEx);
			}
		}

		/// <summary>
		/// Returns null both when no document matches and when the match is not a Form, e.g. a
		/// WpfDocument found through its View type.
		/// </summary>
		private Form getFormFromArrayMDI(Type pType)
		{
			return FindDocument(pType)  as Form;
		}

		/// <summary>
		/// Returns the first shell document whose own type, or whose WPF view type, equals the
		/// given type exactly; subclasses do not match. Returns null when there is no shell.
		/// </summary>
		private object FindDocument(Type type)
		{
			var shell = Shell;

			if (shell == null)
			{
				return null;
			}

			return shell.Documents.FirstOrDefault(d =>
			{
				if (d.GetType() == type) return true;
				if (d is WpfDocument wpfDoc && wpfDoc.View.GetType() == type) return true;

				return false;
			});
		}
		
		/// <summary>
		/// Only WaitCursor switches the shell into its wait state; any other cursor clears it.
		/// Without a shell this does nothing.
		/// </summary>
		private void showCursor(Cursor pCursor)
		{
			Shell?.SetWaitCursor(pCursor == Cursors.WaitCursor);
		}

		/// <summary>
		/// Passes this as the lookup context together with the key and the default text.
		/// </summary>
		private string LocalizeKey(string pResourceKey, string pDefaultValue)
		{
			return LocalizationHelper.Instance.getResString(this, pResourceKey, pDefaultValue);
		}

		#endregion
	}
}
