/*
 * Wraps calls to the server's "GrossToNet/" REST endpoints, plus one "SalesData/" path, behind one
 * shared instance that is created lazily. Most methods get a proxy from GetProxy and return a
 * fallback when it is null: usually null, but false, 0, an empty string, an empty list or a failed
 * OperationResultDto in some methods. Requests are built from a DTO, an IdQuery or an anonymous
 * object. The property names of that object become the request's keys, so renaming them changes
 * what the server receives. Tabular results arrive as JSON and are turned into a DataTable with
 * Newtonsoft.Json, either from a string or by streaming the response body.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using PRIVONOR.Core.Query;
using welvolor.dalnetix.Client.Win.App;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Newtonsoft.Json;
using WebClient.Mobile.Queries.SalesData;
using ActionResultDto = Dalnetix.Core.Dto.ActionResultDto<Dalnetix.GrossToNet.Contract.Dto.G2NDiscountDto>;

namespace Dalnetix.Client.Win.GrossToNet
{
    public class ServerProxy : BaseServerProxy
    {

        /// <summary>
        /// Holds the single shared proxy, which the first read of Instance creates.
        /// </summary>
        private static ServerProxy _instance;
        /// <summary>
        /// The constructor is private, so the only way to get a ServerProxy is through Instance.
        /// </summary>
        private ServerProxy()
        {
        }

        public static ServerProxy Instance
        {
            get
            {
                // Only the first access creates the object; every later read returns that same
                // instance.
                if (_instance == null)
                {
                    _instance = new ServerProxy();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Async lookup that posts the whole discount, not just its id, and returns null when no
        /// proxy is available.
        /// </summary>
        public async Task<G2NActionsDto> GetAvailableActions(G2NDiscountDto discount)
        {
            var proxy = GetProxy();
            if (proxy == null) return null;

            // ConfigureAwait(false) affects only this method's own continuation. A caller's await
            // still resumes on the context it captured.
            return await proxy.CallRestServiceAsync<G2NActionsDto>("GrossToNet/GetAvailableActions", discount).ConfigureAwait(false);
        }

        /// <summary>
        /// Wraps the id in an IdQuery and returns the child discounts, or null when there is no
        /// proxy.
        /// </summary>
        internal List<G2NDiscountDto> GetChildren(Guid id)
        {
            return GetProxy()?.CallRestService<List<G2NDiscountDto>>("GrossToNet/GetChildren", new IdQuery(id));
        }


        /// <summary>
        /// Synchronous overload that sends only the id, in an IdQuery, to a different endpoint than
        /// the async overload.
        /// </summary>
        public G2NActionsDto GetAvailableActions(Guid discountId)
        {
            return GetProxy()?.CallRestService<G2NActionsDto>("GrossToNet/GetAvailableActionsById", new IdQuery(discountId));
        }

        /// <summary>
        /// The flags go to the server under LoadItems, LoadInstitutions and RunCalc. With the
        /// defaults, the discount is fetched without items or institutions but with RunCalc true.
        /// </summary>
        public G2NDiscountDto GetDetail(Guid id, bool loadItems = false, bool loadInstitutions = false, bool runCalc = true)
        {
            return GetProxy()?.CallRestService<G2NDiscountDto>("GrossToNet/GetDetail",
                new
                {
                    Id = id,
                    LoadItems = loadItems,
                    LoadInstitutions = loadInstitutions,
                    RunCalc = runCalc
                });
        }

        public IList<G2NTemplateDto> GetTemplates(G2NDiscountDto dto)
        {
            return GetProxy()?.CallRestService<IList<G2NTemplateDto>>("GrossToNet/GetTemplates", dto);
        }


        /// <summary>
        /// Sends the action key as NextAction and the discount id as ActionId.
        /// </summary>
        public ActionResultDto PerformAction(string actionKey, Guid discountId)
        {
            var proxy = GetProxy();
            return proxy?.CallRestService<ActionResultDto>("GrossToNet/PerformActionById",
                new
                {
                    NextAction = actionKey,
                    ActionId = discountId
                });
        }

        /// <summary>
        /// Sends the full discount. userActionKey travels as ActionKey and is null unless the
        /// caller passes one.
        /// </summary>
        public ActionResultDto PerformAction(string actionKey, G2NDiscountDto discount, string userActionKey = null)
        {
            return GetProxy()?.CallRestService<ActionResultDto>("GrossToNet/PerformAction",
                new { NextAction = actionKey, Discount = discount, ActionKey = userActionKey });
        }

        /// <summary>
        /// The returned discount is discarded; callers only get the server-side effect of the call.
        /// </summary>
        public void PreparePerformAction(G2NDiscountDto discount)
        {
            GetProxy()?.CallRestService<G2NDiscountDto>("GrossToNet/PreparePerformAction", discount);
        }

        internal List<CheckCollisionResult> CheckCollisions(G2NDiscountDto dto)
        {
            return GetProxy()?.CallRestService<List<CheckCollisionResult>>("GrossToNet/CheckCollisions", dto);
        }

        /// <summary>
        /// The cancellation token is passed on to the REST call, so cancelling stops the wait for
        /// the populated discount.
        /// </summary>
        public async Task<G2NDiscountDto> PopulateDetail(G2NDiscountDto discount, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            var proxy = GetProxy();
            if (proxy == null) return null;

            return await proxy.CallRestServiceAsync<G2NDiscountDto>("GrossToNet/PopulateDetail", discount, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The server returns the table as a JSON string in result.DataTable. That string is
        /// parsed, placed in a new DataSet as its only table, and TotalItems becomes Count.
        /// </summary>
        public async Task<G2NDiscountSearchViewModel> Search(DiscountSearchDto search, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            var proxy = GetProxy();
            if (proxy == null) return null;

            SearchResultDto result = await proxy.CallRestServiceAsync<SearchResultDto>("GrossToNet/Search", search, cancellationToken, true).ConfigureAwait(false);
            DataTable table = Deserialize(result.DataTable);
            // A DataTable can belong to only one DataSet. The freshly deserialized table belongs
            // to none, so the Add on the next line can take it.
            var dataSet = new DataSet();
            dataSet.Tables.Add(table);
            return new G2NDiscountSearchViewModel {DataSet = dataSet, Count = result.TotalItems};
        }

        /// <summary>
        /// Uses CallService, which returns the raw HttpContent, so the body is streamed into a
        /// DataTable without first building a string. A null content yields null.
        /// </summary>
        public async Task<DataTable> SalesDataSearch(SalesDataSearchDto searchVo, List<string> columns, System.Threading.CancellationToken cancellationToken)
        {
            var proxy = GetProxy();
            if (proxy == null) return null;

            HttpContent searchResult = await proxy.CallService("SalesData/SearchXml",
                new SearchXmlQuery { Search = searchVo, Columns = columns, }, cancellationToken, true).ConfigureAwait(false);
            if (searchResult == null) return null;

            return Deserialize(await searchResult.ReadAsStreamAsync(cancellationToken));
        }

        /// <summary>
        /// Parses a JSON string straight into a DataTable with Newtonsoft.Json; Search and
        /// ActualConditions both use this overload.
        /// </summary>
        private static DataTable Deserialize(string dataSetInJason)
        {
            return JsonConvert.DeserializeObject<DataTable>(dataSetInJason);
        }
        /// <summary>
        /// Disposing the StreamReader also disposes the stream it wraps, so the response stream is
        /// closed once the table has been read.
        /// </summary>
        private static DataTable Deserialize(Stream stream)
        {
            using (var sr = new StreamReader(stream))
            using (var reader = new JsonTextReader(sr))
            {
                return new JsonSerializer().Deserialize<DataTable>(reader);
            }
        }
        /// <summary>
        /// Takes the same search DTO as Search but returns discount objects rather than a table and
        /// total count.
        /// </summary>
        public List<G2NDiscountDto> SearchObject(DiscountSearchDto search)
        {
            return GetProxy()?.CallRestService<List<G2NDiscountDto>>("GrossToNet/SearchObject", search);
        }

        /// <summary>
        /// The template ids are sent under the key TemplateIds.
        /// </summary>
        internal List<ProductDto> GetTemplateItemsIntersection(List<Guid> templateIds)
        {
            return GetProxy()?.CallRestService<List<ProductDto>>("GrossToNet/GetTemplateItemsIntersection", new { TemplateIds = templateIds });
        }

        /// <summary>
        /// Returns false without a proxy; otherwise it returns the server's boolean answer.
        /// </summary>
        internal bool DeactivateG2NItems(List<Guid> collisionList, DateTime validTo)
        {
            var proxy = GetProxy();
            if (proxy == null) return false;


            return proxy.CallRestService<bool>("GrossToNet/DeactivateG2NItems", new { CollisionList = collisionList, ValidTo = validTo });
        }

        /// <summary>
        /// The declared type is IList, but the response is read as a List.
        /// </summary>
        internal IList<G2NHistoryDto> GetHistory(Guid id)
        {
            return GetProxy()?.CallRestService<List<G2NHistoryDto>>("GrossToNet/GetHistory", new IdQuery(id));
        }

        /// <summary>
        /// Without a proxy this returns 0, which callers cannot tell apart from a real zero result.
        /// </summary>
        internal decimal GetGrossToNet(Guid discountId)
        {
            var proxy = GetProxy();
            if (proxy == null) return 0;

            return proxy.CallRestService<decimal>("GrossToNet/GetGrossToNet", new IdQuery(discountId));
        }

        /// <summary>
        /// Without a proxy this returns an empty string rather than null.
        /// </summary>
        internal string GetChainForDistInst(Guid distributorId, string distInstCode, DateTime date)
        {
            var proxy = GetProxy();
            if (proxy == null) return "";
            return proxy.CallRestService<string>("GrossToNet/GetChainForDistInst", new { DistributorId = distributorId, DistInstCode = distInstCode, Date = date });
        }

        /// <summary>
        /// The server sends the table as a JSON string, which the string overload of Deserialize
        /// parses.
        /// </summary>
        internal DataTable ActualConditions(DateTime date, IList<G2NDiscountDistribInstDto> institutions)
        {
            var proxy = GetProxy();
            if (proxy == null) return null;
            return Deserialize(proxy.CallRestService<string>("GrossToNet/ActualConditions", new { Date = date, Institutions = institutions }));
        }

        /// <summary>
        /// A missing From or To is sent as null.
        /// </summary>
        internal List<PossibleParentDto> GetPossibleParents(DateTime? from, DateTime? to, List<Guid> types)
        {
            return GetProxy()?.CallRestService<List<PossibleParentDto>>("GrossToNet/GetPossibleParents", new { From = from, To = to, Types = types });
        }

        /// <summary>
        /// Without a proxy this returns an empty list rather than null, so callers can enumerate
        /// the result directly.
        /// </summary>
        internal List<ProductWithPriceAndSalesDto> GetActualSales(Guid discountId, DateTime? validFrom, DateTime? validTo)
        {
            var proxy = GetProxy();
            if (proxy == null) return new List<ProductWithPriceAndSalesDto>();
            return proxy.CallRestService<List<ProductWithPriceAndSalesDto>>("GrossToNet/GetActualSales",
                new { DiscountId = discountId, ValidFrom = validFrom, ValidTo = validTo });
        }
        /// <summary>
        /// groupByInstitutionId defaults to false and is passed to the server as
        /// GroupByInstitutionId.
        /// </summary>
        internal List<DistributorCodeAndSalesDto> GetActualSalesPerInsitutionCode(Guid discountId, DateTime? validFrom, DateTime? validTo, bool groupByInstitutionId = false)
        {
            var proxy = GetProxy();
            if (proxy == null) return new List<DistributorCodeAndSalesDto>();
            return proxy.CallRestService<List<DistributorCodeAndSalesDto>>("GrossToNet/GetActualSalesPerInsitutionCode",
                new { DiscountId = discountId, ValidFrom = validFrom, ValidTo = validTo, GroupByInstitutionId = groupByInstitutionId });
        }
        /// <summary>
        /// Like the id-based variant, but it sends the whole discount instead of its id.
        /// </summary>
        internal List<DistributorCodeAndSalesDto> GetActualSalesPerInsitutionCodeForDiscount(G2NDiscountDto discount, DateTime? validFrom, DateTime? validTo, bool groupByInstitutionId = false)
        {
            var proxy = GetProxy();
            if (proxy == null) return new List<DistributorCodeAndSalesDto>();
            return proxy.CallRestService<List<DistributorCodeAndSalesDto>>("GrossToNet/GetActualSalesPerInsitutionCodeForDiscount",
                new { Discount = discount, ValidFrom = validFrom, ValidTo = validTo, GroupByInstitutionId = groupByInstitutionId });
        }

        internal Common.Service.Contract.Dto.AttachmentDto Export(Guid id, Guid attachmentTemplateId)
        {
            return GetProxy()?.CallRestService<Common.Service.Contract.Dto.AttachmentDto>("GrossToNet/Export", new { DiscountId = id, AttachmentTemplateId = attachmentTemplateId });
        }
        /// <summary>
        /// TemplateId is dto.Template.Id when a template is set and dto.Type.Id otherwise. The
        /// arguments are evaluated only when a proxy exists, and then dto must be non-null, and so
        /// must dto.Type when Template is null.
        /// </summary>
        internal Common.Service.Contract.Dto.AttachmentDto Print(G2NDiscountDto dto, Guid? attachmentTemplateId)
        {
            return GetProxy()?.CallRestService<Common.Service.Contract.Dto.AttachmentDto>("GrossToNet/Print", new { DiscountId = dto.Id, TemplateId = dto.Template?.Id ?? dto.Type.Id, AttachmentTemplateId = attachmentTemplateId });
        }

        /// <summary>
        /// Without a proxy this returns a result marked Fail instead of null.
        /// </summary>
        internal OperationResultDto SendEmail(List<G2NDiscountDto> objectList, BulkAction action)
        {
            var proxy = GetProxy();

            if (proxy == null)
            {
                return new OperationResultDto { Result = OperationResultDto.OpResult.Fail };
            }

            var query = new { ObjectList = objectList, Action = action };
            return proxy.CallRestService<OperationResultDto>("GrossToNet/SendEmail", query);
        }

        /// <summary>
        /// Async and cancellable; returns null when there is no proxy.
        /// </summary>
        internal async Task<G2NDiscountDto> FillSummaries(G2NDiscountDto discount, System.Threading.CancellationToken cancellationToken)
        {
            var proxy = GetProxy();
            if (proxy == null) return null;

            return await proxy.CallRestServiceAsync<G2NDiscountDto>("GrossToNet/FillSummaries", discount, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The keys validFrom and validTo are sent in the lower-case form written here.
        /// </summary>
        public IList<G2NDiscountDto> GetUnassessedDiscounts(DateTime validFrom, DateTime validTo)
        {
            return GetProxy().CallRestService<List<G2NDiscountDto>>("GrossToNet/GetUnassessedDiscounts", new { validFrom = validFrom, validTo = validTo });
        }

        public bool FinishUnassessedDiscounts(List<G2NDiscountDto> discounts)
        {
            return GetProxy().CallRestService<bool>("GrossToNet/FinishUnassessedDiscounts", new { discounts = discounts });
        }

        /// <summary>
        /// Projection initializers send the parameters under the keys action and discounts. Because
        /// discounts is typed object, any serializable shape is accepted.
        /// </summary>
        public ActionResultDto<ObjectWithIdDto> PerformBulkAction(string action, object discounts)
        {
            return GetProxy().CallRestService<ActionResultDto<ObjectWithIdDto>>("GrossToNet/PerformBulkAction", new { action, discounts });
        }
    }

}
