/*
 * Writes distributor chain map records from one file's export records into two tables. Each record
 * with status Insert gets a row in T0001_BE and a row in T5012_DISTRIB_INST_CODE_CHAIN. Each
 * record with status Update changes the matching T5012 row. All three statements run in one batch,
 * and afterwards the base SyncSql is run for the file. Only the batch's rows affected are
 * returned.
 */
using TelsaVio.Data.Sql;
using System.Linq;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
    public class G2nDistributorChainMapExporter : BaseDataExporter
    {
        public override int Export(VO.DataProcess.ProcessFile file)
        {
            // InitialCatalog names the database that holds T9302_EXPORTRECORD. It is spliced into
            // the SQL text together with the file id.
            var sync = GetConnectionSync();

            // Each value is read from the first matching element under the record's root. The
            // returned count is the rows affected across the whole batch, so a file with three
            // Insert and two Update records gives 3 + 3 + 2 = 8. ValidFrom and ValidTo are first
            // read as datetime2. A value equal to either end-of-range value or to the minimum
            // becomes NULL, and any other value is cast to datetime. datetime cannot hold the
            // datetime2 minimum, so an unguarded cast would fail. The update matches rows on
            // ID_5012 = ID_0001_BE, and it leaves the distributor and the customer code unchanged.
            int res = SqlHelper.ExecuteNonQuery($@"INSERT INTO [dbo].[T0001_BE]
                       ([ID_0001]
                       ,[ID_0002]
                       ,[FLAG_0001]
                       ,[ADDUSER_0001]
                       ,[ADDDATE_0001]
                       ,[CHANGEUSER_0001]
                       ,[CHANGEDATE_0001]
                       ,[ORIGIN_0001])
            select
            DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'),
            23,
            DATA_9302.value('(*/Flag)[1]', 'char(1)'),
            DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/CreatedDate)[1]', 'datetime'),
            DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
            'C'
            from {sync.InitialCatalog}.dbo.T9302_EXPORTRECORD
            WHERE ID_0002_BETYPE = 5012 AND ID_9301_FILE = {file.Id} AND STATUS_9302 = 'Insert'

            insert into [dbo].[T5012_DISTRIB_INST_CODE_CHAIN]
            ([ID_5012]
           ,[ID_5010_DISTRIBUTOR]
           ,[DISTRIB_INST_CODE_5012]
           ,[CHAIN_5012]
           ,[VALIDFROM_5012]
           ,[VALIDTO_5012]
           ,[ADDDATE_5012]
           ,[ADDUSER_5012]
           ,[CHANGEDATE_5012]
           ,[CHANGEUSER_5012]
           ,[FLAG_5012]
           ,[ORIGIN_5012])
            select
             er.DATA_9302.value('(*/Id)[1]', 'uniqueidentifier')
            ,er.DATA_9302.value('(*/Distributor/Id)[1]', 'uniqueidentifier')
            ,er.DATA_9302.value('(*/CustomerCode)[1]', 'nvarchar(1000)')
            ,er.DATA_9302.value('(*/Chain)[1]', 'nvarchar(4000)')
            ,case DATA_9302.value('(*/ValidFrom)[1]', 'datetime2')
	            when CAST('9999-12-31 23:59:59.9999999' as datetime2) then null
                when CAST('9999-12-31 00:00:00.0000000' as datetime2) then null
	            when CAST('0001-01-01 00:00:00.0000000' as datetime2) then null
	            else cast(DATA_9302.value('(*/ValidFrom)[1]', 'datetime') as datetime)
	         end
            ,case DATA_9302.value('(*/ValidTo)[1]', 'datetime2')
	            when CAST('9999-12-31 23:59:59.9999999' as datetime2) then null
                when CAST('9999-12-31 00:00:00.0000000' as datetime2) then null
	            when CAST('0001-01-01 00:00:00.0000000' as datetime2) then null
	            else cast(DATA_9302.value('(*/ValidTo)[1]', 'datetime') as datetime)
	         end
            ,er.DATA_9302.value('(*/CreatedDate)[1]', 'datetime')
            ,er.DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)')
            ,er.DATA_9302.value('(*/ChangedDate)[1]', 'datetime')
            ,er.DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)')
            ,er.DATA_9302.value('(*/Flag)[1]', 'char(1)')
            ,'C'
            from [{sync.InitialCatalog}].[dbo].[T9302_EXPORTRECORD] er
            where er.ID_0002_BETYPE = 5012 and er.ID_9301_FILE = {file.Id} and er.STATUS_9302 = 'Insert'

            update [dbo].[T5012_DISTRIB_INST_CODE_CHAIN]
            set
             [CHAIN_5012] = er.DATA_9302.value('(*/Chain)[1]', 'nvarchar(4000)')
            ,[VALIDFROM_5012] = case DATA_9302.value('(*/ValidFrom)[1]', 'datetime2')
	                                when CAST('9999-12-31 23:59:59.9999999' as datetime2) then null
                                    when CAST('9999-12-31 00:00:00.0000000' as datetime2) then null
	                                when CAST('0001-01-01 00:00:00.0000000' as datetime2) then null
	                                else cast(DATA_9302.value('(*/ValidFrom)[1]', 'datetime') as datetime)
	                            end
            ,[VALIDTO_5012] = case DATA_9302.value('(*/ValidTo)[1]', 'datetime2')
	                                when CAST('9999-12-31 23:59:59.9999999' as datetime2) then null
                                    when CAST('9999-12-31 00:00:00.0000000' as datetime2) then null
	                                when CAST('0001-01-01 00:00:00.0000000' as datetime2) then null
	                                else cast(DATA_9302.value('(*/ValidTo)[1]', 'datetime') as datetime)
	                            end
            ,[CHANGEDATE_5012] = DATA_9302.value('(*/ChangedDate)[1]', 'datetime')
            ,[CHANGEUSER_5012] = DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)')
            ,[FLAG_5012] = er.DATA_9302.value('(*/Flag)[1]', 'char(1)')
            from [dbo].[T5012_DISTRIB_INST_CODE_CHAIN] dicc
            inner join [{sync.InitialCatalog}].[dbo].[T9302_EXPORTRECORD] er on er.ID_0001_BE = dicc.ID_5012 and er.ID_0002_BETYPE = 5012 and er.ID_9301_FILE = {file.Id} and er.STATUS_9302 = 'Update'
                        ", null, System.Data.CommandType.Text, 300);

            // SyncSql runs with the file id only after the batch call has returned. Its rows
            // affected are not added to the result.
            SqlHelper.ExecuteNonQuery(string.Format(SyncSql, file.Id), null, System.Data.CommandType.Text, 300);
            return res;
        }

    }
}
