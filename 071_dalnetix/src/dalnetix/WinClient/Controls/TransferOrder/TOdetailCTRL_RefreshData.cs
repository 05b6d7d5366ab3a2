/*
 * Rebuilds every editor and the values grid of the transfer order detail from the order held in
 * TOinstance, in one pass that runs with drawing suspended and the calculation-completed handler
 * detached. When the order has a template, the code fills the header editors from the order's
 * values, then reloads the workflow state and stops if that fails. Otherwise it reloads product,
 * present and discount rows and binds them to the grid as one grouped object. It then fills the
 * promo package, payment due date, priority and print template controls. Without a template it
 * clears the editors and applies defaults. Both branches end with shared enabling rules, after
 * which drawing and the handler are restored.
 */
using welvolor.dalnetix.Common;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.TransferOrder.Validation;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Objects.Warehouse;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Core.Values.TransferOrders;
using Dalnetix.TOrder.Service.Contract;
using dalnetix.Client.Win.App.Objects;
using dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using dalnetix.Core.Objects.Warehouse;
using dalnetix.Core.Values.Warehouse;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.ServiceModel;
using System.Windows.Controls;

namespace Dalnetix.WinClient.Controls.TransferOrder
{
    public partial class TOdetailCTRL : AppBaseUserControl
    {
        /// <summary>
        /// isInitialLoad is read only near the end, where together with
        /// MS.ReloadStocksOnInitialLoad it decides whether stocks are reloaded. Each editor is
        /// written from TOinstance, and a few values flow back into TOinstance when the order has
        /// none: Promoted, DateOfShipping, Distributor and, in the clearing branch, Warehouse and
        /// Date.
        /// </summary>
        public void RefreshData(bool isInitialLoad = false)
        {
            // 1. Detach calc manager handler during the entire refresh.
            calcManager.CalculationsCompleted -= CalcManagerOnCalculationsCompleted;
            // The flag stays raised for the whole refresh. It is lowered again at each of the
            // three exits: the failed workflow reload, the missing instance, and the normal end.
            _isRefreshing = true;

            // 2. Suspend UI drawing — eliminates all intermediate repaints.
            tlpEditors.SuspendDrawing();

            // A null TOinstance, null Values or null TOtemplate all lead to the clearing branch
            // below.
            if (TOinstance?.Values?.TOtemplate != null)
            {
                // Both flags are assigned and read only inside the products block further down.
                bool fillPieces;
                bool fillFreePieces;
                //prepare templates combo
                cmbTemplate.Items.Clear();
                // Keeps templates whose validity range contains the order's calendar date, with
                // both ends inclusive; for example ValidTo on the 31st still matches an order
                // dated the 31st at 15:00, because Date.Date drops the time. Two optional filters
                // can narrow it further: the order's own FSM type when the module setting is on,
                // and FilterTemplates when it is set.
                var datumTemplates = AppSession.Instance.TransferOrderTemplates
                    .Where(p => p.ValidFrom <= TOinstance.Values.Date.Date
                                && p.ValidTo >= TOinstance.Values.Date.Date
                                && (!MS.FilterTemplatesComboBySelectedTO || p.TOtemplateFSMType.Equals(TOinstance.Values.TOtemplate.TOtemplateFSMType))
                                && (FilterTemplates == null
                                    || p.TOtemplateFSMType.Equals(FilterTemplates))).ToList();

                if (datumTemplates != null)
                {
                    populateTemplateCombo(datumTemplates);
                }
                // The band and column are checked first, so a layout without a FidelDiscount
                // column is left alone. The editability and tint set here are a default that runs
                // before the fidelity rule applied after the profile is known.
                if (grdMain.DisplayLayout.Bands != null && grdMain.DisplayLayout.Bands.Exists("Products") && grdMain.DisplayLayout.Bands["Products"].Columns.Exists("FidelDiscount"))
                {
                    grdMain.DisplayLayout.Bands["Products"].Columns["FidelDiscount"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
                    grdMain.DisplayLayout.Bands["Products"].Columns["FidelDiscount"].CellAppearance.BackColor = Color.FromArgb(255, 255, 192);
                }

                // first fill Institution info so fielf dependencies fill correctly
                RefreshInstitutionDetail();

                // The template is loaded, and its FSM type resolved from the static list by Id,
                // before anything reads TypeKey. The visibility rules, profile lookup,
                // hidden-control checks and payment preload below all depend on it.
                SelectedTemplate = TOinstance.Values.TOtemplate;
                if (!TOinstance.Values.TOtemplate.IsLoaded)
                {
                    new TOtemplateBO(TOinstance.Values.TOtemplate).ensureLoaded();
                }
                if (!TOinstance.Values.TOtemplate.TOtemplateFSMType.IsLoaded)
                {
                    TOinstance.Values.TOtemplate.TOtemplateFSMType = TOTemplateFSMTypeSL.Instance.getItemById(TOinstance.Values.TOtemplate.TOtemplateFSMType.Id);
                }
                // Columns are first set for the FSM type, then the motivation type's column set,
                // when configured, is applied on top, so it has the last word for the columns it
                // lists.
                MakeControlsVisibleByType(TOinstance.Values.TOtemplate.TOtemplateFSMType);
                ShowHideGridColumns(MS.ColumnsVisibleForFSMType.Where(p => p.Key == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey).Select(p => p.Value).ToList());
                if (TOinstance.Values.MotivationType != null && MS.ColumnsVisibleForMotivationType.Any(p => p.Key == TOinstance.Values.MotivationType.TypeKey))
                {
                    ShowHideGridColumns(MS.ColumnsVisibleForMotivationType.Where(p => p.Key == TOinstance.Values.MotivationType.TypeKey).Select(p => p.Value).ToList());
                }

                // Clearing the formula and allowing edits makes FreePieces user-entered. This runs
                // before the fill flags are computed, so it decides whether kept free pieces are
                // restored.
                if (MS.RemoveFreePiecesFormulaAndAddActivation)
                {
                    grdMain.DisplayLayout.Bands["Products"].Columns["FreePieces"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
                    grdMain.DisplayLayout.Bands["Products"].Columns["FreePieces"].Formula = "";
                }

                lblStateValue.Text = TOinstance.Values.State.TypeName;

                // Warehouse resolution order: the order's own warehouse first, then the source
                // warehouse of its warehouse transaction (loaded by find) when that transaction
                // has a non-empty Id, then the first combo item, but only if nothing was chosen
                // and the combo is enabled.
                if (TOinstance.Values.Warehouse != null)
                {
                    SelectedWarehouse = TOinstance.Values.Warehouse;
                }
                else if (TOinstance.Values.WHTransaction != null && !TOinstance.Values.WHTransaction.Id.Equals(Guid.Empty))
                {
                    new WarehouseTransactionBO(TOinstance.Values.WHTransaction).find();
                    SelectedWarehouse = TOinstance.Values.WHTransaction.SourceWarehouse;

                }
                
                if (cmbWarehouse.Items.Count > 0)
                {
                    if (SelectedWarehouse == null && cmbWarehouse.Enabled == true)
                    {
                        SelectedWarehouse = cmbWarehouse.Items[0].DataValue as WarehouseVO;
                    }
                }

                // DateTime.MinValue and MaxValue act as "not set"; in that case the editor keeps
                // its current date, which the product reload below then uses.
                if (TOinstance.Values.Date != DateTime.MinValue && TOinstance.Values.Date != DateTime.MaxValue) dteDate.DateTime = TOinstance.Values.Date;

                // Distributors are loaded before the selection is set. If reading
                // SelectedDistributor back gives null, the order's distributor is cleared as well,
                // so the stored value matches what the combo shows.
                LoadDistributors();

                SelectedDistributor = TOinstance.Values.Distributor;
                SelectedSecondDistributor = TOinstance.Values.SecondDistributor;

                if (SelectedDistributor == null) TOinstance.Values.Distributor = null;
                // Null notes leave the editors' existing text untouched instead of blanking them.
                if (TOinstance.Values.Note != null) teNote.Text = TOinstance.Values.Note;
                if (TOinstance.Values.Note2 != null) teNote2.Text = TOinstance.Values.Note2;
                SelectedMotivation = TOinstance.Values.MotivationType;
                SelectedIncident = TOinstance.Values.Incident;
                lblToNum.Text = TOinstance.Values.TONumber;

                // The parent instance is loaded before it is assigned to the selector.
                if (TOinstance.Values.ParentInstance != null && !TOinstance.Values.ParentInstance.IsLoaded)
                {
                    new TOtemplateInstanceBO(TOinstance.Values.ParentInstance).EnsureLoaded();
                }
                SelectedParent = TOinstance.Values.ParentInstance;

                chkCollect.Checked = TOinstance.Values.Collect;
                chkDeffered.Checked = TOinstance.Values.Deffered;
                chkNegativePlatform.Checked = TOinstance.Values.NegativePlatform;

                // With no stored Promoted value, LoadProfileValue is given the value label so it
                // fills it, and the label's text is saved back into Promoted. With a stored value,
                // null is passed so the text shown just above stays. If no FSM type key matches,
                // FirstOrDefault yields a default pair whose Value is null.
                lblProfileValue.Text = TOinstance.Values.Promoted;
                if (String.IsNullOrEmpty(TOinstance.Values.Promoted))
                {
                    KeyValuePair<string, string> toTemplateProfile = MS.ProfileToDisplayOnDetailByFSMType.FirstOrDefault(p => p.Key == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey);
                    LoadProfileValue(toTemplateProfile.Value, lblProfileValue, lblProfile, true);
                    TOinstance.Values.Promoted = lblProfileValue.Text;
                }
                else
                {
                    var toProfile = MS.ProfileToDisplayOnDetailByFSMType.FirstOrDefault(p => p.Key == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey);
                    LoadProfileValue(toProfile.Value, null, lblProfile, true);
                }
                // Runs after Promoted is settled, so the fidelity column rule sees the final
                // profile.
                EnableFidelityColumnByModuleSettingsAndProfile();

                SelectedPayment = TOinstance.Values.PaymentType;
                SelectedChannel = TOinstance.Values.Channel;
                SelectedPlatform = TOinstance.Values.Platform;

                // A real shipping date goes into the editor; otherwise the editor's current
                // non-null value is written back into the order.
                if (TOinstance.Values.DateOfShipping != DateTime.MinValue && TOinstance.Values.DateOfShipping != DateTime.MaxValue)
                {
                    dteShipping.Value = TOinstance.Values.DateOfShipping;
                }
                else if (dteShipping.Value != null) TOinstance.Values.DateOfShipping = (DateTime)dteShipping.Value;

                SelectedBillToInstitution = TOinstance.Values.BillToInstitution;
                preloadBillToAddress();

                teExternalID.Text = TOinstance.Values.ExternalID;

                // The distributor code combo is reduced to a single entry holding the stored code,
                // and that entry is selected.
                teDistributorCode.Items.Clear();
                teDistributorCode.Items.Add(null, TOinstance.Values.DistributorCode);
                teDistributorCode.SelectedIndex = 0;
                teSecondDistrCode.Text = TOinstance.Values.InstitutionSecondDistributorCode;

                // When the workflow reload fails, drawing, the handler and the flag are restored
                // and the method returns early. The grid then keeps its previous rows, and the
                // final Refresh call is skipped.
                if (!ReloadFSM())
                {
                    tlpEditors.ResumeDrawing();
                    calcManager.CalculationsCompleted += CalcManagerOnCalculationsCompleted;
                    _isRefreshing = false;
                    return;
                }

                // Takes a snapshot of rows with pieces or free pieces before TOvaluesProducts is
                // replaced by the reload below. ToList fixes one set of copied objects, so the
                // later lookups all read the same values.
                IEnumerable<TOValueVO> keepPieces = null;
                if (MS.KeepPiecesAfterTemplateChange && TOinstance.TOvaluesProducts != null)
                {
                    keepPieces = TOinstance.TOvaluesProducts.Where(x => x.Value > 0 || x.FreePieces > 0)
                        .Select(x => new TOValueVO
                        {
                            Product = x.Product,
                            Value = x.Value,
                            FreePieces = x.FreePieces
                        }).ToList();
                }

                // The virtual stock distributor is used for the reload only when the order has no
                // distributor of its own, through the ?? below.
                DistributorVO virtualStockDistributor = null;
                if (MS.UseVirtualWarehouse && TOinstance.Values.Institution != null)
                {
                    // provide virtual distributor if exists; if null - virtual warehouse approach is inactive in DB
                    var stockDistrId = DistributorService.GetStockDistributorId(Guid.Empty, TOinstance.Values.Institution.Id, null);
                    if (stockDistrId.HasValue) { virtualStockDistributor = new DistributorVO(stockDistrId.Value); }
                }
                // Products are loaded for the editor's date, which was set from the order's date
                // above when that date was valid.
                TOinstance.TOvaluesProducts = TOValueBO.GetProductItemsWithValuesForTOinstance(TOinstance.Values, dteDate.DateTime,
                    MS.HighlightTopProducts,
                    MS.HighlightTopProductsCount,
                    TOinstance.Values.Institution,
                    MS.LoadPiecesForLastNTOs, MS.LoadPiecesForLastNTOStates,
                    TOinstance.Values.Promoted, TOinstance.Values.Distributor ?? virtualStockDistributor,
                    TOinstance.Values.PromotionalPackageId);

                // Present rows depend on the selected warehouse and on the use-warehouse checkbox,
                // which is why these are settled first.
                TOinstance.TOvaluesPresents = TOValueBO.GetPresentItemsWithValuesForTOinstance(TOinstance.Values, SelectedWarehouse, chkUseWarehouse.Checked, dteDate.DateTime);
                TOinstance.TOvaluesDiscounts = TOValueBO.GetDiscountItemsWithValuesForTOinstance(TOinstance.Values, dteDate.DateTime);

                List<TOValueForGrid> toValuesProducts = new List<TOValueForGrid>();
                List<TOValueForGrid> toValuesPresents = new List<TOValueForGrid>();
                List<TOValueForGrid> toValuesDiscounts = new List<TOValueForGrid>();


                if (TOinstance.TOvaluesProducts != null)
                {
                    if (MS.HideB2BInactiveProducts)
                    {
                        // Keeps products that are B2B-active or already stored on the order (IsNew
                        // false), so rows already on the order survive even if the product was
                        // deactivated.
                        TOinstance.TOvaluesProducts = TOinstance.TOvaluesProducts.Where(p => p.Product.B2BActive || !p.IsNew).ToList();
                    }
                    // Rows whose item has no product are left out of the grid, but they stay in
                    // TOinstance.TOvaluesProducts.
                    toValuesProducts = TOinstance.TOvaluesProducts.Where(p => p.TOitem.Product != null).Select(p => new TOValueForGrid(p, TOinstance.Values.TOtemplate, SelectedMotivation)).ToList();

                    // A quantity is restored only into a column that is both visible and editable.
                    // This reads the activation set above, before the closed-order rule further
                    // down changes Pieces.
                    fillPieces = !grdMain.DisplayLayout.Bands["Products"].Columns["Pieces"].Hidden
                               && grdMain.DisplayLayout.Bands["Products"].Columns["Pieces"].CellActivation == Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
                    fillFreePieces = !grdMain.DisplayLayout.Bands["Products"].Columns["FreePieces"].Hidden
                                   && grdMain.DisplayLayout.Bands["Products"].Columns["FreePieces"].CellActivation == Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
                    // Prefill applies only to new orders with a non-empty PrefillValues list and
                    // an editable Pieces column. Only visible, enabled items whose product Equals
                    // a prefill key are filled.
                    if (TOinstance.Values.IsNew && TOinstance.PrefillValues != null && TOinstance.PrefillValues.Count > 0 && fillPieces)
                    {
                        toValuesProducts.ForEach(p =>
                        {
                            if (p.ToValue.TOitem.Visible && p.ToValue.TOitem.Enabled && TOinstance.PrefillValues.Any(x => x.Key.Equals(p.ToValue.Product)))
                            {
                                p.Pieces = TOinstance.PrefillValues.First(x => x.Key.Equals(p.ToValue.Product)).Value;
                                p.ToValue.Value = p.Pieces;
                                if (MS.CopyPrefilledPiecesToPieces2)
                                {
                                    p.Pieces2 = p.Pieces;
                                    p.ToValue.Pieces2 = p.Pieces2;
                                }
                                // Price comes from the template item, with null becoming 0, and
                                // the row's discount is copied to the value object. SetDirty marks
                                // the value object as changed after these updates.
                                p.Price = p.ToValue.TOitem.Price.GetValueOrDefault();
                                p.ToValue.Price = p.Price;
                                p.ToValue.Discount = p.Discount;
                                p.ToValue.SetDirty();
                            }
                        });
                    }

                    // This runs after the prefill step, so for a product found in both, the kept
                    // quantities overwrite the prefilled ones. Matching is by Product.Id, not by
                    // Equals.
                    if (MS.KeepPiecesAfterTemplateChange && keepPieces != null && keepPieces.Any() && (fillPieces || fillFreePieces))
                    {
                        toValuesProducts.ForEach(p =>
                        {
                            if (p.ToValue.TOitem.Visible && p.ToValue.TOitem.Enabled && keepPieces.Any(x => x.Product.Id.Equals(p.ToValue.Product.Id)))
                            {
                                if (fillPieces)
                                    p.Pieces = keepPieces.First(x => x.Product.Id.Equals(p.ToValue.Product.Id)).Value;
                                if (fillFreePieces)
                                    p.FreePieces = keepPieces.First(x => x.Product.Id.Equals(p.ToValue.Product.Id)).FreePieces;
                                // Both quantities are written back even when only one was
                                // restored, so a row where only free pieces were filled still
                                // copies its current Pieces into Value.
                                p.ToValue.Value = p.Pieces;
                                p.ToValue.FreePieces = p.FreePieces;
                                p.Price = p.ToValue.TOitem.Price.GetValueOrDefault();
                                p.ToValue.Price = p.Price;
                                p.ToValue.Discount = p.Discount;
                                p.ToValue.SetDirty();
                            }
                        });
                    }
                }

                // Only PRESENT-type items are shown. With the warehouse option on, an item is
                // skipped only when it has no available stock and a zero value. For example, stock
                // 0 with value 3 is kept, and stock 0 with value 0 is skipped.
                if (TOinstance.TOvaluesPresents != null)
                    foreach (TOValueVO vo in TOinstance.TOvaluesPresents.FindAll(vo => vo.TOitem.Type.TypeKey == "PRESENT"))
                    {
                        if (chkUseWarehouse.Checked)
                        {
                            if (!(vo.WarehouseAvaliableAmount > 0))
                            {
                                if (vo.Value == 0)
                                    continue;
                            }
                        }
                        toValuesPresents.Add(new TOValueForGrid(vo, TOinstance.Values.TOtemplate, SelectedMotivation));
                    }
                // Only DISCOUNT-type items become discount rows.
                if (TOinstance.TOvaluesDiscounts != null)
                    foreach (TOValueVO vo in TOinstance.TOvaluesDiscounts.FindAll(vo => vo.TOitem.Type.TypeKey == "DISCOUNT"))
                    {
                        toValuesDiscounts.Add(new TOValueForGrid(vo, TOinstance.Values.TOtemplate, SelectedMotivation));
                    }

                // All three lists go to the binding source as one grouped object headed by the
                // template name. ResetBindings(false) makes the grid re-read the data without
                // rebuilding the schema.
                ToValuesInGroups groupedValues = new ToValuesInGroups();
                groupedValues.Header = SelectedTemplate.Name;
                groupedValues.Products = toValuesProducts;
                groupedValues.Presents = toValuesPresents;
                groupedValues.Discounts = toValuesDiscounts;

                grdMain.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
                bsTOvalueForGrid.DataSource = groupedValues;
                bsTOvalueForGrid.ResetBindings(false);


                // The promo package combo is cleared every time, and it is refilled from settings
                // only when it is not hidden for this FSM type.
                cmbPromoPackage.Items.Clear();
                if (!MS.HiddenControlsByFSMType.Any(p => p.FSMTypeKey == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey && p.ControlName == "cmbPromoPackage"))
                {
                    var canvasProfile = new string[0];
                    // The institution's value for the configured dynamic field is split on '|'
                    // into package names. A missing value gives an empty list, so exclusive
                    // packages are then never offered.
                    if (MS.ProfileForCanvasPromoGroupsExclusivity.HasValue && TOinstance.Values.Institution != null)
                    {
                        var val = new DynFldItemBO(new DynFldItemVO(MS.ProfileForCanvasPromoGroupsExclusivity.Value)).findValue(TOinstance.Values.Institution.Id);
                        canvasProfile = (val == null || val.Value == null) ? new string[0] : val.Value.ToString().Split('|');
                    }

                    // A package is offered when it lists this template, its period contains the
                    // order's date, and it is either not exclusive or named in the institution's
                    // profile list. Packages are sorted by name.
                    var packages = AppSession.Instance.GetModuleSetting<RenraTro_CanvasModuleSetting>().Packages
                        .Where(x => x.TOTemplates.Contains(TOinstance.Values.TOtemplate.Id) && x.Period.DateFrom <= TOinstance.Values.Date.Date && x.Period.DateTo >= TOinstance.Values.Date.Date
                            && (!x.IsExlusiveForProfileValue || canvasProfile.Contains(x.Name))).OrderBy(x => x.Name).ToList();

                    // The leading empty item with a null value lets the user pick no package.
                    cmbPromoPackage.Items.Add(new Infragistics.Win.ValueListItem(null, ""));

                    foreach (var package in packages)
                    {
                        var index = cmbPromoPackage.Items.Add(new Infragistics.Win.ValueListItem(package.UniqueId, package.Name));
                        if (TOinstance.Values.PromotionalPackageId.HasValue && TOinstance.Values.PromotionalPackageId.Value == package.UniqueId)
                            cmbPromoPackage.SelectedIndex = index;
                    }
                }

                // A stored package that the list above did not include, because it was filtered
                // out or the combo is hidden, is still added and selected so the order's value
                // stays visible.
                if (TOinstance.Values.PromotionalPackageId.HasValue && cmbPromoPackage.SelectedIndex == -1)
                {
                    var selectedPackage = AppSession.Instance.GetModuleSetting<RenraTro_CanvasModuleSetting>().Packages
                        .FirstOrDefault(x => x.UniqueId == TOinstance.Values.PromotionalPackageId.Value);
                    if (selectedPackage != null)
                    {
                        var packageIndex = cmbPromoPackage.Items.Add(new Infragistics.Win.ValueListItem(selectedPackage.UniqueId, selectedPackage.Name));
                        cmbPromoPackage.SelectedIndex = packageIndex;
                    }
                }

                // The template selected in the combo decides whether Pieces is editable: closed
                // orders get a disabled column. This assumes the combo has a selected item.
                grdMain.DisplayLayout.Bands["Products"].Columns["Pieces"].CellActivation = (cmbTemplate.SelectedItem.DataValue as TOtemplateVO).Type.TypeEnum == TOtemplateTypeVO.TOTempltateType.CLOSED_ORDER ? Infragistics.Win.UltraWinGrid.Activation.Disabled : Infragistics.Win.UltraWinGrid.Activation.AllowEdit;

                // The available-in-warehouse column is shown only when warehouse stock is being
                // used.
                grdMain.DisplayLayout.Bands["Presents"].Columns["AvailablePcsInWH"].Hidden = !chkUseWarehouse.Checked;
                grdMain.Rows.ExpandAll(true);
                localizeGrid();

                //payment due date preloading
                if (!_institutionChanged && TOinstance.Values.PaymentDueDate != null)
                {
                    SelectedPaymentDueDate = TOinstance.Values.PaymentDueDate;
                    if (_canEdit)
                    {
                        PreloadPayDay(false);
                    }

                }
                else if (MS.PreloadPayDayForFSMtypeFromProfileId.Keys.Contains(TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey))
                {
                    PreloadPayDay(true);
                }
                else
                {
                    SelectedPaymentDueDate = MS.DefaultPaymentDueDate;
                }

                RefreshSummaries();

                ApplyMotivationConfiguration();
                cmbDistributorsEmail.Text = TOinstance.Values.DistributorsEmail;
                cmbPharmacist.Text = TOinstance.Values.Pharmacist;
                chkDeffered.Text = TOinstance.Values.Distributor?.Idno1;

                // For configured templates, users lacking the role get an unchecked box on
                // editable orders, and the box is disabled. Enabled is combined with AND, so this
                // never turns it on.
                if (MS.DefferedCheckboxRestrectedByRoleForTemplates.Contains(TOinstance.Values.TOtemplate.Id))
                {
                    var canEditDeffered = AppSession.Instance.DataOwnerUser.IsInRole(ApplicationType.WinClient, SectionType.TO_TURNOVER, ActionType.TO_RestricitedDefferedCheckBox);

                    if (chkDeffered.Checked && _canEdit && !canEditDeffered)
                    {
                        chkDeffered.Checked = false;
                    }

                    chkDeffered.Enabled = chkDeffered.Enabled && canEditDeffered;
                }

                // The track bar holds the discount times 100 as an integer; for example 12.5
                // becomes 1250. Convert.ToInt32 rounds a decimal to the nearest integer and sends
                // halves to the even one. A missing or zero maximum gives 10000.
                trackGlobalDiscount.Value = TOinstance.Values.AppliedDiscount.HasValue ? Convert.ToInt32(TOinstance.Values.AppliedDiscount.Value * 100, CultureInfo.InvariantCulture) : 0;
                trackGlobalDiscount.MaxValue = TOinstance.Values.MaximalDiscount.HasValue && TOinstance.Values.MaximalDiscount.Value != 0m ? Convert.ToInt32(TOinstance.Values.MaximalDiscount.Value * 100, CultureInfo.InvariantCulture) : 10000;
                // Integer division turns the track maximum back into whole units; for example
                // 10000 becomes 100, and 1250 would become 12.
                numGlobalDiscountValue.MaxValue = trackGlobalDiscount.MaxValue / 100;

                // The priority combo is rebuilt from the list values of the configured dynamic
                // field, with each value serving as both key and text.
                if (MS.Priority_BoundedProfile.HasValue)
                {
                    DynFldItemBO item = new DynFldItemBO(new DynFldItemVO(MS.Priority_BoundedProfile.Value));
                    item.ensureLoaded();
                    cmbPriority.Items.Clear();
                    foreach (string priorityValue in item.Values.getListValues())
                    {
                        cmbPriority.Items.Add(new Infragistics.Win.ValueListItem(priorityValue, priorityValue));
                    }
                }
                // Combined with AND, so a role check can only disable the combo, never enable it.
                cmbPriority.Enabled = cmbPriority.Enabled && AppSession.Instance.DataOwnerUser.IsInRole(ApplicationType.WinClient, SectionType.TO_TURNOVER, ActionType.TO_PriorityEdit);

                // As with the due date, the stored priority is kept unless the institution
                // changed; editable orders without one get a preloaded priority.
                if (!_institutionChanged && !String.IsNullOrEmpty(TOinstance.Values.Priority))
                {
                    SelectedPriority = TOinstance.Values.Priority;
                }
                else if (_canEdit)
                {
                    PreloadPriority();
                }

                // Runs after the priority is final, since shipping date editability depends on it.
                ValidateShippingDateEditabilityBasedOnPriority();

                if (TOinstance.Values.TOtemplate != null)
                {
                    // Print templates are looked up by the order template's Id.
                    var printTemplates = PrintTemplateBO.FindTemplatesForTOTemplate(TOinstance.Values.TOtemplate.Id);
                    SetPrintTemplates(printTemplates);
                }
            }
            else //CLOSE USER CONTROL - clear all data
            {
                // In the clearing branch, a missing instance exits early with drawing and the
                // handler restored. An existing instance gets the first template and first
                // warehouse, and today's date when its date is a sentinel.
                ClearAllEditors();
                if (TOinstance == null)
                {
                    tlpEditors.ResumeDrawing();
                    calcManager.CalculationsCompleted += CalcManagerOnCalculationsCompleted;
                    _isRefreshing = false;
                    return;
                }
                if (cmbTemplate.Items.Count > 0 && cmbTemplate.Items[0] != null) cmbTemplate.SelectedIndex = 0;
                if (cmbWarehouse.Items.Count > 0 && cmbWarehouse.Items[0] != null)
                    TOinstance.Values.Warehouse = cmbWarehouse.Items[0].DataValue as WarehouseVO;

                if (TOinstance.Values.Date == DateTime.MinValue || TOinstance.Values.Date == DateTime.MaxValue)
                    TOinstance.Values.Date = DateTime.Now.Date;
            }

            // Header editors and the body are usable only once the order has an institution.
            tlpEditors.Enabled = TOinstance.Values.Institution != null;
            panBody.Enabled = TOinstance.Values.Institution != null;

            //zobrazeni comba pro delku rady
            if (TOinstance.Values.TOtemplate != null && !MS.HiddenControlsByFSMType.Any(p => p.FSMTypeKey == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey && p.ControlName == "cmbSequenceLength"))
            {
                if (_canEdit && TOinstance.Values.SequenceNumber == 0)
                {
                    cmbSequenceLength.Enabled = cmbSequenceLength.Visible = true;
                    lblSequenceLengthValue.Enabled = lblSequenceLengthValue.Visible = false;
                }
                else
                {
                    cmbSequenceLength.Enabled = cmbSequenceLength.Visible = false;
                    lblSequenceLengthValue.Enabled = lblSequenceLengthValue.Visible = true;
                    lblSequenceLengthValue.Text = $"{TOinstance.Values.SequenceNumber}/{TOinstance.Values.SequenceLength}";
                }

            }
            // Stocks are reloaded only on the first load, and only when the module setting asks
            // for it.
            if (MS.ReloadStocksOnInitialLoad && isInitialLoad)
            {
                ReloadStockAsync();
            }

            if (MS.HideRatingsOnDetail)
            {
                grdRatings.Visible = false;
            }
            // Both restrictions require edit rights plus the voucher edit role, and they override
            // whatever enabled state the editors had.
            if (MS.RestrictNote2ByVoucherEditRole)
            {
                teNote2.Enabled = _canEdit && AppSession.Instance.IsUserInRole(SectionType.TO_VOUCHER, ActionType.TO_VoucherEd);
            }
            if (MS.RestrictIncidentComboByVoucherEditRole)
            {
                cmbIncident.Enabled = _canEdit && AppSession.Instance.IsUserInRole(SectionType.TO_VOUCHER, ActionType.TO_VoucherEd);
            }

            // --- Resume: single atomic repaint of all editors that changed ---
            tlpEditors.ResumeDrawing();
            // Forces one immediate repaint of the editors after drawing resumes.
            tlpEditors.Refresh();

            // Re-enable calc manager; no recalculation triggered — data is already populated.
            calcManager.CalculationsCompleted += CalcManagerOnCalculationsCompleted;
            // The flag is lowered only after the handler is reattached, so the handler is back
            // before the refresh is marked finished.
            _isRefreshing = false;
        }
    }
}
