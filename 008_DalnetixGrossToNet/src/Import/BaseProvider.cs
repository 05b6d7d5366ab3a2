/*
 * Serves as the common base for the Excel import providers. The constructor fetches the DAOs and
 * services from the service locator. The helpers then look up products, distributors, users and
 * templates for the subclasses. The cell readers turn a DataRow value into trimmed text, int, date
 * or decimal, and throw ArgumentException with a Czech message when the column is absent or the
 * value cannot be parsed. Subclasses supply DiscountTypeKey and may override Start and
 * WorksheetName, which the item and discount importers use to pick the sheet and where its table
 * begins.
 */
using System;
using System.Data;
using System.Linq;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Dto.Helper;
using Dalnetix.Product.Service;
using Dalnetix.Product.Service.Dto.Helper;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.TOrder.Dao.Contract;
using System.Globalization;
using Dalnetix.GrossToNet.Contract.Dto;
using Syncfusion.XlsIO;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Import
{
    public abstract class BaseProvider
    { 
        protected IDistributorDao DistributorDao { get; set; }
        protected ICacheService CacheService { get; set; }
        protected IDistributorInstitutionCodeDao DistributorInstitutionCodeDao { get; set; }
        protected IProductDao ProductDao { get; set; }
        protected IG2NLocal G2NLocal { get; set; }
        protected ISecurityService SecurityService { get; set; }
        protected IG2NTemplateDao G2NTemplateDao { get; set; }
        private const string CacheRegionName = "G2NImport";

        public abstract string DiscountTypeKey { get; }

        /// <summary>
        /// Each dependency is resolved by a fixed registration name, and every subclass runs this
        /// through base(). The locator must therefore hold all seven registrations before any
        /// provider is created.
        /// </summary>
        public BaseProvider()
        {
            ProductDao = ServiceLocator.Locator.Get<IProductDao>("ProductDao");
            CacheService = ServiceLocator.Locator.Get<ICacheService>("CacheService");
            DistributorDao = ServiceLocator.Locator.Get<IDistributorDao>("DistributorDao");
            DistributorInstitutionCodeDao = ServiceLocator.Locator.Get<IDistributorInstitutionCodeDao>("DistributorInstitutionCodeDao");
            this.G2NLocal = ServiceLocator.Locator.Get<IG2NLocal>("G2NLocal");
            SecurityService = ServiceLocator.Locator.Get<ISecurityService>("SecurityService");
            G2NTemplateDao = ServiceLocator.Locator.Get<IG2NTemplateDao>("G2NTemplateDao");
        }

        /// <summary>
        /// The cache is checked first under "G2NImportProduct_" plus the SKU. On a miss the product
        /// is loaded by SKU, and an unknown SKU throws instead of returning null. The DTO is cached
        /// only when CreateDto gives a non-null result.
        /// </summary>
        protected ProductDto GetProduct(string sku)
        {
            ProductDto product = CacheService.Get<ProductDto>("G2NImportProduct_" + sku);

            if (product == null)
            {
                Dalnetix.Common.Domain.Product productDao = ProductDao.GetBySku(sku);
                if (productDao == null)
                    throw new ArgumentException($"Produkt se SKU '{sku}' nebyl nalezen.");

                product = productDao.CreateDto(false, false, false);
                if (product != null)
                    CacheService.Add(product, "G2NImportProduct_" + sku);
            }

            return product;
        }

        /// <summary>
        /// Matches the Excel key against the distributor's Idno1 value. The method is virtual so a
        /// provider can match on a different field.
        /// </summary>
        protected virtual Distributor GetDistributor(string excelKey)
        {
            return DistributorDao.FindByIdno1(excelKey); ;
        }

        protected UserDto GetUserByLogin(string login)
        {
            return SecurityService.GetUser(login);
        }

        /// <summary>
        /// Returns the Id of the first template with that type and name, or null when none exists.
        /// </summary>
        protected Guid? GetTemplateByName(string templateName, Guid typeId)
        {
            G2NTemplate filter = G2NTemplateDao.GetTemplates(typeId, templateName).FirstOrDefault();

            if (filter == null)
                return null;

            return filter.Id;
        }

        /// <summary>
        /// Gives the one-based (row, column) of the header cell used in ExportDataTable. The
        /// default (1, 1) means the header is in A1. A null WorksheetName selects the first sheet.
        /// </summary>
        protected virtual Tuple<int, int> Start { get => new Tuple<int, int>(1, 1); }
        public virtual string WorksheetName { get => null; }

        /// <summary>
        /// An empty cell holds DBNull, whose ToString is an empty string, so empty cells come back
        /// as "".
        /// </summary>
        protected string GetText(DataRow row, string columnName)
        {
            CheckExists(row, columnName);

            return row[columnName].ToString().Trim();
        }

        /// <summary>
        /// A blank cell gives null rather than 0. NumberStyles.Any with the invariant culture
        /// treats ',' as a thousands separator, so "1,234" parses as 1234.
        /// </summary>
        protected int? GetInt(DataRow row, string columnName)
        {
            CheckExists(row, columnName);

            var value = row[columnName].ToString();

            if (string.IsNullOrWhiteSpace(value))
                return null;

            if (int.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out int parsedValue))
                return parsedValue;

            throw new ArgumentException($"Hodnota ve sloupci '{columnName}' není typu 'celé číslo'.");
        }

        protected DateTime? GetDate(DataRow row, string columnName)
        {
            CheckExists(row, columnName);

            var value = row[columnName].ToString();

            if (string.IsNullOrWhiteSpace(value))
                return null;

            if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsedValue))
                return parsedValue;

            throw new ArgumentException($"Hodnota ve sloupci '{columnName}' není typu 'datum'.");
        }

        /// <summary>
        /// Commas become dots and spaces are removed before parsing, so "1 234,5" becomes "1234.5"
        /// and then 1234.5.
        /// </summary>
        protected decimal? GetDecimal(DataRow row, string columnName)
        {
            CheckExists(row, columnName);

            var value = row[columnName].ToString();

            if (string.IsNullOrWhiteSpace(value))
                return null;

            if (decimal.TryParse(value.Replace(',', '.').Replace(" ", string.Empty), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal parsedValue))
                return parsedValue;

            throw new ArgumentException($"Hodnota ve sloupci '{columnName}' není typu 'desetinné číslo'.");
        }

        /// <summary>
        /// Reports a misnamed or missing header with a readable message before the DataRow indexer
        /// would fail on it.
        /// </summary>
        private void CheckExists(DataRow row, string columnName)
        {
            if (!row.Table.Columns.Contains(columnName))
                throw new ArgumentException($"Sloupec '{columnName}' v tabulce chybí.");
        }
    }
}
