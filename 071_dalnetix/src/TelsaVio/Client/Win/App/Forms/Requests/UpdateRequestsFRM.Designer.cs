using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;
using welvolor.Common.Utils;
using Seltevan.Common.Utils;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Controls;
using dalnetix.Client.Win.Base.Interfaces;
using dalnetix.Client.Win.Base.UIControls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using TelsaVio.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core;
using TelsaVio.Client.Win.App.Controls;

namespace TelsaVio.Client.Win.App.Forms.Requests
{
	public class UpdateRequestsFRM : AppBaseForm
	{
		#region Properties

		private UpdateRequestListCTRL updateRequestListCTRL1;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ArrayList UpdateRequests
		{
			get
			{
				return _updateRequestBOs;
			}
			set
			{
				_updateRequestBOs = value;
				refreshData();
			}
		}
        public ArrayList SelectedUpdateRequests
        { 
            get
            {
                return updateRequestListCTRL1.SelectedUpdateRequests;
            }
        }

        public ArrayList SelectedNewUpdateRequests
        {
            get
            {
                ArrayList result = new ArrayList();

                foreach (UpdateRequestBO updreqBO in SelectedUpdateRequests)
                {
                    if (updreqBO.Values.Status == UpdateRequestVO.UpdateRequestStatus.New)
                        result.Add(updreqBO);
                }

                return result;
            }
        }

        #endregion Properties
		
		#region Data

		private System.ComponentModel.IContainer components;

		private ArrayList _updateRequestBOs = new ArrayList();

        private ImprovedPanelCTRL panelData;
        private dalnetix.Client.Win.Base.UIControls.UltraButton4U cmdClose;
        private ImprovedPanelCTRL UpdateRequestsFRM_Fill_Panel;
        private UltraToolbarsManager4U tbmData;
        private Splitter splitter1;
        
        private bool _showSaveChangesButton = false;

        private bool _showShowTodayRequestsOnlyButton = false;

        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Bottom;
        private UpdateRequestDiffXsltCTRL updateRequestDiffCTRL1;

        #endregion Data

        #region Constructor, Destructor, Overrides

        public UpdateRequestsFRM()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Set up the component and its controls with the
            // available data.
            InitializeComponents();
		}

        private void InitializeComponents()
        {
            InitializeDataToolbarsManager();

            Text = LocalizationHelper.Instance.getResString(this, "UpdateRequests_frmCaption", Text);

            // Localize all the controls of our AppBaseForm.
            localizeFormControls(this);


            updateRequestListCTRL1.OnActionRequestedEventHandler += new UpdateRequestListCTRL.ActionRequestedEventHandler(updateRequestListCTRL1_OnActionRequestedEventHandler);

            // Load the WinFormStyle
            WinFormStyleHelper.Instance.LoadResources(this);

            Icon = ImageListFRM.GetIcon(ImageListFRM.Icons.URList);
        }

        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #endregion Constructor, Destructor, Overrides

        #region Web Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar tBarData = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tBarData");
            Infragistics.Win.UltraWinToolbars.UltraToolbar tBarConfig = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tBarConfig");
            this.updateRequestListCTRL1 = new TelsaVio.Client.Win.App.Controls.UpdateRequestListCTRL();
            this.panelData = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.updateRequestDiffCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.UpdateRequestDiffXsltCTRL();
            this.cmdClose = new dalnetix.Client.Win.Base.UIControls.UltraButton4U();
            this.UpdateRequestsFRM_Fill_Panel = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.tbmData = new dalnetix.Client.Win.Base.UIControls.UltraToolbarsManager4U(this.components, ((dalnetix.Client.Win.Base.Interfaces.IAuditingContainer)(this)), ((dalnetix.Client.Win.Base.Interfaces.IModuleSpecifier)(this)));
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.panelData.SuspendLayout();
            this.UpdateRequestsFRM_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbmData)).BeginInit();
            this.SuspendLayout();
            // 
            // updateRequestListCTRL1
            // 
            this.updateRequestListCTRL1.Dock = System.Windows.Forms.DockStyle.Top;
            this.updateRequestListCTRL1.IGStyleSetName = "";
            this.updateRequestListCTRL1.Location = new System.Drawing.Point(0, 0);
            this.updateRequestListCTRL1.Name = "updateRequestListCTRL1";
            this.updateRequestListCTRL1.ShowShowTodayRequestsOnlyButton = false;
            this.updateRequestListCTRL1.Size = new System.Drawing.Size(576, 258);
            this.updateRequestListCTRL1.TabIndex = 0;
            this.updateRequestListCTRL1.TodayRequestsOnlyButton_Checked = false;
            this.updateRequestListCTRL1.UpdateRequests = null;
            // 
            // panelData
            // 
            this.panelData.Controls.Add(this.splitter1);
            this.panelData.Controls.Add(this.updateRequestDiffCTRL1);
            this.panelData.Controls.Add(this.updateRequestListCTRL1);
            this.panelData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelData.Location = new System.Drawing.Point(0, 17);
            this.panelData.Name = "panelData";
            this.panelData.Size = new System.Drawing.Size(576, 485);
            this.panelData.TabIndex = 1;
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(0, 258);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(576, 4);
            this.splitter1.TabIndex = 2;
            this.splitter1.TabStop = false;
            // 
            // updateRequestDiffCTRL1
            // 
            this.updateRequestDiffCTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.updateRequestDiffCTRL1.IGStyleSetName = "";
            this.updateRequestDiffCTRL1.Location = new System.Drawing.Point(0, 258);
            this.updateRequestDiffCTRL1.Name = "updateRequestDiffCTRL1";
            this.updateRequestDiffCTRL1.Size = new System.Drawing.Size(576, 227);
            this.updateRequestDiffCTRL1.TabIndex = 1;
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdClose.Location = new System.Drawing.Point(251, 464);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(75, 23);
            this.cmdClose.TabIndex = 2;
            this.cmdClose.Text = "Close";
            // 
            // UpdateRequestsFRM_Fill_Panel
            // 
            this.UpdateRequestsFRM_Fill_Panel.Controls.Add(this.panelData);
            this.UpdateRequestsFRM_Fill_Panel.Controls.Add(this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Left);
            this.UpdateRequestsFRM_Fill_Panel.Controls.Add(this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Right);
            this.UpdateRequestsFRM_Fill_Panel.Controls.Add(this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Top);
            this.UpdateRequestsFRM_Fill_Panel.Controls.Add(this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Bottom);
            this.UpdateRequestsFRM_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.UpdateRequestsFRM_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UpdateRequestsFRM_Fill_Panel.Location = new System.Drawing.Point(0, 0);
            this.UpdateRequestsFRM_Fill_Panel.Name = "UpdateRequestsFRM_Fill_Panel";
            this.UpdateRequestsFRM_Fill_Panel.Size = new System.Drawing.Size(576, 502);
            this.UpdateRequestsFRM_Fill_Panel.TabIndex = 0;
            // 
            // tbmData
            // 
            this.tbmData.DesignerFlags = 1;
            this.tbmData.DockWithinContainer = this.UpdateRequestsFRM_Fill_Panel;
            this.tbmData.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.tbmData.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.tbmData.ShowFullMenusDelay = 500;
            this.tbmData.ShowQuickCustomizeButton = false;
            tBarData.DockedColumn = 0;
            tBarData.DockedRow = 0;
            tBarData.FloatingLocation = new System.Drawing.Point(1954, 164);
            tBarData.FloatingSize = new System.Drawing.Size(107, 53);
            tBarData.Settings.CaptionPlacement = Infragistics.Win.TextPlacement.After;
            tBarData.Settings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            tBarData.Text = "tBarData";
            tBarConfig.DockedColumn = 1;
            tBarConfig.DockedRow = 0;
            tBarConfig.Text = "tBarConfig";
            this.tbmData.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            tBarData,
            tBarConfig});
            this.tbmData.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.tbmData.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.After;
            this.tbmData.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            this.tbmData.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmData_ToolClick);
            // 
            // _UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Left
            // 
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 17);
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Left.Name = "_UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Left";
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 485);
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmData;
            // 
            // _UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Right
            // 
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(576, 17);
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Right.Name = "_UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Right";
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 485);
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmData;
            // 
            // _UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Top
            // 
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Top.Name = "_UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Top";
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(576, 17);
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmData;
            // 
            // _UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Bottom
            // 
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 502);
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Bottom.Name = "_UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Bottom";
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(576, 0);
            this._UpdateRequestsFRM_Fill_Panel_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmData;
            // 
            // UpdateRequestsFRM
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(576, 502);
            this.Controls.Add(this.UpdateRequestsFRM_Fill_Panel);
            this.Name = "UpdateRequestsFRM";
            this.Text = "My Update Requests";
            this.panelData.ResumeLayout(false);
            this.UpdateRequestsFRM_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbmData)).EndInit();
            this.ResumeLayout(false);

        }



        #endregion Web Form Designer generated code

        #region Toolbars Manager
        private void InitializeDataToolbarsManager()
        {
            tbmData.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
            Infragistics.Win.UltraWinToolbars.UltraToolbar data = tbmData.Toolbars["tBarData"];
            addMenuItem(tbmData, data, "tbData_Edit", "Edit", ImageListFRM.Instance.ilstGetIndexFromName("Edit.png"));
            addMenuItem(tbmData, data, "tbData_ShowDetail", "Show Detail...", ImageListFRM.Instance.ilstGetIndexFromName("preview.png"));
            if (AppSession.Instance.IsUserInRole(SectionType.Institution, ActionType.UpdateMoney))
            {
                addMenuItem(tbmData, data, "tbData_Export", "Export", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
            }
            addMenuItem(tbmData, data, "tbData_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));
            Infragistics.Win.UltraWinToolbars.UltraToolbar tbCfg = tbmData.Toolbars["tBarConfig"];
            CommonGuiServices.addStateButton(tbmData, tbCfg, "tbCfg_Filters", "Filters", ImageListFRM.Instance.ilstGetIndexFromName("Filter.png")).SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnRightMenu;
            CommonGuiServices.addStateButton(tbmData, tbCfg, "tbCfg_Groupping", "Group by", ImageListFRM.Instance.ilstGetIndexFromName("Group.png")).SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnRightMenu;
        }

        #endregion Toolbars Manager

        #region Event Handling

        public void refreshData()
        {
            try
            {
                updateRequestListCTRL1.UpdateRequests = _updateRequestBOs;
                _viewNotes = AppSession.Instance.IsUserInRole(SectionType.Institution, ActionType.MultipleWalletAdministrator2);
            }
            catch (Exception exc)
            {	
                AppSession.showErrorMessage(exc);
            }
        }

        private void updateRequestListCTRL1_OnActionRequestedEventHandler(object sender, UpdateRequestListCTRL.ActionRequestedEventArgs e)
        {
            switch (e.Action)
            {
                case UpdateRequestListCTRL.RequestedActions.Select:
                    OnUpdateRequestListCTRLRequiredActionSelect(e);
                    break;

                case UpdateRequestListCTRL.RequestedActions.DoubleClick:
                    OnUpdateRequestListCTRLRequiredActionDoubleClick(e);
                    break;

                case UpdateRequestListCTRL.RequestedActions.Delete:
                    OnUpdateRequestListCTRLRequiredActionDelete(e);
                    break;

                case UpdateRequestListCTRL.RequestedActions.Refresh:
                    OnUpdateRequestListCTRLRequiredActionRefresh(e);
                    break;
            }
        }

        private void OnUpdateRequestListCTRLRequiredActionSelect(UpdateRequestListCTRL.ActionRequestedEventArgs e)
        {
            if (e.UpdateRequestBOs.Count > 0)
            {
                UpdateRequestBO updreq = e.UpdateRequestBOs[0] as UpdateRequestBO;
                updateRequestDiffCTRL1.loadData(updreq.Values.Data, "updateRequestDiff", _viewNotes ? updreq.Values.Note : "");

                updateToolbarState(updreq);
            }
        }

        private void OnUpdateRequestListCTRLRequiredActionDoubleClick(UpdateRequestListCTRL.ActionRequestedEventArgs e)
        {
            ArrayList updateRequestBOs = updateRequestListCTRL1.SelectedUpdateRequests;

            if (updateRequestBOs.Count > 0)
            {
                UpdateRequestBO updreqBO = updateRequestBOs[0] as UpdateRequestBO;

                // Edit new (not executed yet) UpdateRequests:
                if (updreqBO.Values.Status == UpdateRequestVO.UpdateRequestStatus.New)
                {
                    Edit(updreqBO);
                }
                // Show attached object:
                else if (updreqBO.Values.ReferencedObject != null)
                {
                    ShowDetail(updreqBO);
                }
            }
        }

        private void tbmData_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            if (e.Tool.Key.Equals("tbData_Edit"))
            {
                Edit();
            }
            else if (e.Tool.Key.Equals("tbData_ShowDetail"))
            {
                ShowDetail();
            }
            else if (e.Tool.Key.Equals("tbData_Export"))
            {
                updateRequestListCTRL1.export();
            }
            else if (e.Tool.Key.Equals("tbData_Refresh"))
            {
                Refresh();
            }
            else if (e.Tool.Key.Equals("tbCfg_Filters"))
            {
                updateRequestListCTRL1.allowGridFiltering((e.Tool as Infragistics.Win.UltraWinToolbars.StateButtonTool).Checked);
            }
            else if (e.Tool.Key.Equals("tbCfg_Groupping"))
            {
                updateRequestListCTRL1.enableGridGroupBy((e.Tool as Infragistics.Win.UltraWinToolbars.StateButtonTool).Checked);
            }
            else
            {
                welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox.Show(e.Tool.Tag + " - not implemented yet!");
            }
        }

        private void Refresh()
        {
            // Reload the UpdateRequests based on the selection of the ShowRequestsOnlyForToday-Option.
            if (updateRequestListCTRL1.TodayRequestsOnlyButton_Checked)
            {
                // Load for refresh only today's UpdateReqeusts.
                UpdateRequests = UpdateRequestManagerBO.getListForOwnerDate(AppSession.Instance.DataOwnerUser.Values, DateTime.Today);
            }
            else
            {
                // Load all UpdateRequests for this Owner.
                UpdateRequests = UpdateRequestManagerBO.getListForOwner(AppSession.Instance.DataOwnerUser.Values);
            }

        }

        private void Edit()
        {
            ArrayList updreqBOs = updateRequestListCTRL1.SelectedUpdateRequests;
            if (updreqBOs.Count > 0)
            {
                UpdateRequestBO updreqBO = updreqBOs[0] as UpdateRequestBO;
                Edit(updreqBO);
            }
        }

        private void Edit(UpdateRequestBO updateRequestBO)
        {
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.UpdateRequestDetailFRM, updateRequestBO);
            refreshData();
        }


        private void ShowDetail()
        {
            ArrayList updreqBOs = updateRequestListCTRL1.SelectedUpdateRequests;

            if (updreqBOs.Count > 0)
            {
                UpdateRequestBO updreqBO = updreqBOs[0] as UpdateRequestBO;
                ShowDetail(updreqBO);
            }
        }

        private void ShowDetail(UpdateRequestBO updateRequestBO)
        {
            if (updateRequestBO.Values.Type.IsInstitutionUpdateRequest)
            {
                InstitutionUpdateRequestBO instUpdateRequestBO = (InstitutionUpdateRequestBO)updateRequestBO;
                if (updateRequestBO.Values.Action == UpdateRequestVO.UpdateRequestAction.ModifyInstitutionParametres)
                {
                    instUpdateRequestBO.UpdatedBO.ensureLoaded();
                }
                else
                {
                    instUpdateRequestBO.OriginalBO.ensureLoaded();
                }

                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM,
                    (updateRequestBO.Values.Action == UpdateRequestVO.UpdateRequestAction.ModifyInstitutionParametres ? (object)instUpdateRequestBO.UpdatedBO : instUpdateRequestBO.OriginalBO));
            }
            else if (updateRequestBO.Values.Type.IsPersonUpdateRequest)
            {
                PersonUpdateRequestBO personUpdateRequestBO = (PersonUpdateRequestBO)updateRequestBO;
                if (updateRequestBO.Values.Action == UpdateRequestVO.UpdateRequestAction.NewPerson)
                {
                    personUpdateRequestBO.UpdatedBO.ensureLoaded(true, true, false);
                }
                else
                {
                    personUpdateRequestBO.OriginalBO.ensureLoaded(true, true, false);
                }

                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM,
                    (updateRequestBO.Values.Action == UpdateRequestVO.UpdateRequestAction.NewPerson ? (object)personUpdateRequestBO.UpdatedBO : personUpdateRequestBO.OriginalBO));
            }
        }

        private void updateToolbarState(UpdateRequestBO selUpdReq)
        {
            tbmData.Toolbars["tBarData"].Tools["tbData_Edit"].SharedProps.Enabled	= selUpdReq.Values.Status == UpdateRequestVO.UpdateRequestStatus.New ||
                                                                                        selUpdReq.Values.Status == UpdateRequestVO.UpdateRequestStatus.Rejected;
            tbmData.Toolbars["tBarData"].Tools["tbData_ShowDetail"].SharedProps.Enabled = (selUpdReq.Values.ReferencedObject != null);
        }

        private void OnUpdateRequestListCTRLRequiredActionDelete(UpdateRequestListCTRL.ActionRequestedEventArgs e)
        {
            ArrayList updateRequestBOs = updateRequestListCTRL1.SelectedUpdateRequests;

            // No items selected -> Nothing to do.
            if (updateRequestBOs.Count == 0)
            {
                return;
            }

            // Get the new UpdateRequests.
            ArrayList newUpdateRequestBOs = new ArrayList();
            foreach (UpdateRequestBO updreqBO in updateRequestBOs)
            {
                if (updreqBO.Values.Status == UpdateRequestVO.UpdateRequestStatus.New)
                {
                    newUpdateRequestBOs.Add(updreqBO);
                }
            }

            // Ask user before deleting.
            if (DialogResult.No == AppMessageBox.Show(this, string.Format(LocalizeKey("msgSureToDeleteNewUpdateRequests", "Are you sure to delete {0} new update requests?"), newUpdateRequestBOs.Count),
                                                            LocalizeKey("msgConfirmation", "Confirmation"), MessageBoxButtons.YesNo))
            {
                // Stop processing the handler.
                e.Cancel = true;
            }
            else
            {
                // Delete each new update request.
                foreach (UpdateRequestBO updreqBO in newUpdateRequestBOs)
                {
                    updreqBO.delete(AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating);
                }

                AppMessageBox.Show(LocalizeKey("msgUpdateRequestsSuccessfullyDeleted", "Update requests successfully deleted."), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void OnUpdateRequestListCTRLRequiredActionRefresh(UpdateRequestListCTRL.ActionRequestedEventArgs e)
        {
            Refresh();
        }

        #endregion Event Handling


       

        private bool _viewNotes = false;

        public override welvolor.dalnetix.Core.Values.SectionType GetSectionType()
        {
            return SectionType.Institution;
        }
    }
}
