/*
 * Base view model that offers a fixed set of product groups and fills Contracts with a person's
 * existing portfolio contracts that belong to the selected group. The constructor loads the groups
 * once from the static product group list. Selecting a group raises a change and then calls the
 * OnProductGroupChanged hook for derived classes. LoadPortfolioContracts gets the person's
 * contracts from PortfolioService, turns them into Contract view models through BuildViewModels,
 * and replaces Contracts with the ones in the selected group.
 */
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Consulting.Business;
using Dalnetix.Consulting.Presentation.Simulation;
using Dalnetix.Consulting.Presentation.Utilities;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Dalnetix.Consulting.Presentation
{
    public abstract class ContractRepository : BaseViewModel
    {
        /// <summary>
        /// Type keys that decide which product groups are offered; a group whose
        /// ProductGroupType.TypeKey matches none of them is left out.
        /// </summary>
        private readonly string[] keys = new string[]{
                    "PROD_GRP_POJISTENI",
                    "PROD_GRP_SPORINV",
                    "PROD_GRP_PENZE",
                    "PROD_GRP_UVER"
                };
        private readonly RangeObservableCollection<ProductGroup> productGroups = new RangeObservableCollection<ProductGroup>();
        private readonly RangeObservableCollection<Contract> contracts = new RangeObservableCollection<Contract>();

        public ContractRepository()
        {
            // Groups are listed oldest first by CreatedDate, not in the order of the keys.
            productGroups.AddRange(TelsaVio.Core.Objects.StaticLists.ProductGroupSL.Instance.List
                .Where(p => keys.Contains(p.ProductGroupType.TypeKey))
                .OrderBy(p => p.CreatedDate)
                .Select(p => new ProductGroup(p)));
        }

        public abstract HouseholdMember Person { get; set; }

        public RangeObservableCollection<ProductGroup> ProductGroups
        {
            get { return productGroups; }
        }

        private ProductGroup productGroup;
        public ProductGroup ProductGroup
        {
            get
            {
                return productGroup;
            }
            set
            {
                // An equal value is ignored, so the hook does not run again when the same group is
                // selected twice.
                if (productGroup != value)
                {
                    productGroup = value;
                    RaisePropertyChanged("ProductGroup");
                    OnProductGroupChanged();
                }
            }
        }

        public RangeObservableCollection<Contract> Contracts { get { return contracts; } }

        protected void LoadPortfolioContracts()
        {
            // Person and its Person must be non-null here; ProductGroup is read for every contract
            // that has a group, so it must be set as well.
            var clientContracts = PortfolioService.Instance.GetPersonPortfolioContracts(Person.Person.Id);
            var viewModels = BuildViewModels(string.Empty, clientContracts.OrderBy(c => c.Type.TypeKey), Contract.ContractMode.Exisiting);
            // Clearing first makes each call replace the list rather than append to it.
            Contracts.Clear();
            Contracts.AddRange(viewModels.Where(c => c.ProductGroup != null && c.ProductGroup.Id == ProductGroup.Id).ToList());
        }

        protected virtual void OnProductGroupChanged()
        {
        }

        public virtual void Refresh()
        {
        }

        protected List<Contract> BuildViewModels(string variantKey, IEnumerable<ContractVO> contracts, Contract.ContractMode mode)
        {
            var viewModels = new List<Contract>();
            foreach (var cc in contracts)
            {
                var contract = new Contract(variantKey, mode, cc, Person, null, null);
                // Each contract needs two PortfolioService lookups keyed by its product id; the
                // group is attached only when one is found, and LoadPortfolioContracts drops
                // contracts whose ProductGroup is null.
                var productGroupVo = PortfolioService.Instance.GetProductGroup(cc.Product.Id);
                if (productGroupVo != null)
                {
                    contract.ProductGroup = new ProductGroup(productGroupVo);
                }
                contract.Product = new Product(cc.Product);

                var manufacturerVo = PortfolioService.Instance.GetProductManufacturer(cc.Product.Id);
                contract.Supplier = new Supplier(manufacturerVo);
                viewModels.Add(contract);
            }
            return viewModels;
        }
    }
}
