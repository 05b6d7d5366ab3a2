using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using TOrderDomain = Dalnetix.TOrder.Dao.Contract.Domain;
using TOrderDto = Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Dao.Contract
{
    /// <summary>
    /// Dao for <see cref="TOrderDomain.ToInstance"/>
    /// </summary>
    public interface IToInstanceDao : IDao<TOrderDomain.ToInstance>
    {
        /// <summary>
        /// Vyhladavanie na zaklade parametrov 
        /// </summary>
        /// <param name="distributors">id distributora</param>
        /// <param name="datefrom">vyhladava order od toho datuma</param>
        /// <param name="dateto">vyhladava order po taky datum</param>
        /// <param name="owners">owner</param>
        /// <param name="states">id stavu</param>
        /// <param name="templates">id task order template</param>
        /// <param name="pageindex">index stranky</param>
        /// <param name="pagesize">velkost stranky</param>
        /// <param name="sortingColumn">Stlpec, podla ktoreho sa bude tried </param>
        PagedDataDto<TOrderDomain.ToInstance> SearchWithPaging(Nullable<Guid> targetid,
           Nullable<DateTime> datefrom, Nullable<DateTime> dateto, List<Guid> owners,
           IList<Guid> states, Nullable<Guid> parentId, String distributorOrderNumber,
           Nullable<Guid> distributorId, List<Guid> distributors, List<Guid> templates, List<Guid> orderIds, Int32 pageindex,
           int pagesize, String sortingColumn, SortDirection sortingDirection, bool parentsOnly = false,
           IList<Guid> products = null, string orderNumber = null, List<Guid> filterByTags = null);

        /// <summary>
        /// GetDistribEmails and GetDistributorEmails both take a distributor id and return
        /// addresses; they are separate queries.
        /// </summary>
        IList<String> GetDistribEmails(Guid distribId);
        /// <summary>
        /// Pharmacists for an institution, optionally as of a date.
        /// </summary>
        IList<String> GetPharmacists(Guid institutionId, Nullable<DateTime> date);
        /// <summary>
        /// Customer codes used in orders, optionally restricted to orders in the given states.
        /// </summary>
        IList<String> GetCustomerCodes(Nullable<Guid> distribId, Guid institutionId, Nullable<DateTime> date, IList<Guid> orderStateIds=null);

        /// <summary>
        /// Potomkovia z agregacie
        /// </summary>
        IList<TOrderDomain.ToInstance> FindChilds(Guid id);

        /// <summary>
        /// maxNumberLength, when set, limits which order numbers are returned.
        /// </summary>
        IList<String> GetDistinctDistributorOrderNumbers(Guid distributorId, int? maxNumberLength);

        /// <summary>
        /// Metoda pre zistenie existencie daneho objednavky v systeme
        /// </summary>
        /// <param name="orderNumber">cislo objednavky, kt. chceme existencnu kontrolu</param>
        /// <returns>true objedn. existuje, false neexistuje</returns>
        bool Exists(string orderNumber);

        /// <summary>
        /// Sums ordered amounts per product id for orders that reached stateFromId since dateFrom
        /// and are now in one of the required states.
        /// </summary>
        Dictionary<Guid, int> SumAmountByProducts(DateTime dateFrom, Guid stateFromId, List<Guid> requiredCurrentStateIds, List<Guid> templateIds, List<Guid> geoUnitIds);

        void GenerateDummySalesData(List<Guid> ids);

        IList<string> GetDistributorEmails(Guid distributorId);

        IList<TOrderDomain.ToInstance> GetOrdersByOrderNumber(string orderNumber);

        /// <summary>
        /// Largest distributor order number that is a whole number, used as a base for the next
        /// one.
        /// </summary>
        long GetMaxIntegerDistributionOrderNumber();

        IList<TOrderDomain.ToInstance> GetOrdersByDistributorOrderNumber(string distributorOrderNumber);

        IList<TOrderDomain.ToInstanceState> GetInstanceStates(Guid orderId);
        /// <summary>
        /// Reads the change history asynchronously; the token cancels the query.
        /// </summary>
        Task<IList<TOrderDomain.ToChangeLog>> GetHistory(Guid orderId, CancellationToken ct);

        /// <summary>
        /// Null when the institution has no previous order with a distributor.
        /// </summary>
        Guid? GetLastUsedDistributor(Guid institutionId);
    }
}
