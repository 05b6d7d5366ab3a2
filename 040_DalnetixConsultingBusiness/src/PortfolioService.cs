/*
 * A single shared service answers portfolio questions about products, suppliers and a person's
 * contracts, and hands the data access to data-object and static-list singletons. Contract lists
 * start in GetPersonContracts, which sorts a person's contracts by creation date and swaps in
 * product and state objects from static lists. Those lists are then filtered by state key into
 * portfolio or offered sets. Capital and payment figures are read from the field values in the
 * groupboxes visible to the given roles, and are parsed through GetValue, GetNumber and GetDate.
 */
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql;
using TelsaVio.Data.Sql.Finance.Contract;
using welvolor.dalnetix.Data.Sql;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Consulting.Business
{
    public class PortfolioService
    {
       

        /// <summary>
        /// These state keys are compared with a contract's State.TypeKey: VALID and ZIVA-KONKURENCE
        /// mark portfolio contracts, and NAVRH and CONCEPT mark offered ones.
        /// </summary>
        public const string ContractStateValid = "VALID";
        public const string ContractStateValidCompetition = "ZIVA-KONKURENCE";
        public const string ContractStateOffer = "NAVRH";
        public const string ContractStateConcept = "CONCEPT";
        private const string SUPPLIER_INST_TYPE_KEY = "FIN_SUPPLIER";
        private static readonly ILogger log = Log.ForContext<PortfolioService>();
        /// <summary>
        /// The instance is created during static initialisation, so the constructor's product
        /// assignment load runs once per process.
        /// </summary>
        private static readonly PortfolioService instance = new PortfolioService();

        /// <summary>
        /// This list is filled once in the constructor and never reassigned. Every offered-contract
        /// query checks products against it.
        /// </summary>
        private readonly List<ProductAssignmentVO> productAssigmentList;
        /// <summary>
        /// The first field in the contract's field sequence whose key is any of these wins; the
        /// order of this array does not matter.
        /// </summary>
        public readonly string[] CofieldPayments = new string[] { "CF_LHUTNI_POJISTNE", "CF_LHUTNI_POJISTNE_CELKEM", "CF_SPLATKA", "CF_PLATBA_KLIENTA" };
        public const string CofieldPaymentType = "CF_FREKVENCE_PLACENI";

        /// <summary>
        /// DeleteContract refuses any contract whose state key is not in this array. The values
        /// equal ContractStateValidCompetition and ContractStateOffer.
        /// </summary>
        public readonly string[] DeletableContractStates = new string[] { "ZIVA-KONKURENCE", "NAVRH" };

        /// <summary>
        /// These are the field keys that hold the investment start date, the duration in years and
        /// the resulting capital for one contract type.
        /// </summary>
        protected class InvestmentRangeSettings
        {
            public string StartKey { get; set; }
            public string YearsKey { get; set; }
            public string CapitalKey { get; set; }
        }

        /// <summary>
        /// Any returns the full capital. Pension and Saving split contracts by whether the
        /// investment runs past age 60.
        /// </summary>
        public enum InvestmentType { Any, Pension, Saving }
        /// <summary>
        /// The dictionary is keyed by contract type key. GetCapitalValue falls back to
        /// CF_VYSLEDNY_KAPITAL for any type missing here.
        /// </summary>
        private readonly Dictionary<string, InvestmentRangeSettings> investmentSettings = new Dictionary<string, InvestmentRangeSettings>()
        {
            { "PENZE", new InvestmentRangeSettings() { StartKey = "CF_POCATEK_SMLOUVY", YearsKey = "CF_DO_VEKU", CapitalKey="CF_VYSLEDNY_KAPITAL" } },
            { "SPORENI", new InvestmentRangeSettings() { StartKey = "CF_SIGNATURE_DATE", YearsKey = "CF_INVESTICNI_HORIZONT", CapitalKey = "CF_VYSLEDNY_KAPITAL" } },
            { "SPOR_INV", new InvestmentRangeSettings() { StartKey = "CF_SIGNATURE_DATE", YearsKey = "CF_INVESTICNI_HORIZONT", CapitalKey = "CF_VYSLEDNY_KAPITAL" } },
            { "CONSULT_LIFE", new InvestmentRangeSettings() { StartKey = "CF_POCATEK_POJISTENI", YearsKey = "CF_POJ_DOBA", CapitalKey = "CF_DOZITI" } }
        };

        private PortfolioService()
        {
            productAssigmentList = ProductAssignmentBO.list();
        }

        public static PortfolioService Instance
        {
            get
            {
                return instance;
            }
        }

     
        public System.Collections.Generic.IEnumerable<ManufacturerVO> GetSuppliersOfProductGroup(Guid productGroupId)
        {
          return  ManufacturerDO.Instance.GetSuppliers(productGroupId);
        }
      
  
        public IEnumerable<ProductVO> GetProductsOfSupplier(Guid supplierId, Guid productGroupId)
        {
            IEnumerable<ProductVO> products = ProductDO.Instance.GetProducts(supplierId);
            List<ProductVO> validProds = new List<ProductVO>();
            foreach (ProductVO product in products)
            {
                // GetProductGroup throws unless the product has exactly one currently valid group,
                // so a single such product aborts the whole listing.
                if (GetProductGroup(product.Id).Id == productGroupId)
                {
                    validProds.Add(product);
                    // Only the kept products get their Type replaced with the static-list item.
                    product.Type = DramerexTypeSL<ProductTypeVO>.Instance.GetItemById(product.Type.Id);
                }
            }
            return validProds.OrderBy(p => p.DisplayName);
        }

        /// <summary>
        /// Getting default contract type by given product ID.
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public CoTypeVO GetProductContractType(Guid productId)
        {
            return ProductDO.Instance.GetProductContractType(productId);
        }

        /// <summary>
        /// Getting default contract type by given product group ID.
        /// </summary>
        /// <param name="productGroupId"></param>
        /// <returns></returns>
        public CoTypeVO GetProductGroupContractType(Guid productGroupId)
        {
            return ProductDO.Instance.GetProductGroupContractType(productGroupId);
        }

        public void LoadProduct(ProductVO product)
        {
            new ProductBO(product).ensureLoaded();
        }

        public void DeleteContract(ContractVO contract, UserVO user)
        {
            // Only the parent's state is checked; the children removed below are deleted whatever
            // their state.
            if (!DeletableContractStates.Contains(contract.State.TypeKey))
            {
                throw new ApplicationException("Can't delete contract with type: " + contract.State.TypeKey);
            }

            // Only the direct children returned by GetChildrenContract are removed, and they go
            // before the parent.
            foreach (ContractVO cont in ContractDO.Instance.GetChildrenContract(contract.Id))
            {
                ContractDO.Instance.delete(cont, user);
            }
            ContractDO.Instance.delete(contract, user);
        }

        public bool HasChildrenContracts(ContractVO contract)
        {
            return ContractDO.Instance.GetChildrenContract(contract.Id).Any();
        }

        public IEnumerable<ContractVO> GetPersonPortfolioContracts(Guid personId)
        {
            // Portfolio contracts are those in state VALID or ZIVA-KONKURENCE, kept in
            // creation-date order.
            return GetPersonContracts(personId).Where(c => c.State.TypeKey == ContractStateValid || c.State.TypeKey == ContractStateValidCompetition);
        }

        /// <summary>
        /// Get all person offered contracts - in state CONCEPT or NAVRH
        /// </summary>
        /// <param name="personId"></param>
        /// <param name="productGroup">if productGroup != null -> return only contracts in the given group</param>
        /// <returns></returns>
        public IEnumerable<ContractVO> GetPersonOfferedContracts(Guid personId, ProductGroupVO productGroup, Guid householdId)
        {
            return GetPersonOfferedContractsInternal(personId, productGroup, householdId);
        }

        /// <summary>
        /// Get all person offered contracts - in state CONCEPT or NAVRH
        /// </summary>
        /// <param name="personId"></param>
        /// <param name="householdId">if householdId is an empty GUID get person contracts with no household</param>
        /// <returns></returns>
        public IEnumerable<ContractVO> GetPersonOfferedContracts(Guid personId, Guid householdId)
        {
            return GetPersonOfferedContractsInternal(personId, null, householdId);
        }

        private IEnumerable<ContractVO> GetPersonOfferedContractsInternal(Guid personId, ProductGroupVO productGroup, Guid householdId)
        {
            // A contract matches the household when Description1 is empty or equals
            // householdId.ToString(), so contracts without a household appear for every household
            // id. The product must also appear in the assignment list; with a null productGroup
            // any assignment of that product qualifies.
            return GetPersonContracts(personId).Where(c =>
                (c.State.TypeKey == ContractStateOffer || c.State.TypeKey == ContractStateConcept)
                && (String.IsNullOrEmpty(c.Description1) || c.Description1 == householdId.ToString()))
                .Where(pc => productAssigmentList
                .Any(a => pc.Product.Id == a.Product.Id && (productGroup == null || productGroup.Id == a.Group.Id)));
        }

        private IEnumerable<ContractVO> GetPersonContracts(Guid personId)
        {
            // Product and State are replaced with static-list items so that later filters can read
            // State.TypeKey. Contracts whose Product ends up null are dropped.
            List<ContractVO> contracts = ContractDO.Instance.GetContractsOfPerson(personId).OrderBy(c => c.CreatedDate).ToList();
            contracts.ForEach(c => c.Product = (c.Product == null) ? null : ProductSL.Instance.getItemById(c.Product.Id));
            contracts.ForEach(c => c.State = CoStateTypeSL.Instance.getItemById(c.State.Id));
            return contracts.Where(p => p.Product != null);
        }

        public ManufacturerVO GetProductManufacturer(Guid productId)
        {
            return ManufacturerDO.Instance.GetProductManufacturer(productId);
        }

        public List<ProductVO> GetProducsForManufacturer(ManufacturerVO man, CoTypeVO type)
        {
            return ManufacturerDO.Instance.GetProducsForManufacturer(man, type);
        }

        public ProductGroupVO GetProductGroupByName(string name)
        {
            // The comparison ignores case through ToLower and returns null when no group matches.
            return ProductGroupSL.Instance.List.Where(pg => pg.Name.ToLower() == name.ToLower()).FirstOrDefault();
        }

        /// <summary>
        /// Given product ID get product group.
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public ProductGroupVO GetProductGroup(Guid productId)
        {
            // A group is valid when its ValidFrom date is not after now and its ValidTo date is
            // not before today. The query is deferred, so Count and First each run it again.
            IEnumerable<ProductGroupVO> groups = ProductGroupDO.Instance.GetGroupsOfProduct(productId).Where(pg => pg.ValidFrom.Date <= DateTime.Now && pg.ValidTo.Date >= DateTime.Today);
            if (groups.Count() != 1)
            {
                throw new ApplicationException("There is 0 or > 1 product group items for product ID: " + productId.ToString());
            }
            ProductGroupVO productGroup = groups.First();

            // First throws when the static list has no group with that id.
            return ProductGroupSL.Instance.List.Where(g => g.Id == productGroup.Id).First();
        }

        public IEnumerable<CoGroupboxVisibilityVO> GetCofieldsForContract(ContractVO contract, List<RoleVO> roles)
        {
            return CoGroupboxVisibilityBO.ListGroupboxesForContract(contract, roles);
        }

        public IEnumerable<UserProfileItemVO> GetUserProfileItems(ProductGroupVO productGroup)
        {
            // Only items whose profile group belongs to productGroup and whose validity window
            // covers today are returned; productGroup must not be null.
            return welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists.UserProfileItemSL.Instance.List.Where(i => i.UPGroup.ProductGroup != null && i.UPGroup.ProductGroup.Id == productGroup.Id && i.ValidFrom.Date <= DateTime.Now && i.ValidTo.Date >= DateTime.Today);
        }

        public List<ManufacturerVO> GetManufacturers()
        {
            return ManufacturerDO.Instance.List();
        }

        public int GetCapitalValue(ContractVO contract, List<RoleVO> roles, InvestmentType investmentType, PersonVO person)
        {
            // The type is loaded from the static list when needed, so that TypeKey can be matched
            // against investmentSettings.
            if (!contract.Type.IsLoaded)
                contract.Type = CoTypeSL.Instance.getItemById(contract.Type.Id);

            var cofields = GetCofieldsForContract(contract, roles).SelectMany(gb => gb.CoGroupbox.CoFields);

            if (!(investmentSettings.Keys.Any(k => k == contract.Type.TypeKey)))
                return GetNumber(cofields, new string[] { "CF_VYSLEDNY_KAPITAL" });

            int capital = GetNumber(cofields, new string[] { investmentSettings[contract.Type.TypeKey].CapitalKey });
            // Any skips the age test below.
            if (investmentType == InvestmentType.Any) //return full capital
            {
                return capital;
            }

            DateTime? investmentStart = GetDate(cofields, new string[] { investmentSettings[contract.Type.TypeKey].StartKey });
            int investmentYears = GetNumber(cofields, new string[] { investmentSettings[contract.Type.TypeKey].YearsKey });

            // If the start date is missing or unparsable, or the years are zero or less, the full
            // capital is returned whatever the investment type.
            if (investmentStart.HasValue && investmentYears > 0)
            {
                // The age at the start is counted in 365-day years and the duration is added to
                // it. For example, birth on 1980-01-01 and a start on 2020-01-01 give 14610 days,
                // about 40.03 years. Adding 25 years gives 65.03, which is over 60, so Pension
                // returns the capital and Saving returns 0. A null BirthDate throws here.
                bool investmentUntil60 = (((investmentStart.Value - person.BirthDate.Value).TotalDays / 365) + investmentYears) > 60;

                if (investmentType == InvestmentType.Pension && investmentUntil60 ||
                    (investmentType == InvestmentType.Saving && !investmentUntil60))
                    return capital;

                return 0;
            }
            else
            {
                return capital;
            }
        }

        /// <summary>
        /// DateTime.TryParse uses the current culture. A missing field or unparsable text yields
        /// null.
        /// </summary>
        private DateTime? GetDate(IEnumerable<CoFieldValueVO> cofields, string[] fieldNames)
        {
            DateTime parsed;
            if (DateTime.TryParse(GetValue(cofields, fieldNames), out parsed))
            {
                return parsed;
            }

            return null;
        }

        /// <summary>
        /// A missing field or text that is not an integer yields 0; for example, "1500.5" gives 0.
        /// </summary>
        private int GetNumber(IEnumerable<CoFieldValueVO> cofields, string[] fieldNames)
        {
            string value = GetValue(cofields, fieldNames);
            int parsed = 0;
            if (Int32.TryParse(value, out parsed))
            {
                return parsed;
            }

            return 0;
        }

        private string GetValue(IEnumerable<CoFieldValueVO> cofields, string[] fieldNames)
        {
            // The match goes by the order of the field sequence, not the order of fieldNames, so
            // the first field carrying any listed key wins.
            CoFieldValueVO field = cofields.Where(cf => fieldNames.Contains(cf.COField.Key)).FirstOrDefault();
            if (field != null)
            {
                return field.Value;
            }

            return null;
        }

        /// <summary>
        /// The method returns true only when both the payment and frequency fields exist and the
        /// payment parses as an integer. Otherwise payment is 0, and paymentType stays null except
        /// when the payment text fails to parse.
        /// </summary>
        public bool GetContractMonthlyPayment(ContractVO contract, List<RoleVO> roles, out int payment, out string paymentType)
        {
            IEnumerable<CoGroupboxVisibilityVO> gbvs = GetCofieldsForContract(contract, roles);

            payment = 0;
            paymentType = null;

            var coFields = gbvs.SelectMany(gb => gb.CoGroupbox.CoFields);

            CoFieldValueVO paymentField = coFields.Where(cf => CofieldPayments.Contains(cf.COField.Key)).FirstOrDefault();
            CoFieldValueVO paymentTypeField = coFields.Where(cf => cf.COField.Key == CofieldPaymentType).FirstOrDefault();

            if (paymentField != null && paymentTypeField != null)
            {
                // When parsing fails, TryParse sets payment to 0, so the caller never sees a
                // partial value.
                if (!int.TryParse(paymentField.Value, out payment))
                {
                    return false;
                }
                paymentType = paymentTypeField.Value;
                return true;
            }

            return false;
        }
    }
}
