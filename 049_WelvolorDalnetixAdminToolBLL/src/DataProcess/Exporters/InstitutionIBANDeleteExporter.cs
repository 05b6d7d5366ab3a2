/*
 * Clears the IBAN of each institution listed in a process file. Every stored export record is a
 * serialized string dictionary that names one institution ID. For each record, the SQL template
 * nulls IBAN_0012 and refreshes the business entity for sync. When an IBAN was present, it also
 * writes a changelog entry holding the old value. Records are read one at a time through a data
 * reader, and the count returned is records processed, not rows changed.
 */
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using TelsaVio.Data.Sql;
using System.Data;
using Welvolor.Dalnetix.Common;
using Microsoft.Data.SqlClient;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters;

public class InstitutionIBANDeleteExporter: BaseDataExporter
{
    private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<InstitutionIBANDeleteExporter>();

    /// <summary>
    /// Virtual so that a subclass can supply a different script. $(ID_0012) is its only
    /// placeholder. The old IBAN is read before the update so the changelog can record it. The
    /// change user is the exporter name plus the current timestamp in style 120.
    /// </summary>
    protected virtual string SqlTemplate => """

declare @ID_0012 uniqueidentifier = $(ID_0012)
declare @CHANGEUSER nvarchar(max) = 'InstitutionIBANDeleteExporter_' + CONVERT(nvarchar(max),current_timestamp, 120)
declare @IBAN_0012 nvarchar(max) = (Select IBAN_0012 from vw_T0012_INSTITUTION WHERE ID_0012 = @ID_0012)
UPDATE T0012_INSTITUTION SET IBAN_0012 = NULL, CHANGEDATE_0012 = CURRENT_TIMESTAMP, CHANGEUSER_0012 = @CHANGEUSER WHERE ID_0012 = @ID_0012;
Exec proc_T0001_BE_refresh_for_sync @ID_0001 = @ID_0012, @ID_0002 = 12, @CHANGEUSER_0001 = @CHANGEUSER, @SYNCFROMCLIENT = 0

IF @IBAN_0012 IS NOT NULL
BEGIN
declare @ID_9200 uniqueidentifier
exec dbo.proc_T9200_CHANGELOG_save
    @ID_9200 = @ID_9200 output,
    @TAB_ID_9200 = 12,
    @REC_ID_9200 = @ID_0012,
    @CHANGETYPE_9200 = 1,
    @CHANGEUSER_0001 = @CHANGEUSER

exec dbo.proc_T9205_CHANGELOG_COLUMN_save
	@ID_9205 = NULL,
	@ID_9200_CHANGELOG = @ID_9200,
	@COL_NAME_9205 = 'IBAN_0012',
	@VAL_OLD_9205 = @IBAN_0012,
	@VAL_NEW_9205 = NULL,
	@ID_OLD_9205 = null,
	@ID_NEW_9205 = null,
	@CHANGEUSER_0001 = @CHANGEUSER
END

""";

    public override int Export(ProcessFile file)
    {
        var dataReader = GetDataReader(file);
        var count = 0;
        while (dataReader.Read())
        {
            // The first column holds the serialized dictionary of one record.
            var log = dataReader[0].ToString().Deserialize<SerializableStringDictionary>();
            var sql = this.SqlTemplate;

            // The key text must match exactly what the producer of the record wrote.
            var vid0012 = log["Id de la Institución"];
            sql = sql.Replace("$(ID_0012)", "@InstitutionId");
            // The ID is sent as nvarchar(max) and converted to uniqueidentifier by the template's
            // declare. A null value goes as DBNull, so @ID_0012 is NULL.
            var institutionIdParam = new SqlParameter("@InstitutionId", SqlDbType.NVarChar, -1)
            {
                Value = vid0012 == null ? DBNull.Value : vid0012
            };
            Log.Debug(sql);
            SqlHelper.ExecuteNonQuery(sql, new[] { institutionIdParam });
            count++;
        }
        // Closed once every record has been processed.
        dataReader.Close();
        
        return count;
    }
    
    protected SqlDataReader GetDataReader(ProcessFile file)
    {
        string query = $"select cast(DATA_9302 as nvarchar(max)) from [dbo].[T9302_EXPORTRECORD] where ID_9301_FILE = {file.Id}";
        var nparams = new SqlParameter[] { };

        var dataReader = SqlHelper.ExecuteReader(query, nparams, CommandType.Text, 300);
        
        return dataReader;
    }
}
