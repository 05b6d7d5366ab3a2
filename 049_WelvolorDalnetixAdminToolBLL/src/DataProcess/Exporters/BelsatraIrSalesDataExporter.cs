/*
 * Reads the sale-plan records stored for one ProcessFile, joins them into a single XML document,
 * and saves each plan through the sales-plan save procedure. GetNewData runs first. Export then
 * turns each child of the document root into a BelsatraIrImportSP and runs one parameterized batch
 * per plan. A plan that matches an existing row on period, product group, type and institution
 * reuses that row's ID. Otherwise the plan's own Id is passed to the procedure.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using TelsaVio.Data.Sql;
using Welvolor.Dalnetix.Common;
using Welvolor.Dalnetix.AdminTool.VO;
using Serilog;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Xml.Linq;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Belsatra;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
    public class BelsatraIrSalesDataExporter : BaseDataExporter
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<BelsatraIrSalesDataExporter>();

        private const string SqlTemplate = @"
declare @planId uniqueidentifier
set @planId = (select ID_0603 from vw_T0603_SALESPLAN where
(ID_3800_PERIOD = @periodId) AND
(ID_0607_PRODUCTGROUP = @productGroupId) AND
(ID_0023_TYPE = @typeId) AND
(ID_0012_INSTITUTION = @institutionId))

if (@planId is null)
set @planId = @id

EXECUTE proc_T0603_SALESPLAN_save
    @ID_0603 = @planId
    ,@ID_0110_GEOUNIT = null
    ,@COST_0603 = null
    ,@CURRENCY_0603 = @currency
    ,@AMOUNT_0603 = @amount
    ,@ID_0090_USER = null
    ,@ID_3800_PERIOD = @periodId
    ,@ID_0607_PRODUCTGROUP = @productGroupId
    ,@ID_0012_INSTITUTION = @institutionId
    ,@ID_0023_TYPE = @typeId

    ,@CHANGEUSER_0001 = N'data-import-at'
    ,@FLAG_0001 = 'A'
    ,@ORIGIN_0001 = 'C'
";


        public override int Export(ProcessFile file)
        {
            XDocument newData = GetNewData(file);

            var niata = new List<BelsatraIrImportSP>();
            // If the staging table has no rows for the file, the root has no children and this
            // loop adds nothing, so Export returns 0.
            foreach (var plan in newData.Root.Elements())
            {
                var niasp = new BelsatraIrImportSP();
                // The explicit XElement casts throw when an element is missing or cannot be
                // parsed, so one bad plan stops Export before any plan is saved. Currency alone
                // may be absent, because it uses ?.Value.
                niasp.Id = (Guid)plan.Element("Id");
                niasp.Currency = plan.Element("Currency")?.Value;
                niasp.Amount = (int)plan.Element("Amount");
                niasp.PeriodId = (Guid)plan.Element("PeriodId");
                niasp.ProductGroupId = (Guid)plan.Element("ProductGroupId");
                niasp.InstitutionId = (Guid)plan.Element("InstitutionId");
                niasp.TypeId = (Guid)plan.Element("TypeId");

                niata.Add(niasp);

            }

            // Each plan runs as its own command, and nothing in this method undoes the plans saved
            // before a failing one.
            foreach (var niasp in niata) {
                var query = SqlTemplate;
                // A missing Currency is sent as an empty string rather than as a database null.
                var parameters = new List<SqlParameter>
                {
                    new SqlParameter("@id", niasp.Id),
                    new SqlParameter("@periodId", niasp.PeriodId),
                    new SqlParameter("@productGroupId", niasp.ProductGroupId),
                    new SqlParameter("@institutionId", niasp.InstitutionId),
                    new SqlParameter("@typeId", niasp.TypeId),
                    new SqlParameter("@currency", niasp.Currency ?? string.Empty),
                    new SqlParameter("@amount", niasp.Amount)
                };

                // Only the template text is logged, so the parameter values do not appear in the
                // log.
                Log.Debug(query);
                SqlHelper.ExecuteNonQuery(query, parameters, CommandType.Text, 300); 
            }


            // The result is the number of plans parsed, not a count reported by the database.
            return niata.Count;
        }



        private XDocument GetNewData(ProcessFile file)
        {
            SqlConnectionStringBuilder sb = GetConnectionSync();

            // The catalog name from the connection string qualifies the staging table. Each
            // DATA_9302 value for the file is appended between the salePlans tags, so the pieces
            // must concatenate into well-formed XML.
            string data = SqlHelper.ExecuteScalar($@"
        declare @data nvarchar(max) = '<salePlans>'
        select @data = @data + cast(DATA_9302 as nvarchar(max)) from [{sb.InitialCatalog}].[dbo].[T9302_EXPORTRECORD]
        where ID_9301_FILE = " + file.Id.ToString() + @"
        set @data = @data + '</salePlans>'
        select @data as DATA").ToString();


            // XDocument.Parse throws if the joined fragments do not form one well-formed document,
            // and nothing is saved in that case.
            return XDocument.Parse(data);
        }

    }
}
