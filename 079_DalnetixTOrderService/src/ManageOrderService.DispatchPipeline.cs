/*
 * Creates, updates, moves and searches transfer orders. Create, update and item-add calls build a
 * CreateOrderContext and hand it to DispatchTranExecutor. The context holds the order, a result
 * holder, the dispatches configured for the order's FSM type, validation errors, the current user
 * from sgCtx, and the estimated prices where they apply. The order returned by the run decides
 * pass or fail. Item edits map a DTO to its domain object through stateMachine.Context, change it
 * and map it back. Searches turn a filter DTO into DAO joins and criteria, and Act drives orders
 * through state-machine transitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Welvolor.StateMachine;
using Dalnetix.Audit.Contract;
using Dalnetix.Audit.Contract.Dto;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Resources;
using Dalnetix.StateMachine;
using Dalnetix.Tools.Service.Contract.Dto;
using Dalnetix.TOrder.Dao;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.StateMachine;
using NHibernate.Dialect;
using Spring.Transaction;
using Spring.Transaction.Interceptor;
using PRIVONOR.Configuration;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.Common;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.ModuleSettings;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.TOrder.Service
{
    public partial class ManageOrderService : IManageOrderService
    {
        /// <summary>
        /// Business context that supplies the current user. Every context builder below reads
        /// sgCtx.User.Id when it runs, so a user must be present by then.
        /// </summary>
        Dalnetix.Common.Context.SAGABusinessContext sgCtx;

        /// <summary>
        /// Builds the context used by CreateOrder. The order and the result object are set on both
        /// the outer and the estimated context, so both sides work on the same instances. Errors
        /// starts empty here, but CreateOrder replaces it with the validator's list.
        /// </summary>
        private CreateOrderContext NewCreateOrderContext(TransferOrderDto order, GenericTransactionResultDto<TransferOrderDto> r)
        {
            CreateOrderContext createContext = new CreateOrderContext();
            createContext.Order = order;
            createContext.BusinessResult = r;
            createContext.EstimatedContext = new EstimatedOrderContext();
            createContext.EstimatedContext.Order = order;
            createContext.EstimatedContext.BusinessResult = r;
            createContext.ConfiguredDispatches = FSMDictionary[createContext.Order.FSMType];
            createContext.Errors = new List<ErrorDto>();
            createContext.UserId = sgCtx.User.Id;
            return createContext;
        }

        public GenericTransactionResultDto<TransferOrderDto> CreateOrder(TransferOrderDto order, bool applyDispatch)
        {
            // MucBlocking and PromoPriceCheck both run on the incoming DTO before any context
            // exists. UpdateOrder runs only PromoPriceCheck.
            MucBlocking(order);

            GenericTransactionResultDto<TransferOrderDto> r = new GenericTransactionResultDto<TransferOrderDto>();

            PromoPriceCheck(order);

            CreateOrderContext createContext = NewCreateOrderContext(order, r);

            // Estimated data lists the header price first, then one entry per item, each keyed by
            // its Id string and ExtId. An order with two items therefore gives three entries.
            createContext.EstimatedContext.EstimatedData = new List<ProductDataDecimalDto>();
            // Order header provides Price - write it by EstimatedPriceWriter
            createContext.EstimatedContext.EstimatedData.Add(
                new ProductDataDecimalDto
                {
                    ItemId = createContext.Order.Id.ToString()
                    ,
                    ItemExtId = createContext.Order.ExtId
                    ,
                    Value = createContext.Order.Price
                }
            );
            foreach (TransferOrderItemDto item in order.Items)
            {
                // Add result (Price) from each order item
                createContext.EstimatedContext.EstimatedData.Add(
                    new ProductDataDecimalDto
                    {
                        ItemId = item.Id.ToString()
                        ,
                        ItemExtId = item.ExtId
                        ,
                        Value = item.Price
                    }
                );
            }

			// The validator's result replaces the empty list from NewCreateOrderContext, so
			// validation errors travel with the context into the dispatch run.
			createContext.Errors = ValidationService.ValidateData(OrderValidator, createContext.Order).Errors;

            // update combinations and data for checks
            // handle only combinations wit normal quantity (not free pieces)
            IDictionary<Guid, decimal> productQuantities = createContext.Order.Items.Where(x => x.FreePieces == 0).GroupBy(x => x.Product.Id).ToDictionary(x => x.Key, x => x.Sum(s => s.Quantity));
            // productQuantities sums Quantity per product over items with no free pieces. For
            // example, items (P, qty 2), (P, qty 3) and (P, qty 4 with 1 free piece) give {P: 5}.
            // Its keys feed both the product data and the distinct main groups from which the
            // related combinations are resolved.
            IList<CombinationDataDto> relatedCombinations = CommonDataService.ResolveCombinationData(GetProductsDataForCombinations(productQuantities), GetProductMainGroups(productQuantities).Values.Distinct().ToList());
            // ObtainedCombinations is computed from every item's product, free-piece items
            // included, against the combinations resolved above.
            createContext.Order.ObtainedCombinations = OrderHelper.ProcessProductList(createContext.Order.Items.Select(x => x.Product).ToList(), relatedCombinations);

            // ApplyDispatch and ProductQuantities are set last, just before the context is passed
            // on as a ProcessContext.
            createContext.ApplyDispatch = applyDispatch;
            createContext.ProductQuantities = productQuantities;
            IProcessContext context = createContext;
            // RunPut returns a context whose Order is the stored result. CheckFSMStates then runs
            // on that result before the pass/fail decision.
            TransferOrderDto result = DispatchTranExecutor.RunPut((ProcessContext)context).Order;
            r.Data = result;
            CheckFSMStates(result);

            // Passed depends only on a non-null result. Validation errors do not turn the result
            // to Failed; they are returned alongside it.
            if (result != null)
                r.Result = GenericResult.Passed;
            else
                r.Result = GenericResult.Failed;

            // Read after the run, so it reflects whatever list the context holds at that point.
            r.Errors = createContext.Errors;

            return r;
        }

        /// <summary>
        /// Maps the DTO to its domain object and returns false as soon as owner, institution, date
        /// or contact person is missing from its object state. It returns true only when all four
        /// are set.
        /// </summary>
        public bool CheckOrderData(TransferOrderDto order)
        {
            TransferOrder domain = stateMachine.Context.GetV<TransferOrderDto, TransferOrder>(order);

            if (!domain.ObjectState.OwnerId.HasValue)
                return false;
            if (!domain.ObjectState.InstitutionId.HasValue)
                return false;
            if (!domain.ObjectState.Date.HasValue)
                return false;
            if (!domain.ObjectState.ContactPersonId.HasValue)
                return false;

            return true;
        }

        /// <summary>
        /// Returns the orders that fail CheckOrderData, in input order. An empty list means every
        /// order passed.
        /// </summary>
        public IList<TransferOrderDto> CheckOrdersData(IList<TransferOrderDto> orders)
        {
            List<TransferOrderDto> res = new List<TransferOrderDto>();

            foreach (TransferOrderDto order in orders)
            {
                if (!CheckOrderData(order))
                    res.Add(order);
            }

            return res;
        }

        /// <summary>
        /// Null ids fail at once with no data. Otherwise each id goes to the DAO's KillOrder, and
        /// only ids whose call returns more than zero are listed. The result is Passed even when
        /// none are listed.
        /// </summary>
        public GenericTransactionResultDto<string[]> KillOrders(Guid[] ids)
        {
            GenericTransactionResultDto<string[]> r = new GenericTransactionResultDto<string[]>();
            if (ids == null) { r.Result = GenericResult.Failed; return r; }

            List<string> res = new List<string>();
            foreach (Guid id in ids)
            {
                if (GetDao<TransferOrderDao>().KillOrder(id) > 0)
                    res.Add(id.ToString());
            }

            r.Data = res.ToArray();
            r.Result = GenericResult.Passed;
            return r;
        }

        /// <summary>
        /// Same flow as CreateOrder but without MucBlocking and without an estimated context. The
        /// context goes to RunUpdate instead of RunPut.
        /// </summary>
        public GenericTransactionResultDto<TransferOrderDto> UpdateOrder(TransferOrderDto order, bool applyDispatch)
        {
            GenericTransactionResultDto<TransferOrderDto> r = new GenericTransactionResultDto<TransferOrderDto>();

            PromoPriceCheck(order);

            CreateOrderContext createContext = new CreateOrderContext();
            createContext.Order = order;
            createContext.BusinessResult = r;
            createContext.ConfiguredDispatches = FSMDictionary[createContext.Order.FSMType];
            createContext.Errors = new List<ErrorDto>();
            createContext.UserId = sgCtx.User.Id;
            // Estimated prices are switched off for updates, and no EstimatedContext is built
            // here.
            createContext.ApplyEstimatedPrices = false;

			createContext.Errors = ValidationService.ValidateData(OrderValidator, createContext.Order).Errors;

            // update combinations and data for checks
            // handle only combinations wit normal quantity (not free pieces)
            IDictionary<Guid, decimal> productQuantities = createContext.Order.Items.Where(x => x.FreePieces == 0).GroupBy(x => x.Product.Id).ToDictionary(x => x.Key, x => x.Sum(s => s.Quantity));
            // Same product-quantity and combination rebuild as in CreateOrder, so the combinations
            // follow the updated items.
            IList<CombinationDataDto> relatedCombinations = CommonDataService.ResolveCombinationData(GetProductsDataForCombinations(productQuantities), GetProductMainGroups(productQuantities).Values.Distinct().ToList());
            createContext.Order.ObtainedCombinations = OrderHelper.ProcessProductList(createContext.Order.Items.Select(x => x.Product).ToList(), relatedCombinations);

            createContext.ApplyDispatch = applyDispatch;
            createContext.ProductQuantities = productQuantities;
            IProcessContext context = createContext;
            TransferOrderDto result = DispatchTranExecutor.RunUpdate((ProcessContext)context).Order;
            r.Data = result;
            CheckFSMStates(result);

            if (result != null)
                r.Result = GenericResult.Passed;
            else
                r.Result = GenericResult.Failed;

            r.Errors = createContext.Errors;

            return r;
        }

        /// <summary>
        /// Convenience overload that always applies dispatch and returns only the order. Errors and
        /// result status do not reach the caller.
        /// </summary>
        public TransferOrderDto CreateOrder(TransferOrderDto order)
        {
            return CreateOrder(order, true).Data;
        }

        /// <summary>
        /// Changes the item price through the domain's SetPrice with the given pieces, then stores
        /// the item and returns the updated DTO.
        /// </summary>
        public TransferOrderItemDto ChangeItemPrice(TransferOrderItemDto item, decimal newPrice, decimal pieces)
        {
			TransferOrderItem domain = stateMachine.Context.GetV<TransferOrderItemDto, TransferOrderItem>(item);

			domain.SetPrice(newPrice, pieces);

			return stateMachine.Context.UpdateV<TransferOrderItem, TransferOrderItemDto>(domain);
        }

        /// <summary>
        /// Sets quantity, free pieces and brutto quantity on the domain item, then recomputes net
        /// and brutto price with PriceOutsideUnitCalc. Each calculation receives the decimal count
        /// of the order's currency, looked up in Currencies by currency id.
        /// </summary>
        public TransferOrderItemDto ChangeItemQuantity(TransferOrderItemDto item, decimal newQty, decimal pieces, decimal freePieces, decimal bruttoQty)
        {
            TransferOrderItem domain = stateMachine.Context.GetV<TransferOrderItemDto, TransferOrderItem>(item);

            domain.Quantity = newQty;
            domain.FreePieces = freePieces;
            domain.BruttoQuantity = bruttoQty;

			// Net price uses newQty with the order's Price; brutto price on the next line uses
			// bruttoQty with the order's BruttoPrice.
			domain.Price = domain.PriceOutsideUnitCalc(newQty, domain.Order.Price, Currencies[domain.Order.Currency.Id].Decimals, pieces);
			domain.BruttoPrice = domain.PriceOutsideUnitCalc(bruttoQty, domain.Order.BruttoPrice, Currencies[domain.Order.Currency.Id].Decimals, pieces);

            return stateMachine.Context.UpdateV<TransferOrderItem, TransferOrderItemDto>(domain);
        }

        /// <summary>
        /// Recomputes only the net price from the item's current quantity and leaves the brutto
        /// price as it is. ChangeItemBruttoPriceByQuantity does the brutto side.
        /// </summary>
        public TransferOrderItemDto ChangeItemPriceByQuantity(TransferOrderItemDto item)
        {
            TransferOrderItem domain = stateMachine.Context.GetV<TransferOrderItemDto, TransferOrderItem>(item);
            domain.Price = domain.CalculatedPriceByCurrentQuantity();

            return stateMachine.Context.UpdateV<TransferOrderItem, TransferOrderItemDto>(domain);
        }

        /// <summary>
        /// Brutto counterpart of ChangeItemPriceByQuantity; the net price is left as it is.
        /// </summary>
        public TransferOrderItemDto ChangeItemBruttoPriceByQuantity(TransferOrderItemDto item)
        {
            TransferOrderItem domain = stateMachine.Context.GetV<TransferOrderItemDto, TransferOrderItem>(item);
            domain.BruttoPrice = domain.CalculatedBruttoPriceByCurrentQuantity();

            return stateMachine.Context.UpdateV<TransferOrderItem, TransferOrderItemDto>(domain);
        }

		/// <summary>
		/// Loads the items with the given Id through a DAO search and converts them to DTOs.
		/// </summary>
		public IList<TransferOrderItemDto> GetItem(Guid itemId)
		{
			return Dao.RetrieveAll<TransferOrderItem>(new DaoSearchParams(null, null, new DaoSearchCriterion("Id", DaoRelation.EQ.ToString(), itemId))).ConvertListToV<TransferOrderItemDto>();
		}

		public bool RemoveOrderItems(IList<TransferOrderItemDto> items)
		{
			return stateMachine.Context.UpdateDV<TransferOrderItemDto>(items);
		}

        /// <summary>
        /// Adds items to an existing order. Each item's price goes into the estimated data, and
        /// items whose ExtId already exists in the order are flagged as changed. RunItemTranPut
        /// stores them, and the returned order is then opened in the Pending state.
        /// </summary>
        public TransferOrderDto AddOrderItems(ref TransferOrderDto order, List<TransferOrderItemDto> items)
        {
            CreateOrderContext createContext = new CreateOrderContext();
            GenericTransactionResultDto<TransferOrderDto> res = new GenericTransactionResultDto<TransferOrderDto>();
            createContext.Order = order;
            createContext.BusinessResult = res;
            createContext.EstimatedContext = new EstimatedOrderContext();
            createContext.EstimatedContext.Order = order;
            createContext.EstimatedContext.BusinessResult = res;
            createContext.EstimatedContext.EstimatedData = new List<ProductDataDecimalDto>();

            foreach (TransferOrderItemDto item in items)
            {
                // Add result (Price) from each order item
                createContext.EstimatedContext.EstimatedData.Add(new ProductDataDecimalDto() { ItemId = item.Id.ToString(), ItemExtId = item.ExtId, Value = item.Price });
            }

            createContext.ConfiguredDispatches = FSMDictionary[createContext.Order.FSMType];
            createContext.Errors = new List<ErrorDto>();
            createContext.UserId = sgCtx.User.Id;

            // SingleOrDefault throws if the order already holds two items with the incoming item's
            // ExtId. A single match sets IsChanged on the incoming item.
            foreach (TransferOrderItemDto item in items)
            {
                if (order.Items.SingleOrDefault(x => x.ExtId == item.ExtId) != null)
                    item.IsChanged = true;
            }

            IProcessContext context = createContext;
            TransferOrderDto result = DispatchTranExecutor.RunItemTranPut((ProcessContext)context, items).Order;
            // Pending is opened after the dispatch run, on the order that the run returned.
            stateMachine.StateModel.OpenState(result, new Guid(TOProcessState.Pending));

            return result;
        }

        /// <summary>
        /// Read-only helper that maps the DTO to its domain item and returns the domain's
        /// calculation without storing anything.
        /// </summary>
        public decimal CalculatedPriceByCurrentQuantity(TransferOrderItemDto item)
        {
            TransferOrderItem domain = stateMachine.Context.GetV<TransferOrderItemDto, TransferOrderItem>(item);

            return domain.CalculatedPriceByCurrentQuantity();
        }

        /// <summary>
        /// Same read-only pattern as CalculatedPriceByCurrentQuantity, for the brutto price.
        /// </summary>
        public decimal CalculatedBruttoPriceByCurrentQuantity(TransferOrderItemDto item)
        {
            TransferOrderItem domain = stateMachine.Context.GetV<TransferOrderItemDto, TransferOrderItem>(item);

            return domain.CalculatedBruttoPriceByCurrentQuantity();
        }

        /// <summary>
        /// Read-only: returns the domain item's divider for the given unit at its current quantity.
        /// </summary>
        public decimal GetUnitDividerForCurrentQuantity(TransferOrderItemDto item, string unit)
        {
            TransferOrderItem domain = stateMachine.Context.GetV<TransferOrderItemDto, TransferOrderItem>(item);
            return domain.GetUnitDividerForCurrentQuantity(unit);
        }

        /// <summary>
        /// Builds one DAO search from the filter, joins first. LoadItems adds items (itms) and
        /// execution, LoadPromoted adds items and their product (prod), and destinations (dest) are
        /// always joined. The criteria below reference these aliases: itms.* and prod.Promoted rely
        /// on the joins added only when these flags are set.
        /// </summary>
        public PagedDataDto<TransferOrderDto> SearchOrder(TransferOrderSearchFilterDto filter, PagingInfoDto pagingInfo, SortingInfoDto sorting)
        {
            PagedDataDto<TransferOrderDto> ret = new PagedDataDto<TransferOrderDto>();
            ret.PagingInfo = pagingInfo;

            if (filter.LoadItems.GetValueOrDefault())
            {
                stateMachine.Context.AddSearchJoin(typeof(TransferOrder), "alias2dst.Items", "itms", JoinType.LeftOuterJoin);
                stateMachine.Context.AddSearchJoin(typeof(TransferOrder), "alias2dst.Execution", "exe", JoinType.LeftOuterJoin);
            }

            if (filter.LoadPromoted.GetValueOrDefault())
            {
                stateMachine.Context.AddSearchJoin(typeof(TransferOrder), "alias2dst.Items", "itms", JoinType.LeftOuterJoin);
                stateMachine.Context.AddSearchJoin(typeof(TransferOrderItem), "itms.Product", "prod", JoinType.LeftOuterJoin);
            }
			// The dest alias is joined on every search because the destination criteria and two of
			// the free-text fields use it.
			stateMachine.Context.AddSearchJoin(typeof(TransferOrder), "alias2dst.OrderDestinations", "dest", JoinType.LeftOuterJoin);

            // Free text is parsed into field/value groups and turned into criteria limited to the
            // listed fields. These reach the DAO as a separate criterion list next to the fixed
            // criteria.
            IDictionary<string, IList<object>> tmpFilter = OrderHelper.ParseFilterValues(filter.FreeTextFilter);
            IList<DaoSearchCriterion> textFilter = OrderHelper.CreateFreeTextSearchFilter(
                tmpFilter, new List<string> { "dest.DeliveryDateFrom", "dest.DeliveryDateTo", "State", "FSMType", "ApproveDate", "RejectionCode", "PaymentType", "PaymentSource", "ValidityDateFrom", "ValidityDateTo" });

            // List filters pass their distinct ids plus a count. The price-list and
            // payment-condition criteria take a single distinct id: SingleOrDefault gives the
            // default when the list is empty and throws when it holds two or more distinct ids.
            ret.CurrentData = Dao.RetrieveAllSearchedV<TransferOrder, TransferOrderDto>(new DaoSearchParams(pagingInfo, sorting,
				new DaoSearchCriterion[]{
					new DaoSearchCriterion("Date", DaoRelation.GTE, filter.DateFrom),
                    new DaoSearchCriterion("Date", DaoRelation.LTE, filter.DateTo),
                    new DaoSearchCriterion("ApproveDate", DaoRelation.GTE, filter.ApproveDateFrom),
                    new DaoSearchCriterion("ApproveDate", DaoRelation.LTE, filter.ApproveDateTo),
                    new DaoSearchCriterion("ExtId", filter.Ext_Id) ,
                    new DaoSearchCriterion("LogNumber", filter.LogNumber) ,
					new DaoSearchCriterion("Owner", filter.Owner),
                    new DaoSearchCriterion("Items.PriceListId", DaoRelation.EQ.ToString(), filter.Items.Select(x => x.PriceListId).Distinct().SingleOrDefault()),
                    new DaoSearchCriterion("prod.Promoted", DaoRelation.EQ, filter.Promoted),
                    new DaoSearchCriterion("Campaign.Id", DaoRelation.IN.ToString(), filter.Campaigns.Select(x => x.Id).Distinct().ToList(), true, filter.Campaigns.Select(x => x.Id).Distinct().Count()),
                    new DaoSearchCriterion("InvoicingInstitution.Id", DaoRelation.IN.ToString(), filter.InvoicingInstitutions.Select(x => x.Id).Distinct().ToList(), true, filter.InvoicingInstitutions.Select(x => x.Id).Distinct().Count()),
                    new DaoSearchCriterion("ApproveExtId", filter.ApproveExtId ) ,
                    new DaoSearchCriterion("ApproveLogNumber", filter.ApproveLogNumber ) ,
                    new DaoSearchCriterion("ManuallyRecognited", filter.ManuallyRecognited) ,

                    new DaoSearchCriterion("Identificator", filter.Identificator ) ,
                    new DaoSearchCriterion("DocumentDate", DaoRelation.GTE, filter.DocumentDateFrom) ,
					new DaoSearchCriterion("DocumentDate", DaoRelation.LTE, filter.DocumentDateTo) ,
					new DaoSearchCriterion("Note", filter.Note) ,
					new DaoSearchCriterion("State", DaoRelation.IN.ToString(), filter.CurrentStates.Select(x => x.State.Id).Distinct().ToList(), true, filter.CurrentStates.Count()),
					new DaoSearchCriterion("Reference", filter.Reference) ,
					new DaoSearchCriterion("PaymentConditionId", DaoRelation.EQ.ToString(), filter.PaymentConditions.Select(x => x.Id).Distinct().SingleOrDefault()),
					new DaoSearchCriterion("dest.DeliveryDateFrom", DaoRelation.GTE, filter.DeliveryDateFrom) ,
					new DaoSearchCriterion("dest.DeliveryDateTo", DaoRelation.LTE, filter.DeliveryDateTo) ,
					new DaoSearchCriterion("dest.OperationDateFrom", DaoRelation.GTE, filter.OperationDateFrom),
					new DaoSearchCriterion("dest.OperationDateTo", DaoRelation.LTE, filter.OperationDateTo) ,
					new DaoSearchCriterion("dest.AccumulationDateFrom", DaoRelation.GTE, filter.AccumulationDateFrom),
					new DaoSearchCriterion("dest.AccumulationDateTo", DaoRelation.LTE, filter.AccumulationDateTo) ,
					new DaoSearchCriterion("dest.Priority", filter.Priority),
					new DaoSearchCriterion("dest.Price", DaoRelation.GTE, filter.PriceFrom),
					new DaoSearchCriterion("dest.Price", DaoRelation.LTE, filter.PriceTo),
					new DaoSearchCriterion("dest.Reference", filter.DestinationReference) ,
                    new DaoSearchCriterion("dest.Branch", filter.Branch) ,
                    new DaoSearchCriterion("Applicant", filter.Applicant) ,
					new DaoSearchCriterion("dest.Code", filter.DestinationCode) ,
					new DaoSearchCriterion("dest.Selected", DaoRelation.EQ, filter.Selected) ,
					new DaoSearchCriterion("dest.Address.Id", DaoRelation.IN.ToString(), filter.DestinationAddresses.Select(x => x.Id).Distinct().ToList(), true, filter.DestinationAddresses.Count()),
					new DaoSearchCriterion("itms.Selected", DaoRelation.EQ, filter.ItemSelected) ,
					new DaoSearchCriterion("itms.Product", DaoRelation.IN.ToString(), filter.Products, true),
					new DaoSearchCriterion("PaymentType", DaoRelation.EQ.ToString(), filter.PaymentType),
                    new DaoSearchCriterion("PaymentSource", DaoRelation.EQ.ToString(), filter.PaymentSource),
                    new DaoSearchCriterion("SalesType", DaoRelation.EQ.ToString(), filter.SalesType),
                    new DaoSearchCriterion("ValidityDateFrom", DaoRelation.GTE, filter.ValidityDateFrom ) ,
                    new DaoSearchCriterion("ValidityDateTo", DaoRelation.LTE, filter.ValidityDateTo ) ,
                    new DaoSearchCriterion("TransportType", DaoRelation.EQ.ToString(), filter.TransportType ) ,
                    new DaoSearchCriterion("RejectionCode", DaoRelation.EQ.ToString(), filter.RejectionCode ) ,
                    new DaoSearchCriterion("DestinationBranch", filter.DestinationBranch ) ,
                    new DaoSearchCriterion("Priority", filter.PriorityItem ) ,
                    new DaoSearchCriterion("Certificate", filter.Certificate ) ,
                    new DaoSearchCriterion("CurrentCampaign.Id", filter.CampaignId ) ,
                    new DaoSearchCriterion("Collection", filter.Collection),
                    new DaoSearchCriterion("SaleType", filter.SalesTypeColl),
                    new DaoSearchCriterion("MinDiscPct", filter.MinDiscPct),
                    new DaoSearchCriterion("Campaign", filter.CampaignColl),
                    new DaoSearchCriterion("TransportDate", filter.TransportDate),
                    new DaoSearchCriterion("NumberOfPackages", filter.NumberOfPackages)

				}, textFilter
			));

            // If needed, load hierarchy
            if (ret.CurrentData != null && filter.LoadHierarchy.GetValueOrDefault())
            {
                // Hierarchy loading runs after the search, with one LoadOrderHierarchy call per
                // returned order.
                foreach (TransferOrderDto item in ret.CurrentData) LoadOrderHierarchy(item);
            }

            return ret;
        }

        /// <summary>
        /// Looks up a single order by ExtId; returns null when none is found.
        /// </summary>
        public TransferOrderDto GetOrderByExtId(string extId)
        {
            TransferOrderDto ret = stateMachine.Context.Get<TransferOrder, TransferOrderDto, string>("ExtId", extId);
            if (ret == null) return null;

            return ret;
        }

        /// <summary>
        /// Fills the given DTO in place, at all levels, from the order that matches its ExtId.
        /// </summary>
        public void PopulateOrderByExtId(TransferOrderDto order)
        {
            stateMachine.Context.FillVByProperty("ExtId", order, DataPopulation.AllLevels);
        }

        /// <summary>
        /// Matches the given id against the ApproveExt_Id property.
        /// </summary>
        public TransferOrderDto GetOrderByExtSystemOrderId(string extSystemOrderId)
        {
            TransferOrderDto ret = stateMachine.Context.Get<TransferOrder, TransferOrderDto, string>("ApproveExt_Id", extSystemOrderId);
            if (ret == null) return null;

            return ret;
        }

        /// <summary>
        /// Runs the stored procedure with the filter's date range and with OwnerId bound as
        /// TradeRepId. The procedure's output comes back as a list of dictionaries.
        /// </summary>
        public IList<IDictionary<string, object>> CountByTypes(TransferOrderSearchFilterDto filter)
        {
            return Dao.ExecuteProcedure<object>(
                "ORDER_COUNT_BY_TYPES"
                , new List<DaoSearchCriterion> {
                    new DaoSearchCriterion("Date", DaoRelation.GTE, filter.DateFrom),
                    new DaoSearchCriterion("Date", DaoRelation.LTE, filter.DateTo),
                    new DaoSearchCriterion("TradeRepId", DaoRelation.EQ.ToString(), filter.OwnerId )
                }
                , false
            );
        }

        /// <summary>
        /// Same inputs as CountByTypes, sent to a different procedure.
        /// </summary>
        public IList<IDictionary<string, object>> CountByProdType(TransferOrderSearchFilterDto filter)
        {
            return Dao.ExecuteProcedure<object>(
                "ORDER_COUNT_BY_PROD_TYPE"
                , new List<DaoSearchCriterion> {
                    new DaoSearchCriterion("Date", DaoRelation.GTE, filter.DateFrom),
                    new DaoSearchCriterion("Date", DaoRelation.LTE, filter.DateTo),
                    new DaoSearchCriterion("TradeRepId", DaoRelation.EQ.ToString(), filter.OwnerId )
                }
                , false
            );
        }

        /// <summary>
        /// Same inputs as CountByTypes, sent to a different procedure.
        /// </summary>
        public IList<IDictionary<string, object>> CountByProdPriority(TransferOrderSearchFilterDto filter)
        {
            return Dao.ExecuteProcedure<object>(
                "ORDER_COUNT_BY_PROD_PRIORITY"
                , new List<DaoSearchCriterion> {
                    new DaoSearchCriterion("Date", DaoRelation.GTE, filter.DateFrom),
                    new DaoSearchCriterion("Date", DaoRelation.LTE, filter.DateTo),
                    new DaoSearchCriterion("TradeRepId", DaoRelation.EQ.ToString(), filter.OwnerId )
                }
                , false
            );
        }

        /// <summary>
        /// Finds the item by order id and product id together; returns null when no item matches.
        /// </summary>
        public TransferOrderItemDto GetOrderItemByOrderIdAndProductId(Guid orderId, Guid productId)
        {
            TransferOrderItemDto ret = stateMachine.Context.Get<TransferOrderItem, TransferOrderItemDto>("[TransferOrder].[Id]", orderId, "Product.[Id]", productId);

            if (ret == null)
                return null;

            return ret;
        }

        /// <summary>
        /// Filters by institution, by Reference matched against orderNumber, and by the
        /// destinations' DeliveryDateFrom.
        /// </summary>
        public IList<TransferOrderDto> GetOrders(Guid institutionId, string orderNumber = null, DateTime? deliveryDateFrom = null)
        {
            return Dao.RetrieveAll<TransferOrder>(null,
                new DaoSearchCriterion("ObjectState.Instance", DaoRelation.EQ.ToString(), institutionId),
                new DaoSearchCriterion("Reference", DaoRelation.EQ.ToString(), orderNumber),
                new DaoSearchCriterion("OrderDestinations.DeliveryDateFrom", DaoRelation.EQ.ToString(), deliveryDateFrom))
                .ConvertListToV<TransferOrderDto>();
        }

        /// <summary>
        /// Like CreateOrder(order): dispatch is applied and only the order is returned.
        /// </summary>
        public TransferOrderDto UpdateOrder(TransferOrderDto order)
        {
            return UpdateOrder(order, true).Data;
        }

        /// <summary>
        /// Maps the item to its domain object and stores it unchanged, returning the stored DTO.
        /// </summary>
        public TransferOrderItemDto UpdateOrderItem(TransferOrderItemDto item)
        {
            TransferOrderItem domain = stateMachine.Context.GetV<TransferOrderItemDto, TransferOrderItem>(item);
            return stateMachine.Context.UpdateV<TransferOrderItem, TransferOrderItemDto>(domain);
        }

        // Allow moving inactive product from the order
        public void MoveOrderToEstOrderByItem(TransferOrderDto orderDto, TransferOrderItemDto itemDto)
        {
            // Maps order and item to domain objects and moves both to estimated. It then switches
            // the order to the ESTODER FSM type, runs RunMoveInavtiveItem with the order and this
            // item as estimated data, and opens Pending on the order.
            TransferOrder order = this.stateMachine.Context.GetV<TransferOrderDto, TransferOrder>(orderDto);
            TransferOrderItem item = this.stateMachine.Context.GetV<TransferOrderItemDto, TransferOrderItem>(itemDto);
            // ConfiguredDispatches is read from the order's FSM type before the switch to ESTODER
            // below, so the dispatches of the original type drive the move.
            CreateOrderContext createContext = new CreateOrderContext()
            {
                ConfiguredDispatches = FSMDictionary[order.FSMType],
                Errors = new List<ErrorDto>(),
                UserId = sgCtx.User.Id,
                BusinessResult = new GenericTransactionResultDto<TransferOrderDto>(),
                EstimatedContext = new EstimatedOrderContext()
            };
            order.MoveToEstimated();
            item.MoveToEstimated();
            order.FSMType = new Guid(FSMType.ESTODER);
            // Mapped back after the FSM type change, so the estimated order carries ESTODER.
            createContext.EstimatedContext.Order = this.stateMachine.Context.GetV<TransferOrder, TransferOrderDto>(order);
            createContext.EstimatedContext.BusinessResult = createContext.BusinessResult;
            createContext.EstimatedContext.EstimatedData = new List<ProductDataDecimalDto>()
            {
                new ProductDataDecimalDto()
                {
                    ItemId = order.ObjectState.Id.ToString(),
                    ItemExtId = order.ExtId,
                    Value = order.Price
                },
                new ProductDataDecimalDto()
                {
                    ItemId = item.ObjectState.Id.ToString(),
                    ItemExtId = item.ExtId,
                    Value = item.Price
                },
            };
            TransferOrderDto dto = this.DispatchTranExecutor.RunMoveInavtiveItem(createContext).Order;
            // Pending is opened on a fresh DTO mapped from the moved domain order.
            this.stateMachine.StateModel.OpenState(this.stateMachine.Context.GetV<TransferOrder, TransferOrderDto>(order), new Guid(TOProcessState.Pending));
        }

        // Move order to estimated if order contains no active items

        public void MoveOrderToEstIfNoActiveItems(TransferOrderDto orderDto)
        {
            // Mapping runs with HandleChanges off, and DeleteFetchedBatches follows right after,
            // before the order is changed.
            IProcessContext processContext = this.stateMachine.Context;
            IMapper<TransferOrderDto, TransferOrder> mapper = processContext.Initialize<TransferOrder, TransferOrderDto, TransferOrderDto>();
            mapper.HandleChanges = false;
            TransferOrder mappedOrder = mapper.VToD(orderDto);
            processContext.DeleteFetchedBatches();
            TransferOrder order = mappedOrder;
            CreateOrderContext createContext = new CreateOrderContext()
            {
                ConfiguredDispatches = FSMDictionary[order.FSMType],
                Errors = new List<ErrorDto>(),
                UserId = sgCtx.User.Id,
                BusinessResult = new GenericTransactionResultDto<TransferOrderDto>(),
                EstimatedContext = new EstimatedOrderContext()
            };
            // Same sequence as MoveOrderToEstOrderByItem, but only the order header goes into the
            // estimated data.
            order.MoveToEstimated();
            order.FSMType = new Guid(FSMType.ESTODER);
            createContext.EstimatedContext.Order = this.stateMachine.Context.GetV<TransferOrder, TransferOrderDto>(order);
            createContext.EstimatedContext.BusinessResult = createContext.BusinessResult;
            createContext.EstimatedContext.EstimatedData = new List<ProductDataDecimalDto>()
            {
                new ProductDataDecimalDto()
                {
                    ItemId = order.ObjectState.Id.ToString(),
                    ItemExtId = order.ExtId,
                    Value = order.Price
                }
            };
            TransferOrderDto dto = this.DispatchTranExecutor.RunMoveInavtiveItem(createContext).Order;
            this.stateMachine.StateModel.OpenState(this.stateMachine.Context.GetV<TransferOrder, TransferOrderDto>(order), new Guid(TOProcessState.Pending));
        }

        public void MoveOrderToEstimatedByItemPrice(TransferOrderDto orderDto, TransferOrderItemDto itemDto, decimal oldPrice)
        {
            // The move runs only when IsEquivalent reports that the item's price matches oldPrice;
            // otherwise the method does nothing.
            if (itemDto.Price.IsEquivalent(oldPrice))
            {
                IProcessContext processContext = this.stateMachine.Context;
                IMapper<TransferOrderDto, TransferOrder> mapper = processContext.Initialize<TransferOrder, TransferOrderDto, TransferOrderDto>();
                mapper.HandleChanges = false;
                TransferOrder mappedOrder = mapper.VToD(orderDto);
                processContext.DeleteFetchedBatches();
                TransferOrder order = mappedOrder;
                // This context gets no estimated context. It carries the dispatches of the
                // pre-switch FSM type, a new error list, the user and a new result object.
                CreateOrderContext createContext = new CreateOrderContext()
                {
                    ConfiguredDispatches = FSMDictionary[order.FSMType],
                    Errors = new List<ErrorDto>(),
                    UserId = sgCtx.User.Id,
                    BusinessResult = new GenericTransactionResultDto<TransferOrderDto>()
                };
                order.MoveToEstimated();
                order.FSMType = new Guid(FSMType.ESTODER);
                this.DispatchTranExecutor.RunMoveInavtiveItem(createContext);
                this.stateMachine.StateModel.OpenState(this.stateMachine.Context.GetV<TransferOrder, TransferOrderDto>(order), new Guid(TOProcessState.Pending));
            }
        }

        /// <summary>
        /// Same preparation as AddOrderItems, but the run is RunItemPutAndPerformCalculate and no
        /// Pending state is opened afterwards.
        /// </summary>
        public TransferOrderDto AddOrderItemDataAndPerformCalculate(ref TransferOrderDto order, List<TransferOrderItemDto> items)
        {
            CreateOrderContext createContext = new CreateOrderContext();
            GenericTransactionResultDto<TransferOrderDto> res = new GenericTransactionResultDto<TransferOrderDto>();
            createContext.Order = order;
            createContext.BusinessResult = res;
            createContext.EstimatedContext = new EstimatedOrderContext();
            createContext.EstimatedContext.Order = order;
            createContext.EstimatedContext.BusinessResult = res;
            createContext.EstimatedContext.EstimatedData = new List<ProductDataDecimalDto>();

            foreach (TransferOrderItemDto item in items)
            {
                // Add result (Price) from each order item
                createContext.EstimatedContext.EstimatedData.Add(new ProductDataDecimalDto() { ItemId = item.Id.ToString(), ItemExtId = item.ExtId, Value = item.Price });
            }

            createContext.ConfiguredDispatches = FSMDictionary[createContext.Order.FSMType];
            createContext.Errors = new List<ErrorDto>();
            createContext.UserId = sgCtx.User.Id;

            foreach (TransferOrderItemDto item in items)
            {
                if (order.Items.SingleOrDefault(x => x.ExtId == item.ExtId) != null)
                    item.IsChanged = true;
            }

            IProcessContext context = createContext;
            TransferOrderDto result = DispatchTranExecutor.RunItemPutAndPerformCalculate((ProcessContext)context, items).Order;

            return result;
        }

        /// <summary>
        /// Single throws when no configuration, or more than one, has this id.
        /// </summary>
        public FSMConfigDto GetFSMConfig(Guid id)
        {
            return FSMDictionary.Values.Single(x => x.Id == id);
        }

        public IList<FSMConfigDto> GetFSMConfigs()
        {
            return FSMDictionary.Values.ToList();
        }

        public IList<LookupTableConfigDto> GetLookupConfigs()
        {
            return LookupsDictionary.Values.ToList();
        }

        /// <summary>
        /// Same lookup as GetFSMConfig.
        /// </summary>
        public FSMConfigDto GetFSMConfigById(Guid fsmType)
        {
            return FSMDictionary.Values.Single(x => x.Id == fsmType);
        }

        /// <summary>
        /// Runs the named transition on each order inside one transaction. Orders with no valid
        /// transition for the action are skipped. If any was skipped, ActionFailedException is
        /// thrown after the loop, once the other orders have already been transitioned.
        /// </summary>
        [Transaction]
        public IList<TransferOrderDto> Act(IList<TransferOrderDto> orders, string action)
        {
            int j = 0;
            foreach (TransferOrderDto o in orders)
            {
                // The async state-machine calls are waited on synchronously with
                // GetAwaiter().GetResult().
                TOProcess process = stateMachine.Context.GetV<TransferOrderDto, TOProcess>(o);
                IList<ITransition> possibleTransitions =
                    stateMachine.GetValidTransitionsAsync(stateMachine.StateModel, process, default(object), action, CancellationToken.None).GetAwaiter().GetResult();
                if (possibleTransitions.Count() > 0)
                {
                    // Among the valid transitions, exactly one must have the action as its Id,
                    // otherwise Single throws.
                    ITransition tran = possibleTransitions.Single(x => x.Id == action);
                    stateMachine.ExecuteTransitionAsync(tran, process, CancellationToken.None).GetAwaiter().GetResult();
                    ++j;
                }
            }

            // j counts executed transitions. With 3 orders and 2 executed, 2 differs from 3 and
            // the exception is thrown.
            if (j == orders.Count) return orders;
            throw new ActionFailedException("OrderProcessFailed");
        }

        /// <summary>
        /// Overload without an order number; it filters only by institution and the destinations'
        /// DeliveryDateFrom.
        /// </summary>
        public IList<TransferOrderDto> GetOrders(Guid institutionId, DateTime? deliveryDateFrom = null)
        {
            return Dao.RetrieveAll<TransferOrder>(null,
                new DaoSearchCriterion("ObjectState.Instance", DaoRelation.EQ.ToString(), institutionId),
                new DaoSearchCriterion("OrderDestinations.DeliveryDateFrom", DaoRelation.EQ.ToString(), deliveryDateFrom))
                .ConvertListToV<TransferOrderDto>();
        }

        /// <summary>
        /// Gives a yyyyMMdd date plus a 6-digit counter that wraps from 999999 to 1. For example,
        /// 20xx0101 followed by 000042. The increment and the read of the value are both locked,
        /// so concurrent callers get distinct codes.
        /// </summary>
        private static string NextOrderCode
        {
            get
            {
                lock (locker)
                {
                    // Using >= also resets any value above 999999, so the suffix stays at six
                    // digits.
                    if (_NextOrderCode >= 999999)
                    {
                        _NextOrderCode = 1;
                    }
                    else
                    {
                        ++_NextOrderCode;
                    }
                    // The date part comes from the local clock at read time, and the counter does
                    // not reset when the day changes. Two codes with equal counters on different
                    // days therefore differ by their date.
                    string code = DateTime.Now.ToString("yyyyMMdd") + _NextOrderCode.ToString("000000");
                    return code;
                }
            }
        }
    }
}
