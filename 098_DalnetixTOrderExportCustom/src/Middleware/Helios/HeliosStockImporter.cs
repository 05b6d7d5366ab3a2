/*
 * Imports the day's stock levels from Helios result rows into stored StockInfo records, one
 * warehouse at a time. Rows are converted, grouped by warehouse id, and matched to a distributor
 * by Idno1 and to a B2B-active product by Idno2; a row with no match is logged and skipped. For
 * each distributor, today's stored records are reconciled: records missing from the feed are set
 * to zero, changed quantities are updated, and new records are inserted. ProcessResult overrides a
 * member of HeliosBaseImporter and gets the Helios result as its input.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Export.Custom.Middleware.Helios.Models;
using EServer.Utils;
using Newtonsoft.Json.Linq;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;

namespace Dalnetix.TOrder.Export.Custom.Middleware.Helios
{
    public class HeliosStockImporter : HeliosBaseImporter
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<HeliosStockImporter>();

        #region Dependency Injection

        private readonly IProductDao _productDao;
        private IStockInfoDao _stockInfoDao;
        private readonly ISettingsProvider<HeliosModuleSettingDto> _heliosSettingsProvider;
        private IManageOrderService _orderService;
        private readonly IToItemDao _toItemDao;

        #endregion

        /// <summary>
        /// Passes the number 30 and the view name to HeliosBaseImporter.
        /// </summary>
        public HeliosStockImporter(EServerUtils eSu, IProductDao productDao, IStockInfoDao stockInfoDao, ISettingsProvider<HeliosModuleSettingDto> heliosSettingsProvider, IManageOrderService orderService, IToItemDao toItemDao) : base(eSu, 30, "hvw_PrehledSkladoveZasobyCRM")
        {
            _productDao = productDao;
            _stockInfoDao = stockInfoDao;
            _heliosSettingsProvider = heliosSettingsProvider;
            _orderService = orderService;
            _toItemDao = toItemDao;
        }

        protected override void ProcessResult(JObject hResult)
        {
            // Loads products once for the whole run. A null B2BActive counts as inactive, so rows
            // for such products are logged as unknown.
            var products = _productDao.List(true).Where(x => x.B2BActive ?? false).ToList();
            // Every record uses today's date after ToUtcDate, and only stored records for that
            // date are compared.
            var datum = DateTimeExtension.ToUtcDate(DateTime.Today);
            var skladDct = new Dictionary<Guid, List<StockInfo>>();
            foreach (var group in EServerUtils.HReturnList(hResult).Select(SkladovaZasoba.Convert).GroupBy(x => x.IDSkladu))
            {
                // Uses the first distributor whose Idno1 equals the warehouse id.
                DistributorDto distributorDto = AbstractEnumerationTable<Distributors, DistributorDto>.ET.FirstOrDefault(x => x.Idno1 == @group.Key);
                if (distributorDto == null)
                {
                    Log.Error("Prisla skladova zasoba pro neznamy sklad {idSkladu}", @group.Key);
                    continue;
                }

                var stocks = new List<StockInfo>();
                foreach (var skladovaZasoba in @group)
                {
                    // Searches the product list for each row and uses the first product with a
                    // matching Idno2.
                    var product = products.FirstOrDefault(z => z.Idno2 == skladovaZasoba.IDZbozi);
                    if (product == null)
                    {
                        Log.Warning("Prisla skladova zasoba pro neznamy produkt {ProductIdno2}", skladovaZasoba.IDZbozi);
                        continue;
                    }
                    var stock = new StockInfo
                    {
                        Date = datum,
                        Product = product,
                        Stock = skladovaZasoba.Mnozstvi,
                        Distributor = new Distributor { Id = distributorDto.Id }
                    };
                    stocks.Add(stock);
                }

                var stocksFromDb = _stockInfoDao.GetStockInfo(datum, distributorDto.Id);
                // Matches on date, distributor and product. For example, if the store holds
                // products A and B and the feed has only A, B is saved with Stock 0. Save runs
                // even when B was already 0.
                foreach (var si in stocksFromDb.Where(si => !stocks.Any(dto => dto.Date.Date == si.Date.Date && si.Distributor.Id == dto.Distributor.Id && dto.Product.Id == si.Product.Id)))
                {
                    //Produkty ktere jsou na DB ale ne v seznamu se nastavi na 0
                    si.Stock = 0;
                    _stockInfoDao.Save(si);
                }
                foreach (var saveMe in stocks)
                {
                    var stockFromDb = stocksFromDb.FirstOrDefault(c => c.Date.Date == saveMe.Date.Date && c.Distributor.Id == saveMe.Distributor.Id && saveMe.Product.Id == c.Product.Id);
                    if (stockFromDb is not null)
                    {
                        // Saves only when the quantity has changed.
                        if (stockFromDb.Stock != saveMe.Stock)
                        {
                            stockFromDb.Stock = saveMe.Stock;
                            _stockInfoDao.Save(stockFromDb);
                        }
                    }
                    else
                    {
                        _stockInfoDao.Save(saveMe);
                        // Adding the new record to stocksFromDb means a later row for the same
                        // product in this group updates it instead of inserting a second record.
                        stocksFromDb.Add(saveMe);
                    }
                }

                skladDct.Add(distributorDto.Id, stocksFromDb.ToList());
            }

            // Logged after all groups are processed, including when some rows or warehouses were
            // skipped.
            Log.Information("Import skladovych zasob z Heliosu se zdaril.");
        }
    }
}
