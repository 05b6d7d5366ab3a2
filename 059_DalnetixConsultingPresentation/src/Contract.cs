/*
 * Wraps one finance contract for the consulting screens: its value object, product, person,
 * household and variant, plus the tree of custom fields shown for it. Construction builds the
 * fields from the product group. Cloning or reset replaces them with read-only fields taken from a
 * source contract. Static reactive commands, created once in the static constructor, add, delete,
 * reset and convert contracts and variants by resolving the passed contract or variant against the
 * portfolio and offer singletons. A counted flag per variant is kept in the contract's
 * Description2 text and saved when it changes, and changes that affect totals publish a
 * recalculation event, except for MetaContract instances.
 */
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using Dalnetix.Consulting.Business;
using welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values.Finance.Contract;
using dalnetix.Client.Presentation.Shared;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reactive;
using System.Windows.Forms;

namespace Dalnetix.Consulting.Presentation
{
    public class Contract : BaseViewModel
    {
        /// <summary>
        /// Keys matched against state machine shifts and contract states; the two private shift
        /// keys are used by SetToConcept and CloneContract.
        /// </summary>
        public const string StateshiftExisting = "ZIVA_KONKUR";
        public const string StateshiftNew = "NAVRZENA";
        const string StateShiftMakeConcept = "VYBRANA";
        const string StateShiftCloneExisting = "STATESHIFT_VALID_CLONE";
        public const string ContractStateConcept = "CONCEPT";

        public const string CofieldPaymentTypeMonthly = "Měsíční";
        public const string CofieldPaymentTypeQuarterly = "Čtvrtletní";
        public const string CofieldPaymentTypeSemiannual = "Pololetní";
        public const string CofieldPaymentTypeYearly = "Roční";
        public const string CofieldPaymentTypeOneTime = "Jednorázově";

        /// <summary>
        /// Key of the custom field that holds the product name; ConstructUpItemsHierarchy looks for
        /// it in each groupbox and ProductName prefers its value.
        /// </summary>
        const string ContractNameCfKey = "JMENO_PRODUKTU";

        /// <summary>
        /// Mode decides which collection a deleted contract is removed from: Exisiting uses the
        /// portfolio list and New uses the offered contracts, while Virtual contracts are refused
        /// by the delete command.
        /// </summary>
        public enum ContractMode
        {
            Exisiting,
            New,
            Virtual,
            Real,
            Plan
        }

        ContractVO contractVo;

        /// <summary>
        /// Setting a different value object raises notifications for the computed properties that
        /// read this field directly, since they have no setters of their own.
        /// </summary>
        public ContractVO ContractVo
        {
            get { return contractVo; }
            set
            {
                if (contractVo != value)
                {
                    contractVo = value;
                    RaisePropertyChanged("CanEditContractEx");
                    RaisePropertyChanged("CanEditContract");
                    RaisePropertyChanged("IsConcept");
                    RaisePropertyChanged();
                    RaisePropertyChanged("CanEditParameters");
                }
            }
        }
        ContractMode mode;

        public ContractMode Mode
        {
            get { return mode; }
            private set { if (mode == value) return; mode = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// The ProductGroup setter already loads fields here while Mode and Household are still
        /// unset and counted is still the empty initial dictionary, so the later steps decide the
        /// final state.
        /// </summary>
        public Contract(string variantKey, ContractMode mode, ContractVO contract, HouseholdMember person, ProductGroup productGroup, Household household)
        {
            VariantKey = variantKey;
            Person = person;
            ContractVo = contract;
            this.ProductGroup = productGroup;
            Mode = mode;
            this.Household = household;
            // These lists are reset after the ProductGroup setter has already loaded fields, so
            // the explicit LoadCoFields call below is what leaves them filled; without a product
            // group they stay empty rather than null.
            cofieldList = new List<CoField>();
            coFields = new List<Node<CoField>>();
            if (this.ProductGroup != null)
                LoadCoFields();
            // The parsed flags replace the empty initial dictionary only now, so any formula pass
            // run while loading fields above treated the contract as counted.
            if (contractVo != null)
                counted = ParseIsContractCounted(contractVo.Description2);
        }

        /// <summary>
        /// Counted flags keyed by variant key, parsed from Description2 of the value object.
        /// </summary>
        Dictionary<string, bool> counted = new Dictionary<string, bool>();

        /// <summary>
        /// A variant key absent from the parsed flags counts as included, so the getter returns
        /// true unless a stored entry for this key says "0".
        /// </summary>
        public bool IsContractCounted
        {
            get
            {
                bool ret;
                if (!counted.TryGetValue(VariantKey, out ret))
                    return true;
                return ret;
            }
            set
            {
                // Compares with the effective value, so setting true for a variant with no entry
                // changes nothing and writes nothing.
                if (IsContractCounted != value)
                {
                    counted[VariantKey] = value;
                    RaisePropertyChanged();
                    SaveChangeIsCounted();
                    NotifyCalculationRefresh(this);
                }
            }
        }

        /// <summary>
        /// Persists this variant's flag into the stored contract's Description2, leaving the flags
        /// of other variants in place.
        /// </summary>
        void SaveChangeIsCounted()
        {
            if (contractVo != null)
            {
                ContractBO contractBo = new ContractBO();
                // Falls back to the parent contract's record when the contract's own record is not
                // found; if neither exists nothing is saved.
                if (!contractBo.find(contractVo.Id) && !contractBo.find(contractVo.ParentContractId))
                    return;

                // Parses the stored text instead of the in-memory dictionary, so flags written for
                // other variants after this instance loaded are kept.
                Dictionary<string, bool> counted_local = ParseIsContractCounted(contractBo.Values.Description2);
                counted_local[VariantKey] = IsContractCounted;
                // Entries are sorted by key and written as key$1 or key$0 joined by semicolons;
                // e.g. stored text "0" parses to the empty key with false, and setting variant A
                // to false writes "$0;A$0", which parses back to the same two entries.
                string newdata = string.Join(";", counted_local.OrderBy(x => x.Key).Select(x => x.Key + "$" + (x.Value ? "1" : "0")).ToArray());
                // The save is skipped when the rebuilt text equals the stored one.
                if (contractBo.Values.Description2 != newdata)
                {
                    contractBo.Values.Description2 = newdata;
                    contractBo.Values.SetDirty();
                    contractBo.save(AppSession.Instance.DataOwnerUser.Values, true);
                }
            }
        }

        /// <summary>
        /// Turns Description2 text into a map from variant key to counted flag.
        /// </summary>
        public static Dictionary<string, bool> ParseIsContractCounted(string description2)
        {
            Dictionary<string, bool> ret = new Dictionary<string, bool>();

            // Null, blank or one-character text becomes a single flag under the empty key: only
            // exactly "0" means not counted, so null, empty or "1" give true.
            if (string.IsNullOrWhiteSpace(description2) || description2.Length < 2)
            {
                ret[""] = description2 == "0" ? false : true;
                return ret;
            }

            // Each semicolon part must split into exactly two pieces around $; parts with no $ or
            // several are dropped, any value other than "0" is true, and a repeated key keeps its
            // last value. For example "A$1;B$0;C" gives A true and B false.
            string[] keys = description2.Split(';');
            foreach (string key in keys)
            {
                string[] variant = key.Split('$');
                if (variant.Count() == 2)
                    ret[variant[0]] = variant[1] == "0" ? false : true;
            }

            return ret;
        }

        #region Operatons

        /// <summary>
        /// Commands are static and created once per type, so one command instance serves every
        /// contract; the contract or variant to act on arrives as the command parameter.
        /// </summary>
        static Contract()
        {
            DeleteContractCommand = ReactiveCommand.Create<Contract>(OnDeleteContract);
            AddPortfolioContractCommand = ReactiveCommand.Create(OnAddPortfolioContract);
            ResetContractCommand = ReactiveCommand.Create<Contract>(OnResetContractCommand);
            AddOfferContractCommand = ReactiveCommand.Create<object>(OnAddOfferContractCommand);
            AddVariantCommand = ReactiveCommand.Create<object>(OnAddVariantCommand);
            RemoveVariantCommand = ReactiveCommand.Create<object>(OnRemoveVariantCommand);
            MakeConceptCommand = ReactiveCommand.Create<Contract>(OnMakeConceptCommand);
        }

        static void OnAddPortfolioContract()
        {
            // Portfolio contracts get an empty variant key, no value object, and the person and
            // product group of the portfolio singleton.
            Portfolio.Instance.Contracts.Add(new Contract(string.Empty, ContractMode.Exisiting, null, Portfolio.Instance.Person, Portfolio.Instance.ProductGroup, null));
        }

        /// <summary>
        /// The parameter may be a Contract, an OfferedVariant or anything else; anything else falls
        /// back to the first offered variant, and a Contract is mapped to the variant with its key,
        /// which adds nothing if no variant has that key.
        /// </summary>
        static void OnAddOfferContractCommand(object data)
        {
            Contract preCreatedContract = data as Contract;

            OfferedVariant variant = data as OfferedVariant;

            if (preCreatedContract == null && variant == null)
            {
                variant = OfferedContracts.Instance.OfferedVariants.FirstOrDefault();
                if (variant == null)
                    return;
            }

            if (preCreatedContract != null)
                variant = OfferedContracts.Instance.OfferedVariants.Where(v => v.Key == preCreatedContract.VariantKey).FirstOrDefault();

            if (variant != null)
            {
                // The count is checked before adding, so a variant holding ten contracts still
                // accepts one more and the refusal starts once it holds eleven.
                if (variant.Offered.Count > 10)
                {
                    AppMessageBox.Show("Další smlouvu už nelze přidat");
                    return;
                }

                // Offer contracts start without a value object and with their product group
                // locked, and the variant's modification area is expanded to show the new entry.
                variant.Offered.Add(new Contract(variant.Key, ContractMode.New, null, variant.Person, variant.ProductGroup, variant.Household)
                {
                    CanEditProductGroup = false
                });

                variant.IsModificationExpanded = true;
            }
        }

        /// <summary>
        /// Resolves the variant like the add command but without the fallback, so a parameter that
        /// is neither a contract nor a variant does nothing.
        /// </summary>
        static void OnRemoveVariantCommand(object data)
        {
            Contract preCreatedContract = data as Contract;
            OfferedVariant variant = data as OfferedVariant;
            if (preCreatedContract == null && variant == null)
                return;

            if (preCreatedContract != null)
                variant = OfferedContracts.Instance.OfferedVariants.Where(v => v.Key == preCreatedContract.VariantKey).FirstOrDefault();

            if (variant != null)
            {
                OfferedContracts.Instance.RemoveVariant(variant);
            }
        }

        static void OnMakeConceptCommand(Contract obj)
        {
            if (AppMessageBox.Show("Chcete tuto smlouvu opravdu převést do stavu 'Koncept'?", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                if (!obj.SetToConcept())
                {
                    AppMessageBox.Show("Tuto smlouvu nelze převést do stavu 'Koncept'.");
                }
            }
        }

        /// <summary>
        /// The resolved variant only gates the call: the new variant is numbered one past the
        /// current count, e.g. 4 when three exist, and is not derived from the resolved one.
        /// </summary>
        static void OnAddVariantCommand(object data)
        {
            Contract preCreatedContract = data as Contract;
            OfferedVariant variant = data as OfferedVariant;
            if (preCreatedContract == null && variant == null)
                return;

            if (preCreatedContract != null)
                variant = OfferedContracts.Instance.OfferedVariants.Where(v => v.Key == preCreatedContract.VariantKey).FirstOrDefault();

            if (variant != null)
            {
                OfferedContracts.Instance.AddNewVariant(OfferedContracts.Instance.OfferedVariants.Count + 1, null);
            }
        }

        static void OnResetContractCommand(Contract contract)
        {
            // Only a modification, whose value object has a parent contract, can be reset;
            // otherwise a message is shown and nothing changes.
            if (contract.ContractVo == null || contract.ContractVo.ParentContract == null)
            {
                AppMessageBox.Show("Smouva není modifikována.");
                return;
            }

            // The modified record is deleted first, then a fresh clone of SourceContract supplies
            // the value object and the fields are reloaded read-only from the source; any
            // exception here, including an undefined clone shift, ends in a message.
            try
            {
                PortfolioService.Instance.DeleteContract(contract.ContractVo, AppSession.Instance.DataOwnerUser.Values);
                Contract clone = CloneContract(contract.SourceContract, contract.Person, contract.ProductGroup, contract.VariantKey, contract.Household);
                contract.ContractVo = clone.ContractVo;
                contract.LoadCoFieldsFromContract(contract.SourceContract);
            }
            catch (Exception)
            {
                AppMessageBox.Show("Smlouvu již není možné vrátit do původních hodnot.");
                return;
            }
        }

        static void OnDeleteContract(Contract contract)
        {
            // Deletion is refused for a null parameter, for Virtual contracts, and for stored
            // contracts whose state key is not among the deletable states; a contract without a
            // value object passes this check.
            if (contract == null || contract.Mode == ContractMode.Virtual || (contract.contractVo != null && !PortfolioService.Instance.DeletableContractStates.Contains(contract.contractVo.State.TypeKey)))
            {
                AppMessageBox.Show("Tato smlouva je ve stavu, kdy ji již nelze smazat.", "Upozornění", MessageBoxButtons.OK);
                return;
            }

            if (AppMessageBox.Show("Chcete skutečně smazat tuto smlouvu?", "Upozornění", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            // A second confirmation is asked only when a stored contract already has child change
            // contracts.
            if (contract.ContractVo != null && PortfolioService.Instance.HasChildrenContracts(contract.ContractVo) && AppMessageBox.Show("Tato smlouva má již v nabídkách zřízenu změnovou smlouvu. Chcete ji skutečně smazat?", "Upozornění", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            // Only Exisiting and New contracts are removed from a collection and deleted from
            // storage; Real and Plan contracts pass through the switch untouched, yet a
            // recalculation is still published for them.
            switch (contract.Mode)
            {
                case ContractMode.Exisiting:
                    Portfolio.Instance.Contracts.Remove(contract);
                    if (contract.ContractVo != null)
                    {
                        PortfolioService.Instance.DeleteContract(contract.ContractVo, AppSession.Instance.DataOwnerUser.Values);
                    }
                    break;
                case ContractMode.New:
                    OfferedContracts.Instance.RemoveContract(contract);
                    if (contract.ContractVo != null)
                    {
                        PortfolioService.Instance.DeleteContract(contract.ContractVo, AppSession.Instance.DataOwnerUser.Values);
                    }
                    break;
            }

            NotifyCalculationRefresh(contract);
        }

        #region Commands definitions

        public static ReactiveCommand<Contract, Unit> DeleteContractCommand { get; private set; }

        public static ReactiveCommand<Unit, Unit> AddPortfolioContractCommand { get; private set; }

        public static ReactiveCommand<Contract, Unit> ResetContractCommand { get; private set; }

        public static ReactiveCommand<object, Unit> AddOfferContractCommand { get; private set; }

        public static ReactiveCommand<object, Unit> AddVariantCommand { get; private set; }

        public static ReactiveCommand<object, Unit> RemoveVariantCommand { get; private set; }

        public static ReactiveCommand<Contract, Unit> MakeConceptCommand { get; private set; }

        #endregion Commands definitions

        #endregion Operatons

        #region Calculation

        /// <summary>
        /// Product, which falls back to DefaultProduct, takes precedence over the product group
        /// when choosing the contract type; the group branch reads ProductGroup.Id and so needs a
        /// product group.
        /// </summary>
        CoTypeVO DetermineCoType()
        {
            if (Product != null)
                return PortfolioService.Instance.GetProductContractType(Product.Id);
            else
                return PortfolioService.Instance.GetProductGroupContractType(ProductGroup.Id);
        }

        /// <summary>
        /// Returns false here, so Sum formulas are evaluated only in subclasses that override it;
        /// the recalculation event is published either way.
        /// </summary>
        protected virtual bool IsProcessingFormulas
        { get { return false; } }

        void ProcessFormulas()
        {
            if (IsContractCounted)
            {
                if (IsProcessingFormulas)
                {
                    foreach (var target in cofieldList.Where(c => !string.IsNullOrEmpty(c.UserProfileItemVO.Formula)))
                    {
                        // A target's formula text must equal the name of Formula.Sum ignoring
                        // case, so "SUM" or "sum" both qualify.
                        if (target.UserProfileItemVO.Formula.Equals(Enum.GetName(typeof(Formula), Formula.Sum), StringComparison.InvariantCultureIgnoreCase))
                        {
                            double total = 0;
                            // Sources are fields whose FormulaTarget points at the target's
                            // profile item; sources without a numeric value are skipped, so values
                            // 100, empty and 250 write "350" into the target, and a target with no
                            // sources gets "0".
                            foreach (CoField source in cofieldList.Where(c => c.UserProfileItemVO.FormulaTarget != null && c.UserProfileItemVO.FormulaTarget.Id == target.UserProfileItemVO.Id))
                                if (source.DoubleValue.HasValue)
                                    total += source.DoubleValue.Value;

                            target.Value = total.ToString();
                        }
                    }
                }

                // Reached only for counted contracts, so an excluded contract neither recomputes
                // sums nor triggers a recalculation.
                NotifyCalculationRefresh(this);
            }
        }

        /// <summary>
        /// MetaContract instances never publish recalculation events from here.
        /// </summary>
        private static void NotifyCalculationRefresh(Contract contract)
        {
            if (!(contract is MetaContract))
                EventManager.Instance.PublishRecalculate(contract);
        }

        #endregion Calculation

        #region Co fields

        /// <summary>
        /// Flat list of the fields of all groups, used for key lookups and formulas, while CoFields
        /// holds the root nodes of the displayed trees.
        /// </summary>
        List<CoField> cofieldList;

        public IEnumerable<CoField> CofieldList
        {
            get { return cofieldList; }
        }

        /// <summary>
        /// Takes over the source's fields, trees and product name state, marks the fields read-only
        /// and flags this contract as a modification, then reruns formulas.
        /// </summary>
        public void LoadCoFieldsFromContract(Contract sourceContract)
        {
            this.IsModification = true;
            cofieldList = sourceContract.CofieldList.ToList();
            CoFields = sourceContract.CoFields.ToList();
            cofieldList.ForEach(c => c.IsReadOnly = true);

            productName = sourceContract.productName;
            coFieldValueProductName = sourceContract.coFieldValueProductName;

            ProcessFormulas();
        }

        /// <summary>
        /// Without a value object a blank one with an empty id and the type from DetermineCoType is
        /// used; since ContractVo is still null, ConstructUpItemsHierarchy then builds fields with
        /// no stored values.
        /// </summary>
        public void LoadCoFields()
        {
            this.IsModification = false;
            ContractVO localContract;
            if (ContractVo != null)
                localContract = ContractVo;
            else
            {
                localContract = new ContractVO(Guid.Empty);
                localContract.Type = DetermineCoType();
            }
            ConstructUpItemsHierarchy(localContract, DisplayPattern);

            ProcessFormulas();
        }

        /// <summary>
        /// Static backing field: although DisplayPattern is an instance property, setting it on any
        /// contract changes the pattern for every contract and for every later field load.
        /// </summary>
        static Dictionary<string, bool> displayPattern;

        /// <summary>
        /// Obsahuje vzor expanded a visible poli a používá se v případě, že je zadaný.
        /// </summary>
        public Dictionary<string, bool> DisplayPattern
        {
            get { return displayPattern; }
            set
            {
                if (Equals(DisplayPattern, value))
                    return;
                this.RaiseAndSetIfChanged(ref displayPattern, value);
                RaisePropertyChanged();
            }
        }

        #endregion

        IEnumerable<Node<CoField>> coFields;

        public IEnumerable<Node<CoField>> CoFields
        {
            get { return coFields; }
            set
            {
                if (object.Equals(CoFields, value))
                    return;
                this.RaiseAndSetIfChanged(ref coFields, value); RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Načte cofieldy kvůli Highlighteru
        /// </summary>
        protected void ConstructUpItemsHierarchy(ContractVO contract, Dictionary<string, bool> displayPattern)
        {
            // Profile items of the product group are grouped by UPGroup, and each group becomes
            // its own tree below.
            var Lookup = PortfolioService.Instance.GetUserProfileItems(ProductGroup.ProductGroupVO)
                .GroupBy(n => n.UPGroup)
                .Select(g => new { Group = g.Key, UserProfileItems = g });

            IEnumerable<CoGroupboxVisibilityVO> CoGroupboxesWithVisibility = new List<CoGroupboxVisibilityVO>();

            // Stored values and groupbox visibility are fetched only when a value object is
            // attached; otherwise every field is built without a value.
            if (contract != null && ContractVo != null)
            {
                CoGroupboxesWithVisibility = PortfolioService.Instance.GetCofieldsForContract(contract, AppSession.Instance.DataOwnerUser.Roles);
            }

            cofieldList = new List<CoField>();
            coFieldValueProductName = null;
            List<Node<CoField>> allCoFieldItems = new List<Node<CoField>>();
            foreach (var group in Lookup)
            {
                List<CoField> tmp = new List<CoField>();
                foreach (UserProfileItemVO item in group.UserProfileItems)
                {
                    CoFieldValueVO localCoFVal = null;
                    if (CoGroupboxesWithVisibility != null)
                    {
                        foreach (CoGroupboxVisibilityVO cgvVisibility in CoGroupboxesWithVisibility)
                        {
                            // A stored field matches a profile item when its key with CF_ replaced
                            // by DE_ equals the item key, e.g. CF_X matches DE_X; when several
                            // groupboxes match, the last one wins.
                            var iiitem = from c in cgvVisibility.CoGroupbox.CoFields
                                         where c.COField.Key.Replace("CF_", "DE_") == item.Key
                                         select c;

                            CoFieldValueVO value = iiitem.FirstOrDefault();
                            if (value != null)
                            {
                                localCoFVal = value;
                                // Values not yet tied to a contract receive this contract's id so
                                // they are saved against it.
                                if (localCoFVal.IdContract == Guid.Empty)
                                    localCoFVal.IdContract = contract.Id;
                            }
                            // The product name field is searched in every groupbox for each item;
                            // the last match is kept, and its value seeds productName only while
                            // no name is set.
                            CoFieldValueVO productNameField = cgvVisibility.CoGroupbox.CoFields.Where(c => c.COField.Key == ContractNameCfKey).FirstOrDefault();
                            if (productNameField != null)
                            {
                                coFieldValueProductName = productNameField;
                                coFieldValueProductName.IdContract = contract.Id;
                                if (string.IsNullOrEmpty(productName))
                                    productName = coFieldValueProductName.Value;
                            }
                        }
                    }
                    // Fields are read-only for modifications and whenever CanEditContractEx is
                    // false, which covers contracts without a value object or in a non-deletable
                    // state.
                    CoField coField = new CoField(item, localCoFVal, this.IsModification || !CanEditContractEx);
                    tmp.Add(coField);
                }
                // Each group's fields are nested by parent id starting from the root Guid.Empty
                // and ordered by Sorder; the root nodes of all groups are then concatenated.
                List<Node<CoField>> coFieldItems = Hierarchizer.Hierarchize(tmp, Guid.Empty, f => f.UserProfileItemVO.Id, f => f.UserProfileItemVO.ParentId, f => f.UserProfileItemVO.Sorder).ToList();
                allCoFieldItems.AddRange(coFieldItems);
                cofieldList.AddRange(tmp);
            }
            this.CoFields = allCoFieldItems;

            // Without a display pattern the default collapsing rule applies; with one, every
            // node's expansion comes from the pattern.
            if (displayPattern == null)
            {
                Close3rdLevel(CoFields, 0);
                return;
            }
            DisplaByPattern(CoFields);
        }


        /// <summary>
        /// Names of a single child field that make its parent node start collapsed.
        /// </summary>
        static readonly string[] collapsedNames = { "rozsah", "karenční doba", "progrese" };

        /// <summary>
        /// Walks the whole tree depth first and collapses any node whose only child has one of the
        /// listed names; other nodes keep their expansion state.
        /// </summary>
        void Close3rdLevel(IEnumerable<Node<CoField>> children, int level)
        {
            foreach (Node<CoField> child in children)
            {
                if (child.Children.Count == 1 && collapsedNames.Contains(child.Children[0].Value.Name))
                    child.IsExpanded = false;
                Close3rdLevel(child.Children, level + 1);
            }
        }
        void DisplaByPattern(IEnumerable<Node<CoField>> children)
        {
            foreach (Node<CoField> child in children)
            {
                bool expanded = false;
                // Keys absent from the pattern leave expanded false, so those nodes are collapsed.
                DisplayPattern.TryGetValue(child.Value.UpItemKey, out expanded);
                child.IsExpanded = expanded;
                DisplaByPattern(child.Children);
            }
        }

        /// <summary>
        /// Vrací informaci, jestli je smlouva ve stavu Koncept.
        /// </summary>
        public bool IsConcept
        {
            get
            {
                return contractVo != null && contractVo.State.TypeKey == ContractStateConcept;
            }
        }

        bool isModification;

        public bool IsModification
        {
            get { return this.isModification; }
            set
            {
                if (this.isModification == value)
                    return;
                this.RaiseAndSetIfChanged(ref isModification, value); RaisePropertyChanged();
            }
        }

        public bool SetToConcept()
        {
            // A missing or new value object cannot change state, so false is returned without
            // asking the state machine.
            if (contractVo == null || contractVo.IsNew == true)
                return false;

            // GetStateShift throws when the current state offers no shift with that key, and that
            // exception, like a failing save, yields false.
            try
            {
                StateShiftVO stateShift = GetStateShift(StateShiftMakeConcept);
                if (stateShift != null)
                {
                    ContractBO contractB = new ContractBO(this.ContractVo);
                    // The state change is recorded for the current user, while the save runs as
                    // the data owner user like the other saves in this class.
                    contractB.changeState(stateShift.StateTo, AppSession.Instance.CurrentUser.Values);

                    contractB.save(AppSession.Instance.DataOwnerUser.Values, true);

                    RaisePropertyChanged("IsConcept");
                    RaisePropertyChanged("IsModification");
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region Clones

        /// <summary>
        /// Clones the stored contract through the by-rights shift and wraps it as an Exisiting
        /// contract with the source's product and its manufacturer. Throws when the shift is
        /// undefined or cloning returns null; the source must have a product for the manufacturer
        /// lookup.
        /// </summary>
        public static Contract CloneContract(Contract contractSource, HouseholdMember person, ProductGroup productGroup, string variantKey, Household household)
        {
            Contract newContract = null;
            StateShiftVO stateShift = GetStateShiftCloneByRights(StateShiftCloneExisting);

            ContractVO cloneOfContract = ContractListCTRL.CloneContract(contractSource.ContractVo, stateShift);
            if (cloneOfContract == null)
                throw new ApplicationException("Can't clone contract Id: " + contractSource.ContractVo.Id.ToString());
            if (cloneOfContract != null)
            {
                ManufacturerVO manufacturer = PortfolioService.Instance.GetProductManufacturer(contractSource.Product.Id);
                newContract = new Contract(variantKey, ContractMode.Exisiting, cloneOfContract, person, productGroup, household)
                {
                    Supplier = new Supplier(manufacturer),
                    Product = contractSource.Product,
                };
                // Must follow construction, because the constructor has already built editable
                // fields from the product group and this replaces them with the source's read-only
                // ones.
                newContract.LoadCoFieldsFromContract(contractSource);
                newContract.SourceContract = contractSource;
            }

            return newContract;
        }

        static StateShiftVO GetStateShiftCloneByRights(string key)
        {
            // Searched among contract section shifts with no starting state, by both the action
            // key and the shift key.
            StateShiftVO stateShift = AppSession.Instance.StateMachine.GetShiftsForSectionAndState(SectionType.Contracts, null).Where(s => s.ShiftActionKey == "CLONEBYRIGHTS" && s.Key == key).FirstOrDefault();
            if (stateShift == null)
            {
                throw new ApplicationException(string.Format("CLONEBYRIGHTS state shift for contracts with key '{0}' is not defined", key));
            }
            return stateShift;
        }

        StateShiftVO GetStateShift(string key)
        {
            // Only shifts leaving the contract's current state are considered, so a key can be
            // defined for some states and missing for others; contractVo must be set.
            StateShiftVO stateShift = AppSession.Instance.StateMachine.GetShiftsForSectionAndState(SectionType.Contracts, contractVo.State).Where(s => s.Key == key).FirstOrDefault();
            if (stateShift == null)
            {
                throw new ApplicationException(string.Format("state shift for contracts with key '{0}' is not defined", key));
            }
            return stateShift;
        }

        #endregion Clones

        #region Product

        Product defaultProduct;

        /// <summary>
        /// Serves as Product when no explicit product is set, so changing it also raises Product,
        /// ProductName and CanEditContract.
        /// </summary>
        public Product DefaultProduct
        {
            get { return defaultProduct; }
            set
            {
                if (object.Equals(defaultProduct, value))
                    return;
                this.RaiseAndSetIfChanged(ref defaultProduct, value);

                RaisePropertyChanged("Product");
                RaisePropertyChanged("ProductName");
                RaisePropertyChanged("CanEditContract");

                RaisePropertyChanged();
            }
        }

        Supplier _supplier;

        public Supplier Supplier
        {
            get { return this._supplier; }
            set
            {
                if (object.Equals(this._supplier, value))
                    return;
                this.RaiseAndSetIfChanged(ref this._supplier, value);
                RaisePropertyChanged();
            }
        }

        Household household;

        public Household Household
        {
            get { return household; }
            private set { if (object.Equals(household, value))
                    return; household = value; RaisePropertyChanged(); }
        }

        HouseholdMember person;

        /// <summary>
        /// Korespondující osoba ke smlouvě
        /// </summary>
        public HouseholdMember Person
        {
            get { return person; }
            private set { if (object.Equals(person, value))
                    return; person = value; RaisePropertyChanged(); }
        }


        ProductGroup _productGroup;

        /// <summary>
        /// A new product group reloads the fields at once; clearing it drops the trees by writing
        /// the field directly, without a CoFields notification.
        /// </summary>
        public ProductGroup ProductGroup
        {
            get
            {
                return _productGroup;
            }
            set
            {
                if (_productGroup != value)
                {
                    _productGroup = value;

                    RaisePropertyChanged();

                    if (ProductGroup != null)
                        LoadCoFields();
                    else
                        coFields = null;
                }
            }
        }

        string productName = string.Empty;

        string variantKey;

        /// <summary>
        /// Klíč varianty
        /// </summary>
        public string VariantKey
        {
            get
            {
                return variantKey;
            }
            // Changing the key raises IsContractCounted because the counted flag is looked up by
            // this key.
            private set
            {
                if (String.Equals(variantKey, value))
                    return;
                variantKey = value;
                RaisePropertyChanged("IsContractCounted");
                RaisePropertyChanged();
            }
        }

        Product product;

        public Product Product
        {
            // An explicit product wins; otherwise DefaultProduct is returned, which may also be
            // null.
            get { return product ?? DefaultProduct; }
            set
            {
                if (product != value)
                {
                    product = value;

                    RaisePropertyChanged("ProductName");
                    RaisePropertyChanged();
                    RaisePropertyChanged("CanEditContract");
                }
            }
        }

        /// <summary>
        /// Lets callers refresh the shown name after changing data that ProductName reads without
        /// passing through its setter.
        /// </summary>
        public void RaiseProductChange()
        {
            RaisePropertyChanged("ProductName");
        }

        /// <summary>
        /// Value of the product name field found while loading fields; ProductName reads it first
        /// and SaveProductName writes it back.
        /// </summary>
        CoFieldValueVO coFieldValueProductName;

        /// <summary>
        /// Set by the ProductName setter so SaveProductName writes even when the field value
        /// already equals the name.
        /// </summary>
        bool productNameDirty;

        public string ProductName
        {
            // Precedence is a non-blank field value, then a non-empty local name, then the
            // product's name; e.g. with an empty field value, no local name and a product named P
            // the result is P, and with no product it is the empty local name.
            get
            {
                if (coFieldValueProductName != null && !string.IsNullOrWhiteSpace(coFieldValueProductName.Value))
                    return coFieldValueProductName.Value;

                if (string.IsNullOrEmpty(productName))
                    return Product == null ? productName : Product.Name;

                return productName;
            }
            set
            {
                // Compared first with the local name and then with the shown name, so assigning
                // what is already displayed from the field or product stores nothing and sets no
                // dirty flag.
                if (string.Equals(productName, value))
                    return;
                if (ProductName != value)
                {
                    productName = value;
                    productNameDirty = true;
                    // The field value changes in memory only; SaveProductName persists it.
                    if (coFieldValueProductName != null && coFieldValueProductName.Value != value)
                    {
                        coFieldValueProductName.Value = value;
                    }
                    RaisePropertyChanged();
                    RaisePropertyChanged("CanEditContract");
                }
            }
        }

        /// <summary>
        /// Any contract with a value object reports false; without one, parameters are editable
        /// only when no source contract is set.
        /// </summary>
        public bool CanEditParameters
        {
            get
            {
                if (ContractVo != null)
                {
                    if (ContractVo.Id == Guid.Empty)
                        return false;
                    else
                        return false;
                }
                else
                {
                    return SourceContract == null;
                }
            }
        }

        /// <summary>
        /// True only for a stored contract whose state key is among the deletable states; it
        /// decides whether loaded fields are editable.
        /// </summary>
        public bool CanEditContractEx
        {
            get
            {
                return contractVo != null && PortfolioService.Instance.DeletableContractStates.Contains(contractVo.State.TypeKey);
            }
        }

        public bool CanEditContract
        {
            get
            {
                // Needs a product name that is not blank after trimming and, for a stored
                // contract, a deletable state; a contract without a value object passes the state
                // part.
                return !string.IsNullOrEmpty(ProductName.Trim()) && (contractVo == null || PortfolioService.Instance.DeletableContractStates.Contains(contractVo.State.TypeKey));
            }
        }

        public bool canEditProductGroup = true;
        /// <summary>
        /// Může editovat ročník.
        /// </summary>
        public bool CanEditProductGroup
        {
            get { return canEditProductGroup; }
            set
            {
                if (canEditProductGroup == value)
                    return;

                this.RaiseAndSetIfChanged(ref canEditProductGroup, value);
                RaisePropertyChanged();
            }
        }

        #endregion Product

        /// <summary>
        /// Raises derived flags whose inputs can change without passing through their setters, such
        /// as the value object's state after a save.
        /// </summary>
        public void RefreshKeyFields()
        {
            RaisePropertyChanged("CanEditParameters");
            RaisePropertyChanged("CanEditProductGroup");
            RaisePropertyChanged("CanEditContract");
            RaisePropertyChanged("IsConcept");
            RaisePropertyChanged("IsModification");
        }

        /// <summary>
        /// Writes the local name into the product name field and saves it when the name was edited
        /// or differs from the field value; without that field nothing happens. The dirty flag is
        /// cleared before saving.
        /// </summary>
        public void SaveProductName()
        {
            if (coFieldValueProductName != null && (productNameDirty || productName != coFieldValueProductName.Value))
            {
                productNameDirty = false;
                coFieldValueProductName.Value = productName;
                CoFieldBO.SaveValue(coFieldValueProductName, AppSession.Instance.DataOwnerUser.Values);
            }
        }
        /// <summary>
        /// Member names are compared, ignoring case, with a profile item's formula text in
        /// ProcessFormulas.
        /// </summary>
        protected enum Formula
        {
            Sum
        }

        /// <summary>
        /// Contract this one was cloned from; reset clones it again, and its presence makes
        /// CanEditParameters false when no value object exists.
        /// </summary>
        Contract sourceContract;

        public Contract SourceContract
        {
            get { return sourceContract; }
            set
            {
                if (object.Equals(sourceContract, value))
                    return;
                sourceContract = value;
                RaisePropertyChanged("CanEditParameters");
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Returns the value of the first field with the given profile item key, or an empty string
        /// when none matches.
        /// </summary>
        public string GetCofieldString(String key)
        {
            CoField item = CofieldList.Where(c => c.UpItemKey == key).FirstOrDefault();
            return item != null ? item.Value : string.Empty;
        }

        /// <summary>
        /// Returns 0 when no field matches or it has no numeric value; other values are truncated
        /// toward zero, so 12.9 gives 12 and -3.7 gives -3.
        /// </summary>
        public int GetCofieldValue(String key)
        {
            CoField item = CofieldList.Where(c => c.UpItemKey == key).FirstOrDefault();
            return item?.DoubleValue == null ? 0 : (int)item.DoubleValue;
        }
    }
}
