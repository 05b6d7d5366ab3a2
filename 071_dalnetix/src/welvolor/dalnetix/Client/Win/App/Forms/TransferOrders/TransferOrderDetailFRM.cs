/*
 * Hosts a single transfer-order detail control and turns the loosely typed parameters given to
 * InitializeForm into the order it shows. The two public properties forward straight to that
 * control, so whatever InitializeForm sets lands on the control before RefreshData(true) reloads
 * it. Parameters are read in order. Loaded orders replace the current instance, while template,
 * state, institution and prefill parameters first create a blank instance if none exists and then
 * change it. Closing the form switches off the control's calculation manager and drops the order's
 * Id from the session's OpenedOrders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Welvolor.Common.Utils;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Dalnetix.WinClient.Controls.TransferOrder;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using Infragistics.Win.UltraWinEditors;

namespace welvolor.dalnetix.Client.Win.App.Forms.TransferOrders
{
    public partial class TransferOrderDetailFRM : AppBaseForm
    {
        /// <summary>
        /// Hidden from designer serialization so the designer never writes this runtime-only order
        /// into InitializeComponent; the value lives on the control, not on the form.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TOtemplateInstanceBO TOinstance { get => this.tOdetailCTRL1.TOinstance; set => this.tOdetailCTRL1.TOinstance = value; }

        /// <summary>
        /// Forwarded to the control like TOinstance; InitializeForm always assigns it, and assigns
        /// null when no filter parameter is passed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TOtemplateFSMTypeVO FilterTemplates { get => this.tOdetailCTRL1.FilterTemplates; set => this.tOdetailCTRL1.FilterTemplates = value; }

        public TransferOrderDetailFRM()
        {
            // InitializeComponent must run first because it creates tOdetailCTRL1, which
            // InitializeComponents then styles and subscribes to.
            this.InitializeComponent();
            this.InitializeComponents();
        }

        private void InitializeComponents()
        {
            welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources((Control)this);
            this.localizeFormControls((Form)this);
            this.Text = SharedStringsHelper.Text("TO_Detail", "Transfer order detail");
            this.Icon = global::dalnetix.Client.Win.SharedResources.ImageListFRM.GetIcon(global::dalnetix.Client.Win.SharedResources.ImageListFRM.Icons.TO);
            // The control asks the form to close through this event instead of closing the form
            // itself.
            this.tOdetailCTRL1.CloseFormHandler += (sender, e) => this.Close();
        }
        public override void InitializeForm(params object[] parameters)
        {
            // The module setting picks between a maximized window and one centered on its parent.
            if (AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().ShowDetailInFullScreen)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            else
            {
                this.StartPosition = FormStartPosition.CenterParent;
            }
            // Lazily creates an empty order owned by the session's data-owner user and dated now;
            // an instance that is already set, by the property or by an earlier parameter, is
            // kept.
            Action CreateTOinstanceIfNull = delegate ()
            {
                if (this.TOinstance != null)
                {
                    return;
                }

                this.TOinstance = new TOtemplateInstanceBO();
                this.TOinstance.Values.Owner = AppSession.Instance.DataOwnerUser.Values;
                this.TOinstance.Values.Date = DateTime.Now;
            };
            TOtemplateFSMTypeVO filter = null;

            // Parameters apply in array order. A TOtemplateInstanceBO or VO placed after a
            // template or state parameter replaces the instance those changed, while one placed
            // before them is the instance they change. Nulls and unmatched types are skipped.
            foreach (object param in parameters)
            {
                if (param == null)
                {
                    continue;
                }

                if (param is Dictionary<string, string>)
                {
                    foreach (var kvp in ((Dictionary<string, string>)param))
                    {
                        // Unknown keys are ignored, and both handled values are parsed with new
                        // Guid, which throws on a string that is not a GUID.
                        switch (kvp.Key)
                        {
                            case "TO_TEMPLATE":
                                CreateTOinstanceIfNull();
                                var sotype = new dalnetix.Core.Objects.TransferOrders.TOtemplateBO(new Core.Values.TransferOrder.TOtemplateVO(new Guid(kvp.Value)));
                                // The template is loaded before its values are attached, so the
                                // order receives the full template rather than a bare Id.
                                sotype.ensureLoaded();
                                this.TOinstance.Values.TOtemplate = sotype.Values;
                                break;

                            case "TO_INIT_STATE":
                                CreateTOinstanceIfNull();
                                this.TOinstance.changeState(TOtemplateInstanceStateTypeSL.Instance.getItemById(new Guid(kvp.Value)), AppSession.Instance.DataOwnerUser.Values);
                                break;
                        }
                    }
                }
                else if (param is StateShiftVO)
                {
                    CreateTOinstanceIfNull();
                    // Only the target state's Id is taken from the shift; the state object itself
                    // comes from the static state list.
                    this.TOinstance.changeState(TOtemplateInstanceStateTypeSL.Instance.getItemById(((StateShiftVO)param).StateTo.Id), AppSession.Instance.DataOwnerUser.Values);
                }
                else if (param is TOtemplateInstanceBO)
                {
                    this.TOinstance = (TOtemplateInstanceBO)param;
                    // Orders passed in are reloaded before display.
                    this.TOinstance.EnsureLoaded(true, true, true);
                }
                else if (param is TOtemplateInstanceVO)
                {
                    this.TOinstance = new TOtemplateInstanceBO((TOtemplateInstanceVO)param);
                    this.TOinstance.EnsureLoaded(true, true, true);
                }

                else if (param is Core.Values.TransferOrder.TOtemplateFSMTypeVO)
                {
                    // If several filter parameters are passed, the last one wins.
                    filter = (Core.Values.TransferOrder.TOtemplateFSMTypeVO)param;
                }

                else if (param is InstitutionVO)
                {
                    CreateTOinstanceIfNull();
                    this.TOinstance.Values.Institution = (InstitutionVO)param;
                }
                else if (param is Dictionary<ProductVO, Int32>)
                {
                    CreateTOinstanceIfNull();
                    this.TOinstance.PrefillValues =(Dictionary<ProductVO, Int32>) param;
                }
            }

            this.FilterTemplates = filter;
            // Runs once after all parameters are applied, so the control refreshes with the final
            // instance and filter.
            this.tOdetailCTRL1.RefreshData(true);
        }

        private void TransferOrderDetailFRM_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.tOdetailCTRL1.disableCalcManger();

            // Only an order registered as opened is removed from the session set.
            if (AppSession.Instance.OpenedOrders.Contains(this.TOinstance.Values.Id))
            {
                AppSession.Instance.OpenedOrders.Remove(this.TOinstance.Values.Id);
            }
        }
    }
}
