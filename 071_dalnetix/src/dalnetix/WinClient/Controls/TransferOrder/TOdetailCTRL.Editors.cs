/*
 * Switches the transfer-order detail control between editable and read-only: one method sets the
 * header editors, the grid's update permission, toolbar commands and a quick-selector panel from a
 * single flag, and a second reloads the state machine. Some editors also need extra conditions, so
 * passing true does not enable every control. Each control is set in its own guarded block, so a
 * failure on one is logged and the rest still change.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinToolbars;
using welvolor.Common.Utils;
using dalnetix.Client.Smart.Shared;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Core;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Objects.Warehouse;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using Infragistics.Win;
using WebClient.Mobile.Queries;

namespace Dalnetix.WinClient.Controls.TransferOrder
{
	/// <summary>
	/// Summary description for TOdetailCTRL.
	/// </summary>
	public partial class TOdetailCTRL : AppBaseUserControl
	{
		/// <summary>
		/// Sets Enabled on each editor from pEnable, one at a time, in separate try/catch blocks.
		/// An exception from one control is logged under that control's name, and the method moves
		/// on to the next, so a partial update is possible but the method itself never throws.
		/// </summary>
		void EnableEditors(bool pEnable)
		{
			try
			{
				cmbDistributor.Enabled = pEnable;
			}
			catch(Exception ex)
			{
				Log.Error(ex, "cmbDistributor.Enabled");	
			}
			try
			{
				// The template combo needs both pEnable and _canChangeTemplate; when
				// _canChangeTemplate is false it stays disabled even if pEnable is true.
				cmbTemplate.Enabled = pEnable && _canChangeTemplate;
			}
			catch(Exception ex)
			{
				Log.Error(ex, "cmbTemplate.Enabled");	
			}
			try
			{
				cmbWarehouse.Enabled = pEnable;
			}
			catch(Exception ex)
			{
				Log.Error(ex, "cmbTemplate.Enabled");	
			}
			try
			{
				// The grid change goes through InvokeIfRequired so it runs on the control's
				// thread, and pEnable maps to DefaultableBoolean.True or False rather than
				// Default.
				grdMain.InvokeIfRequired(() => grdMain.DisplayLayout.Override.AllowUpdate = pEnable ? DefaultableBoolean.True : DefaultableBoolean.False);	
			}
			catch (Exception ex)
			{
				Log.Error(ex, "grdMain.DisplayLayout.Override.AllowUpdate");
			}
			try
			{
				// Each toolbar tool is looked up with Exists before its key is indexed, so tools
				// missing from this toolbar are skipped. All four tools share one try block, so a
				// failure here skips the remaining tools but not the editors that follow.
				if (tbmMain.Tools.Exists("tbData_Refresh"))
				{
					tbmMain.Tools["tbData_Refresh"].SharedProps.Enabled = pEnable;
				}
				if (tbmMain.Tools.Exists("tbData_Save"))
				{
					tbmMain.Tools["tbData_Save"].SharedProps.Enabled = pEnable;
				}
				if (tbmMain.Tools.Exists("tbData_SaveAndClose"))
				{
					tbmMain.Tools["tbData_SaveAndClose"].SharedProps.Enabled = pEnable;
				}
				// The open-product tool is touched only when _OpenItemButton has been set as well.
				if (_OpenItemButton != null && tbmMain.Tools.Exists("tbData_OpenProduct"))
				{
					tbmMain.Tools["tbData_OpenProduct"].SharedProps.Enabled = pEnable;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "EnableEditors failed - possible async concurrency with StateMachineToolbar");
			}
			try
			{
				teNote.Enabled = pEnable;
			}
			catch(Exception ex)
			{
				Log.Error(ex, "teNote.Enabled"); 
			}
			try
			{
				teNote2.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "teNote2.Enabled"); 
			}
			try
			{
				chkUseWarehouse.Enabled = pEnable;
			}
			catch(Exception ex)
			{
				Log.Error(ex, "chkUseWarehouse.Enabled"); 
			}
			try
			{
				// This panel has its Visible property set, not Enabled, so it is hidden entirely
				// while editing is off.
				persInstQuickSelectorCTRL2.Visible = pEnable;
			}
			catch(Exception ex)
			{
				Log.Error(ex, "persInstQuickSelectorCTRL2.Visible"); 
			}
			try
			{
				dteDate.Enabled = pEnable;
			}
			catch(Exception ex)
			{
				Log.Error(ex, "dteDate.Enabled");
			}
			try
			{
				cmbMotivation.Enabled = pEnable;
			}
			catch(Exception ex)
			{
				Log.Error(ex, "cmbMotivation.Enabled"); 
			}
			try
			{
				cmbParentTO.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "cmbParentTO.Enabled"); 
			}
			try
			{
				chkCollect.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "chkCollect.Enabled");
			}
			try
			{
				// Enabled only when pEnable is true and either the current template's Id is not in
				// MS.DefferedCheckboxRestrectedByRoleForTemplates or the user holds
				// inqTransferOrdersDC. Example: the template is in that list and the user lacks
				// the role, so the checkbox stays disabled with pEnable true. If reading
				// TOinstance's template throws, the error is caught and logged and the checkbox
				// keeps its previous state.
				chkDeffered.Enabled = pEnable && (!MS.DefferedCheckboxRestrectedByRoleForTemplates.Contains(TOinstance.Values.TOtemplate.Id) || AppSession.Instance.DataOwnerUser.IsInRole(ApplicationType.WinClient, SectionType.TransferOrders, ActionType.inqTransferOrdersDC));
			}
			catch(Exception ex)
			{
				Log.Error(ex, "chkDeffered.Enabled"); 
			}
			try
			{
				// _payDayDisabled keeps the pay-day combo disabled regardless of pEnable.
				cmbPayDay.Enabled = pEnable && !_payDayDisabled;
			}
			catch(Exception ex)
			{
				Log.Error(ex, "cmbPayDay.Enabled"); 
			}
			try
			{
				cmbPaymentType.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "cmbPaymentType.Enabled"); 
			}
			try
			{
				cmbBillToAddress.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "cmbBillToAddress.Enabled");
			}
			try
			{
				teExternalID.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "teExternalID.Enabled");
			}
			try
			{
				dteShipping.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "dteShipping.Enabled");
			}
			try
			{
				cmbDistributorsEmail.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "cmbDistributorsEmail.Enabled");
			}
			try
			{
				cmbPharmacist.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "cmbPharmacist.Enabled");
			}
			try
			{
				cmbSecondDistributor.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "cmbSecondDistributor.Enabled");
			}
			try
			{
				trackGlobalDiscount.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "trackGlobalDiscount.Enabled");
			}
			try
			{
				teSecondDistrCode.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "teSecondDistrCode.Enabled");
			}
			try
			{
				teDistributorCode.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "teDistributorCode.Enabled");
			}
			try
			{
				panGlobalDiscount.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "panGlobalDiscount.Enabled");
			}
			try
			{
				teNote2.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "teNote2.Enabled 2");
			}
			try
			{
				cmbPromoPackage.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "cmbPromoPackage.Enabled");
			}
			try
			{
				cmbPriority.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "cmbPriority.Enabled");
			}	
			try
			{
				cmbSequenceLength.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "cmbSequenceLength.Enabled");
			}	
			try
			{
				cmbIncident.Enabled = pEnable;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "cmbIncident.Enabled");
			}	
		}
		/// <summary>
		/// Calls LoadNextStates and then LoadRights, in that order. The bool it returns is
		/// LoadRights' result alone.
		/// </summary>
		public bool ReloadFSM()
		{
			LoadNextStates();
			return LoadRights();
		}
	}
}
