/*
 * Copies the rows staged as XML in T9302_EXPORTRECORD for one file into target tables, by building
 * T-SQL text and running it through SqlHelper. Export runs two fixed statements for type 23. It
 * inserts T0001_BE rows first, then T0023_BEITYPE rows only where the matching T0001_BE row
 * exists, so the order matters. ExportBeitype builds the same kind of insert from a
 * FieldDescriptor list through BuildCommand, which also makes update batches. The staging table is
 * qualified with the catalog from the cached connection string builder, while target tables are
 * left unqualified.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;


namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters;

public class BaseDataExporter : IExportProvider
{
	private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<BaseDataExporter>();

	/// <summary>
	/// Built on the first GetConnectionSync call and then reused for the life of this instance.
	/// </summary>
	private SqlConnectionStringBuilder _syncConnection;

	/// <summary>
	/// Format template where {0} is the file id. It adds sync rows for 'Insert' records, adds rows
	/// for T0065 history entries that have no sync row yet, and raises REFGEO_REQUESTED_9003 by one
	/// for each matching 'Update' record.
	/// </summary>
	public const string SyncSql = @"INSERT INTO [dbo].[T9003_SRVRBESYNCTS]
           ([ID_0001_BE]
           ,[ID_0002_BETYPE]
           ,[LASTCHANGE_9003]
           ,[CHANGEUSER_9003])
     SELECT [ID_0001_BE], [ID_0002_BETYPE], CURRENT_TIMESTAMP, DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)')
	 FROM [dbo].[T9302_EXPORTRECORD]
	 WHERE [ID_9301_FILE] = {0} AND STATUS_9302 = 'Insert'

    -- profile history is not in the export records
    INSERT [dbo].[T9003_SRVRBESYNCTS]
        ([ID_0001_BE]
        ,[ID_0002_BETYPE]
        ,[LASTCHANGE_9003]
        ,[CHANGEUSER_9003])
    select ID_0065, 65, CURRENT_TIMESTAMP, CHANGEUSER_0064
    from T0065_DFVALUEHISTORY h
    where not exists(select 1 from T9003_SRVRBESYNCTS s where s.ID_0001_BE = h.ID_0065)

     UPDATE [dbo].[T9003_SRVRBESYNCTS]
     SET [ID_0001_BE] = er.ID_0001_BE
           ,[LASTCHANGE_9003] =  CURRENT_TIMESTAMP
           ,[CHANGEUSER_9003] =  er.DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)')
		   ,[REFGEO_REQUESTED_9003] = sync.REFGEO_REQUESTED_9003 + 1
	 FROM [dbo].[T9302_EXPORTRECORD] er
	 JOIN [dbo].[T9003_SRVRBESYNCTS] sync ON er.ID_0001_BE = sync.ID_0001_BE AND er.ID_0002_BETYPE = sync.ID_0002_BETYPE
	 WHERE er.ID_9301_FILE =  {0} AND STATUS_9302 = 'Update'
";

	protected SqlConnectionStringBuilder GetConnectionSync()
	{
		// Because of ??=, a later change to SqlConnector.ConnectionString is not seen by this
		// instance.
		return _syncConnection ??= new SqlConnectionStringBuilder(SqlConnector.ConnectionString);
	}

	

	public virtual int Export(ProcessFile file)
	{  

	   var csb = GetConnectionSync();
       



         
		var	s = @$"INSERT INTO [dbo].[T0001_BE]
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
            from {csb.InitialCatalog}.dbo.T9302_EXPORTRECORD
            WHERE ID_0002_BETYPE = 23 AND ID_9301_FILE = {file.Id} AND STATUS_9302 = 'Insert'
            and not exists(select 1 from T0001_BE where ID_0001 = DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'))";
         
         	// The row count from this first statement is discarded, so only the second statement's
         	// count is returned.
         	SqlHelper.ExecuteNonQuery(s); 

		  // The EXISTS guard depends on the T0001_BE insert above having run first.
		  s = @$"INSERT INTO [dbo].[T0023_BEITYPE]
           ([ID_0023]
           ,[ID_0024_BEITYPEGROUP]
           ,[NAME_0023]
           ,[KEY_0023]
           ,[SORDER_0023]
           ,[ADDDATE_0023]
           ,[ADDUSER_0023]
           ,[CHANGEDATE_0023]
           ,[CHANGEUSER_0023]
           ,[FLAG_0023]
           ,[ORIGIN_0023])
            select
            DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/GroupId)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/TypeName)[1]', 'nvarchar(250)'),
            DATA_9302.value('(*/TypeKey)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/SortNo)[1]', 'int'),
            DATA_9302.value('(*/CreatedDate)[1]', 'datetime'),
            DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
            DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/Flag)[1]', 'char(1)'),
            'C'
            from {csb.InitialCatalog}.dbo.T9302_EXPORTRECORD
            WHERE ID_0002_BETYPE = 23 AND ID_9301_FILE = {file.Id}AND STATUS_9302 = 'Insert'
            and not exists(select 1 from T0023_BEITYPE where ID_0023 = DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'))
            and exists(select 1 from T0001_BE where ID_0001 = DATA_9302.value('(*/Id)[1]', 'uniqueidentifier')) ";
		Log.Debug(s);
		return SqlHelper.ExecuteNonQuery(s);
    }

    /// <summary>
    /// Targets the same table as Export through BuildCommand. Because 23 is in OldStyleTables, the
    /// T0001_BE insert is put in front, and neither statement has a NOT EXISTS guard.
    /// </summary>
    protected int ExportBeitype(ProcessFile file)
    {
	    var csb = GetConnectionSync();
	    
		var fields = new List<FieldDescriptor>();
		fields.Add(new ("ID_0023","Id" ,"uniqueidentifier",null));
	    fields.Add(new ("ID_0024_BEITYPEGROUP","GroupId" ,"uniqueidentifier",null));
	    fields.Add(new ("NAME_0023","TypeName" ,"nvarchar(250)",null));
	    fields.Add(new ("KEY_0023","TypeKey" ,"nvarchar(100)",null));
	    fields.Add(new ("SORDER_0023","SortNo" ,"int",null));
		fields.Add(new ("ADDDATE_0023","CreatedDate" ,"datetime",null));
	    fields.Add(new ("ADDUSER_0023","CreatedUser" ,"nvarchar(50)",null));
	    fields.Add(new ("CHANGEDATE_0023","ChangedDate" ,"datetime",null));
	    fields.Add(new ("CHANGEUSER_0023","ChangedUser" ,"nvarchar(50)",null)); 
	    fields.Add(new ("FLAG_0023","Flag" ,"char(1)",null));
		// A constant is written into the SQL verbatim, so it needs its own quotes. It has no
		// selector or type because nothing is read from the XML.
		fields.Add(new ("ORIGIN_0023",null ,null,"'C'"));
		
	    
	    var s = BuildCommand(fields, QueryType.Insert, "T0023_BEITYPE", csb.InitialCatalog, file.Id, 23);
		Log.Debug(s);

        // Copy data from your export records
        return SqlHelper.ExecuteNonQuery(s, null, CommandType.Text, 3600);
    }

    /// <summary>
    /// dramerexType is both the ID_0002_BETYPE filter and the key column suffix through {4:0000},
    /// so 23 gives ID_0023 and 3100 gives ID_3100. For Update, the descriptors must include that ID
    /// column, because #tmp is joined on it.
    /// </summary>
    protected string BuildCommand(IEnumerable<FieldDescriptor> descriptors, QueryType queryType, string tableName, string catalog, int fileId, int dramerexType, string externalIdFieldName = null)
    {
	    // Matched against FieldXmlSelector, with case mattering. These fields are left out of the
	    // change test, so a row that differs only in them, such as ChangedDate, is not updated.
	    var ignoreFields = new[]
	    {
		    "Id",
		    "Idno1",
		    "CreatedDate",
		    "CreatedUser",
		    "ChangedDate",
		    "ChangedUser",
	    };

		switch (queryType)
		{
		    case QueryType.Insert:
				// The column list and the value list below come from the same descriptor order, so
				// each value lines up with its column.
				var replaced = string.Join(", ",descriptors.Select(d => $"[{d.FieldName}]")); 
				var s = string.Join(", ", descriptors.Select(d =>
				{ 
					
				    // For a datetime column whose name starts with "valid" in any case, the value
				    // is read as text and cast only when ISDATE returns 1. Bad date text then
				    // becomes NULL instead of a conversion error.
				    return d.ConstantValue == null
					    ? d.FieldSqlType.ToLowerInvariant() == "datetime" && d.FieldName.ToLowerInvariant().StartsWith("valid") ? @$"CASE WHEN ISDATE(DATA_9302.value('(*/{d.FieldXmlSelector})[1]', 'nvarchar(MAX)'))=1 THEN CAST(DATA_9302.value('(*/{d.FieldXmlSelector})[1]', 'nvarchar(MAX)') as datetime) ELSE NULL END"
						    : $"DATA_9302.value('(*/{d.FieldXmlSelector})[1]', '{d.FieldSqlType}')"
					    : d.ConstantValue;
				}));

				// For old-style types a T0001_BE insert with the same filters comes first. For
				// type 23 and file 7 that gives "INSERT INTO [dbo].[T0001_BE] … ID_0002_BETYPE =
				// 23 AND ID_9301_FILE = 7 …;INSERT INTO [dbo].[T0023_BEITYPE] …".
				return ( OldStyleTables.Contains(dramerexType) ? @$"INSERT INTO [dbo].[T0001_BE] ([ID_0001], [ID_0002], [FLAG_0001], [ADDUSER_0001], [ADDDATE_0001], [CHANGEUSER_0001], [CHANGEDATE_0001], [ORIGIN_0001]) SELECT DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'), {dramerexType}, DATA_9302.value('(*/Flag)[1]', 'char(1)'), DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)'), DATA_9302.value('(*/CreatedDate)[1]', 'datetime'), DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'), DATA_9302.value('(*/ChangedDate)[1]', 'datetime'), 'C' FROM {catalog}.dbo.T9302_EXPORTRECORD WHERE ID_0002_BETYPE = {dramerexType} AND ID_9301_FILE = {fileId} AND STATUS_9302 = 'Insert';" : string.Empty ) 
				       + $"INSERT INTO [dbo].[{tableName}] ({replaced}) SELECT {s} FROM {catalog}.dbo.T9302_EXPORTRECORD WHERE ID_0002_BETYPE = {dramerexType} AND ID_9301_FILE = {fileId} AND STATUS_9302 = 'Insert';";
				
		    case QueryType.Update:
			    
		        // Select list for #tmp, where "[col] = expr" names each XML value after its
		        // column. Constant fields are skipped.
		        var s1 = string.Join($"{Environment.NewLine}, ", descriptors.Where(d => d.ConstantValue == null).Select(d =>
			    {
				    return d.FieldSqlType.ToLowerInvariant() == "datetime" && d.FieldName.ToLowerInvariant().StartsWith("valid") ? @$"[{d.FieldName}] = CASE WHEN ISDATE(DATA_9302.value('(*/{d.FieldXmlSelector})[1]', 'nvarchar(MAX)'))=1 THEN CAST(DATA_9302.value('(*/{d.FieldXmlSelector})[1]', 'nvarchar(MAX)') as datetime) ELSE NULL END"
					    : $"[{d.FieldName}] = DATA_9302.value('(*/{d.FieldXmlSelector})[1]', '{d.FieldSqlType}')";
			    }));
				
			    var s2 = string.Join(", ", descriptors.Where(d => d.ConstantValue == null).Select(d =>
			    {
				    // SET list that copies every non-constant column from #tmp onto the target
				    // row.
				    return $"a.[{d.FieldName}] = t.[{d.FieldName}]";
			    }));
				
				// A row is updated only if some column differs. Char-type columns compare
				// case-insensitively, so a change in case alone does not count, and the IS NULL
				// terms catch changes to or from NULL that != misses.
				var s3 = string.Join($"{Environment.NewLine} OR {Environment.NewLine}", descriptors.Where(d => d.ConstantValue == null && !ignoreFields.Contains(d.FieldXmlSelector)).Select(d =>
			    {
				    return $"( (a.[{d.FieldName}] {(d.FieldSqlType.ToLowerInvariant().Contains("char") ? "collate SQL_Latin1_General_CP1_CI_AS" : string.Empty)} != t.{d.FieldName} {(d.FieldSqlType.ToLowerInvariant().Contains("char") ? "collate SQL_Latin1_General_CP1_CI_AS" : string.Empty)}) "
				           + $"OR (a.[{d.FieldName}] IS NULL AND t.[{d.FieldName}] IS NOT NULL) "
				           + $" OR (a.[{d.FieldName}] IS NOT NULL AND t.[{d.FieldName}] IS NULL) )";
			    }));


				// Placeholders are {0} table, {1} s1, {2} catalog, {3} external id column, {4}
				// type, {5} file, {6} s3 and {7} s2. With an external id column, the join matches
				// it to EXTERNALID_9302 without regard to case; otherwise it matches ID_nnnn to
				// ID_0001_BE.
				var sss = "SELECT {1} INTO #tmp FROM {0}  JOIN {2}.dbo.T9302_EXPORTRECORD ON " + (externalIdFieldName  != null ? "[{0}].[{3}] collate SQL_Latin1_General_CP1_CI_AS = EXTERNALID_9302 collate SQL_Latin1_General_CP1_CI_AS" : "[{0}].ID_{4:0000} = ID_0001_BE") + " AND ID_0002_BETYPE = {4} AND ID_9301_FILE = {5} AND STATUS_9302 = 'Update' exec ('" +
				          "UPDATE a SET {7} " +
				          "FROM dbo.[{0}] a JOIN #tmp t on t.ID_{4:0000} = a.ID_{4:0000} "+
				          "WHERE {6}'" +
				          ")drop table #tmp;";
			    
		        return string.Format(sss, tableName, s1, catalog, externalIdFieldName, dramerexType, fileId, s3, s2);

	    }
		// Reached only for a QueryType value that neither case handles.
		return null;
    }

    protected SqlDataReader GetDataReader(ProcessFile file)
    {
	    // One row per export record of the file, with its XML cast to text and no ordering.
	    return SqlHelper.ExecuteReader($"select cast(DATA_9302 as nvarchar(max)) from [dbo].[T9302_EXPORTRECORD] where ID_9301_FILE = {file.Id}");
    }
    
    protected SqlDataReader GetDataReaderExt(ProcessFile file)
    {
	    // Also returns ID_9302 and, in the third column, the file's total record count repeated on
	    // every row.
	    return SqlHelper.ExecuteReader($"select cast(DATA_9302 as nvarchar(max)), ID_9302, (Select count(*) NUMBER_OF_RECORDS from [dbo].[T9302_EXPORTRECORD] where ID_9301_FILE = {file.Id}) NUMBER_OF_RECORDS from [dbo].[T9302_EXPORTRECORD] where ID_9301_FILE = {file.Id}");
    }


    protected enum QueryType
    {
	    Insert,
	    Update,
    }
    
    /// <summary>
    /// Types for which BuildCommand's Insert also creates the T0001_BE row.
    /// </summary>
    private static readonly int[] OldStyleTables = [
		    10,
		    11,
		    12,
		    14,
		    17,
		    23,
		    90,
		    100,
		    301,
		    700,
		    3100
    ];
}
