/*
 * Maps rows of the CLMPRESENTATION table to PresentationVO objects and back, and adds queries the
 * generic base class does not cover. The base class calls PopulateColumn once per column when it
 * fills a value object, and calls PrepareSaveParameters when it saves one. The binary content is
 * read and written on its own through stored procedures, so a caller can store or fetch it apart
 * from the other fields. Every query sends its parameters to a named stored procedure through
 * SqlHelper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values.CLM;

namespace welvolor.dalnetix.Data.Sql.CLM;

/// <summary>
/// Provides data access operations for presentation entities in the application, including methods to save and retrieve
/// presentation data and manage presentation records in the database.
/// </summary>
/// <remarks>PresentationDO inherits from BaseDOgeneric to offer standard data access functionality for presentation
/// entities. All methods interact directly with the underlying database using stored procedures.</remarks>
public class PresentationDO(): BaseDOgeneric<PresentationDO, PresentationVO>(){
    /// <summary>
    /// Every column name handled below ends in _0350, the same number as this table number.
    /// </summary>
    protected override int TableNo => 350;
    protected override string TableName => "CLMPRESENTATION";
    public override void PopulateColumn(PresentationVO vo, String columnName, Object value)
    {
	    // Column names with no matching case are ignored, so their values never reach the object.
	    switch(columnName)
		{

         case "ID_0350":
		    vo.Id = (Guid)value;
            break;
        
         case "NAME_0350":
		    vo.Name = value.ToString();
            break;
        
         case "URL_0350":
		    vo.Url = value.ToString();
            break;
        
         case "DATA_0350":
		    vo.Data = (byte[]) value;
            break;
        
         case "TYPE_0350":
		    vo.Type = value.ToString();
            break;
        
         case "VERSION_0350":
		    // The version is parsed from its string form, so the raw value can be of any type
		    // whose text is an integer.
		    vo.Version = int.Parse(value.ToString());
            break;
        
         case "ICON_0350":
		    vo.Icon = (byte[]) value;
            break;
        
         case "MANIFEST_0350":
		    vo.Manifest = value.ToString();
            break;
        
         case "ID_0300_STDQUESTIONAIRE":
             // Only the questionnaire id is known here, so the object built holds just that id.
             vo.StdQuestionaire = new StdQuestionaireVO((Guid)value);
             break;

            
		 case "DESCR_0350":
		    vo.Description = value.ToString();
            break;
            
	    }
    }

	/// <summary>
	/// Writes the content and then queries the database again, so the returned length is what the
	/// database stored, not data.Length.
	/// </summary>
	public long SaveBinaryData(byte[] data, Guid presentationID)
	{
		var idPressentationParam = SqlHelper.createSqlParameter("@Id_0350", SqlDbType.UniqueIdentifier, presentationID);
		var dataParam = SqlHelper.createSqlParameter("@Data_0350", SqlDbType.VarBinary, data);
		SqlHelper.ExecuteNonQuery("proc_T0350_CLMPRESENTATION_saveBinaryData", [idPressentationParam, dataParam], CommandType.StoredProcedure);
		return GetBinaryDataLength(presentationID);
	}

	public long GetBinaryDataLength(Guid pId)
	{
		var idPressentationParam = SqlHelper.createSqlParameter("@Id_0350", SqlDbType.UniqueIdentifier, pId);
		var lengthObject = SqlHelper.ExecuteScalar("proc_T0350_CLMPRESENTATION_getDataLength", [idPressentationParam], CommandType.StoredProcedure, 300, false);
		// The scalar is parsed from its string form, so the stored length must come back as
		// integer text.
		return long.Parse(lengthObject.ToString());
	}

	public byte[] GetBinaryData(Guid pId)
	{
		var idPressentationParam = SqlHelper.createSqlParameter("@Id_0350", SqlDbType.UniqueIdentifier, pId);
		var ds = SqlHelper.ExecuteDataset("proc_T0350_CLMPRESENTATION_getData", [idPressentationParam], CommandType.StoredProcedure);
		// Only the first cell of the first row of the first table is read and cast to a byte
		// array.
		return (byte[]) ds.Tables[0].Rows[0][0];
	}

	protected override List<SqlParameter> PrepareSaveParameters(PresentationVO values) {
        // The sizes 100, 200, 20 and 1000 set the parameter lengths for name, url, type and
        // description.
        return [
             SqlHelper.createSqlParameter("@ID_0350", SqlDbType.UniqueIdentifier, values.Id),   
             SqlHelper.createSqlParameter("@NAME_0350", SqlDbType.NVarChar, 100, values.Name),   
             SqlHelper.createSqlParameter("@URL_0350", SqlDbType.NVarChar, 200, values.Url),   
             SqlHelper.createSqlParameter("@TYPE_0350", SqlDbType.NVarChar, 20, values.Type),   
             SqlHelper.createSqlParameter("@VERSION_0350", SqlDbType.Int, values.Version),
             SqlHelper.createSqlParameter("@DATA_0350", SqlDbType.VarBinary, values.Data),
             SqlHelper.createSqlParameter("@DESCR_0350", SqlDbType.NVarChar, 1000, values.Description),
             SqlHelper.createSqlParameter("@ICON_0350", SqlDbType.VarBinary, values.Icon),
             SqlHelper.createSqlParameter("@MANIFEST_0350", SqlDbType.Xml, values.Manifest),
             SqlHelper.createSqlParameter("@ID_0300_STDQUESTIONAIRE", SqlDbType.UniqueIdentifier, values.StdQuestionaire?.Id),
        ];
    }

	public PresentationVO GetForQuestionaire(StdQuestionaireVO quest)
	{
		var arParams = new List<SqlParameter>();
		arParams.Add(SqlHelper.createSqlParameter("@ID_0300_STDQUESTIONAIRE", SqlDbType.UniqueIdentifier, getParameterValue(quest)));
		var ds = SqlHelper.ExecuteDataset("proc_T0350_CLMPRESENTATION_get_for_questionaire", arParams, CommandType.StoredProcedure);
		// Only the first row is used when the procedure returns more than one.
		if (ds.Tables[0].Rows.Count > 0)
		{
			var outPresentation = new PresentationVO();
			PopulateVO(outPresentation, ds.Tables[0].Rows[0], true);
			return outPresentation;
		}
		return null;
	}

	public int GetCRC(PresentationVO vo)
	{
		SqlParameter[] arParams = { SqlHelper.createSqlParameter("@ID_0350", SqlDbType.UniqueIdentifier, vo.Id) };
		DataSet ds = SqlHelper.ExecuteDataset("proc_T0350_CLMPRESENTATION_getCRC", arParams, CommandType.StoredProcedure);
		// A database null comes back as DBNull, not null, so it passes this check; its ToString
		// gives an empty string, TryParse fails, and crc stays 0.
		if (ds.Tables[0].Rows.Count == 0 || ds.Tables[0].Rows[0][0] == null)
		{
			return 0;
		}
		int.TryParse(ds.Tables[0].Rows[0][0].ToString(), out var crc);
		return crc;
	}

	public IEnumerable<PresentationVO> GetPresentationByName(string name)
	{
		try
		{
			SqlParameter[] arParams =
			{
				SqlHelper.createSqlParameter("@NAME", SqlDbType.NVarChar, name)
			};

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0350_CLMPRESENTATION_get_by_name", arParams, CommandType.StoredProcedure);

			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
			{
				return new List<PresentationVO>();
			}

			// Rows are mapped lazily, one at a time, as the caller enumerates the sequence.
			return ds.Tables[0].Rows
				.Cast<DataRow>()
				.Select(row => PopulateVO(row, true));
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex);
			// The bare throw rethrows the same exception with its stack trace kept, after it has
			// been written to the console.
			throw;
		}
	}
}
