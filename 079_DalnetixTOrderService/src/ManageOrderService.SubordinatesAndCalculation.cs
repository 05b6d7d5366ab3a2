/*
 * Lists, enriches and calculates transfer orders, and picks the Excel print template for an order
 * template. Subordinate search uses GetAvailableStatesForSubordinates, which builds and caches a
 * map from each user to the states where that user has at least one action. SearchSubordinates
 * then groups users whose state sets match, so each distinct non-empty set costs one DAO query.
 * Both search paths turn each ToInstance into a DTO with CreateOrderDtoHelper. Each DTO gets an
 * informational total from its active values and then runs through the "SummaryTOCalculation"
 * calculator before its items are optionally dropped. Calculation, pre-calculation and validation
 * are delegated to CalculationManager and ValidationService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.Common;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.EnumerationTables;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Service.Dto.Helper;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Settings;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;
using Dalnetix.Common.Business;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.Templates.Domain;
using System.Data.SqlTypes;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.StateMachine.Dao.Contract;
using Dalnetix.StateMachine.Domain;
using Newtonsoft.Json;
using Serilog;

using Dalnetix.Core.Dto;
using Dalnetix.Core.StateMachine;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.TransferOrder.Common;
using Welvolor.StateMachine;
using Dalnetix.Cache.Service.Contract;

namespace Dalnetix.TOrder.Service
{
		public partial class ManageOrderService : IManageOrderService
		{
			/// <summary>
			/// Returns the bytes of a print template assigned to the TO template. A requested id
			/// must be among the assigned ones, otherwise ArgumentOutOfRangeException is thrown.
			/// With no id, the first assigned template is used. Null is returned only when nothing
			/// is assigned and no id was requested, because the membership check runs before the
			/// emptiness check.
			/// </summary>
			private byte[] GetPrintTemplate(Guid toTemplateId, Guid? printTemplateId)
			{
				var templates = Contract.ET.ToPrintTemplates.ET[toTemplateId];

				if (printTemplateId != null && !templates.Contains(printTemplateId.Value))
				{
					var msg = $"Trying to export using template {printTemplateId}, but it is not assigned to TO template {toTemplateId}";
					Log.Warning(msg);
					throw new ArgumentOutOfRangeException(nameof(printTemplateId), printTemplateId, msg);
				}

				// An explicit id that passed the check above means the list is non-empty, so this
				// return is reached only when printTemplateId is null.
				if (!templates.Any())
					return null;

				if (printTemplateId == null)
				{
					if (templates.Count > 1)
						Log.Warning("There are multiple print templates '{0}' for TO template '{1}'", string.Join(",", templates.Select(pt => $"'{pt}'")), toTemplateId);
					// The order of the assigned list decides which template wins when several
					// exist; the warning above only records the ambiguity.
					printTemplateId = templates.First();
				}

				var printTemplate = TemplateStoreDao.Find(printTemplateId.Value);
				// A null Compressed flag is treated as uncompressed; only an explicit true is
				// rejected.
				if ((printTemplate.Compressed != null))
				{
					if (printTemplate.Compressed.Value)
						throw new NotImplementedException("Compressed templates are not supported");
				}

				// The comparison is exact and case-sensitive, without a dot, so "xlsx" passes but
				// "XLSX" or ".xlsx" throws.
				if (!(new string[] { "xls", "xlsx" }).Contains(printTemplate.Extension))
					throw new NotImplementedException("Only Excel workbooks are supported");

				return printTemplate.Data;
			}

			private void EvaluateRights(TransferOrderDto dto)
			{
                // Editability comes from the workflow rather than a stored flag: only the
                // "__SAVE__" action makes the order editable, and null actions mean not editable.
                dto.IsEditable = dto.AvailableActions != null && dto.AvailableActions.Any(x => x.Code == "__SAVE__");
			}

			/// <summary>
			/// With includevirtual, builds the result from the state model's initial state; First
			/// throws if no state is marked initial. Otherwise it asks StateShiftDao for the start
			/// shift among all TO state ids and returns its target state.
			/// </summary>
			private DramerexType GetOrderStartState(bool includevirtual = false)
			{
				StateShift start = null;
				if (includevirtual)
				{
					var state = StateModel.States.First(i => i.IsInitialState);
					var res = new DramerexType();
					start = new StateShift();
                    // new Guid(string) throws FormatException when the model's state id is not in
                    // Guid format.
                    start.Id = new Guid(state.Id);
                    start.Name = state.Description;
					res.Id = start.Id;
					res.Name = start.Name;
					return res;
				}
				else
				{
					start = StateShiftDao.GetStartState(Contract.ET.TransferOrderStates.ET.Select(x => x.Id).ToList());
				}
				return start.StateTo;
			}

            /// <summary>
            /// Search TOs for defined state and user subordinates
            /// </summary>
            /// <param name="search"></param>
            /// <param name="si"></param>
            /// <returns></returns>
            private List<TransferOrderDto> SearchSubordinates(TransferOrderSearchFilterDto search, SortingInfoDto si)
            {
                // OwnerId must be set, since .Value throws on null. The returned map covers the
                // signed-in user and their active subordinates.
                var dictStateUser = GetAvailableStatesForSubordinates(search.OwnerId.Value);

                #region filter dictStateUser accoding to user's State

                // Keeps only transitions whose StateFrom is among the requested states. Users can
                // end up with an empty list, and such groups are skipped when queries are built.
                if (search.States != null && search.States.Count > 0)
                {
                    var tempDictStateUser = new Dictionary<Guid, IList<TransitionDto>>();
                    foreach (Guid user in dictStateUser.Keys)
                    {
                        var transitions = dictStateUser[user];
                        tempDictStateUser[user] = dictStateUser[user].Where(x => search.States.Contains(x.StateFrom)).ToList();
                    }

                    dictStateUser = tempDictStateUser;
                }
                #endregion

                #region make index (reversed dictionary) {transaction permissions} = [users]
                // This improves efficiency because the same permission set would repeat for many users but the db query would be performed for each separately
                var users = new Dictionary<IList<TransitionDto>, Dictionary<Guid, IList<TransitionDto>>>();

                // Groups users whose transition lists are equal as sets (same count, no difference
                // either way). For example, [S1,S2] and [S2,S1] join one group and share one
                // query. Matching depends on how TransitionDto defines equality.
                foreach (var user in dictStateUser)
                {
                    // The first user seeds the first group. The lookup below then finds that same
                    // group, and the ContainsKey check keeps the user from being added twice.
                    if (users.Count == 0)
                    {
                        var newItem = new Dictionary<Guid, IList<TransitionDto>>();
                        newItem.Add(user.Key, user.Value);
                        users.Add(user.Value, newItem);
                    }

                    var index = (from s in users
                                 where s.Key.Count == user.Value.Count &&
                                 !s.Key.Except(user.Value).Any() &&
                                 !user.Value.Except(s.Key).Any()
                                 select s.Value).FirstOrDefault(); ;

                    // No group has this exact set, so a new group is keyed by this user's own
                    // list.
                    if (index == null)
                    {
                        var newItem = new Dictionary<Guid, IList<TransitionDto>>();
                        newItem.Add(user.Key, user.Value);
                        users.Add(user.Value, newItem);
                        index = newItem;
                    }

                    if (!index.ContainsKey(user.Key))
                        index[user.Key] = user.Value;
                }
                #endregion

                #region make list
                var results = new List<TransferOrderDto>();
                foreach (var index in users)
                {
                    // A user with no actions in the requested states produces no query.
                    if (index.Key.Count == 0)
                        continue;

                    List<Guid> userIds = index.Value.Keys.ToList();
                    List<Guid> stateIds = index.Key.Select(x => x.StateFrom).ToList();

                    // Every user in a group shares the same state set, so combining userIds with
                    // stateIds matches exactly what each of them may act on. Page index and size
                    // are passed as 0 and parents-only as false.
                    var result = ToInstanceDao.SearchWithPaging(search.TargetId, search.DateFrom,
                                                                              search.DateTo, userIds, stateIds,
                                                                              search.ParentId,
                                                                              search.DistributorOrderNumber,
                                                                              search.DistributorId,
                                                                              search.Distributors, search.Templates, search.OrderIds, 0, 0,
                                                                              si.SortingColumn,
                                                                              si.SortDirection, false,
                                                                              search.Products);

                    foreach (var processInstance in result.CurrentData)
                    {
                        var dto = CreateOrderDtoHelper.CreateOrderDto(processInstance, true, false, false);

                        // The distributor navigation is read only when the DTO carries a
                        // distributor id.
                        if(dto.DistributorId != null)
                            dto.DistributorName = processInstance.Distributor.Name;
                        dto.TemplateName = processInstance.ToTemplate.Name;
                        dto.OwnerName = processInstance.Owner.Person.PrintName;

                        // Nacita sa v manazerskom servise - informatívne
                        dto.TotalPrice = processInstance.Values.Where(x=>x.Flag == ObjectState.Active).Sum(x => x.Price*x.Value);

                        // Runs after TotalPrice is set as the sum of Price*Value over active
                        // values. For example, active values (2.5 × 4) and (10 × 1) give 20, and
                        // inactive rows are ignored.
                        Calculate(dto, "SummaryTOCalculation");

                        // Items are cleared only after calculation, so the calculator still sees
                        // them while the caller gets an empty list, not null.
                        if (!search.LoadItems)
                            dto.Items = new List<TransferOrderItemDto>();

                        results.Add(dto);
                    }
                }
                #endregion

                // Results from all groups are merged here, so they are re-sorted in memory; each
                // query ordered only its own group.
                results.Sort(si.SortingColumn, si.SortDirection);
                return results;
            }

            /// <summary>
            /// Pages through orders of the filtered owners, restricted to states that can be
            /// active, and builds summary DTOs the same way as the subordinate search.
            /// </summary>
            private Core.Dto.PagedDataDto<TransferOrderDto> GetUsersTransfer(TransferOrderSearchFilterDto search, PagingInfoDto pi, SortingInfoDto si)
            {
                // All states which can be active
                var allowedStates = GetAvailableStates(true).Select(x => Guid.Parse(x.Key)).ToList();

                // If user select states, filter only unproccesed
                if (search.States?.Any() == true)
                {
                    // Requested states outside the active set are dropped. Selecting only such
                    // states leaves an empty state list for the DAO.
                    allowedStates = allowedStates.Intersect(search.States).ToList();
                }

                // Dates earlier than the minimum of the SQL datetime range are raised to that
                // minimum, so DateTime.MinValue from a client does not overflow the database type.
                // User tags filter only when FilterByTags is set.
                PagedDataDto<ToInstance> result = ToInstanceDao.SearchWithPaging(search.TargetId, 
                                                                                  search.DateFrom == null || search.DateFrom >= SqlDateTime.MinValue.Value ? search.DateFrom : new DateTime?(SqlDateTime.MinValue.Value),
                                                                                  search.DateTo == null || search.DateTo >= SqlDateTime.MinValue.Value ? search.DateTo : new DateTime?(SqlDateTime.MinValue.Value), 
                                                                                  search.Owners, allowedStates, search.ParentId,
                                                                                  search.DistributorOrderNumber,
                                                                                  search.DistributorId,
                                                                                  search.Distributors, search.Templates, search.OrderIds, 
                                                                                  pi.PageIndex, pi.PageSize,
                                                                                  si.SortingColumn,
                                                                                  si.SortDirection, search.ParentsOnly,
                                                                                  search.Products, search.OrderNumber, 
                                                                                  search.FilterByTags? search.UserTags : null);


                var list = new List<TransferOrderDto>();
                foreach (var processInstance in result.CurrentData)
                {
                    var dto = CreateOrderDtoHelper.CreateOrderDto(processInstance, true, search.LoadSpecialOffers, search.LoadPromoted);

                    if (dto.DistributorId != null)
                        dto.DistributorName = processInstance.Distributor.Name;
                    dto.TemplateName = processInstance.ToTemplate.Name;
                    dto.OwnerName = processInstance.Owner.Person.PrintName;

                    // Nacita sa v manazerskom servise - informatívne
                    dto.TotalPrice = processInstance.Values.Where(x => x.Flag == ObjectState.Active).Sum(x => x.Price * x.Value);

                    // Records whether a template was present before calculation; whatever
                    // Calculate leaves in Template is discarded afterwards if there was none.
                    bool isTemplateLoaded = dto.Template != null;
                    Calculate(dto, "SummaryTOCalculation");

                    if (!search.LoadItems)
                        dto.Items = new List<TransferOrderItemDto>();

                    if (!isTemplateLoaded)
                        dto.Template = null;

                    list.Add(dto);
                }

                // The total comes from the DAO query, not from the count of this page.
                return new PagedDataDto<TransferOrderDto>(list, result.TotalItems);
            }

            /// <summary>
            /// Resolves ids on the order into display data: distributor names, institution detail
            /// with its sales discount profiles and distributor chain, the bill-to institution, and
            /// full product details for each item.
            /// </summary>
            private void LoadValuesToBeVal(TransferOrderDto to)
            {
                if (to.DistributorId != null && to.DistributorId != Guid.Empty)
                {
                    to.DistributorName = DistributorDao.Find(to.DistributorId.Value).Name;
                }
                if (to.SecondDistributorId != null && to.SecondDistributorId != Guid.Empty)
                {
                    to.SecondDistributorName = DistributorDao.Find(to.SecondDistributorId.Value).Name;
                }
                // Guid.Empty stands for no institution, so no lookup is made.
                if(to.InstitutionId != Guid.Empty) 
                { 
                    var institutionInformationDto = InstitutionSearchService.GetInstitutionDetail(to.InstitutionId, null);
                    // Uses the first detail entry; an empty result throws here.
                    to.Institution = institutionInformationDto[0].Institution;

                    to.Institution.SpecialOffersItems = Contract.ET.InstitutionSalesDiscountProfiles.ET[to.Institution.Id];

                    // The distributor chain is loaded only when the setting names a DF item.
                    var chain = SettingsProvider.Settings.DistributorChainDfitem;
                    if (chain != null)
                    {
                        to.DistributorChain = LoadDistributorChain(to.InstitutionId, (Guid) chain);
                    }
                }
                if (to.BillToInstitutionId != null && to.BillToInstitutionId != Guid.Empty)
                {
                    var billInstitutionInformationDto = InstitutionSearchService.GetInstitutionDetail(to.BillToInstitutionId, null);
                    to.BillToInstitution = billInstitutionInformationDto[0].Institution;
                    to.BillToInstitution.Address = billInstitutionInformationDto[0].Institution.Address;
                }

                // Each item must have a Product with an id; the summary is replaced by the full
                // product detail.
                if (to.Items != null)
                {
                    foreach (var i in to.Items)
                    {
                        var productInformationDto = ProductSearchService.GetProductDetail(i.Product.Id);

                        i.Product = productInformationDto;
                    }
                }
            }

            /// <summary>
            /// A null or empty name selects the default calculator; any other name selects a named
            /// one from CalculationManager.
            /// </summary>
            public void Calculate(TransferOrderDto dto, string name = null)
            {
                ICalculator calc;

                if (string.IsNullOrEmpty(name))
                    calc = CalculationManager.Calculator;
                else
                    calc = CalculationManager.GetCalculator(name);

                calc.Calculate(dto);
            }

            /// <summary>
            /// Pre-calculation always uses the default calculator and has no named variant.
            /// </summary>
            public void PreCalculate(TransferOrderDto dto)
            {
                CalculationManager.Calculator.PreCalculate(dto);
            }

            /// <summary>
            /// Validates against the "TOOrder" rule set. A Warning result forces IsValid to true so
            /// warnings do not block the order, while other results leave IsValid as the validator
            /// set it.
            /// </summary>
            private ValidationResultsDto Validate(TransferOrderDto dto)
            {
                var validator = ValidationService.Validate(dto, "TOOrder", null);
                if (validator.Result == ValidationResult.Warning)
                {
                    dto.IsValid = true;
                }

                return validator;
            }

            protected virtual Dictionary<Guid, IList<TransitionDto>> GetAvailableStatesForSubordinates(Guid user)
            {
                // Anonymous functions are not supported by Dictionary caching in NHibernate
                Func<Guid, string> fnGetCacheKey = (x) => String.Format("ASFSubs_{0}", x);

                // Try to recover from the cache
                var cached = CacheService.Get<Dictionary<Guid, IList<TransitionDto>>>(fnGetCacheKey(user));
                // A cached map for this key is returned as is, so changes in subordinates or
                // rights show only after the entry leaves the cache.
                if (cached != null) return cached;

                // A throwaway DTO with a fresh id is used as a probe: for every owner and state it
                // asks the state machine which actions would be offered.
                var dummy = new TransferOrderDto();
                dummy.Id = Guid.NewGuid();

                // From here on the map is built for the signed-in user and stored under that
                // user's key.
                user = SecurityService.CurrentUser.Id; 
                   
                // Only active subordinates are included. The current user is then inserted first
                // with Id and UserId both set to their own id.
                var subordinates = ManageOrgStructureService.GetSubordinates(user, 
                                                                                  activeonly: true);
                // Add the current user to the dictionary
                subordinates.Insert(0, new EmployeeDto { Id = user, UserId = user });

                // Create dictionary of user and all available actions (it's simpler than filtering out the available transitions from the State Machine)
                var userActions = new Dictionary<Guid, IList<TransitionDto>>();
                // States that offer no action are left out, so a user's list holds only states
                // they can act in.
                foreach (var employee in subordinates)
                {
                    dummy.Owner = employee.UserId;
                    var actions = new List<TransitionDto>();
                    // for all TO states
                    foreach (var st in Contract.ET.TransferOrderStates.ET)
                    {
                        dummy.State = st;

                        var acts = GetAvailableActionsForTO(dummy);
                        if (acts != null && acts.Count > 0)
                        {
                            actions.Add(new TransitionDto()
                            {
                                Id = st.Id.ToString(),
                                StateFrom = st.Id,
                                ActionIds = acts.Select(x => x.Code).ToList()
                            });
                        }
                    }
                    // Keyed by UserId, so an employee appearing twice overwrites their earlier
                    // entry.
                    userActions[employee.UserId] = actions;
                }

                // NHibernate cache requires keys to be primitive data types only (String, Int...)
                CacheService.Add(userActions, fnGetCacheKey(user));

                return userActions;
            }

            /// <summary>
            /// Pass-through to the DAO, which aggregates amounts per product id.
            /// </summary>
            public Dictionary<Guid, int> SumAmountByProducts(DateTime dateFrom, Guid stateFromId, List<Guid> requiredCurrentStateIds, List<Guid> templateIds, List<Guid> geoUnitIds)
            {
                return ToInstanceDao.SumAmountByProducts(dateFrom, stateFromId, requiredCurrentStateIds, templateIds, geoUnitIds);
            }

            /// <summary>
            /// Pass-through; the DAO produces the sales data for the given order instances.
            /// </summary>
            public void GenerateDummySalesData(List<Guid> toInstanceIds)
            {
                ToInstanceDao.GenerateDummySalesData(toInstanceIds);
            }

            public List<string> GetDistributorEmails(Guid distributorId)
            {
                // ToList copies the DAO's sequence into a new list for the caller.
                return ToInstanceDao.GetDistributorEmails(distributorId).ToList();
            }
		}
}
