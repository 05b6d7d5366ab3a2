/*
 * Persistence contract for G2NDiscount. It extends the generic IDao with searches, DTO loading,
 * sales-data generation, history, and lookups by state, type, age and validity date. Several
 * members return void and take a discount DTO, so an implementation can report results only
 * through that DTO or other side effects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Dao.Contract
{
    public interface IG2NDiscountDao : IDao<G2NDiscount>
    {
        IList<Guid> GetUsedProfiles();

        /// <summary>
        /// Paged search that selects columns and returns a DataTable, with recordFrom and recordTo
        /// bounding the page. Because count is an out parameter, every implementation must assign
        /// it whatever getCount is. The trailing parameters default to no profile columns, no
        /// tender filtering, and a token that never cancels.
        /// </summary>
        DataTable SearchDiscounts(
            IEnumerable<string> columns,
            IEnumerable<string> itemColumns,
            IEnumerable<string> profileColumns,
            IEnumerable<string> institutionColumns,
            IEnumerable<Guid> stateColumns,
            DateTime? dateFrom,
            DateTime? dateTo,
            Guid? institutionId,
            IEnumerable<Guid> typeIds,
            IEnumerable<Guid> stateIds,
            IEnumerable<Guid> distributorIds,
            IEnumerable<Guid> ownerIds,
            string institution,
            IEnumerable<Guid> geounitIds,
            IEnumerable<Guid> productIds,
            IEnumerable<Dalnetix.GrossToNet.Dao.G2NDiscountDao.DistributorInstitution> institutions,
            IEnumerable<Guid> roleIds,
            int recordFrom,
            int recordTo,
            IEnumerable<string> orderColumns,
            bool isAscending,
            bool getCount,
            out int count,
            IEnumerable<string> g2NProfileColumns = null,
            bool filterTenderNonApplicable = false,
            CancellationToken token = default);
        /// <summary>
        /// Every parameter after stateIds is optional, with a null or false default, so callers
        /// pass only the filters they need.
        /// </summary>
        IList<G2NDiscount> Search(DateTime? dateFrom, DateTime? dateTo, IEnumerable<Guid> stateIds, IEnumerable<Guid> typeIds = null, bool parentOnly = false, IEnumerable<Tuple<Guid, string>> distInstCodes = null, IEnumerable<Tuple<Guid, string>> profileDistributor = null, bool? disableTO = null, IEnumerable<Guid> productIds = null, IEnumerable<Guid> institutions = null);
        IList<G2NDiscount> GetChildDiscounts(Guid parentId, List<Guid> states = null);
        IEnumerable<G2NDiscountDto> FastLoadDto(IList<G2NDiscount> list);
        /// <summary>
        /// Returns a date and also hands back a DataSet through the out parameter, which an
        /// implementation must assign.
        /// </summary>
        DateTime GetMinDateToGenerate(out DataSet changeData);
        void GenerateSalesData(DateTime since, List<Guid> discountIds, Guid? chainId, Guid? defaultInstitutionId = null);
        void GetHistoricalSalesData(G2NDiscountDto discount, Guid? chainProfileId);
        void GetPreviousYearSalesData(G2NDiscountDto discount, Guid? chainProfileId);
        void GetActualSalesData(G2NDiscountDto discount, Guid? chainProfileId = null, bool breakDownByPriceChange = false);
        void GetActualSalesDataByDate(G2NDiscountDto discount, Guid? chainProfileId);
        void GetActualSalesDataByItemOnly(G2NDiscountDto discount);
        List<DistributorCodeAndSalesDto> GetActualSalesPerInsitutionCode(G2NDiscountDto discount, Guid? chainProfileId, bool groupByInstitutionId = false);
        IList<G2NHistory> GetHistory(Guid discountId);
        IEnumerable<SalesDataAmount> GetSaleCounts(DateTime from, DateTime to);
        List<ProfileHistoryVDLDto> LoadProfileHistory(Guid dfItemId);
        List<G2NDiscountItemDto> GetItems(IEnumerable<Guid> stateIds, IEnumerable<Guid> typeIds, G2NDiscountDto discount, Guid? chainProfileId, bool useOnlyZC = false);
        List<G2NDiscountDto> GetUnassessedDiscounts(string sql);
        Dictionary<Guid, MinMaxAvgDto> SearchMinMaxAvg(List<Guid> stateIds, List<Guid> typeIds, List<Guid> productIds);
        /// <summary>
        /// Both lookups return discount IDs only. ageInDays is a whole number of days, while the
        /// method below takes a cutoff date.
        /// </summary>
        List<Guid> SearchDiscountsByStateHistory(List<Guid> states, List<Guid> types, int ageInDays);
        List<Guid> SearchDiscountsByValidTo(List<Guid> states, List<Guid> types, DateTime validTo);
    }
}
