/*
 * A bulk-operation dialog for gross-to-net discount conditions. PopulateView takes the chosen
 * operation key and the caller's selection (conditions, item ids, distributor institution codes,
 * type keys), shows only the controls that operation needs, and records it in action. cmdOk_Click
 * reads the visible control group and, for product add or edit, first opens a WPF editor window.
 * It then hands the values to UpdateAndSendEmail. That method calls Update, which changes the
 * objects in dtoList in place and saves each changed condition through ServerProxy. Update returns
 * trimmed copies, which are emailed to distributors if the user confirms.
 */
using Dalnetix.Client.Win.GrossToNet;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using welvolor.dalnetix.Core.Objects.G2NDiscount;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using dalnetix.Client.Win.SharedResources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App.GrossToNet.Controls;
using Dalnetix.Core.ServiceLocator;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinEditors;
using welvolor.Common.Utils;
using Infragistics.Win.Misc;
using System.Drawing;

namespace welvolor.dalnetix.Client.Win.GrossToNet
{
    public class OperationSelectorDetailFRM : AppBaseForm
    {
        /// <summary>
        /// Set by PopulateView from the operation key; Update uses it to pick which validity change
        /// to apply, and SendEmail receives it.
        /// </summary>
        private BulkAction action;
        /// <summary>
        /// Resolved from the service locator in InitializeComponents and used there to load the
        /// distributor list.
        /// </summary>
        protected IG2NLocal G2NLocal { get; set; }
        /// <summary>
        /// Loaded once, for the current user's geo units. It fills both distributor combos and is
        /// the reference list for checking a distributor/code pair in cmdOk_Click and Update.
        /// </summary>
        private List<DistribInstCodeDto> distributors;
        /// <summary>
        /// Products common to the templates of all selected conditions, loaded in PopulateView; the
        /// product combo is built from it.
        /// </summary>
        private List<ProductDto> products;
        private List<string> types = new List<string>();
        /// <summary>
        /// Ids of the selected condition items; the product discount and product validity branches
        /// of Update touch only items whose Id is in this list.
        /// </summary>
        private List<Guid> items = new List<Guid>();
        private List<string> dic = new List<string>();
        /// <summary>
        /// The caller's conditions. Update edits these objects directly before saving them, so the
        /// caller's instances see the changes.
        /// </summary>
        private List<G2NDiscountDto> dtoList = new List<G2NDiscountDto>();
        /// <summary>
        /// Condition type keys that may receive a new distributor institution code; conditions of
        /// other types are skipped when adding one.
        /// </summary>
        private List<string> allowedTypes = new List<string>();
        private ProductDto product;

        private IContainer components;
        private System.Windows.Forms.Label validToLabel;
        private UltraDateTimeEditor dateToPicker;
        private UltraNumericEditor percentageEditor;
        private UltraButton ultraButton1;
        private UltraButton ultraButton2;
        private UltraNumericEditor DICode;
        private UltraComboEditor comboboxDistributors;
        private UltraComboEditor comboboxDIC;
        private UltraComboEditor comboboxProducts;
        private System.Windows.Forms.Label labelCode;
        private UltraNumericEditor priceEditor;
        private UltraTabPageControl ultraTabPageControl1;
        private UltraTab ultraTab1 = new UltraTab();

        /// <summary>
        /// InitializeComponent must run first, because InitializeComponents localizes the created
        /// controls and sets the date picker default on them.
        /// </summary>
        public OperationSelectorDetailFRM()
        {
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            localizeFormControls(this);
            WinFormStyleHelper.Instance.LoadResources(this);
            Icon = ImageListFRM.GetIcon(ImageListFRM.Icons.coinProduct);
            // Defaults to the last day of the current month: adding a month to the first day of
            // the current month and then subtracting one day, so 15 March gives 31 March.
            dateToPicker.DateTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1).AddDays(-1);
            G2NLocal = Locator.Get<IG2NLocal>("G2NLocal");

            // Distributor institution codes valid now, restricted to the geo unit ids of the
            // logged-in person.
            distributors = G2NLocal.GetDistributorInstitutionsList(DateTime.Now, null, null, AppSession.Instance.CurrentUser.Values.Person.GeoUnits.Cast<BEGeoUnitVO>().Select(x => x.GeoUnit.Id), null).ToList();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Wired to priceEditor.Click: clicking into the price editor clears the percentage, so
        /// normally only one of the two values reaches Update.
        /// </summary>
        private void cmdPrice_Click(object sender, EventArgs e)
        {
            percentageEditor.Value = null;
        }

        /// <summary>
        /// Wired to percentageEditor.Click and mirrors cmdPrice_Click. If both values still arrive,
        /// Update's item loop applies the percentage and ignores the price.
        /// </summary>
        private void cmdPercentage_Click(object sender, EventArgs e)
        {
            priceEditor.Value = null;
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            // Exactly one group of these locals is filled, chosen by which controls PopulateView
            // made visible. Update later picks its branch from which arguments are non-null, in
            // the same precedence.
            double? newPercentage = null;
            double? newPrice = null;
            DateTime? newDateValidTo = null;
            string distributor = null;
            string dicode = null;
            List<G2NDiscountItemDto> updatedItems = null;

            if (percentageEditor.Visible)
            {
                newPercentage = percentageEditor.Value != null ? (double?)percentageEditor.Value : null;
                newPrice = priceEditor.Value != null ? (double?)priceEditor.Value : null;
            }
            else if (dateToPicker.Visible)
            {
                newDateValidTo = dateToPicker.DateTime;
            }
            else if (comboboxDistributors.Visible)
            {
                distributor = (string)comboboxDistributors.Value;
                dicode = (string)comboboxDIC.Value;
                // The chosen name and code must form a pair that exists in distributors. If not, a
                // warning is shown, the code combo is cleared and the dialog stays open; the
                // OK/Cancel answer is not used.
                if (distributors.Where(x => x.DistributorName == distributor && x.Code == dicode).FirstOrDefault() == null)
                {
                    AppMessageBox.Show(SharedStringsHelper.Text("msg_g2n_wrongDIC", "Wrong DIC"), SharedStringsHelper.Text("tit_g2n_wrongDIC", "DIC"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                    comboboxDIC.Clear();
                    return;
                }
            }
            else if (comboboxProducts.Visible)
            {
                var selected = (string)comboboxProducts.Value;
                // With nothing picked, the dialog stays open and no update runs.
                if (selected == null)
                    return;
                // Combo entries are "Name, Sukl" strings built in PopulateView. The product is
                // found again by checking that the text contains both Name and Sukl; the first
                // match wins, and product is null if none matches.
                product = products.Where(y => selected.Contains(y.Name) && selected.Contains(y.Sukl)).Select(x => x).FirstOrDefault();
                // The first selected condition serves as a template for the editor. It drops its
                // distributor institutions and gets a single item for the chosen product. First
                // throws if dtoList is empty.
                var copy = dtoList.First().Clone();
                copy.DistributorInstitutions = null;
                copy.Items = new List<G2NDiscountItemDto>();
                copy.Items.Add(new G2NDiscountItemDto()
                {
                    Product = product
                });
                try
                {
                    // The form closes before the WPF window opens. The rest of this method still
                    // runs, including UpdateAndSendEmail.
                    Close();
                    copy.DontLoadTemplateItems = true;
                    var vm = DiscountTypeUiResolver.GetViewModel(new G2NDiscountBO(), copy);
                    vm.IsEditable = true;
                    vm.GetItems(copy);
                    var view = new OperationSelectorItemControl(vm);
                    var window = new Window()
                    {
                        Title = "Změna/přidání produktu",
                        Content = view
                    };

                    window.Width = 1220;
                    window.Height = 300;
                    window.Top = 48;
                    // ShowDialog blocks until the editor window closes. The changed rows are then
                    // turned into DTOs, each also given CenaVyrobce from the row's ProductPrice.
                    window.ShowDialog();
                    updatedItems = vm.ChangedItems.Select(x => { var dto = x.CreateDto(); dto.CenaVyrobce = x.ProductPrice; return dto; }).ToList();
                }
                catch (Exception ex)
                {
                    // After an error updatedItems stays null, so Update changes nothing for this
                    // operation, but the email question is still asked.
                    AppSession.showErrorMessage(ex);
                }
            }

            // Reached for every operation, even when all values are null. In that case Update
            // returns an empty list.
            UpdateAndSendEmail(newPercentage, newPrice, newDateValidTo, distributor, dicode, updatedItems);
        }

        /// <summary>
        /// Wired to ValueChanged of both the distributor and the product combo. It rebuilds the
        /// code list from distributors whose name equals the distributor combo text, ordered and
        /// de-duplicated. Coming from the product combo, it filters by whatever that text holds.
        /// </summary>
        private void combobox_keyPress(object sender, EventArgs e)
        {
            comboboxDIC.Clear();
            comboboxDIC.DataSource = distributors.OrderBy(a => a.Code).Where(y => y.DistributorName == comboboxDistributors.Text).Select(x => x.Code).Distinct().ToList();
        }

        /// <summary>
        /// Must be called after construction, since the distributor combo is filled from
        /// distributors loaded there. An unknown key shows no input control and leaves action at
        /// its default. Show opens the form without blocking the caller.
        /// </summary>
        public void PopulateView(KeyValuePair<string, string> selectedItm, List<string> typesList, List<Guid> itemsList, List<string> dicList, List<G2NDiscountDto> listDto, List<string> allowedTypesList)
        {
            types = typesList;
            items = itemsList;
            dic = dicList;
            dtoList = listDto;
            allowedTypes = allowedTypesList;
            // Needs a non-null Template on every condition.
            products = ServerProxy.Instance.GetTemplateItemsIntersection(listDto.Select(x => x.Template.Id).ToList());
            if (selectedItm.Key == "g2n_Condition_ValidTo")
            {
                // The count in brackets is the number of distinct selected type keys. Product
                // operations count distinct item ids and the code validity operation counts
                // distinct codes.
                validToLabel.Text = SharedStringsHelper.Text("g2n_CndValidTo_lbl", "Select date for condition types validity change") + " (" + types.Distinct().Count() + "):";
                dateToPicker.Visible = true;
                action = BulkAction.ConditionValidityChange;
            }
            else if (selectedItm.Key == "g2n_DIC_add")
            {
                comboboxDistributors.DataSource = distributors.OrderBy(a => a.DistributorName).Select(x => x.DistributorName).Distinct().ToList();
                validToLabel.Text = SharedStringsHelper.Text("g2n_DIC_add_lbl", "Choose distributor for selected conditions") + " (" + types.Distinct().Count() + "):";
                labelCode.Text = SharedStringsHelper.Text("g2n_DIC_add_code_lbl", "Choose code:");

                labelCode.Visible = true;
                comboboxDistributors.Visible = true;
                comboboxDIC.Visible = true;
                action = BulkAction.ADD_CODE_TO_CONDITION;
            }
            else if (selectedItm.Key == "g2n_Product_ValidTo")
            {
                validToLabel.Text = SharedStringsHelper.Text("g2n_Product_ValidTo_lbl", "Select date for products validity change") + " (" + items.Distinct().Count() + "):";
                dateToPicker.Visible = true;
                action = BulkAction.ProductValidityChange;
            }
            else if (selectedItm.Key == "g2n_Product_Discount")
            {
                validToLabel.Text = SharedStringsHelper.Text("g2n_Product_Discount_lbl", "Set new discount for selected products") + " (" + items.Distinct().Count() + "):";
                percentageEditor.Visible = true;
                labelCode.Text = SharedStringsHelper.Text("g2n_DIC_change_price_lbl", "Set new lowered price for selected products") + " (" + items.Distinct().Count() + "):";
                labelCode.Visible = true;
                priceEditor.Visible = true;
                action = BulkAction.ProductDiscountChange;
            }
            else if (selectedItm.Key == "g2n_DIC_ValidTo")
            {
                validToLabel.Text = SharedStringsHelper.Text("g2n_DIC_ValidTo_lbl", "Select date for distributors institution code validity change") + " (" + dic.Distinct().Count() + "):";
                dateToPicker.Visible = true;
                action = BulkAction.DICValidityChange;
            }
            else if (selectedItm.Key == "g2n_Product_Add_or_Edit")
            {
                // These "Name, Sukl" display strings are parsed back in cmdOk_Click, so a change
                // to the format must be made in both places.
                comboboxProducts.DataSource = products.OrderBy(a => a.Name).Select(x => x.Name + ", " + x.Sukl).Distinct().ToList();
                validToLabel.Text = SharedStringsHelper.Text("g2n_Product_Add_or_Edit_lbl", "Choose product for selected conditions") + " (" + types.Distinct().Count() + "):";
                comboboxProducts.Visible = true;
                action = BulkAction.NewOrEditProduct;
            }


            Show();
        }

        /// <summary>
        /// Saving happens in Update before the user is asked about email, so answering No still
        /// keeps the changes.
        /// </summary>
        public void UpdateAndSendEmail(double? percentageNew, double? priceNew, DateTime? dateValidTo, string distributor, string dicode, List<G2NDiscountItemDto> updatedItems)
        {
            // Starts as Fail. If the user answers Yes but Update returned no conditions, SendEmail
            // is skipped and the failure message is shown. An exception also ends with that
            // message, after the error dialog. No gives NoAction and the "saved" message.
            OperationResultDto result = new OperationResultDto()
            {
                Result = OperationResultDto.OpResult.Fail
            };

            List<G2NDiscountDto> dtos = this.Update(percentageNew, priceNew, dateValidTo, distributor, dicode, updatedItems);
            try
            {
                Close();
                if (AppMessageBox.Show(SharedStringsHelper.Text("msg_g2n_confirmation_email_send", "Bulk notifications are ready to be sent to distributors. Do you want to send them?"), SharedStringsHelper.Text("tit_g2n_confirmation_email_send", "E-mail confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                { 
                    GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
                    if (dtos.Any())
                        { 
                            result = ServerProxy.Instance.SendEmail(dtos, action);
                        }
                }
                else
                {
                    result.Result = OperationResultDto.OpResult.NoAction;
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                // Runs even when the busy indicator was never shown, such as after a No answer.
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            }

            if (result.Result == OperationResultDto.OpResult.OK)
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msg_g2n_email_send", "Information emails sent."), SharedStringsHelper.Text("tit_g2n_email_send", "Information emails"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (result.Result == OperationResultDto.OpResult.Fail)
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msg_g2n_email_not_send", "Something went wrong. Information emails was not sent."), SharedStringsHelper.Text("tit_g2n_email_send", "Information emails"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (result.Result == OperationResultDto.OpResult.NoAction)
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msg_g2n_bulk_Action_were_made", "Successfully saved."), SharedStringsHelper.Text("tit_g2n_email_send", "Information emails"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Branches are chosen by which arguments are set, in the order percentage or price, date,
        /// distributor plus code, edited items. Each changed condition is saved whole, while the
        /// returned copies hold only the changed parts, for the emails.
        /// </summary>
        private List<G2NDiscountDto> Update(double? percentageNew, double? priceNew, DateTime? dateValidTo, string distributor, string dicode, List<G2NDiscountItemDto> updatedItems)
        {
            List<G2NDiscountDto> modifiedDtos = new List<G2NDiscountDto>();
            bool showMessage = false;
            bool showMessagePrice = false;
            if (percentageNew.HasValue || priceNew.HasValue)
            {

                foreach (G2NDiscountDto dto in dtoList.Where(x => x.Items.Any(y => items.Contains(y.Id))).ToList())
                {
                    // A bonus of 100 would make the total-price formula divide by zero, so one
                    // such selected item ends the whole operation with an empty list. Conditions
                    // already saved earlier in the loop remain saved.
                    if (dto.Items.Where(x => items.Contains(x.Id)).Any(x => x.FinancialBonus == 100))
                        return new List<G2NDiscountDto>();

                    // The total price is LoweredPrice * 100 / (100 - FinancialBonus). A lowered
                    // price of 80 at bonus 20 gives 100. A new price above the smallest total
                    // among this condition's selected items skips the condition and raises a
                    // message.
                    if (priceNew.HasValue && (decimal)priceNew.Value > dto.Items.Where(x => items.Contains(x.Id)).Min(x => ((decimal)100 / ((decimal)100 - x.FinancialBonus)) * x.LoweredPrice))
                    {
                        showMessagePrice = true;
                        continue;
                    }

                    foreach (G2NDiscountItemDto item in dto.Items.Where(x => items.Contains(x.Id)))
                    {
                        if (item.FinancialBonus == 100)
                            return new List<G2NDiscountDto>();

                        if (percentageNew.HasValue)
                        {
                            // Percentage 25 on that item gives LoweredPrice 0.75 * 100 = 75 and
                            // FinancialBonus 25.
                            var totalPrice = ((decimal)100 / ((decimal)100 - item.FinancialBonus)) * item.LoweredPrice;
                            item.LoweredPrice = (((decimal)100 - (decimal)percentageNew.Value) / (decimal)100) * totalPrice;
                            item.FinancialBonus = (decimal)percentageNew.Value;
                        }
                        else if (priceNew.HasValue)
                        {
                            // Price 90 on the same item gives FinancialBonus 100 - 90 / 100 * 100
                            // = 10.
                            var totalPrice = ((decimal)100 / ((decimal)100 - item.FinancialBonus)) * item.LoweredPrice;
                            item.LoweredPrice = (decimal)priceNew.Value;
                            item.FinancialBonus = (decimal)100 - ((decimal)priceNew.Value / totalPrice) * 100;
                        }
                    }

                    // The emailed copy holds only the selected items, while the full condition is
                    // saved.
                    modifiedDtos.Add(new G2NDiscountDto { Type = dto.Type, DistributorInstitutions = dto.DistributorInstitutions, Items = dto.Items.Where(x => items.Contains(x.Id)).ToList() });
                    ServerProxy.Instance.PerformAction("__SAVE__", dto, null);
                }
            }
            else if (dateValidTo.HasValue)
            {
                dateValidTo = dateValidTo.Value.ToUtcDate();
                if (action == BulkAction.ProductValidityChange)
                {
                    foreach (G2NDiscountDto dto in dtoList.Where(x => x.Items.Any(y => items.Contains(y.Id))).ToList())
                    {
                        // A product's validity may not go past the condition's ValidTo. Such
                        // conditions are skipped and reported once at the end; a condition without
                        // ValidTo has no limit.
                        if ((dateValidTo.HasValue && dto.ValidTo.HasValue) && dateValidTo > dto.ValidTo)
                        {
                            showMessage = true;
                            continue;
                        }


                        foreach (var i in dto.Items.Where(x => items.Contains(x.Id)))
                            i.ValidTo = dateValidTo;
                        modifiedDtos.Add(new G2NDiscountDto { Type = dto.Type, DistributorInstitutions = dto.DistributorInstitutions, Items = dto.Items.Where(x => items.Contains(x.Id)).ToList() });

                        ServerProxy.Instance.PerformAction("__SAVE__", dto, null);
                    }

                }
                else if (action == BulkAction.DICValidityChange)
                {
                    // Selects conditions holding any selected code. The emailed copy keeps only
                    // those institutions but all items.
                    foreach (G2NDiscountDto dto in dtoList.Where(x => x.DistributorInstitutions.Any(y => dic.Contains(y.DistributorInstitutionCode))).ToList())
                    {
                        if ((dateValidTo.HasValue && dto.ValidTo.HasValue) && dateValidTo > dto.ValidTo)
                        {
                            showMessage = true;
                            continue;
                        }

                        foreach (var i in dto.DistributorInstitutions.Where(x => dic.Contains(x.DistributorInstitutionCode)))
                            i.ValidTo = dateValidTo;
                        modifiedDtos.Add(new G2NDiscountDto { Type = dto.Type, DistributorInstitutions = dto.DistributorInstitutions.Where(x => dic.Contains(x.DistributorInstitutionCode)).ToList(), Items = dto.Items });
                        ServerProxy.Instance.PerformAction("__SAVE__", dto, null);
                    }
                }
                else if (action == BulkAction.ConditionValidityChange)
                {
                    foreach (G2NDiscountDto dto in dtoList.Where(x => types.Contains(x.Type.Key)).ToList())
                    {
                        // A condition's validity may not end before its latest item or institution
                        // validity. Max over nullable dates returns null for an empty list or
                        // all-null dates, which removes that limit.
                        if ((dateValidTo.HasValue && dto.Items.Max(x => x.ValidTo).HasValue) && dateValidTo < dto.Items.Max(x => x.ValidTo) ||
                            (dateValidTo.HasValue && dto.DistributorInstitutions.Max(x => x.ValidTo).HasValue) && dateValidTo < dto.DistributorInstitutions.Max(x => x.ValidTo))
                        {
                            showMessage = true;
                            continue;
                        }

                        dto.ValidTo = dateValidTo;
                        // Here the condition itself is returned, not a trimmed copy.
                        modifiedDtos.Add(dto);
                        ServerProxy.Instance.PerformAction("__SAVE__", dto, null);
                    }
                }
            }
            else if (distributor != null && dicode != null)
            {
                DistribInstCodeDto distr = distributors.Where(x => x.DistributorName == distributor && x.Code == dicode).FirstOrDefault();
                // Skips conditions that already have this distributor/code pair, so a pair is
                // never added twice, and conditions whose type is not allowed.
                foreach (G2NDiscountDto dto in dtoList.Where(x => !x.DistributorInstitutions.Any(y => y.DistributorId == distr.DistributorId && y.DistributorInstitutionCode == distr.Code) && allowedTypes.Contains(x.Type.Key)))
                {
                    dto.DistributorInstitutions.Add(new G2NDiscountDistribInstDto() { DistributorId = distr.DistributorId, DistributorInstitutionCode = distr.Code });
                    var dist = new List<G2NDiscountDistribInstDto>();
                    dist.Add(new G2NDiscountDistribInstDto() { DistributorId = distr.DistributorId, DistributorInstitutionCode = distr.Code });
                    // The emailed copy carries only the new institution.
                    modifiedDtos.Add(new G2NDiscountDto { Type = dto.Type, DistributorInstitutions = dist, Items = dto.Items });
                    ServerProxy.Instance.PerformAction("__SAVE__", dto, null);
                }
            }
            else if (updatedItems != null && updatedItems.Count > 0)
            {
                // Applies the edited items to every condition in dtoList, not only those holding a
                // selected item.
                foreach (G2NDiscountDto dto in dtoList.ToList())
                {
                    foreach (G2NDiscountItemDto item in updatedItems)
                    {
                        if (dto.Items.Any())
                        {
                            // An item of the same product is replaced by a copy of the edited one
                            // that keeps the old item's Id, so the save updates it. Otherwise the
                            // edited item is appended.
                            int index = dto.Items.Select(x => x.Product.Id).ToList().IndexOf(item.Product.Id);
                            if (index >= 0)
                            {
                                // Cloned so each condition gets its own instance carrying that
                                // condition's item Id. The shared objects in updatedItems keep
                                // their own Ids.
                                var edited = updatedItems.Where(x => x.Product.Id == item.Product.Id).Select(x => x).FirstOrDefault().Clone();
                                edited.Id = dto.Items[index].Id;
                                dto.Items[index] = edited;
                                continue;
                            }
                        }

                        // Conditions without the product, including ones with no items, get the
                        // shared edited object itself rather than a copy.
                        dto.Items.Add(updatedItems.Where(x => x.Product.Id == item.Product.Id).Select(x => x).FirstOrDefault());
                    }

                    modifiedDtos.Add(new G2NDiscountDto { DistributorInstitutions = dto.DistributorInstitutions, Items = updatedItems, Type = dto.Type });
                    ServerProxy.Instance.PerformAction("__SAVE__", dto, null);
                }
            }

            // Each warning is shown once, after all saves, however many conditions were skipped.
            if (showMessage == true)
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msg_g2n_bulk_wrong_validity", "Cannot set new validity date for some of selected products/DICs because validity cannot be bigger then validity of condition."), SharedStringsHelper.Text("tit_g2n_bulk_wrong_validity", "Problem with validity date."), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            if (showMessagePrice == true)
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msg_g2n_new_price_is_bigger", "Cannot set new lowered price, because for some products is bigger then total price."), SharedStringsHelper.Text("tit_g2n_new_price_is_bigger", "Problem with lowered price."), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return modifiedDtos;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Several input controls share the position (16, 76); only the ones PopulateView makes
        /// visible appear. The BeginInit/EndInit and SuspendLayout/ResumeLayout pairs bracket the
        /// property setup so the editors and layout settle once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            validToLabel = new System.Windows.Forms.Label();
            dateToPicker = new UltraDateTimeEditor();
            percentageEditor = new UltraNumericEditor();
            priceEditor = new UltraNumericEditor();
            ultraButton1 = new UltraButton();
            ultraButton2 = new UltraButton();
            DICode = new UltraNumericEditor();
            comboboxDistributors = new UltraComboEditor();
            comboboxDIC = new UltraComboEditor();
            comboboxProducts = new UltraComboEditor();
            labelCode = new System.Windows.Forms.Label();
            ultraTabPageControl1 = new UltraTabPageControl();
            ((ISupportInitialize)dateToPicker).BeginInit();
            ((ISupportInitialize)percentageEditor).BeginInit();
            ((ISupportInitialize)priceEditor).BeginInit();
            ((ISupportInitialize)DICode).BeginInit();
            ((ISupportInitialize)comboboxDistributors).BeginInit();
            ((ISupportInitialize)comboboxDIC).BeginInit();
            ((ISupportInitialize)comboboxProducts).BeginInit();
            ultraTabPageControl1.SuspendLayout();
            SuspendLayout();

            ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            ultraTabPageControl1.Name = "ultraTabPageControl1";
            ultraTabPageControl1.Size = new System.Drawing.Size(974, 325);

            validToLabel.Location = new System.Drawing.Point(13, 25);
            validToLabel.Name = "validToLabel";
            validToLabel.Size = new System.Drawing.Size(338, 47);
            validToLabel.TabIndex = 0;
            validToLabel.Text = "validToLabel";

            dateToPicker.Location = new System.Drawing.Point(16, 76);
            dateToPicker.Margin = new Padding(3, 2, 3, 2);
            dateToPicker.Name = "dateToPicker";
            dateToPicker.Size = new System.Drawing.Size(144, 24);
            dateToPicker.TabIndex = 1;
            dateToPicker.Visible = false;

            percentageEditor.Location = new System.Drawing.Point(16, 76);
            percentageEditor.Margin = new Padding(3, 2, 3, 2);
            percentageEditor.MaskInput = "{LOC}nnn.nn";
            percentageEditor.Name = "percentageEditor";
            percentageEditor.NumericType = NumericType.Double;
            percentageEditor.Size = new System.Drawing.Size(100, 24);
            percentageEditor.TabIndex = 2;
            percentageEditor.Visible = false;
            percentageEditor.Click += new EventHandler(cmdPercentage_Click);

            priceEditor.Location = new System.Drawing.Point(16, 160);
            priceEditor.Margin = new Padding(3, 2, 3, 2);
            priceEditor.MaskInput = "{LOC}nnnnnnn.nn";
            priceEditor.Name = "priceEditor";
            priceEditor.NumericType = NumericType.Double;
            priceEditor.Size = new System.Drawing.Size(100, 24);
            priceEditor.TabIndex = 2;
            priceEditor.Visible = false;
            priceEditor.Click += new EventHandler(cmdPrice_Click);

            ultraButton1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            ultraButton1.Location = new System.Drawing.Point(346, 210);
            ultraButton1.Margin = new Padding(3, 2, 3, 2);
            ultraButton1.Name = "ultraButton1";
            ultraButton1.Size = new System.Drawing.Size(75, 23);
            ultraButton1.TabIndex = 3;
            ultraButton1.Text = "Cancel";
            ultraButton1.Click += new EventHandler(cmdCancel_Click);

            ultraButton2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            ultraButton2.Location = new System.Drawing.Point(257, 210);
            ultraButton2.Margin = new Padding(3, 2, 3, 2);
            ultraButton2.Name = "ultraButton2";
            ultraButton2.Size = new System.Drawing.Size(75, 23);
            ultraButton2.TabIndex = 4;
            ultraButton2.Text = "OK";
            ultraButton2.Click += new EventHandler(cmdOk_Click);

            DICode.Location = new System.Drawing.Point(16, 76);
            DICode.Margin = new Padding(3, 2, 3, 2);
            DICode.Name = "DICode";
            DICode.Size = new System.Drawing.Size(100, 24);
            DICode.TabIndex = 5;
            DICode.Visible = false;

            comboboxDistributors.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            comboboxDistributors.Location = new System.Drawing.Point(16, 76);
            comboboxDistributors.Margin = new Padding(4);
            comboboxDistributors.Name = "combobox";
            comboboxDistributors.Size = new System.Drawing.Size(192, 24);
            comboboxDistributors.TabIndex = 6;
            comboboxDistributors.Visible = false;
            comboboxDistributors.ValueChanged += new EventHandler(combobox_keyPress);

            comboboxDIC.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            comboboxDIC.Location = new System.Drawing.Point(16, 171);
            comboboxDIC.Margin = new Padding(4);
            comboboxDIC.Name = "comboboxDIC";
            comboboxDIC.Size = new System.Drawing.Size(192, 24);
            comboboxDIC.TabIndex = 7;
            comboboxDIC.Visible = false;

            comboboxProducts.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            comboboxProducts.Location = new System.Drawing.Point(16, 76);
            comboboxProducts.Margin = new Padding(4);
            comboboxProducts.Name = "comboboxProducts";
            comboboxProducts.Size = new System.Drawing.Size(398, 24);
            comboboxProducts.TabIndex = 6;
            comboboxProducts.Visible = false;
            comboboxProducts.ValueChanged += new EventHandler(combobox_keyPress);

            labelCode.Location = new System.Drawing.Point(13, 120);
            labelCode.Name = "labelCode";
            labelCode.Size = new System.Drawing.Size(339, 47);
            labelCode.TabIndex = 8;
            labelCode.Text = "labelCode";
            labelCode.Visible = false;

            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(450, 244);
            CenterToScreen();
            Controls.Add(labelCode);
            Controls.Add(comboboxDIC);
            Controls.Add(comboboxDistributors);
            Controls.Add(comboboxProducts);
            Controls.Add(DICode);
            Controls.Add(ultraButton2);
            Controls.Add(ultraButton1);
            Controls.Add(percentageEditor);
            Controls.Add(priceEditor);
            Controls.Add(dateToPicker);
            Controls.Add(validToLabel);

            ultraTab1.Key = "tabRelations";
            ultraTab1.TabPage = ultraTabPageControl1;
            ultraTab1.Text = "Relations";

            Margin = new Padding(3, 2, 3, 2);
            Name = "OperationSelectorDetailFRM";
            Text = SharedStringsHelper.Text("tbData_Operations", "Bulk operations");
            ((ISupportInitialize)dateToPicker).EndInit();
            ((ISupportInitialize)percentageEditor).EndInit();
            ((ISupportInitialize)priceEditor).EndInit();
            ((ISupportInitialize)DICode).EndInit();
            ((ISupportInitialize)comboboxDistributors).EndInit();
            ((ISupportInitialize)comboboxDIC).EndInit();
            ((ISupportInitialize)comboboxProducts).EndInit();
            ultraTabPageControl1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
