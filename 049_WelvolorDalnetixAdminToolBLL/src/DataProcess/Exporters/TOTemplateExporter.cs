/*
 * Upserts template items, each linking a product to a template, from one processed file.
 * GetNewData joins the file's stored XML fragments under a TOTemplate root. Export maps every
 * child element to a TOTemplateImport. Each item then fills SqlTemplate by position and runs as
 * its own SQL batch, which updates the item already linking that product and template or creates
 * one.
 */
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using TelsaVio.Data.Sql;
using Serilog;
using System.Globalization;
using System.Xml.Linq;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
    public class TOTemplateExporter : BaseDataExporter
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<TOTemplateExporter>();

        private const string SqlTemplate = @"

declare @defdis  decimal(5,3) = CONVERT(decimal(5,3), {6})
declare @maxdis  decimal(5,3) = CONVERT(decimal(5,3), {7})
declare @currency char(3) = (select CODE_3600 from vw_T3600_CURRENCY where PRIMARYTO_3600 is null)
declare @type uniqueidentifier = (select ID_0023 from vw_T0023_BEITYPE_with_details where KEY_0024 = 'TO_ITEM_TYPES' and NAME_0023 = 'Product')

if
exists (select 1 from vw_T0652_TOITEM where ID_0600_PRODUCT = '{2}' and ID_0650_TOTEMPLATE = '{3}')
begin

declare @id uniqueidentifier = (select ID_0652 from vw_T0652_TOITEM where ID_0600_PRODUCT = '{2}' and ID_0650_TOTEMPLATE = '{3}')


                                EXECUTE proc_T0652_TOITEM_save
                                     @ID_0652 = @id,
                                     @DEFAULTVALUE_0652 = null,
                                     @PRICE_0652 = null,
                                     @SORDER_0652 = {1},
                                     @ID_0600_PRODUCT = '{2}',
                                     @ID_0650_TOTEMPLATE = '{3}',
                                     @ID_0023_TYPE = @type,
                                     @ID_3600_CURRENCY = @currency,
                                     @ADDDATE_0001 = null,
                                     @ADDUSER_0001 = null,
                                     @CHANGEDATE_0001 = null,
                                     @CHANGEUSER_0001 = null,
                                     @FLAG_0001 = 'A',
                                     @ORIGIN_0001 = 'C',
                                     @DEFAULTDISCOUNT_0652 = @defdis,
                                     @MAXDISCOUNT_0652 = @maxdis,
                                     @ENABLED_0652 = {8},
                                     @VISIBLE_0652 = {9},
                                     @FIX_MAX_DISCOUNT2_0652 = 0,
                                     @SETTINGS_0652 = null,
                                     @ID_0023_GROUP = null

end

else
begin
EXECUTE proc_T0652_TOITEM_save
                                     @ID_0652 = null,
                                     @DEFAULTVALUE_0652 = null,
                                     @PRICE_0652 = null,
                                     @SORDER_0652 = {1},
                                     @ID_0600_PRODUCT = '{2}',
                                     @ID_0650_TOTEMPLATE = '{3}',
                                     @ID_0023_TYPE = @type,
                                     @ID_3600_CURRENCY = @currency,
                                     @ADDDATE_0001 = null,
                                     @ADDUSER_0001 = null,
                                     @CHANGEDATE_0001 = null,
                                     @CHANGEUSER_0001 = null,
                                     @FLAG_0001 = 'A',
                                     @ORIGIN_0001 = 'C',
                                     @DEFAULTDISCOUNT_0652 = @defdis,
                                     @MAXDISCOUNT_0652 = @maxdis,
                                     @ENABLED_0652 = {8},
                                     @VISIBLE_0652 = {9},
                                     @FIX_MAX_DISCOUNT2_0652 = 0,
                                     @SETTINGS_0652 = null,
                                     @ID_0023_GROUP = null

end
                                ";

        /// <summary>
        /// Returns how many elements were read from the file.
        /// </summary>
        public override int Export(ProcessFile file)
        {
            var xml = GetNewData(file);

            var elements = new List<TOTemplateImport>();

            // Every element is converted before any SQL runs, so a missing or malformed value
            // stops the export before anything is written.
            foreach (var element in xml.Root.Elements())
            {
                var item = new TOTemplateImport();
                // The explicit XElement casts to Guid, int, decimal and bool throw when the
                // element is absent or its text does not parse. Currency, ProductName and
                // TemplateName use ?.Value and become null instead.
                item.Id = (Guid)element.Element("Id");
                item.Currency = element.Element("Currency")?.Value;
                item.ProductId = (Guid)element.Element("ProductId");
                item.ProductName = element.Element("ProductName")?.Value;
                item.TemplateId = (Guid)element.Element("TemplateId");
                item.TemplateName = element.Element("TemplateName")?.Value;
                item.Sorder = (int)element.Element("Sorder");
                item.DefaultDiscount = (decimal)element.Element("DefaultDiscount");
                item.MaxDiscount = (decimal)element.Element("MaxDiscount");
                item.Enabled = (bool)element.Element("Enabled");
                item.Visible = (bool)element.Element("Visible");
                item.TemplateType = (Guid)element.Element("TemplateType");

                elements.Add(item);
            }

            foreach (var el in elements)
            {
                var sql = SqlTemplate;

                // InvariantCulture fixes the decimal separator as a period, so 0.15 is written as
                // 0.15 and not 0,15, which keeps the CONVERT calls valid SQL. Convert.ToInt32
                // turns the bools into 1 or 0 for the bit parameters.
                sql = string.Format(CultureInfo.InvariantCulture, sql,
                    el.Id,
                    el.Sorder,
                    el.ProductId,
                    el.TemplateId,
                    el.TemplateType,
                    el.Currency,
                    el.DefaultDiscount,
                    el.MaxDiscount,
                    Convert.ToInt32(el.Enabled),
                    Convert.ToInt32(el.Visible)
                );

                Log.Debug(sql);

                SqlHelper.ExecuteNonQuery(sql, null, timeout: 300);
            }

            return elements.Count;
        }
       
        /// <summary>
        /// Wraps the file's fragments in one root so they parse as a single document. The table is
        /// qualified with the catalog of the connection from GetConnectionSync. A file with no rows
        /// yields an empty TOTemplate root, and Export then returns 0.
        /// </summary>
        private XDocument GetNewData(ProcessFile file)
        {
             var ss = GetConnectionSync();
            // The select @data = @data + ... form appends each matching row's DATA_9302 to the
            // variable in turn, giving one string that ExecuteScalar returns.
            var data = XDocument.Parse(SqlHelper.ExecuteScalar(@"
            declare @data nvarchar(max) = '<TOTemplate>' " +
                    $"select @data = @data + cast(DATA_9302 as nvarchar(max)) from [{ss.InitialCatalog}].[dbo].[T9302_EXPORTRECORD] " +
                $"where ID_9301_FILE = {file.Id} " +
                    $"set @data = @data + '</TOTemplate>' " + 
                    "select @data as DATA").ToString());
            return data;
        }
        
    }

}
