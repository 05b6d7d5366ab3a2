/*
 * Turns "GROUP.COLUMN" selectors into a sales data table and fills Excel templates with it. Search
 * sorts each selector by group into field lists or id filters and passes them to the DAO with the
 * current user and that user's GrossToNet DFValueOwners role ids. It then drops unselected helper
 * columns and strips the AREAREP_ prefix. ExportToExcel fills each [GRID_START] grid with a table
 * ordered like its placeholders, either reusing the caller's result or calling Search.
 * GetPromoProductsForOrgUnits is a separate product query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.Tools.Service.Contract;
using System.Linq;
using NHibernate.Linq;

namespace Dalnetix.Common.Service
{
    public class SalesDataService : ISalesDataService
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<SalesDataService>();

        /// <summary>
        /// Marker passed to ExcelHelper to list and replace a grid's item placeholders in the
        /// template.
        /// </summary>
        private const string GridStart = "[GRID_START]";

        /// <summary>
        /// Names under the SD and SALES_PLAN groups that Search never sends to the DAO as plain
        /// sales fields.
        /// </summary>
        private static readonly string[] _specialColumns =
        {
            "VOLUME_5000", "DISTRIBUTOR_VOLUME_5000", "DISCOUNT_5000", "COUNT_5000", "AMOUNT_0603", "COST_0603", "PlanVolumePerformance"
        };

        public ISalesDataDao SalesDataDao { get; set; }

        public ISecurityService SecurityService { get; set; }

        public ITemplateStoreDao TemplateStoreDao { get; set; }
        public IHibernateDaoSupportImpl Dao { get; set; }

        /// <summary>
        /// Each entry in columns must contain a dot, as in "SD.VOLUME", because the part after the
        /// first dot is read unconditionally; an entry without one throws IndexOutOfRangeException.
        /// </summary>
        public DataTable Search(SalesDataSearchDto search, List<string> columns, CancellationToken token = default(CancellationToken))
        {

            var sdFields = new List<string>();
            var institutionFields = new List<string>();
            var personFields = new List<string>();
            var dfValueOwnerIds = new List<Guid>();
            var dfItemIds = new List<Guid>();
	    var prgrphist = new List<Guid>();
            var orgUnitIds = new List<string>();
            var toStates = QueryHelper.GetIdArray(null);
            var g2NTypes = new List<string>();
            var periodTypes = new List<string>();
            var productUps = new List<string>();

            foreach (var column in columns)
            {
                var columnNames = column.Split('.');

                var columnName = columnNames[1];
                switch (columnNames[0])
                {
                    case "SD":
                    case "SALES_PLAN":
                        // Example: "SD.COUNT_5000" is always skipped, and "SD.NAME_0607" is
                        // skipped only when ShowInstitutionWithoutSales is set; any other SD or
                        // SALES_PLAN name becomes a sales field.
                        if (_specialColumns.Contains(columnName)
                            || (search.ShowInstitutionWithoutSales && columnNames[1] == "NAME_0607"))
                            break;

                        sdFields.Add(columnName);
                        break;

                    case "INSTITUTION":
                    case "ADDRESS":
                        institutionFields.Add(columnName);
                        break;

                    case "PERSON":
                    case "WORKPLACE":
                    case "WORKPLACE_ADDRESS":
                        personFields.Add(columnName);
                        break;

                    // TO entries keep their whole name, such as "TO_TOTALVOLUME"; the fixed TO_
                    // totals are removed after the loop, so they never reach the DAO as org unit
                    // entries.
                    case "TO":
                        orgUnitIds.Add(columnName);
                        break;
                    case "G2NTypesGroup":
                        g2NTypes.Add(columnName);
                        break;
                    case "TOStateGroup":
                        // The text after "TOSTATE_" must parse as a Guid or the constructor throws
                        // FormatException; the same holds for the PRGRPTYPEHIST_, DF_ and HIST_
                        // names below.
                        toStates.AddParam(new Guid(columnName.Substring("TOSTATE_".Length)));
                        break;
                    case "ProductUPGroup":
                        // Replace removes "UPP_" wherever it occurs, not only at the start:
                        // "UPP_A1" becomes "A1".
                        productUps.Add(columnName.Replace("UPP_", ""));
                        break;
                    case "PeriodTypesGroup":
                        // The prefix is optional: "PERIOD_M" and "M" both yield "M".
                        periodTypes.Add(columnName.StartsWith("PERIOD_") ? columnName.Substring("PERIOD_".Length) : columnName);
                        break;
                    case "ProdGrpTypeHistGroup":
                        prgrphist.Add(new Guid(columnName.Substring("PRGRPTYPEHIST_".Length)));
                        break;
                    default:
                        // Unknown groups contribute only DF_ names, as value owner ids, and HIST_
                        // names, as item ids; any other name is ignored.
                        if (columnName.StartsWith("DF_"))
                            dfValueOwnerIds.Add(new Guid(columnName.Substring("DF_".Length)));
                        else if (columnName.StartsWith("HIST_"))
                            dfItemIds.Add(new Guid(columnName.Substring("HIST_".Length)));
                        break;

                }
            }

            if (orgUnitIds.Any())
            {
                orgUnitIds.Remove("TO_TOTALVOLUME");
                orgUnitIds.Remove("TO_APPLIED1");
                orgUnitIds.Remove("TO_APPLIED2");
                orgUnitIds.Remove("TO_TOTALDISCOUNT");
                orgUnitIds.Remove("TO_SD_DISCOUNT");
            }
            else
            {
                // When there is no org unit column selected, no additional columns are necessery
                orgUnitIds.Clear();
            }


            // Get Df Value Owner Ids where a user has G2N DFValueOwners access
            var dfValueOwnerRestrictions = SecurityService.GetUserRoles(SecurityService.CurrentUser.Login).Where(x => x.SectionKey == "GrossToNet" && x.ActionKey == "DFValueOwners").Select(x => x.Id);

            // Last cancellation check before the DAO call, which also receives the token.
            token.ThrowIfCancellationRequested();

            // Perform the report with selected columns
            var dTable = SalesDataDao.Search(
                search,
                SecurityService.CurrentUser.Id,
                sdFields,
                institutionFields,
                dfValueOwnerIds,
                dfItemIds,
                orgUnitIds,
                g2NTypes,
                dfValueOwnerRestrictions,
                periodTypes,
                productUps,
                toStates,
                personFields,
			    prgrphist,
	    	    token
            );

            // Remove columns that were not selected but are necessary for the joins, i.e. OWNER_ID, CUSTOMER_ID, etc.
            foreach (var column in dTable.Columns.Cast<DataColumn>().Where(x => !x.ColumnName.StartsWith("ID_") && !x.ColumnName.EndsWith("_ID")
                                        && !x.ColumnName.StartsWith("AREAREP_") && !columns.Any(c => c.ToUpper().EndsWith("." + x.ColumnName.ToUpper()))).ToList())
                dTable.Columns.Remove(column);

            // Remove AREAREP_ prefix
            foreach (DataColumn column in dTable.Columns)
                if (column.ColumnName.StartsWith("AREAREP_"))
                    column.ColumnName = column.ColumnName.Substring("AREAREP_".Length);

            // The returned table keeps columns starting with ID_ or AREAREP_ or ending with _ID,
            // plus any column whose name matches the part after a dot in a requested entry,
            // ignoring case. For example, "sd.volume" keeps VOLUME, and AREAREP_X is kept and
            // renamed X.
            return dTable;
        }

        /// <summary>
        /// Returns null when the template id is unknown, a placeholder repeats, or a placeholder
        /// lacks a group; otherwise returns the filled workbook bytes.
        /// </summary>
        public byte[] ExportToExcel(Guid templateId, SalesDataSearchDto search, object searchResult)
        {
            var template = TemplateStoreDao.Find(templateId);
            if (template == null)
            {
                return null;
            }

            var excel = ExcelHelper.Open();
            excel.Load(template.Data);

            var placeholders = excel.ListItemPlaceholders(GridStart);
            // Placeholders are listed again after each replacement, and the loop ends once none
            // are left.
            while (placeholders.Any())
            {
                // Check if we can run the replacement correctly
                if (placeholders.Count != placeholders.Distinct().Count())
                {
                    Log.Error("Duplicit column placeholders are not supported by Sales Data export");
                    return null;
                }

                if (placeholders.Any(c => !c.Contains('.')))
                {
                    Log.Error("There are placeholders without specified group: " + String.Join(", ", placeholders.Where(c => !c.Contains('.'))));
                    return null;
                }

                // The caller's result is reused only if it is a DataTable whose column names
                // include every full placeholder string. Otherwise Search runs with the
                // placeholders as its column list and no cancellation token.
                var searchResultTable = searchResult as DataTable;
                if (searchResultTable == null || !placeholders.All(searchResultTable.Columns.Contains))
                {
                    searchResultTable = Search(search, placeholders);
                }

                // Reorder the results so in the end the columns match the placeholders
                for (int i = 0; i < placeholders.Count; i++)
                {
                    // Example: placeholders [SD.A, INSTITUTION.B] and columns [B, ID_X, A]. Pass 0
                    // moves A to position 0, giving [A, B, ID_X], and pass 1 leaves B at 1. A
                    // missing column is added empty at its position.
                    var phs = placeholders[i].Split('.');
                    if (searchResultTable.Columns.Contains(phs[1]))
                    {
                        searchResultTable.Columns[phs[1]].SetOrdinal(i);
                    }
                    else
                    {
                        searchResultTable.Columns.Add(phs[1]).SetOrdinal(i);
                    }
                }

                // Trailing columns beyond the placeholders, such as ID_X in the example above, are
                // dropped so the table width equals the placeholder count.
                while (searchResultTable.Columns.Count > placeholders.Count)
                {
                    searchResultTable.Columns.RemoveAt(placeholders.Count);
                }

                excel.ReplaceItemPlaceholdersByDataTable(searchResultTable, GridStart);
                placeholders = excel.ListItemPlaceholders(GridStart);
            }

            return excel.Export();
        }

        /// <summary>
        /// Takes promoted groups of the given org units whose period includes today at both ends.
        /// An empty type list applies no type filter. It collects their items' product ids through
        /// the AddActiveFlag and AddValidityFilter steps; no Distinct is applied, so an id can
        /// repeat.
        /// </summary>
        public List<Guid> GetPromoProductsForOrgUnits(IEnumerable<Guid> orgUnits, IEnumerable<Guid> productGroupTypes)
        {
            var today = DateTime.Today.ToUtcDate();
            IQueryable<PromotedProductGroup> query = Dao.GetActive<PromotedProductGroup>().Where(pg => orgUnits.Contains(pg.OrgUnit.Id) && pg.Period.DateFrom <= today && pg.Period.DateTo >= today);
            if (productGroupTypes.Any())
            {
                query = query.Where(pg => productGroupTypes.Contains(pg.ProductGroup.ProductGroupType.Id));
            }

            return query.SelectMany(pg => pg.ProductGroup.ProductGroupItems).AddActiveFlag().AddValidityFilter().Select(i => i.Product).AddActiveFlag().Select(p => p.Id).ToList();
        }
    }
}
