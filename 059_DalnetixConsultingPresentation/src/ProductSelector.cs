/*
 * Holds the state for choosing a product for one contract: the contract, and supplier and product
 * lists, plus the product groups read from OfferedContracts.Instance.
 */
using System.Collections.ObjectModel;
using Dalnetix.Consulting.Business;
using welvolor.dalnetix.Core.Values;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Consulting.Presentation.Utilities;



namespace Dalnetix.Consulting.Presentation
{
    public class ProductSelector : BaseViewModel
    {
        Contract contract;

        /// <summary>
        /// Both lists are readonly and start empty; this class never adds to them.
        /// </summary>
        readonly ObservableCollection<Supplier> suppliers = new ObservableCollection<Supplier>();
        readonly ObservableCollection<Product> products = new ObservableCollection<Product>();

        public ProductSelector(Contract contract)
        {
            // The contract is stored as given, with no null check.
            this.contract = contract;
        }

        /// <summary>Gets the list of all available product groups.</summary>
        public RangeObservableCollection<ProductGroup> ProductGroups
        {
            // Returns the shared collection itself, so every selector sees the same groups.
            get { return OfferedContracts.Instance.ProductGroups; }
        }

        public ObservableCollection<Supplier> Suppliers
        {
            get { return suppliers; }
        }

        public ObservableCollection<Product> Products
        {
            get { return products; }
        }

        public Contract Contract
        {
            get { return contract; }
        }
    }
}
