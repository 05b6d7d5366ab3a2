/*
 * Validates and converts a spreadsheet of virtual stock per period, user and product, with up to
 * ten promo package columns. Initialize loads name-to-id lookups with inline SQL.
 * ValidateStructure checks that each column's names exist in those lookups, and TransformData
 * replaces the names with ids. Convert turns each non-empty row into a pending ExportRecord keyed
 * by period, user and product.
 */
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.ZalrolinES
{
    public class ModuleSettingsTOCanvasVirtualWarehouseProcessor : BaseModuleSettingsProcessor
    {
        public const string PeriodId = "Period Id";
        public const string UserId = "User Id";
        public const string ProductId = "Product Id";
        public const string VirtualStock = "Virtual Stock";

        private const int PromoPackageMaxCount = 10;
        public const string PromoPackage = "Promo Package {0}";

        /// <summary>
        /// Only periods whose type key is MONTH or CYCLE and that start on or after a fixed day are
        /// offered, ordered by type and then by start date.
        /// </summary>
        const string PeriodValuesSql = @"select ID_3800, NAME_3800 FROM vw_T3800_PERIOD JOIN T0023_BEITYPE ON ID_0023= ID_0023_PERIODTYPE WHERE (KEY_0023 = 'MONTH' OR KEY_0023 = 'CYCLE') AND DATE_FROM_3800 >= '2016-01-01' ORDER BY KEY_0023, DATE_FROM_3800";
        private Dictionary<string, Guid> PeriodValues;

        const string UserValuesSql = @"select ID_0090, NAME_0090 from vw_T0090_USER ORDER BY NAME_0090";
        private Dictionary<string, Guid> UserValues;

        /// <summary>
        /// The union adds an entry with an empty name, so the ContainsKey check accepts a blank
        /// product cell.
        /// </summary>
        const string ProductValuesSql = @"select '00000000-0000-0000-0000-000000000000' AS ID_0600, '' AS NAME_0600 UNION select ID_0600, NAME_0600 from vw_T0600_PRODUCT order by NAME_0600";
        private Dictionary<string, Guid> ProductValues;

        /// <summary>
        /// Package names and ids are read from the item elements of the stored TO_CANVAS_RENRATRO
        /// setting; the extra empty name maps to -1. Duplicate names would make the dictionary
        /// build fail.
        /// </summary>
        const string PromoPackageSql = @"select '-1' AS PACKAGE_ID, '' AS PACKAGE_NAME UNION select  C.value('@id[1]', 'nvarchar(max)') AS PACKAGE_ID, C.value('@name[1]', 'nvarchar(max)') AS PACKAGE_NAME from vw_T0055_MODULESETTING MS CROSS APPLY MS.DATA_0055.nodes('//item') X(C) WHERE MS.KEY_0055 = 'TO_CANVAS_RENRATRO' ORDER BY PACKAGE_NAME";
        private Dictionary<string, int> PromoPackageValues;

        public override void Initialize(ProcessFile file)
        {
            base.Initialize(file);
            // Each query returns a name column and an id column. Names become the keys, so cells
            // are matched by exact name.
            PeriodValues = ListIdAndNames<string, Guid>(PeriodValuesSql, "NAME_3800", "ID_3800", CommandType.Text);
            UserValues = ListIdAndNames<string, Guid>(UserValuesSql, "NAME_0090", "ID_0090", CommandType.Text);
            ProductValues = ListIdAndNames<string, Guid>(ProductValuesSql, "NAME_0600", "ID_0600", CommandType.Text);
            PromoPackageValues = ListIdAndNames<string, int>(PromoPackageSql, "PACKAGE_NAME", "PACKAGE_ID", CommandType.Text);
        }

        public override void ValidateStructure()
        {
            IWorksheet sheet = ExcelUtil.OpenSheet(LocalFile);

            // Positions follow the order of the calls: Period Id 0, User Id 1, Product Id 2,
            // Virtual Stock 3, then Promo Package 1 to 10 at 4 to 13.
            int c = 0;
            // These lambdas read the maps, so Initialize must run before this method.
            CheckColumn<string>(sheet, true, x => PeriodValues.ContainsKey(x), c++, PeriodId);
            CheckColumn<string>(sheet, true, x => UserValues.ContainsKey(x), c++, UserId);
            CheckColumn<string>(sheet, true, x => ProductValues.ContainsKey(x), c++, ProductId);
            CheckColumn<int>(sheet, true, c++, VirtualStock);
            for (int i = 1; i <= PromoPackageMaxCount; i++)
            {
                CheckColumn<string>(sheet, false, x => PromoPackageValues.ContainsKey(x), c++, PromoPackage, i);
            }

            CheckIfError();
        }

        public override ExportRecord Convert(object record)
        {
            var row = (Dictionary<string, object>)record;
            var ret = new ExportRecord();

            // A fully null row produces no record.
            if (row.Values.All(x => x == null))
            {
                return null;
            }

            ret.ProcessFileId = LocalFileId;
            ret.Status = RecordStatus.Pending;
            // Joins the three cells with underscores, e.g. "A", "B" and "C" give "A_B_C". A null
            // cell becomes an empty part, as in "A__C".
            ret.ExternalId = row["period-id"]?.ToString() + "_" + row["user-id"]?.ToString() + "_" + row["product-id"]?.ToString();
            ret.Data = new XDocument(new XElement("item", row.Select(x => new XAttribute(x.Key, x.Value ?? ""))));

            return ret;
        }

        /// <summary>
        /// Promo package names become int ids, and period, user and product names become Guids;
        /// other columns pass through. The indexer throws on an unknown name, and ValidateStructure
        /// tests the same maps.
        /// </summary>
        protected override object TransformData(string columnName, object o)
        {
            if (o == null)
            {
                return null;
            }

            // The numbered header is rebuilt on each pass, so "Promo Package 7" matches on the
            // seventh pass.
            for (int i = 1; i <= PromoPackageMaxCount; i++)
            {
                if (String.Format(PromoPackage, i) == columnName)
                {
                    return PromoPackageValues[o.ToString()];
                }
            }

            switch (columnName)
            {
                case PeriodId:
                    return PeriodValues[o.ToString()];
                case UserId:
                    return UserValues[o.ToString()];
                case ProductId:
                    return ProductValues[o.ToString()];
                default:
                    return o;
            }
        }
    }
}
