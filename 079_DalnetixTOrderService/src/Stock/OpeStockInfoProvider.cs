/*
 * Reads one institution's stock list from the DAO and keeps it in the cache for ten minutes per
 * institution. The validator below calls that provider with noCache set, so each order check reads
 * fresh data and refreshes the cached entry. The validator then rejects orders in which some item
 * asks for more than the stock row for its product.
 */
using Dalnetix.Cache.Service.Contract;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Stock;
using Dalnetix.TOrder.Service.Dto.Helper;
using Spring.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.TOrder.Service.Stock
{
    public class OpeStockInfoProvider : IStockProvider
    {
        public string Name { get; set; }

        public bool StoreExactData { get { return false; } }

        protected ICacheService CacheService { get; set; }
        protected IManageOrderService OrderService { get; set; }
        protected IStockInfoDao StockInfoDao { get; set; }

        /// <summary>
        /// Ignores every argument, because GetStockInfo keys only on the institution and has no use
        /// for a distributor choice.
        /// </summary>
        public Guid? GetStockDistributorId(Guid distributorId, Guid? institutionId, string distributorInstitutionCode, Guid? templateId = null)
        {
            return Guid.Empty;
        }

        public List<StockInfoDto> GetStockInfo(
            Guid? distributorId = null, 
            DateTime? date = null, 
            string distributorInstitutionCode = null, 
            bool noCache = false, 
            Guid? templateId = null, 
            Guid? institutionId = null,
            Guid? billToInstitutionId = null,
            string FSMTypeKey = null,
            Guid? backupDistributorId = null)
        {
            // For these two FSM types, the bill-to institution replaces the given institution, so
            // stock is read and cached under the bill-to id. A null billToInstitutionId then
            // clears the institution as well.
            if (FSMTypeKey == "FSM_DVE_INST_AUTO" || FSMTypeKey == "FSM_DVE_INSTITUCE") { institutionId = billToInstitutionId; }

            // Distributor, date and template play no part in the key, so all calls for the same
            // institution share one entry.
            string CacheKey = $"{nameof(OpeStockInfoProvider)}_{institutionId ?? Guid.Empty}";

            // noCache skips only the read: the fresh list below is still stored, which restarts
            // the ten-minute lifetime.
            var list = noCache ? null : CacheService.Get<List<StockInfoDto>>(CacheKey);

            if (list == null)
            {
                list = StockInfoDao.GetOpeStockInfo(institutionId ?? Guid.Empty).Select(x => x.CreateDto()).ToList();
                CacheService.Add(list, CacheKey, DateTime.Now.AddMinutes(10));
            }
            return list;
        }
    }

    #region Validators
    public class OpeStockInfoValidator : BaseSimpleValidator
    {
        private OpeStockInfoProvider OpeStockInfoProvider { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            var order = objectToValidate as TransferOrderDto;

            var stocks = OpeStockInfoProvider.GetStockInfo(noCache: true, institutionId: order.Institution?.Id, billToInstitutionId: order.BillToInstitution?.Id, FSMTypeKey: order.Template?.FSMTypeKey);

            // Only items with a positive amount are checked, and a product with no stock row
            // passes. For example, an amount of 5 against a stock of 3 returns false.
            return !order.Items.Where(x => x.Amount > 0).Any(i => stocks.Any(s => (s.ProductId == i.ProductId) && (i.Amount > s.Stock)));
        }
    }
    #endregion
}
