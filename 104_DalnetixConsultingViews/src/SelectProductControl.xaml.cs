/*
 * Lets the user pick a supplier and a product for the contract bound as DataContext, then either
 * creates and saves the contract directly or opens the contract form to edit it. A DataContext
 * change loads the suppliers of the contract's product group. Picking a supplier loads its
 * products into the second combo, and picking a product on an editable contract with no stored
 * contract creates one. The edit button and a double click open the form through GuiRequestor, and
 * the listener's token ties the completion message back to this control. The completion handler
 * then copies the returned contract into the bound model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using Dalnetix.Consulting.Business;
using Dalnetix.Consulting.Presentation;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.StateMachine;


namespace Dalnetix.Consulting.Views
{
    /// <summary>
    /// Interaction logic for SelectProductControl.xaml
    /// </summary>
    public partial class SelectProductControl
    {
        /// <summary>
        /// Holds the token of the latest form request. NewToken is called before each request, and
        /// its handler is attached to GuiRequestor, then detached once a completion with that token
        /// arrives.
        /// </summary>
        private TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogListener listener = new TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogListener();
        private ProductSelector productSelector;
        /// <summary>
        /// Type key that marks a supplier's placeholder product. Such a product is kept out of the
        /// list and makes the products combo editable, so a free product name can be typed.
        /// </summary>
        private const string DefaultProductType = "DEFAULT_PRODUCT";
        /// <summary>
        /// Products currently shown in ProductsCombo, null until a supplier is picked. It is
        /// checked when the drop-down opens.
        /// </summary>
        private List<Presentation.Product> productsInCombo;
        
        public SelectProductControl()
        {
            InitializeComponent();
        }

        private void UserControl_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (Contract != null)
            {
                // A new selector is built for every contract set as DataContext. The suppliers
                // combo is filled only when that contract already has a product group.
                productSelector = new ProductSelector(Contract);

                if (Contract.ProductGroup != null)
                {
                    SetProductGroup(productSelector.Contract.ProductGroup);
                }
            }
        }

        /// <summary>
        /// Null whenever DataContext is not a Presentation.Contract, and several handlers return
        /// early in that case.
        /// </summary>
        private Presentation.Contract Contract
        {
            get { return DataContext as Presentation.Contract; }
        }

        /// <summary>
        /// Non-editable contracts only get a message. Otherwise the form parameters are built, and
        /// the form is requested either for the stored contract or, when none is stored, for a new
        /// one built from the state shift, supplier, type, product and group.
        /// </summary>
        public void OpenDialog()
        {
            if (Contract == null)
            {
                return;
            }

            if (!Contract.CanEditContract)
            {
                const string Msg = "Tuto smlouvu nelze upravovat.";

                AppMessageBox.Show(Msg);
                return;
            }

            StateShiftVO createState = null;

            // A contract with a parent always starts from the Real-mode create shift, whatever the
            // bound contract's mode is.
            if (Contract.ContractVo != null && Contract.ContractVo.ParentContract != null)
            {
                createState = GetCreateShift(Presentation.Contract.ContractMode.Real);
            }
            else
            {
                createState = GetCreateShift(Contract.Mode);
            }

            var parameters = new Dictionary<string, object>();
            parameters.Add("ShowAsDialog", true);

            CoTypeVO contractType = null;

            // The stored contract's type is used first, otherwise the type is looked up from the
            // product. A missing type throws before any listener is attached.
            if (Contract.ContractVo != null && Contract.ContractVo.Type != null)
            {
                contractType = Contract.ContractVo.Type;
            }
            else
            {
                contractType = PortfolioService.Instance.GetProductContractType(Contract.Product.Id);
            }

            if (contractType == null)
            {
                throw new ApplicationException(string.Format("There is no contract type defined for product '{0}'", (Contract.Product.Name)));
            }

            var supplier = Contract.Person == null || Contract.Person.Person == null ? null : Contract.Person.Person;
            var product = Contract.Product.ProductVo;
            var productGroup = Contract.ProductGroup;
            var productSupplier = Contract.Supplier;

            // The product name is passed only when the product has no ProductVo.
            if (product == null)
            {
                parameters.Add("ProductName", Contract.ProductName);
            }

            parameters.Add("ProductSupplier", productSupplier.ManufacturerVO);
            // Description_0 carries the variant key and Description_1 the household's institution
            // id, the same values CreateContract writes to Description0 and Description1.
            parameters.Add("Description_0", Contract.VariantKey);

            if (Contract.Household != null)
            {
                parameters.Add("Description_1", Contract.Household.Institution.Id.ToString());
            }

            // A fresh token and the handler are set up before the form is requested, so the
            // completion message can be matched to this request.
            listener.NewToken();
            listener.EventHandler = Instance_OnDialogCompletedMessageHandler;
            GuiRequestor.Instance.OnDialogCompletedMessageHandler += listener.EventHandler;

            if (Contract.ContractVo != null)
            {
                // A new contract with a parent opens in clone mode: the supplier parameter is
                // dropped and the parent is passed as the source. Its state is set to the create
                // shift's target before display, and the method returns so the plain display below
                // is skipped.
                if (Contract.ContractVo.ParentContract != null && Contract.ContractVo.IsNew)
                {
                    parameters.Remove("ProductSupplier");
                    parameters.Add("Clone", true);
                    parameters.Add("ClonnedContract", Contract.ContractVo.ParentContract);
                    parameters.Add("CloneByRights", true);
                    Contract.ContractVo.State = TelsaVio.Core.Objects.StaticLists.CoStateTypeSL.Instance.getItemById(createState.StateTo.Id);
                    GuiRequestor.Instance.DemandFormDisplay(FormTypes.Finance_Contract_ContractFRM, listener.Token, Contract.ContractVo, parameters);
                    return;
                }

                GuiRequestor.Instance.DemandFormDisplay(FormTypes.Finance_Contract_ContractFRM, listener.Token, Contract.ContractVo, parameters);
            }
            else
            {
                GuiRequestor.Instance.DemandFormDisplay(FormTypes.Finance_Contract_ContractFRM, listener.Token,
                                                        createState,
                                                        supplier,
                                                        contractType,
                                                        product,
                                                        productGroup,
                                                        parameters);
            }
        }

        /// <summary>
        /// Creates and saves a contract without the form, filling type, product, owner, initial
        /// state, descriptions and supplier person from the bound contract. It then stores the
        /// saved values back in the model and refreshes it with the same calls as the dialog
        /// completion handler. It runs when a product is picked for an editable contract that has
        /// no stored contract.
        /// </summary>
        public void CreateContract()
        {
            ContractBO clientLinkBO = new ContractBO();
            clientLinkBO.Values.CreatedDate = DateTime.Now;
            StateShiftVO createState = null;

            if (Contract.ContractVo != null && Contract.ContractVo.ParentContract != null)
            {
                createState = GetCreateShift(Presentation.Contract.ContractMode.Real);
            }
            else
            {
                createState = GetCreateShift(Contract.Mode);
            }
            PersonVO supplier = Contract.Person == null || Contract.Person.Person == null
                ? null
                : Contract.Person.Person;
            CoTypeVO contractType = null;

            if (Contract.ContractVo != null && Contract.ContractVo.Type != null)
            {
                contractType = Contract.ContractVo.Type;
            }
            else
            {
                contractType = PortfolioService.Instance.GetProductContractType(Contract.Product.Id);
            }

            if (contractType == null)
            {
                throw new ApplicationException(string.Format("There is no contract type defined for product '{0}'",
                                                                 (Contract.Product.Name)));
            }

            var product = Contract.Product.ProductVo;

            clientLinkBO.Values.Type = contractType;
            clientLinkBO.Values.Product = product;
            clientLinkBO.Values.Owner = AppSession.Instance.DataOwnerUser.Values;
            // The state moves to the create shift's target for the current user, and the values
            // are marked dirty before the remaining fields are set and saved.
            clientLinkBO.changeState(createState.StateTo, AppSession.Instance.CurrentUser.Values);
            clientLinkBO.Values.SetDirty();
            clientLinkBO.Values.Description0 = Contract.VariantKey;

            if (Contract.Household != null)
            {
                clientLinkBO.Values.Description1 = Contract.Household.Institution.Id.ToString();
            }

            clientLinkBO.Values.Description2 = string.Empty;
            // With no person on the contract, the supplier name, supplier and person are all null.
            clientLinkBO.Values.Supplier = supplier == null ? null : supplier.DisplayName;
            clientLinkBO.Values.BeSupplier = supplier;
            clientLinkBO.Values.Person = supplier;
            clientLinkBO.save(AppSession.Instance.CurrentUser.Values, true);
            Contract.ContractVo = clientLinkBO.Values;
            Contract.LoadCoFields();
            Contract.SaveProductName();
            Contract.RefreshKeyFields();
        }

        /// <summary>
        /// Reacts only to completion messages carrying this control's current token, then detaches
        /// itself. Only when the returned contract is not new does it load that contract's product
        /// and push the contract and product into the model.
        /// </summary>
        void Instance_OnDialogCompletedMessageHandler(object sender, DialogCompletedEventArgs e)
        {
            if (e == null || e.Token == null)
            {
                return;
            }

            if (!e.Token.Equals(listener.Token))
            {
                return;
            }

            // The contract is the first ContractVO among the returned parameters.
            ContractVO contract = e.Parameters.FirstOrDefault(c => c is ContractVO) as ContractVO;
            GuiRequestor.Instance.OnDialogCompletedMessageHandler -= listener.EventHandler;

            if (!contract.IsNew)
            {
                Contract.ContractVo = contract;
                PortfolioService.Instance.LoadProduct(contract.Product);
                Contract.Product = new Presentation.Product(contract.Product);
                Contract.RaiseProductChange();
                Contract.LoadCoFields();
                Contract.SaveProductName();
                Contract.RefreshKeyFields();
            }
        }

        /// <summary>
        /// Plan mode uses the ZIVA_KONKUR shift key, and every other mode uses NAVRZENA.
        /// </summary>
        private static StateShiftVO GetCreateShift(Presentation.Contract.ContractMode mode)
        {
            return GetStateShift(mode == Presentation.Contract.ContractMode.Plan ? "ZIVA_KONKUR" : "NAVRZENA");
        }

        /// <summary>
        /// Looks for the CREATE_NEW shift with the given key among contract shifts for a null
        /// state. If none is found, it throws ApplicationException, and more than one match makes
        /// SingleOrDefault throw InvalidOperationException.
        /// </summary>
        private static StateShiftVO GetStateShift(string key)
        {
            var shift = AppSession.Instance.StateMachine.GetShiftsForSectionAndState(SectionType.Contracts, null)
                                    .Where(s => s.ShiftActionKey == "CREATE_NEW" && s.Key == key)
                                    .SingleOrDefault();
            if (shift == null)
            {
                throw new ApplicationException(string.Format("CREATE_NEW state shift for contracts with key '{0}' is not defined", key));
            }

            return shift;
        }

        private void EditButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OpenDialog();
        }

        private void ProductsCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Picking a product creates a contract only when the contract is editable and has none
            // stored yet. Otherwise the selection just changes the combo.
            if (Contract.CanEditContract && Contract.ContractVo == null)
            {
                CreateContract();
            }
        }

        /// <summary>
        /// Loads the picked supplier's products within the contract's product group, after clearing
        /// any previous default product.
        /// </summary>
        private void SuppliersCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Contract == null)
            {
                return;
            }

            if (e.AddedItems.Count > 0)
            {
                var selectedItem = e.AddedItems[0] as Supplier;
                Contract.DefaultProduct = null;
                
                if(selectedItem!=null)
                {
                    var products = PortfolioService.Instance.GetProductsOfSupplier(selectedItem.Id, Contract.ProductGroup.Id);
                    // Example: products A and B, with B of type DEFAULT_PRODUCT, give a list
                    // holding only A, an enabled and editable combo, and B as the default product.
                    // A supplier with product A alone gives a read-only list with A selected.
                    ProductVO defaultProdcut =
                        products.Where(p => p.Type.TypeKey == DefaultProductType).FirstOrDefault();
                    productsInCombo = products.Where(p => p.Type.TypeKey != DefaultProductType).Select(p => new Presentation.Product(p)).ToList();
                    ProductsCombo.ItemsSource = productsInCombo;
                    // Enabled also counts the placeholder, so a supplier with only a placeholder
                    // enables an empty editable combo whose drop-down stays shut.
                    ProductsCombo.IsEnabled = products.Any();
                    ProductsCombo.IsEditable = defaultProdcut != null;

                    if (defaultProdcut != null)
                    {
                        Contract.DefaultProduct = new Presentation.Product(defaultProdcut);

                        // When the contract's product is the placeholder, no list item is selected
                        // and the stored product name is shown as text instead.
                        if (Contract.Product.Id == Contract.DefaultProduct.Id)
                        {
                            ProductsCombo.SelectedItem = null;
                            ProductsCombo.Text = Contract.ProductName;
                        }
                    }
                    else if (products.Count() == 1)
                    {
                        // Selecting the single product raises ProductsCombo_SelectionChanged,
                        // which may create the contract at once.
                        ProductsCombo.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the suppliers combo for the group. With no supplier, the contract's supplier and
        /// product are cleared, and the products combo is emptied and disabled.
        /// </summary>
        private void SetProductGroup(ProductGroup productGroup)
        {
            if (Contract == null)
            {
                return;
            }
            var suppliers = PortfolioService.Instance.GetSuppliersOfProductGroup(productGroup.Id);
            SuppliersCombo.ItemsSource = suppliers.Select(s => new Supplier(s));
            SuppliersCombo.IsEnabled = suppliers.Any();
            if (!suppliers.Any())
            {
                Contract.Supplier = null;
                Contract.Product = null;
                ProductsCombo.ItemsSource = null;
                ProductsCombo.IsEnabled = false;
            }
        }

        private void ProductsCombo_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Contract == null)
            {
                return;
            }
            // Every text change, including the text set when the placeholder is the product, is
            // copied to the contract's product name.
            Contract.ProductName = ProductsCombo.Text;
        }

        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            OpenDialog();
        }

        private void SuppliersCombo_OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The double click is marked handled only while the combo is enabled, and a disabled
            // combo leaves it unhandled.
            if (SuppliersCombo.IsEnabled)
            {
                e.Handled = true;
            }
        }

        private void ProductsCombo_OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ProductsCombo.IsEnabled)
            {
                e.Handled = true;
            }
        }

        private void ProductsCombo_OnDropDownOpened(object sender, EventArgs e)
        {
            // Closes the drop-down right after it opens when there are no products to show, such
            // as before any supplier is picked or when the supplier has only a placeholder.
            if (productsInCombo == null || !productsInCombo.Any())
            {
                ProductsCombo.IsDropDownOpen = false;
            }
        }
    }
}
