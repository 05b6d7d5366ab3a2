/*
 * Keeps a single shared set of offered variants for one person, product group and household,
 * alongside the optimal and meta contracts computed for that same selection. Refresh loads the
 * portfolio, builds the optimal and meta contracts and then one OfferedVariant per distinct
 * Description0 of the person's offered contracts. Each variant holds new contracts stored under
 * its key, plus Modified copies of every portfolio contract, and it recomputes an
 * OfferedResultContract from both lists. Recalculate events are debounced through a one-second
 * DispatcherTimer before all variants recompute. Person, ProductGroup and Household must be set
 * before Refresh, because building variants reads their ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Threading;
using TelsaVio.Core.Values;
using TelsaVio.Client.Win.Base.Services;
using Dalnetix.Consulting.Business;
using Dalnetix.Consulting.Presentation.Utilities;
using TelsaVio.Core.Values.Finance.Contract;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using dalnetix.Client.Presentation.Shared;
using ReactiveUI;


namespace Dalnetix.Consulting.Presentation
{
    // je to portfolio navrzene obchodnikem. Da se official prenest tady, aby si jej klient mohl ulozit, pozdeji.
    public class OfferedContracts : Portfolio
    {
        /// <summary>
        /// Subscribes to Recalculate and prepares the three variant brushes; their order defines
        /// the colour of the first, second and third variant by position.
        /// </summary>
        public OfferedContracts()
        {
            EventManager.Instance.Recalculate.Subscribe(RecalculateAction);
            recalculateTimer.Interval = TimeSpan.FromSeconds(1);
            recalculateTimer.Tick += recalculateTimer_Tick;
            brushes.Add(new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF99C14A")));
            brushes.Add(new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFEC70")));
            brushes.Add(new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF8ADDEA")));
        }
        /// <summary>
        /// Stopping first makes the timer one-shot, so each burst of Recalculate events causes
        /// exactly one recalculation.
        /// </summary>
        private void recalculateTimer_Tick(object sender, EventArgs e)
        {
            recalculateTimer.Stop();
            CalculateOfferedContract();
        }

        /// <summary>
        /// Stop then Start restarts the one-second interval, so events at 0 s, 0.4 s and 0.9 s lead
        /// to a single recalculation at about 1.9 s.
        /// </summary>
        private void RecalculateAction(Contract obj)
        {
            recalculateTimer.Stop();
            recalculateTimer.Start();
        }


        /// <summary>
        /// Compared against ProductGroup.Name lower-cased; only these groups may hold more than one
        /// variant.
        /// </summary>
        public static readonly string[] ProductGroupsWithVariants = new[] { "životní pojištění", "penze" };

        public RangeObservableCollection<OfferedVariant> OfferedVariants => offeredVariants;

        /// <summary>
        /// Order matters: LoadPortfolioContracts fills Contracts before MetaContract reads it, and
        /// variants are rebuilt last. When ProductGroup is null, nothing is refreshed and the old
        /// state stays.
        /// </summary>
        public override void Refresh()
        {

            if (ProductGroup == null)
            {
                return;
            }

            LoadPortfolioContracts();
            CalculateOptimalContract();
            MetaContract = new MetaContract(Contracts, Person, ProductGroup, Household, true);
            BuildVariants();



        }


        /// <summary>
        /// Variant keys are the distinct Description0 values of the person's offered contracts,
        /// numbered 1..n in sorted order. With no offered contracts, one variant with an empty key
        /// is created.
        /// </summary>
        private void BuildVariants()
        {
            offeredVariants.Clear();

            var variants = PortfolioService.Instance.GetPersonOfferedContracts(Person.Person.Id, ProductGroup.ProductGroupVO, Household.Institution.Id)
                            .Select(c => c.Description0).Distinct();

            var cnt = 0;
            if (!variants.Any())
            {
                AddNewVariant(1, string.Empty);
            }
            else
            {
                // Keys beyond what AddNewVariant accepts are refused there with a message: a
                // fourth key in any group, or a second key in a group without variants.
                foreach (var vk in variants.OrderBy(vk => vk)) // toto abz se seradily
                {
                    AddNewVariant(++cnt, vk);
                }
            }


        }


        /// <summary>
        /// index becomes the displayed Name, not the key. A null key is generated from the current
        /// count and a new Guid, for example "2-&lt;guid&gt;" when two variants already exist.
        /// </summary>
        public void AddNewVariant(int index, string variantKey = null)
        {

            // A product group outside ProductGroupsWithVariants allows only one variant.
            if (offeredVariants.Count > 0 && !ProductGroupsWithVariants.Contains(ProductGroup.Name.ToLower()))
            {
                AppMessageBox.Show("Další varianty na tomto produktu nelze přidávat.");
                return;
            }

            if (offeredVariants.Count >= 3)
            {
                AppMessageBox.Show("Další variantu už nelze přidat");
                return;
            }

            // The brush follows the current count, so the first variant gets the first brush, the
            // second the second, and so on.
            var brush = brushes[2];


            if (offeredVariants.Count < 3)
            {
                brush = brushes[offeredVariants.Count];
            }

            // ??= replaces only null, so the empty key passed by BuildVariants stays empty.
            variantKey ??= $"{offeredVariants.Count()}-{Guid.NewGuid()}";
            var ov = new OfferedVariant(variantKey, Person, ProductGroup, brush, Household);

            // Rebuild loads the variant's own new contracts first; CloneContracts then fills
            // Modified from the portfolio. Both query the service separately.
            ov.Rebuild(); // ne clone! reference na official
            ov.CloneContracts();
            ov.Name = index.ToString();
            offeredVariants.Add(ov);

        }



        /// <summary>
        /// Passes false, so every Offered and Modified contract enters each variant's result.
        /// </summary>
        private void CalculateOfferedContract()
        {
            foreach (var offeredVariant in OfferedVariants)
            {
                offeredVariant.CalculateOfferedContract(false);

            }
        }

        /// <summary>
        /// The OptimalContract constructor computes its target values at once, so a new instance
        /// reflects the current risk data.
        /// </summary>
        private void CalculateOptimalContract()
        {
            OptimalContract = new OptimalContract(Person, ProductGroup, Household);
        }

        private MetaContract _metaContract;
        /// <summary>
        /// The setter returns early on an equal value; otherwise it stores the value and raises
        /// change notification.
        /// </summary>
        public MetaContract MetaContract
        {
            get { return _metaContract; }
            set
            {
                if (Equals(_metaContract, value)) return;
                this.RaiseAndSetIfChanged(ref _metaContract, value);
                this.RaisePropertyChanged(nameof(MetaContract));
            }
        }

        /// <summary>
        /// Shared instance created when the type is initialised; its constructor subscribes to
        /// Recalculate at that point.
        /// </summary>
        public static OfferedContracts Instance { get; } = new();


        private OptimalContract _optimalContract;
        public OptimalContract OptimalContract
        {
            get { return _optimalContract; }
            set
            {
                if (Equals(_optimalContract, value)) return;
                this.RaiseAndSetIfChanged(ref _optimalContract, value);
                this.RaisePropertyChanged(nameof(OptimalContract));
            }
        }


        /// <summary>
        /// Removes the contract from every variant's Offered list only; Modified lists and stored
        /// data are not touched.
        /// </summary>
        internal void RemoveContract(Contract contract)
        {
            foreach (var offeredVariant in OfferedVariants)
            {
                offeredVariant.Offered.Remove(contract);
            }
        }

        /// <summary>
        /// Keeps at least one variant and asks the user to confirm. It then deletes the variant's
        /// Modified and Offered contracts through the service. On the first failed delete it shows
        /// a message and returns with the variant still listed; contracts deleted before that point
        /// stay deleted.
        /// </summary>
        public void RemoveVariant(OfferedVariant offeredVariant)
        {
            if (OfferedVariants.Count < 2)
            {
                AppMessageBox.Show("Poslední varianu nelze odebrat");
                return;
            }

            if (AppMessageBox.Show("Chcete skutečně smazat celou tuto variantu včetně obsažených smluv?", "Upozornění", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            List<Contract> contracts = new();
            contracts.AddRange(offeredVariant.Modified);
            contracts.AddRange(offeredVariant.Offered);

            foreach (var contract in contracts)
            {
                try
                {
                    PortfolioService.Instance.DeleteContract(contract.ContractVo, AppSession.Instance.DataOwnerUser.Values);
                }
                catch
                {
                    AppMessageBox.Show("Některé smlouvy na variantě nelze smazat. Varianu nelze odebrat");
                    return;
                }
            }

            OfferedVariants.Remove(offeredVariant);

            // Renumbers the remaining variants 1..n and gives each the brush of its new position.
            // Removing "2" of three turns the old "3" into "2" with the second brush.
            var index = 0;
            foreach (var vr in OfferedVariants)
            {
                vr.Name = (index + 1).ToString();
                if (index < 3)
                {
                    vr.Background = brushes[index++];
                }
            }
        }


        private Household household;
        public Household Household
        {
            get { return household; }
            set
            {
                if (Equals(household, value)) return;
                household = value;
                this.RaisePropertyChanged(nameof(Household));
            }
        }

        /// <summary>
        /// Indexed by variant position, 0 to 2.
        /// </summary>
        private readonly List<Brush> brushes = new();
        private readonly DispatcherTimer recalculateTimer = new();
        private readonly RangeObservableCollection<OfferedVariant> offeredVariants = new();
    }

    /// <summary>
    /// A single offered variant identified by Key, which matches the Description0 of the contracts
    /// stored for it.
    /// </summary>
    public class OfferedVariant : ContractRepository
    {

        private Brush background;
        public Brush Background
        {
            get { return background; }
            set
            {
                if (value != background)
                {
                    background = value;
                    RaisePropertyChanged(nameof(Background));
                }
            }
        }

        private readonly string key;
        public string Key => key;

        /// <summary>
        /// background is written to the field directly, so no change notification is raised during
        /// construction. ProductGroup is set before IsVisible is read.
        /// </summary>
        public OfferedVariant(string key, HouseholdMember person, ProductGroup productGroup, Brush background, Household household)
        {

            this.key = key;
            Person = person;
            ProductGroup = productGroup;
            Household = household;
            this.background = background;


            // The modification section starts expanded only for product groups that do not support
            // variants.
            isModificationExpanded = !IsVisible;

        }

        private readonly RangeObservableCollection<Contract> offered = new();
        public RangeObservableCollection<Contract> Offered => offered;

        private readonly RangeObservableCollection<Contract> modifiedContracts = new();
        public RangeObservableCollection<Contract> Modified => modifiedContracts;

        public void Rebuild()
        {
            offered.Clear();
            offered.AddRange(LoadOfferedContracts());
        }

        /// <summary>
        /// Keeps contracts with no parent, where the parent id resolves to Guid.Empty, whose
        /// Description0 equals Key. These are the variant's genuinely new contracts, as opposed to
        /// portfolio copies.
        /// </summary>
        private List<Contract> LoadOfferedContracts()
        {
            var contracts = PortfolioService.Instance.GetPersonOfferedContracts(Person.Person.Id, ProductGroup.ProductGroupVO, Household.Institution.Id);

            return BuildViewModels(Key, contracts.Where(c => c.NullSafeGetValue(x => x.ParentContract.Id, Guid.Empty) == Guid.Empty && c.Description0 == Key), Contract.ContractMode.New);

        }


        private Household _household;
        /// <summary>
        /// Declared with new, so code that sees this object as ContractRepository reads the base
        /// Household, not this value.
        /// </summary>
        public new Household Household
        {
            get { return _household; }
            set
            {
                if (Equals(_household, value)) return;
                this.RaiseAndSetIfChanged(ref _household, value);
                this.RaisePropertyChanged(nameof(Household));
            }
        }

        private HouseholdMember _person;
        public override HouseholdMember Person
        {
            get { return _person; }
            set
            {
                if (Equals(_person, value)) return;
                this.RaiseAndSetIfChanged(ref _person, value);
                this.RaisePropertyChanged(nameof(Person));
            }
        }


        /// <summary>
        /// Builds the result from Offered plus Modified, and does nothing unless Person and
        /// ProductGroup are set. With removeUncalculated, a contract is dropped when its parent is
        /// also in the list, or when it is not counted. For example, A with id 1 and a copy B whose
        /// ParentContractId is 1 leave only A.
        /// </summary>
        public void CalculateOfferedContract(bool removeUncalculated)
        {

            if (Person is not null && ProductGroup is not null)
            {

                var resultContracts = new List<Contract>();

                resultContracts.AddRange(Offered);
                resultContracts.AddRange(Modified);

                if (removeUncalculated)
                {
                    resultContracts.RemoveAll(c => c.ContractVo is not null && (resultContracts.Any(sc => sc.ContractVo.Id == c.ContractVo.ParentContractId) || !c.IsContractCounted));
                }

                // A new instance on each call, so bindings to OfferedResultContract are notified.
                OfferedResultContract = new OfferedResultContract(resultContracts, Person, ProductGroup, Household);

            }

        }

        private OfferedResultContract _offeredResultContract;
        public OfferedResultContract OfferedResultContract
        {
            get { return _offeredResultContract; }
            set
            {
                if (Equals(_offeredResultContract, value)) return;
                this.RaiseAndSetIfChanged(ref _offeredResultContract, value);
                this.RaisePropertyChanged(nameof(OfferedResultContract));
            }
        }


        /// <summary>
        /// Produces one Modified entry per portfolio contract. A stored copy with a matching parent
        /// id and Key is reused and linked back through SourceContract; otherwise a fresh copy is
        /// created. Stored copies whose parent is no longer in the portfolio are not included.
        /// </summary>
        public void CloneContracts()
        {
            modifiedContracts.Clear();

            var clonedContracts = LoadClonedContracts();

            LoadPortfolioContracts();

            foreach (var portfolioContract in Contracts)
            {
                // Loaded copies always have a non-empty parent id, so ParentContract is present
                // here.
                var clonedContract = clonedContracts.FirstOrDefault(c => c.ContractVo.ParentContract.Id == portfolioContract.ContractVo.Id && c.VariantKey == Key);

                if (clonedContract is not null)
                {
                    clonedContract.SourceContract = portfolioContract;
                    modifiedContracts.Add(clonedContract);
                    continue;
                }

                var clone = Contract.CloneContract(portfolioContract, Person, ProductGroup, Key, Household);
                modifiedContracts.Add(clone);

            }
        }

        /// <summary>
        /// The complement of LoadOfferedContracts: same Key, but only contracts that do have a
        /// parent.
        /// </summary>
        private List<Contract> LoadClonedContracts()
        {
            var contracts = PortfolioService.Instance.GetPersonOfferedContracts(Person.Person.Id, ProductGroup.ProductGroupVO, Household.Institution.Id);

            var clonedContacts = BuildViewModels(Key, contracts.Where(c => c.Description0 == Key && c.NullSafeGetValue(x => x.ParentContract.Id, Guid.Empty) != Guid.Empty), Contract.ContractMode.New);

            return clonedContacts;
        }

        private bool isModificationExpanded;
        public bool IsModificationExpanded
        {
            get { return isModificationExpanded; }
            set
            {
                if (isModificationExpanded == value) return;
                this.RaiseAndSetIfChanged(ref isModificationExpanded, value);
                this.RaisePropertyChanged(nameof(IsModificationExpanded));
            }
        }

        private string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Ordinal comparison, so only an exact string change raises notification.
                if (string.Equals(name, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.RaiseAndSetIfChanged(ref name, value);
                this.RaisePropertyChanged(nameof(Name));
            }
        }
        /// <summary>
        /// Requires ProductGroup to be non-null.
        /// </summary>
        public bool IsVisible => OfferedContracts.ProductGroupsWithVariants.Contains(ProductGroup.Name.ToLower());
    }


    /// <summary>
    /// Differs from the MetaContract built in Refresh only by passing false instead of true as the
    /// last base argument.
    /// </summary>
    public class OfferedResultContract : MetaContract
    {
        public OfferedResultContract(IEnumerable<Contract> offeredContracts, HouseholdMember person, ProductGroup productGroup, Household household) : base(offeredContracts, person, productGroup, household, false) { }
    }
}
