/*
 * Converts contract records from the core finance layer into admin-tool view objects for budget
 * items, group boxes, fields, supplier values, contract types, state rights, templates and
 * contracts. Most list methods follow the same path: fetch core records, map each one through
 * ContractFactory, optionally pass the list through the base class's ApplyChangesToList (the RPE
 * step), and in some cases add a leading "All" entry with Guid.Empty. Most methods rewrap any
 * exception as a BusinessException, keeping the original as the inner exception. ListTemplates
 * calls ListCOTypes and ListNamedStateRights to build each template's type description.
 * GetNCNumber derives the next sequence number from the contracts that match a prefix.
 */
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.BLL.RoleManagement;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.Contracts;
using Welvolor.Dalnetix.AdminTool.VO.RoleManagement;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values.Finance.Contract;
using System;
using System.Collections.Generic;
using System.Linq;
using ContractVO = Welvolor.Dalnetix.AdminTool.VO.Contracts.ContractVO;

namespace Welvolor.Dalnetix.AdminTool.BLL.Contract
{
    /// <summary>
    /// The protected constructor stops outside callers from creating instances, so they reach the
    /// shared object through Instance. Derived classes can still be constructed.
    /// </summary>
    public class ContractBO : BaseBO
    {
        /// <summary>
        /// Stays null until Instance is first read, then holds the one object that every later read
        /// returns.
        /// </summary>
        private static ContractBO instance;

        protected ContractBO()
        {
        }

        public static ContractBO Instance
        {
            get
            {
                // Creation is lazy: the first read builds the object and later reads return that
                // same object.
                if (instance == null)
                {
                    instance = new ContractBO();
                }
                return instance;
            }
        }

        /// <summary>
        /// List all budget items available
        /// </summary>
        /// <param name="pApplyRPEData"></param>
        /// <returns></returns>
        public List<CoBudgetItemVO> ListCoBudgetItems(bool pApplyRPEData)
        {
            IEnumerable<welvolor.dalnetix.Core.Values.Finance.Contract.CoBudgetItemVO> lstBudgetItemVO =
                welvolor.dalnetix.Core.Objects.BaseBO<welvolor.dalnetix.Core.Values.Finance.Contract.CoBudgetItemVO,
                    welvolor.dalnetix.Data.Sql.Finance.Contract.CoBudgetItemDO>.List();

            // A null result from the core layer is returned as null, not as an empty list, so
            // callers must handle both.
            if (lstBudgetItemVO == null) return null;

            // Mapping happens before the RPE step, so any changes apply to admin-tool objects and
            // not to core records.
            List<CoBudgetItemVO> budgetItems =
                lstBudgetItemVO.Select(coBudget => ContractFactory.CreateCoBudgetItemVO(coBudget)).ToList();

            if (pApplyRPEData)
            {
                budgetItems = ApplyChangesToList(budgetItems, null);
            }

            return budgetItems;
        }

        /// <summary>
        /// pTypes selects which contract types' group boxes are read. pLoadAssignments decides
        /// whether field and visibility assignments are fetched for those same types. pAddEmptyItem
        /// prepends an "All" entry.
        /// </summary>
        public List<COGroupBoxVO> ListGroupBoxes(bool pApplyRPEData, List<Guid> pTypes, bool pAddEmptyItem, bool pLoadAssignments)
        {
            try
            {
                List<welvolor.dalnetix.Core.Values.Finance.Contract.CoGroupboxVO> coGroupboxs = welvolor.dalnetix.Core.Objects.Finance.Contract.CoGroupboxBO.listForTypes(pTypes);

                // Both assignment lists start empty so the factory always gets a list, even when
                // assignments are not loaded.
                List<welvolor.dalnetix.Core.Values.Finance.Contract.CoFieldGroupBoxVO> coFieldGroupboxes = new List<welvolor.dalnetix.Core.Values.Finance.Contract.CoFieldGroupBoxVO>();

                List<welvolor.dalnetix.Core.Values.Finance.Contract.CoGroupboxVisibilityVO> coGroupboxVisibilities = new List<welvolor.dalnetix.Core.Values.Finance.Contract.CoGroupboxVisibilityVO>();
                if (pLoadAssignments)
                {
                    coFieldGroupboxes = welvolor.dalnetix.Core.Objects.Finance.Contract.CoFieldGroupBoxBO.ListForCOTypes(pTypes);
                    coGroupboxVisibilities = welvolor.dalnetix.Core.Objects.Finance.Contract.CoGroupboxVisibilityBO.ListForCOTypes(pTypes);
                }

                List<COGroupBoxVO> list = new List<COGroupBoxVO>();
                foreach (welvolor.dalnetix.Core.Values.Finance.Contract.CoGroupboxVO coGroupbox in coGroupboxs)
                {
                    COGroupBoxVO coGroupBoxVO = ContractFactory.CreateCOGroupBoxVO(coGroupbox, coFieldGroupboxes, coGroupboxVisibilities);
                    list.Add(coGroupBoxVO);
                }

                if (pApplyRPEData)
                {
                    list = ApplyChangesToList(list);
                }

                // The "All" entry is added after the RPE step, so it is never subject to those
                // changes. Index 0 puts it ahead of every real group box.
                if (pAddEmptyItem)
                {
                    COGroupBoxVO tempGroupBoxVo = new COGroupBoxVO(Guid.Empty);
                    tempGroupBoxVo.Name = "All";
                    list.Insert(0, tempGroupBoxVo);
                }

                return list;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Get a list of fields that are related to a group box
        /// </summary>
        /// <param name="pApplyRPEData"></param>
        /// <param name="pGroupBoxes"></param>
        /// <returns></returns>
        public List<COFieldVO> ListFields(bool pApplyRPEData, List<Guid> pGroupBoxes)
        {
            try
            {
                // Fields and value-list items are read for the same group boxes; the factory
                // matches items to each field.
                List<welvolor.dalnetix.Core.Values.Finance.Contract.CoFieldVO> coFields = welvolor.dalnetix.Core.Objects.Finance.Contract.CoFieldBO.ListForGroupBoxes(pGroupBoxes);

                List<welvolor.dalnetix.Core.Values.Finance.Contract.CoFieldValueListItemVO> valueListItems = welvolor.dalnetix.Core.Objects.Finance.Contract.CoFieldBO.ListValueListItemsForGroupBoxes(pGroupBoxes);

                List<COFieldVO> list = new List<COFieldVO>();

                foreach (welvolor.dalnetix.Core.Values.Finance.Contract.CoFieldVO coField in coFields)
                {
                    COFieldVO field = ContractFactory.CreateCOFieldVO(coField, valueListItems);
                    // Value lists are sorted by Sorder only when they have items. The field is
                    // added to the result either way.
                    if (field != null && field.ValueList != null && field.ValueList.Count > 0)
                    {
                        field.ValueList = field.ValueList.OrderBy(item => item.Sorder).ToList();

                    }
                    list.Add(field);
                }

                if (pApplyRPEData)
                {
                    list = ApplyChangesToList(list);
                }

                return list;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Getting the last used contract values for a given supplier
        /// </summary>
        /// <param name="SupplierID"></param>
        /// <param name="ApplyRPE"></param>
        /// <returns></returns>
        public List<COValueVO> ListLastValuesForSupplier(Guid SupplierID, bool ApplyRPE = true)
        {
            try
            {
                // Unlike the other list methods, ApplyRPE defaults to true here, so omitting the
                // argument applies RPE changes.
                List<welvolor.dalnetix.Core.Values.Finance.Contract.CoFieldValueVO> values = welvolor.dalnetix.Core.Objects.Finance.Contract.CoFieldBO.ListLastValuesForSupplier(SupplierID);

                List<COValueVO> list = new List<COValueVO>();

                foreach (welvolor.dalnetix.Core.Values.Finance.Contract.CoFieldValueVO value in values)
                {
                    list.Add(ContractFactory.CreateContractValue(value));
                }

                if (ApplyRPE)
                {
                    list = ApplyChangesToList(list);
                }

                return list;
            }
            catch (Exception e) { throw new BusinessException(e.Message, e); }
        }

        /// <summary>
        /// List all contract types available
        /// </summary>
        /// <param name="pApplyRPEData"></param>
        /// <param name="pListAssignments">if is true, then the method will also return the assignments for all contract types</param>
        /// <param name="pAddEmptyItem">Add an empty COTypeVO item to the top of the list</param>
        /// <returns></returns>
        public List<COTypeVO> ListCOTypes(bool pApplyRPEData, bool pListAssignments, bool pAddEmptyItem, DateTime? pDetailDateFrom = null, DateTime? pDetailDateTo = null, DateTime? pDateFrom = null, DateTime? pDateTo = null)
        {
            try
            {
                // Setting either bound of a range turns that filter on. For example, passing only
                // pDateTo still filters on validity dates.
                bool hasDetailFilter = pDetailDateFrom.HasValue || pDetailDateTo.HasValue;
                bool hasDateFilter = pDateFrom.HasValue || pDateTo.HasValue;

                if (hasDetailFilter || hasDateFilter)
                {
                    // Assignments are forced on whenever a filter is active, because both filters
                    // below test each type's Assignments.
                    pListAssignments = true;
                }

                List<CoTypeVO> coTypes = new TelsaVio.Core.Objects.Finance.Contract.CoTypeBO().List();

                List<welvolor.dalnetix.Core.Values.Finance.Contract.CoTypeInGroupVO> coTypeInGroups = new List<welvolor.dalnetix.Core.Values.Finance.Contract.CoTypeInGroupVO>();

                List<welvolor.dalnetix.Core.Values.Finance.Contract.CoTypeDetailVO> coTypeDetails = new List<welvolor.dalnetix.Core.Values.Finance.Contract.CoTypeDetailVO>();

                // Groups are read once per call and joined against each type's assignments by
                // UserGroupId to collect the group names.
                List<ATGroupVO> groups = RoleManagementBO.Instance.GetGroups(true);

                if (pListAssignments)
                {
                    coTypeInGroups = welvolor.dalnetix.Core.Objects.Finance.Contract.CoTypeInGroupBO.List();

                    coTypeDetails = welvolor.dalnetix.Core.Objects.BaseBO<welvolor.dalnetix.Core.Values.Finance.Contract.CoTypeDetailVO, welvolor.dalnetix.Data.Sql.Finance.Contract.CoTypeDetailDO>.List().ToList();
                }

                List<COTypeVO> list = new List<COTypeVO>();

                foreach (CoTypeVO coType in coTypes)
                {
                    COTypeVO contractType = ContractFactory.CreateCoTypeVO(coType, coTypeInGroups, coTypeDetails);
                    // The request-object flag is looked up by the view object's runtime type and
                    // its Id.
                    contractType.IsRequestObject = RequestObjectContainer.IsRequestObject(contractType.GetType(), contractType.Id);

                    //Join all group names together
                    List<string> list2 = (from @group in groups
                                          join assignment in contractType.Assignments on @group.Id equals assignment.UserGroupId
                                          select @group.Name).ToList();

                    // Aggregate throws on an empty sequence, so counts of one and zero are handled
                    // separately. For example, names Admin, Finance and Sales give
                    // "Admin,Finance,Sales" (no spaces), one name gives itself, and none gives an
                    // empty string.
                    contractType.UserGroupsDescription = list2.Count > 1 ? list2.Aggregate((groupA, groupB) => string.Format("{0},{1}", groupA, groupB)) :
                        (list2.Count == 1 ? list2[0] : string.Empty);

                    list.Add(contractType);
                }

                if (pApplyRPEData)
                {
                    list = ApplyChangesToList(list);
                }

                if (hasDetailFilter || hasDateFilter)
                {
                    // A type is kept if any assignment's edit range intersects the detail range,
                    // or if any assignment's validity range intersects the date range. A type with
                    // no assignments is dropped whenever a filter is active.
                    list = list.Where(vo =>
                    {
                        if (hasDetailFilter && vo.Assignments.Any(assign => COTypeVO.AreDateRangesIntersecting(pDetailDateFrom, pDetailDateTo, assign.EditFrom, assign.EditTo)))
                        {
                            return true;
                        }
                        return hasDateFilter && vo.Assignments.Any(assign => COTypeVO.AreDateRangesIntersecting(pDateFrom, pDateTo, assign.DateValidFrom, assign.DateValidTo));
                    }).ToList();
                }

                if (pAddEmptyItem)
                {
                    var emptyVo = new COTypeVO(Guid.Empty);
                    emptyVo.Name = "All";
                    list.Insert(0, emptyVo);
                }

                // Sorting happens after the "All" entry is inserted, so that entry is placed by
                // its own Sorder rather than kept at index 0. List.Sort is not stable, so types
                // with equal Sorder can change order.
                list.Sort((a, b) => a.Sorder.CompareTo(b.Sorder));

                return list;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Returns a list of fields types
        /// </summary>
        /// <returns></returns>
        public List<string> ListFieldTypes()
        {
            // A new list is built on each call, so callers can modify it without affecting later
            // calls.
            return new List<string>
            {
                "combo_workplaces"  ,
                "date"              ,
                "datetime"          ,
                "double"            ,
                "integer"           ,
                "multivalue"        ,
                "string"            ,
                "valuelist"         ,
                "person_from_database",
                "institution_from_database",
                "targets_from_database",
                "url",
                "getmore-att"
            };
        }

        public List<NamedStateRightVO> ListNamedStateRights(bool pAddEmptyItem)
        {
            try
            {
                List<welvolor.dalnetix.Core.Values.StateMachine.StateRightVO> stateRightVOs = new List<welvolor.dalnetix.Core.Values.StateMachine.StateRightVO>();

                // Rights are read only for the state group keyed "STATEMACHINE_CONTRACTS". If that
                // group is missing, the result holds nothing but the optional "All" entry.
                welvolor.dalnetix.Core.Values.StateMachine.MachineStateGroupVO groupVO = welvolor.dalnetix.Core.Objects.StateMachine.MachineStateGroupBO.List().Find(g => g.StateGroupKey == "STATEMACHINE_CONTRACTS");
                if (groupVO != null)
                {
                    stateRightVOs = welvolor.dalnetix.Core.Objects.StateMachine.StateRightBO.ListForStateGroupWithRelated(groupVO.Id);
                }

                List<NamedStateRightVO> list = new List<NamedStateRightVO>();

                foreach (welvolor.dalnetix.Core.Values.StateMachine.StateRightVO stateRightVO in stateRightVOs)
                {
                    NamedStateRightVO right = ContractFactory.CreateNamedStateRightVO(stateRightVO);
                    list.Add(right);
                }

                if (pAddEmptyItem)
                {
                    NamedStateRightVO tempNamedStateRightVO = new NamedStateRightVO(Guid.Empty);
                    tempNamedStateRightVO.DisplayName = "All";
                    list.Insert(0, tempNamedStateRightVO);
                }

                return list;
            }
            catch (Exception ex) { throw new BusinessException(ex.Message, ex); }
        }

        /// <summary>
        /// List of user templates
        /// </summary>
        /// <param name="pApplyRPEData"></param>
        /// <param name="pTypes"></param>
        /// <returns></returns>
        public List<COTemplateVO> ListTemplates(bool pApplyRPEData, List<Guid> pTypes)
        {
            try
            {
                List<COTemplateVO> list = new List<COTemplateVO>();
                // Contract types are loaded with RPE applied, without assignments and without an
                // "All" entry. GetContractTypes matches template assignments against them by Id.
                List<COTypeVO> coTypes = ListCOTypes(true, false, false);
                // State rights are passed on only so GetContractTypes can check them for null; a
                // null list would skip the assignment-based lookup.
                List<NamedStateRightVO> stateRights = ListNamedStateRights(false);
                List<CoTempVO> coTemplates = TelsaVio.Core.Objects.Finance.Contract.CoTempBO.ListTemplatesForCOTypes(pTypes);
                foreach (CoTempVO coTemplate in coTemplates)
                {
                    // State rights are read once per template, so the number of reads grows with
                    // the number of templates.
                    List<CoTempStateRightVO> coTemplateStateRights = TelsaVio.Core.Objects.Finance.Contract.CoTempStateRightBO.ListForTemplate(coTemplate);
                    COTemplateVO template = ContractFactory.CreateTemplateVO(coTemplate, coTemplateStateRights);
                    if (pApplyRPEData)
                    {
                        // The item-level RPE step runs before the description is built, so the
                        // description reflects the changed template.
                        template = ApplyChangesToItem(template);
                    }
                    template.ContractTypesDescription = GetContractTypeDescription(template, coTypes, stateRights);
                    list.Add(template);

                }
                if (pApplyRPEData)
                {
                    // With RPE on, the list-level step runs as well, after every template already
                    // had its own item-level changes.
                    list = ApplyChangesToList(list);
                }

                list.Sort((a, b) => a.Sorder.CompareTo(b.Sorder));

                return list;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Get ContractType description for a template
        /// </summary>
        /// <param name="contractTemplate">Which contract template</param>
        /// <param name="contractTypes">List of all contractTypes</param>
        /// <param name="stateRights">List of all NamedstateRights</param>
        /// <returns></returns>
        private string GetContractTypeDescription(COTemplateVO contractTemplate, IList<COTypeVO> contractTypes, IList<NamedStateRightVO> stateRights)
        {
            // Names are joined with a comma and a space. For example, Lease and Service give
            // "Lease, Service". No matching types gives null from FirstOrDefault.
            List<string> typeNames = GetContractTypes(contractTemplate, contractTypes, stateRights).Select(contractType => contractType.Name).ToList();

            if (typeNames.Count > 1)
            {
                return typeNames.Aggregate((name1, name2) => string.Format("{0}, {1}", name1, name2));
            }

            return typeNames.FirstOrDefault();
        }

        /// <summary>
        /// Gets a list of contractType for a contract template object</summary>
        /// <param name="contractTemplate"></param>
        /// <returns></returns>
        public List<COTypeVO> GetContractTypes(COTemplateVO contractTemplate, IList<COTypeVO> coTypes, IList<NamedStateRightVO> stateRights)
        {
            // A template tied directly to one type yields a single COTypeVO carrying only that Id;
            // its Name is not looked up in coTypes.
            List<COTypeVO> results = new List<COTypeVO>();

            if (contractTemplate.CoTypeId.HasValue)
            {
                results.Add(new COTypeVO(contractTemplate.CoTypeId.Value));
            }
            else if (coTypes != null && stateRights != null)
            {
                // Grouping by ContractTypeId and taking each group's first key gives the distinct
                // type ids used by the assignments.
                List<Guid> contractTypeIDs = contractTemplate.Assignments.GroupBy(assignment => assignment.ContractTypeId)
                    .Select(assignment => assignment.First().ContractTypeId).ToList();

                // The results follow the order of coTypes. Ids with no matching type in coTypes
                // are dropped.
                results = coTypes.Where(contractType => contractTypeIDs.Contains(contractType.Id)).ToList();
            }
            return results;
        }

        /// <summary>
        /// Get a template to display details</summary>
        /// <param name="pApplyRPEData"></param>
        /// <param name="pTempId"></param>
        /// <returns></returns>
        public COTemplateVO GetTemplateForDetail(bool pApplyRPEData, Guid pTempId)
        {
            try
            {
                // find loads the stored template into bo.Values, which the factory reads below.
                CoTempBO bo = new CoTempBO(new CoTempVO(pTempId));
                bo.find();

                // State rights are looked up with a separate VO built from the same id.
                List<CoTempStateRightVO> coTempStateRights = TelsaVio.Core.Objects.Finance.Contract.CoTempStateRightBO.ListForTemplate(new CoTempVO(pTempId));

                COTemplateVO template = ContractFactory.CreateTemplateVO(bo.Values, coTempStateRights);
                if (pApplyRPEData)
                {
                    template = ApplyChangesToItem(template);
                }
                return template;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }

        }

        /// <summary>
        /// Gets the list of contracts whose contract number contains
        /// the indicated search criteria
        /// </summary>
        /// <param name="pNumber">The search criteria</param>
        /// <returns></returns>
        public List<ContractVO> ListContractsForNumber(string pNumber)
        {
            try
            {
                List<ContractVO> list = new List<ContractVO>();

                List<TelsaVio.Core.Values.Finance.Contract.ContractVO> coContracts = TelsaVio.Core.Objects.Finance.Contract.ContractBO.ListContractsForNumber(pNumber, null);

                foreach (TelsaVio.Core.Values.Finance.Contract.ContractVO coContract in coContracts)
                {
                    ContractVO contract = ContractFactory.CreateContractVO(coContract);
                    list.Add(contract);
                }

                // This method always applies RPE changes; it has no flag to turn them off.
                list = ApplyChangesToList(list);

                return list;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Gets next available sequence number for contract with number that begins with <paramref name="ContractPrefix"/>
        /// </summary>
        /// <param name="ContractPrefix">prefix of contract number</param>
        /// <returns></returns>
        public int GetNCNumber(string ContractPrefix)
        {
            try
            {
                //The ContractNumber is composed of a mandatory prefix plus a number
                //The prefix is intended to mark the contracts from a certain year
                //The number is a sequence count that resets every year

                int numberResult = 0;
                List<ContractVO> list = new List<ContractVO>();

                // The prefix is passed as the search text, and the matching contracts are mapped
                // and run through the RPE step before their numbers are read.
                List<TelsaVio.Core.Values.Finance.Contract.ContractVO> coContracts = TelsaVio.Core.Objects.Finance.Contract.ContractBO.ListContractsForNumber(ContractPrefix, null);

                foreach (TelsaVio.Core.Values.Finance.Contract.ContractVO coContract in coContracts)
                {
                    ContractVO contract = ContractFactory.CreateContractVO(coContract);
                    list.Add(contract);
                }

                list = ApplyChangesToList(list);

                // With no matching contracts the method returns 0, not 1.
                if (list == null || list.Count == 0) return numberResult;

                numberResult = GetNCNumberInternal(ContractPrefix, list);

                return numberResult;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Internally logic that gets next available number in the sequence of contract numbers
        /// </summary>
        /// <param name="ContractSuffix"></param>
        /// <param name="contracts">list of COs, where the contract number has a matching prefix matching with <paramref name="ContractSuffix"/></param>
        /// <returns></returns>
        private int GetNCNumberInternal(string ContractSuffix, List<ContractVO> contracts)
        {
            // Prefixes that are null or shorter than two characters give 0 without looking at the
            // contracts.
            if (ContractSuffix == null || ContractSuffix.Length < 2) return 0;

            int numberResult;

            try
            {
                // Each number longer than the prefix has its first prefix-length characters cut
                // off, and the remaining suffixes that parse as int are kept. For example, prefix
                // "NC24" with NC241, NC2417 and NC24AB gives suffixes 1, 17 and AB. AB is skipped,
                // the maximum is 17 and the method returns 18. If no suffix parses, Max on the
                // empty list throws InvalidOperationException, which is caught below and turned
                // into 0.
                numberResult = (from contractSuffix in (from contract in contracts
                                                        where contract.ContractNumber != null && contract.ContractNumber.Length > ContractSuffix.Length
                                                        select contract.ContractNumber.Substring(ContractSuffix.Length,
                                                            contract.ContractNumber.Length - ContractSuffix.Length))
                                where
                                    int.TryParse(contractSuffix, out int dummyResult)
                                select int.Parse(contractSuffix)).ToList().Max();
            }
            catch (InvalidOperationException)
            {
                // No items found
                return 0;
            }

            // One past the highest existing suffix is the next sequence number.
            return ++numberResult;
        }
    }
}
