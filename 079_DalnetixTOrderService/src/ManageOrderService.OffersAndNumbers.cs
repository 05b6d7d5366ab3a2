/*
 * Service operations for transfer orders that sit beside the order workflow. They list state
 * transitions, read module, import and calculation settings, gather promoted products and special
 * offers, hand out distributor order numbers, and build day summaries and basic order info. The
 * methods pass work to injected collaborators (order DAOs, the cache service, the calculation
 * manager, product search and dynamic value services) and reshape what comes back. The cache
 * service is shared state: special offer codes, the last issued number per distributor and day
 * summaries are kept there under string keys. Both order-number methods hold a lock on the logger
 * object, and when given an order id they store the new number on that order through
 * SaveDistributorOrderNumber.
 */
using PRIVONOR.Core;
using Welvolor.Dalnetix.Common;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Core.Server;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Core.StateMachine;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine.Helper;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Settings;
using Dalnetix.TOrder.Service.StateMachine;
using Dalnetix.TransferOrder.Common;
using Serilog;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Dalnetix.TOrder.Service
{
    /// <summary>
    /// ManageOrder sevice implementation
    /// </summary>
    public partial class ManageOrderService : IManageOrderService
    {
        /// <summary>
        /// Gets valid transition
        /// </summary>
        /// <returns>Transitions</returns>
        [Spring.Transaction.Interceptor.Transaction(ReadOnly = true)]
        public IList<TransitionDto> GetValidTransitions()
        {
            //create new process
            TOProcess process = ProcessFactory.CreateProcess(
                new TransferOrderDto() { Id = Guid.Empty, Owner = SecurityService.CurrentUser.Id }, null, StateModel,
                true, null);
            // The throwaway process has an empty id and is owned by the current user. Marking
            // every state of the model as active makes the state machine return transitions out of
            // all states, not just one. The async query is then run synchronously and each result
            // is mapped to a TransitionDto.
            process.ActiveStates = StateModel.States.Select(s => s.Id).ToList();

            //get list of transitions
            return
                AsyncHelpers.RunSync(() => this.StateMachine.GetValidTransitionsAsync(StateModel, process, null)).Select(
                    TransitionExt.Create).ToList();
        }

        /// <summary>
        /// Returns module settings for transfer orders
        /// </summary>
        /// <returns>Settings</returns>
        public TOModuleSettingDto GetModuleSetting()
        {
            return this.SettingsProvider.Settings;
        }

        /// <summary>
        /// Gets promoted product for specified institution and period
        /// </summary>
        /// <param name="orgunit">Org unit id</param>
        /// <param name="periodid">Period id</param>
        /// <param name="search">Search text</param>
        /// <returns>Products</returns>
        public IList<ProductDto> GetPromotedProducts(Guid orgunit, Guid periodid, string search)
        {
            var products = new List<ProductDto>();

            // Items from every promoted group are appended without removing duplicates, so a
            // product in two groups appears twice in the result.
            foreach (var group in
                ProductSearchService.GetPromotedProductGroups(orgunit, periodid, null, search))
            {
                products.AddRange(ProductSearchService.GetProductGroupDetail(group.Id, true).Items.Select(x=>x.Product).ToList());
            }

            foreach (var p in products)
            {
                // Prices are only filled in when a production price type is configured. In that
                // case the first returned price is used, and when no price is found the product
                // keeps the price it already had.
                if (ProductPriceTypes.ProductionPrice != null)
                {
                    var prices = ProductSearchService.GetProductPrice(p.Id, ProductPriceTypes.ProductionPrice.Id, false,
                        null);
                    if (prices != null && prices.Count > 0)
                    {
                        p.Price = prices[0].Price;
                    }
                }
            }

            return products;
        }



        /// <summary>
        /// Gets special offers for given date and send template id
        /// </summary>
        /// <param name="filter">Filter</param>
        [LogOptions(Level = LogEventLevel.Debug)]
        public IList<SpecialOfferDetailDto> GetSpecialOffers(SpecialOffersSearchFilterDto filter)
        {
            // With no date in the filter, today's date converted to UTC is used. The date and the
            // template id together form the lookup key.
            var key = new DateIdKey()
            {
                Date = filter.Date.HasValue ? filter.Date.Value : DateTime.Today.ToUtcDate(),
                Id = filter.TemplateId
            };

            // The offers found for that key are sorted by name before the calculator builds the
            // detail list from them.
            var specialoffers = SpecialOffers.ET[key].OrderBy(x => x.Name).ToList();

            var offers = CalculationManager.Calculator.GetSpecialOffers(filter, specialoffers);

            return offers;
        }

        public string GetSpecialOfferCode(string fsmTypeKey, Guid distributorId)
        {
            // The code list is loaded once and then reused from the cache. A cache miss fetches it
            // from the calculator and stores it under the same key.
            var codes = CacheService.Get<IList<SpecialOfferCodeForDistributor>>("TO_SpecialOfferCodeForDistributors");
            if (codes == null)
            {
                // When there is no calculation manager, or its calculator cannot provide discount
                // settings, the method returns null and the cache is left unfilled, so the next
                // call tries again.
                if(CalculationManager == null)
                {
                    Log.Information("CalculationManager is not initialized, can't get special offer codes");
                    return null;
                }

                if(!(CalculationManager.Calculator is IDiscountSettingsProvider discountSettingsProvider))
                {
                    Log.Information("Calculator doesn't implement IDiscountSettingsProvider, can't get special offer codes");
                    return null;
                }
                
                codes = discountSettingsProvider.GetSpecialOfferCodeForDistributors();
                CacheService.Add(codes,"TO_SpecialOfferCodeForDistributors");
            }

            Log.Information("Getting offer code for FSM type key: {0} and distributor id: '{1}'",fsmTypeKey, distributorId);
            // A code is returned only when both the distributor and the FSM type key match; the
            // first match wins, and null means no match.
            return codes.Where(o => o.DistributorId == distributorId && o.FSMTypeKey==fsmTypeKey).Select(o => o.Code).FirstOrDefault();
        }

        /// <summary>
        /// Gets calculation settings (validation configuration and calculation configuration
        /// </summary>
        public TransferOrderSettingsDto GetCalculationSettings(bool validationconfig = false, bool calcconfig = false)
        {
            var res = new TransferOrderSettingsDto();
            // Calculation settings are always filled in. Validation and calculation configuration
            // are added only when the matching flag is set.
            res.CalculationSettings = CalculationManager.GetCalculatorSettings("TOCalculator", null);
            if (validationconfig)
            {
                res.ValidationConfiguration =
                    CalculationManager.GetSpringConfiguration("TOValidationSettingsResourceAdapter");
            }

            if (calcconfig)
            {
                res.CalculationConfiguration = CompileCalculationConfiguration();
            }

            return res;
        }

        /// <summary>
        /// Compiles calculation configuration from existing resources
        /// </summary>
        /// <returns>Spring configuration for calculation configuration</returns>
        private string CompileCalculationConfiguration()
        {
            // The two configurations are merged into one document: the general one is the base.
            var calcconffinal = XDocument.Parse(CalculationManager.GetSpringConfiguration("TOCalculationSettingsResourceAdapter"));
            var calcconfnative = XDocument.Parse(CalculationManager.GetSpringConfiguration("TOCalculationSettingsNativeSpecificResourceAdapter"));

            // The child nodes of the native-specific root are inserted after the last node of the
            // base root, so they end up as trailing children of the base root. A native root with
            // no child elements is ignored.
            if (calcconfnative.Root.HasElements)
            {
                var nodes = calcconfnative.Root.Nodes();
                calcconffinal.Root.LastNode.AddAfterSelf(nodes);
            }

            return calcconffinal.ToString() ;
        }


        /// <summary>
        /// Modifies order
        /// </summary>
        /// <param name="orderId">Order id</param>
        /// <param name="orderNumber">Order number</param>
        [Spring.Transaction.Interceptor.Transaction]
        public TransferOrderDto ModifyOrder(Guid orderId, string orderNumber)
        {
            // When the order does not exist, a warning is logged and null is returned without
            // saving anything.
            var order = ToInstanceDao.Find(orderId);

            if (order == null)
            {
                Log.Warning("Order id: '{0}' can't be modified, because it doesn't exist.", orderId);
                return null;
            }

            order.DistributorOrderNumber = orderNumber;

            ToInstanceDao.Save(order);

            // The order is read again after saving so the caller gets the updated DTO instead of
            // the domain entity.
            return GetOrder(order.Id, true, false);
        }

        /// <summary>
        /// Deletes order
        /// </summary>
        /// <param name="orderId">Order id</param>
        [Spring.Transaction.Interceptor.Transaction]
        public void DeleteOrder(Guid orderId)
        {
            this.ToInstanceDao.Delete(orderId);
        }

        /// <summary> 
        /// Gets next distributor order number
        /// </summary>
        /// <param name="distributorId">Distributor id</param>
        /// <param name="writeToOrderId">Order id, where to write result</param>
        /// <returns>Number in increasing sequence</returns>
        [Spring.Transaction.Interceptor.Transaction]
        public string GetNextDistributorOrderNumber(Guid distributorId, Guid? writeToOrderId = null, int? maxNumberLength=null)
        {
            // The lock serialises callers in this process, so two threads cannot read the same
            // cached number and both increment it.
            lock (Log)
            {
                var key = "TO_DistributorOrderKey_" + distributorId;
                var cachedOrderKey = this.CacheService.Get<string>(key);

                long total;
                if (cachedOrderKey != null)
                {
                    // When a cached number exists it is the last one issued for this distributor.
                    // It is removed here and the incremented value is written back below.
                    total = long.Parse(cachedOrderKey, CultureInfo.InvariantCulture);
                    //we remove cached key so new key can be written and next thread will take next number
                    this.CacheService.Remove(key);
                }
                else
                {
                    var numbers = ToInstanceDao.GetDistinctDistributorOrderNumbers(distributorId, maxNumberLength);
                    // When the distributor has no order numbers, "1" is returned (and stored on
                    // the order if one was given) without caching it. The next call will therefore
                    // read the database again.
                    if (numbers == null || numbers.Count == 0)
                    {
                        if (writeToOrderId != null)
                        {
                            this.SaveDistributorOrderNumber(writeToOrderId.Value, "1");
                        }

                        return "1";
                    }

                    total = 0;
                    // The highest numeric value becomes the base, and non-numeric numbers are
                    // skipped. For example, "7", "12" and "A3" give 12, so 13 is issued and
                    // cached. The following call reads "13" from the cache and issues 14. If every
                    // number is non-numeric the base stays 0 and 1 is issued.
                    foreach (var n in numbers)
                    {
                        var l = 0L;
                        if (long.TryParse(n, out l))
                        {
                            if (l > total)
                            {
                                total = l;
                            }
                        }
                        
                    }
                }

                total++;

                // The new number is cached without an expiry, so later calls can continue from it
                // without querying the database.
                CacheService.Add(total.ToString(CultureInfo.InvariantCulture), 
                    key, null);

                if (writeToOrderId != null)
                {
                    SaveDistributorOrderNumber(writeToOrderId.Value, total.ToString());
                }

                return total.ToString();
            }
        }

        /// <summary>
        /// Gets next distributor order number
        /// </summary>
        /// <param name="writeToOrderId">Order id, where to write result</param>
        /// <returns>Number in increasing sequence</returns>
        [Spring.Transaction.Interceptor.Transaction]
        public long GetNextIntegerDistributorOrderNumber(Guid? writeToOrderId = null)
        {
            lock (Log)
            {
                // No cache is involved here: the stored maximum is read every time, so a maximum
                // of 41 yields 42.
                var total = this.ToInstanceDao.GetMaxIntegerDistributionOrderNumber();

                total++;

                if (writeToOrderId != null)
                {
                    this.SaveDistributorOrderNumber(writeToOrderId.Value, total.ToString());
                }

                return total;
            }
        }

        /// <summary>
        /// Saves distributor order number
        /// </summary>
        /// <param name="orderId">Order id</param>
        /// <param name="distributorNumber">Distributor number</param>
        private void SaveDistributorOrderNumber(Guid orderId, string distributorNumber)
        {
            // Used by both number methods to write the issued number onto the order identified by
            // the given id.
            var toinstance = ToInstanceDao.Find(orderId);
            toinstance.DistributorOrderNumber = distributorNumber;
            ToInstanceDao.Save(toinstance);
        }

        /// <summary>
        /// Loads distributor chain dynamic value
        /// </summary>
        /// <param name="instid">Institution id</param>
        /// <param name="dfitem">Dynamic field item</param>
        [Spring.Transaction.Interceptor.Transaction]
        public string LoadDistributorChain(Guid instid, Guid dfitem)
        {
            var list = MaintainDynamicValuesService.GetValue(dfitem,instid);
            // Only the first dynamic value is returned, and an empty string is returned when there
            // is none.
            return list.Count>0 ? list[0].Value:"";
        }

        /// <summary>
        /// Loads dynamic field values
        /// </summary>
        /// <param name="fsm">Key/value pair, Key=profile name, Value=profile value</param>
        /// <param name="institutionid">Institution id</param>
        [Spring.Transaction.Interceptor.Transaction]
        public List<KeyValuePairSerializable<string,string>> LoadOrderDetailProfiles(Guid fsm, Guid institutionid)
        {
            var list = new List<KeyValuePairSerializable<string, string>>();

            //get settings
            var profiles = GetModuleSetting().FSMtypes.FirstOrDefault(x => x.Id == fsm)?.UiSettings.ProfileIdToShowOnTODetail;
            // An FSM type id that is not in the module settings gives no profile ids, and the list
            // stays empty.
            if (profiles!=null)
            {
                foreach (var pp in profiles)
                {
                    // For each configured profile id, the first value for the institution is taken
                    // and added as a name/value pair. Ids without a value are skipped, and the
                    // result keeps the order of the settings.
                    var profile = MaintainDynamicValuesService.GetValue(pp, institutionid).FirstOrDefault();
                    if (profile != null)
                    {
                        list.Add(new KeyValuePairSerializable<string, string>(profile.Name,profile.Value));
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Loads special offers for order/items
        /// </summary>
        /// <param name="order">Order</param>
        /// <returns></returns>
        public TransferOrderDto LoadSpecialOffers(TransferOrderDto order)
        {
            //CreateFilter
            var filter = new SpecialOffersSearchFilterDto()
            {
                Date = order.Date,
                TemplateId = order.TemplateId,
                DistributorId = order.DistributorId,
                Profiles = InstitutionSalesDiscountProfiles.ET[order.InstitutionId],
                InstitutionId = order.InstitutionId,
            };

            // A single filter object is reused for every item, with only the product id changed
            // before each lookup. Each item therefore gets the offers for its own product on the
            // order's date, template, distributor and institution profiles.
            foreach (var item in order.Items)
            {
                filter.ProductId = item.ProductId;
                item.SpecialOffers = GetSpecialOffers(filter);
            }

            return order;
        }
        /// <summary>
        /// Gets day summary
        /// </summary>
        /// <param name="dateTime">Date</param>
        /// <param name="userid">User id</param>
        /// <param name="bypasscache">Bypass cache</param>
        /// <param name="detail">Load day summary details</param>
        [Spring.Transaction.Interceptor.Transaction(ReadOnly = true)]
        public DaySummaryDto GetDaySummary(DateTime dateTime, Guid userid, bool detail,bool bypasscache)
        {
            // The cache key is built from the date's ticks and the user id.
            var key = $"@@CS_{dateTime.Ticks}_{userid}";
            DaySummaryDto res = null;

            // Bypassing the cache only skips the read. A freshly computed summary is still stored,
            // which refreshes the cached entry.
            if (!bypasscache)
            {
                res = CacheService.Get<DaySummaryDto>(key);
            }

            if (res == null)
            {
                var context = new DaySummaryContextDto(dateTime, userid, detail);
                context.UserId = userid;
                context.CurrentDate = dateTime;

                // The action chain receives the context by reference and leaves the computed
                // summary in it.
                OrderDaySummaryActionChain.Process(ref context);

                res = context.Summary;

                // Cached summaries expire two minutes after they are computed.
                CacheService.Add(res, key, DateTimeOffset.Now.AddMinutes(2));
            }

            return res;
        }

        /// <summary>
        /// Returns module settings for transfer orders' import
        /// </summary>
        /// <returns></returns>
        public TOImportSettingDto GetImportSettings()
        {
            return this.ImportSettingsProvider.Settings;
        }

        /// <summary>
        /// Returns true if orderNumber exists
        /// </summary>
        /// <returns></returns>
        public bool Exists(string orderNumber)
        {
            return ToInstanceDao.Exists(orderNumber);
        }


        /// <summary>
        /// Gets order basic info - last change date and product counts
        /// </summary>
        /// <param name="orderNumber"></param>
        /// <param name="institutionId"></param>
        /// <returns></returns>
        [Spring.Transaction.Interceptor.Transaction]
        public OrderBasicInfoDto GetOrderBasicInfo(Guid institutionId, string orderNumber)
        {
            var result = new OrderBasicInfoDto()
            {
                OrderNumber = orderNumber,
            };

            // Only the id and change date of the first active order matching the institution and
            // order number are read. When there is no such order, null is returned instead of a
            // partly filled result.
            var inst = Dao.GetActive<ToInstance>().Where(o => o.Institution.Id == institutionId && o.OrderNumber == orderNumber).Select(o => new { o.Id, o.Changedate })
                .FirstOrDefault();

            if (inst == null)
            {
                return null;
            }
            // An order without a change date is reported with DateTime.MinValue.
            result.ChangeDate = inst.Changedate ?? DateTime.MinValue ;

            // Active values of the order are grouped by product and their amounts summed. For
            // example, two values of 3 and 2 for the same product give 5 for that product.
            result.ProductCounts = Dao.GetActive<ToValue>().Where(v=>v.ToInstance.Id == inst.Id).GroupBy(v => v.Product.Id).ToDictionary(g => g.Key, g => g.Sum(v => v.Value));

            return result;
        }

    }
}
