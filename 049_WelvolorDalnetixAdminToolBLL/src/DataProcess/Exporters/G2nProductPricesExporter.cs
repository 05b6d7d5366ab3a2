/*
 * Loads product prices from one file's export records into T0606_PRODUCTPRICE in three calls. The
 * first is a guard that raises a SQL error if any record of the file has status Failed. The second
 * is one batch with the insert for Insert records and the update for Update records. The third
 * runs the base SyncSql for the file. Only the middle call's rows affected are returned.
 */
using TelsaVio.Data.Sql;
using System;
using System.Linq;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
    class G2nProductPricesExporter : BaseDataExporter
    {
        public override int Export(VO.DataProcess.ProcessFile file)
        {
            var sync = GetConnectionSync();

            // Severity 18 reaches the client as an error. The insert and update are skipped only
            // if that error makes ExecuteNonQuery throw. The check covers all of the file's
            // records, not only those of type 606.
            string sql1 = $@"if exists(select 1 from {sync.InitialCatalog}.dbo.T9302_EXPORTRECORD er where er.ID_9301_FILE = {file.Id} and STATUS_9302 = 'Failed')
	RAISERROR('some records contain error(s)',18,1)";

            // ValidFrom and ValidTo equal to either end-of-range datetime2 value or to the minimum
            // become NULL. Any other value is cast to datetime, which cannot hold the minimum.
            string sql2 = (@$"INSERT INTO [dbo].[T0606_PRODUCTPRICE]
([ID_0606]
,[ID_0600_PRODUCT]
,[ID_0023_PRICETYPE]
,[PRICE_0606]
,[CURRENCY_0606]
,[VALIDFROM_0606]
,[VALIDTO_0606]
,[ADDDATE_0606]
,[ADDUSER_0606]
,[CHANGEDATE_0606]
,[CHANGEUSER_0606]
,[FLAG_0606]
,[ORIGIN_0606])

SELECT
     DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'),
     DATA_9302.value('(*/Product/Id)[1]', 'uniqueidentifier'),
     DATA_9302.value('(*/Type/Id)[1]', 'uniqueidentifier'),
     DATA_9302.value('(*/Price)[1]', 'money'),
     DATA_9302.value('(*/Currency)[1]', 'char(3)'),
     case DATA_9302.value('(*/ValidFrom)[1]', 'datetime2')
	     when CAST('9999-12-31 23:59:59.9999999' as datetime2) then null
         when CAST('9999-12-31 00:00:00.0000000' as datetime2) then null
	     when CAST('0001-01-01 00:00:00.0000000' as datetime2) then null
	     else cast(DATA_9302.value('(*/ValidFrom)[1]', 'datetime') as datetime)
	 end,
     case DATA_9302.value('(*/ValidTo)[1]', 'datetime2')
	     when CAST('9999-12-31 23:59:59.9999999' as datetime2) then null
         when CAST('9999-12-31 00:00:00.0000000' as datetime2) then null
	     when CAST('0001-01-01 00:00:00.0000000' as datetime2) then null
	     else cast(DATA_9302.value('(*/ValidTo)[1]', 'datetime') as datetime)
	 end,
     DATA_9302.value('(*/CreatedDate)[1]', 'datetime'),
     DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)'),
     DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
     DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
     DATA_9302.value('(*/Flag)[1]', 'char(1)'),
     'C'
 FROM [{sync.InitialCatalog}].[dbo].[T9302_EXPORTRECORD]
 WHERE ID_0002_BETYPE = 606 AND ID_9301_FILE = {file.Id} AND STATUS_9302 = 'Insert'");

            // Every column, the key ID_0606 included, is overwritten from the record matched on
            // ID_0606 = ID_0001_BE. An Update record whose id has no price row changes nothing.
            // ORIGIN is reset to 'C'.
            string sql3 = $@"UPDATE [dbo].[T0606_PRODUCTPRICE]
SET
     [ID_0606] = DATA_9302.value('(*/Id)[1]', 'uniqueidentifier')
    ,[ID_0600_PRODUCT] = DATA_9302.value('(*/Product/Id)[1]', 'uniqueidentifier')
    ,[ID_0023_PRICETYPE] = DATA_9302.value('(*/Type/Id)[1]', 'uniqueidentifier')
    ,[PRICE_0606] = DATA_9302.value('(*/Price)[1]', 'money')
    ,[CURRENCY_0606] = DATA_9302.value('(*/Currency)[1]', 'char(3)')
    ,[VALIDFROM_0606] = case DATA_9302.value('(*/ValidFrom)[1]', 'datetime2')
		when CAST('9999-12-31 23:59:59.9999999' as datetime2) then null
        when CAST('9999-12-31 00:00:00.0000000' as datetime2) then null
	    when CAST('0001-01-01 00:00:00.0000000' as datetime2) then null
	    else cast(DATA_9302.value('(*/ValidFrom)[1]', 'datetime') as datetime)
	end
    ,[VALIDTO_0606]= case DATA_9302.value('(*/ValidTo)[1]', 'datetime2')
		when CAST('9999-12-31 23:59:59.9999999' as datetime2) then null
        when CAST('9999-12-31 00:00:00.0000000' as datetime2) then null
	    when CAST('0001-01-01 00:00:00.0000000' as datetime2) then null
	    else cast(DATA_9302.value('(*/ValidTo)[1]', 'datetime') as datetime)
	end
    ,[ADDDATE_0606] = DATA_9302.value('(*/CreatedDate)[1]', 'datetime')
    ,[ADDUSER_0606] = DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)')
    ,[CHANGEDATE_0606] = DATA_9302.value('(*/ChangedDate)[1]', 'datetime')
    ,[CHANGEUSER_0606] = DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)')
    ,[FLAG_0606] = DATA_9302.value('(*/Flag)[1]', 'char(1)')
    ,[ORIGIN_0606] = 'C'
FROM [dbo].[T0606_PRODUCTPRICE]
INNER JOIN [{sync.InitialCatalog}].[dbo].[T9302_EXPORTRECORD] ON
ID_0606 = ID_0001_BE AND ID_0002_BETYPE = 606 AND ID_9301_FILE = {file.Id} AND STATUS_9302 = 'Update'";

            SqlHelper.ExecuteNonQuery(sql1, null, System.Data.CommandType.Text, 300);

            // Both statements go in one batch, so the count is their sum: for example, 4 inserted
            // plus 2 updated gives 6.
            int res = SqlHelper.ExecuteNonQuery(sql2 + sql3, null, System.Data.CommandType.Text, 300);

            // Runs after the prices are written. Its count is not part of the result.
            SqlHelper.ExecuteNonQuery(string.Format(SyncSql, file.Id), null, System.Data.CommandType.Text, 300);

            return res;
        }

    }
}
