/*
 * Reads requests from the database into RequestVO objects and replaces the set of requests tied to
 * a batch, all through stored procedures. AvailableList and AssignedList both take an unopened
 * command from GetListCommand, set the procedure name and one parameter, then map each row with
 * GetPopulatedVO. UpdateBatchRequests uses its own connection and transaction: it first runs a
 * leave-all procedure for the batch, then adds the given requests, and commits only after every
 * call succeeds. Callers reach the class through a lazily created shared Instance.
 */
using System;
using Microsoft.Data.SqlClient;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.DAL {
  public class RequestDO : DataAccessBase {
    /// <summary>
    /// Maps the current row to a RequestVO. Batch, RefEntiry, RefChangeDate, Note, ValidFrom,
    /// ValidTo and Type are checked for DBNull and become null. Every other column is cast directly
    /// and must hold a value, because casting DBNull to these types throws. A NULL batch still
    /// yields a BatchVO with a null id, not a null Batch. ChangeType and User also become VOs that
    /// hold only their ids.
    /// </summary>
    internal virtual RequestVO GetPopulatedVO(DbDataReader pReader) {
      var vo = new RequestVO();
      vo.Id = (int?)pReader[ColumnNames.Id];
      vo.ChangeType = new ChangeTypeVO((int?)pReader[ColumnNames.ChangeType]);
      vo.Batch = new BatchVO(pReader[ColumnNames.Batch] == DBNull.Value ? null : (int?)pReader[ColumnNames.Batch]);
      vo.RefEntiry = pReader[ColumnNames.RefEntiry] == DBNull.Value ? null : (Guid?)pReader[ColumnNames.RefEntiry];
      vo.RefChangeDate = pReader[ColumnNames.RefChangeDate] == DBNull.Value ? null : (DateTime?)pReader[ColumnNames.RefChangeDate];
      vo.DisplayName = (string)pReader[ColumnNames.DisplayName];
      vo.DateCreated = (DateTime?)pReader[ColumnNames.DateCreated];
      vo.Note = pReader[ColumnNames.Note] == DBNull.Value ? null : (string)pReader[ColumnNames.Note];
      vo.Data = (string)pReader[ColumnNames.Data];
      vo.Order = (int?)pReader[ColumnNames.Order];
      vo.ValidFrom = pReader[ColumnNames.ValidFrom] == DBNull.Value ? null : (DateTime?)pReader[ColumnNames.ValidFrom];
      vo.ValidTo = pReader[ColumnNames.ValidTo] == DBNull.Value ? null : (DateTime?)pReader[ColumnNames.ValidTo];
      vo.AddDate = (DateTime?)pReader[ColumnNames.AddDate];
      vo.AddUser = (string)pReader[ColumnNames.AddUser];
      vo.ChangeDate = (DateTime?)pReader[ColumnNames.ChangeDate];
      vo.ChangeUser = (string)pReader[ColumnNames.ChangeUser];
      vo.Flag = (string)pReader[ColumnNames.Flag];
      vo.User = new UserVO((int?)pReader[ColumnNames.User]);
      vo.Type = pReader[ColumnNames.Type] == DBNull.Value ? null : (string)pReader[ColumnNames.Type];
      vo.IsLoaded = true;

      return vo;
    }

    /// <summary>
    /// Returns an unopened stored-procedure command with no text and no parameters. Each list
    /// method must set CommandText and its parameter and open the connection itself.
    /// </summary>
    protected virtual DbCommand GetListCommand() {
      DbConnection c = GetConnection();
      DbCommand comm = DbFactory.CreateCommand();
      comm.Connection = c;
      comm.CommandType = CommandType.StoredProcedure;
      return comm;
    }

    /// <summary>
    /// A new SqlParameter is built on each access, so the same property can be added to several
    /// commands without them sharing an instance.
    /// </summary>
    protected class Parameters {
      public static SqlParameter Id => new SqlParameter("@ID_0501", SqlDbType.Int, 0);

      public static SqlParameter ChangeType => new SqlParameter("@ID_0502_CHANGETYPE", SqlDbType.Int, 0);

      public static SqlParameter Batch => new SqlParameter("@ID_0510_BATCH", SqlDbType.Int, 0);

      public static SqlParameter RefEntiry => new SqlParameter("@ID_0001_REFENT", SqlDbType.UniqueIdentifier, 0);

      public static SqlParameter RefChangeDate => new SqlParameter("@ID_0001_CHANGEDATE", SqlDbType.DateTime);

      public static SqlParameter DisplayName => new SqlParameter("@DISPLAYNAME_0501", SqlDbType.NVarChar, 256);

      public static SqlParameter DateCreated => new SqlParameter("@DATECREATED_0501", SqlDbType.DateTime);

      public static SqlParameter Note => new SqlParameter("@NOTE_0501", SqlDbType.NVarChar, 2000);

      public static SqlParameter Data => new SqlParameter("@DATA_0501", SqlDbType.Xml, 0);

      public static SqlParameter Order => new SqlParameter("@ORDER_0501", SqlDbType.Int, 0);

      public static SqlParameter ValidFrom => new SqlParameter("@VALIDFROM_0501", SqlDbType.DateTime);

      public static SqlParameter ValidTo => new SqlParameter("@VALIDTO_0501", SqlDbType.DateTime);

      public static SqlParameter AddDate => new SqlParameter("@ADDDATE_0501", SqlDbType.DateTime);

      public static SqlParameter AddUser => new SqlParameter("@ADDUSER_0501", SqlDbType.NVarChar, 50);

      public static SqlParameter ChangeDate => new SqlParameter("@CHANGEDATE_0501", SqlDbType.DateTime);

      public static SqlParameter ChangeUser => new SqlParameter("@CHANGEUSER_0501", SqlDbType.NVarChar, 50);

      public static SqlParameter Flag => new SqlParameter("@FLAG_0501", SqlDbType.Char, 1);

      public static SqlParameter User => new SqlParameter("@ID_0090_USER", SqlDbType.Int, 0);

      public static SqlParameter Type => new SqlParameter("@TYPE_0501", SqlDbType.NVarChar, 256);
    }

    /// <summary>
    /// Column names read by GetPopulatedVO. Each one equals the matching parameter name without the
    /// @.
    /// </summary>
    public class ColumnNames {
      public const string Id = "ID_0501";

      public const string ChangeType = "ID_0502_CHANGETYPE";

      public const string Batch = "ID_0510_BATCH";

      public const string RefEntiry = "ID_0001_REFENT";

      public const string RefChangeDate = "ID_0001_CHANGEDATE";

      public const string DisplayName = "DISPLAYNAME_0501";

      public const string DateCreated = "DATECREATED_0501";

      public const string Note = "NOTE_0501";

      public const string Data = "DATA_0501";

      public const string Order = "ORDER_0501";

      public const string ValidFrom = "VALIDFROM_0501";

      public const string ValidTo = "VALIDTO_0501";

      public const string AddDate = "ADDDATE_0501";

      public const string AddUser = "ADDUSER_0501";

      public const string ChangeDate = "CHANGEDATE_0501";

      public const string ChangeUser = "CHANGEUSER_0501";

      public const string Flag = "FLAG_0501";

      public const string User = "ID_0090_USER";

      public const string Type = "TYPE_0501";
    }
    /// <summary>
    /// Created on first access. The constructor is protected, so outside code uses Instance, while
    /// derived classes can still be constructed.
    /// </summary>
    protected static RequestDO _instance;
    public static RequestDO Instance {
      get {
        if (_instance == null) {
          _instance = new RequestDO();
        }

        return _instance;
      }
    }

    protected RequestDO() {
    }

    /// <summary>
    /// Passes pUserId as the user parameter and returns one VO per row, or an empty list if there
    /// are none. Any exception, including one raised while mapping a row, is rethrown as
    /// DataAccessException with the original message.
    /// </summary>
    public List<RequestVO> AvailableList(int pUserId) {
      List<RequestVO> collection = new List<RequestVO>();
      DbCommand comm = null;
      try {
        comm = GetListCommand();
        comm.CommandText = "dbo.proc_T4501_REQUEST_AvailableListByCountryId";
        comm.Parameters.Add(Parameters.User);
        comm.Parameters[Parameters.User.ParameterName].SourceColumn = ColumnNames.User;
        comm.Parameters[Parameters.User.ParameterName].SourceVersion = DataRowVersion.Current;
        comm.Parameters[Parameters.User.ParameterName].Value = pUserId;
        comm.Connection.Open();
        var reader = comm.ExecuteReader();
        if (reader.HasRows) {
          while (reader.Read()) {
            collection.Add(GetPopulatedVO(reader));
          }
        }

        return collection;
      }
      catch (Exception ex) {
        throw new DataAccessException(ex.Message, ex);
      }
      finally {
        // comm is null if GetListCommand threw, so this guard keeps finally from throwing over the
        // wrapped exception.
        if (comm != null && comm.Connection != null) {
          comm.Connection.Dispose();
        }
      }
    }

    /// <summary>
    /// Same flow as AvailableList, but batchId is sent as the batch parameter, so the procedure
    /// selects rows for that batch.
    /// </summary>
    public List<RequestVO> AssignedList(int batchId) {
      List<RequestVO> collection = new List<RequestVO>();
      DbCommand comm = null;
      try {
        comm = GetListCommand();
        comm.CommandText = "dbo.proc_T4501_REQUEST_AssignedListByBatchId";
        comm.Parameters.Add(Parameters.Batch);
        comm.Parameters[Parameters.Batch.ParameterName].SourceColumn = ColumnNames.Batch;
        comm.Parameters[Parameters.Batch.ParameterName].SourceVersion = DataRowVersion.Current;
        comm.Parameters[Parameters.Batch.ParameterName].Value = batchId;
        comm.Connection.Open();
        var reader = comm.ExecuteReader();
        if (reader.HasRows) {
          while (reader.Read()) {
            collection.Add(GetPopulatedVO(reader));
          }
        }

        return collection;
      }
      catch (Exception ex) {
        throw new DataAccessException(ex.Message, ex);
      }
      finally {
        if (comm != null && comm.Connection != null) {
          comm.Connection.Dispose();
        }
      }
    }
    /// <summary>
    /// Replaces the batch's requests in one transaction. For batch 7 and requests with ids 3 and 5,
    /// three procedure calls run in order: leave-all, add 3, add 5. If the add for 5 fails, the
    /// transaction is never committed, so the leave-all step is undone too. An empty list runs only
    /// the leave-all procedure. Exceptions here are not wrapped in DataAccessException.
    /// </summary>
    public void UpdateBatchRequests(int batchId, List<RequestVO> requests) {
      using var conn = GetConnection();
        conn.Open();
        using var tx = conn.BeginTransaction();
        {
          var sqlLeaveAll = DbFactory.CreateCommand();
          sqlLeaveAll.Connection = conn;
          // The transaction must be set on every command, because SqlClient rejects a command that
          // runs on a connection with a pending transaction without it.
          sqlLeaveAll.Transaction = tx;
          sqlLeaveAll.CommandType = CommandType.StoredProcedure;
          sqlLeaveAll.CommandText = "dbo.proc_Batch_LeaveAllRequests";
          sqlLeaveAll.Parameters.Add(new SqlParameter("@BatchId", batchId));
          sqlLeaveAll.ExecuteNonQuery();
        }

        foreach (var item in requests) {
          var sqlAdd = DbFactory.CreateCommand();
          sqlAdd.Connection = conn;
          sqlAdd.Transaction = tx;
          sqlAdd.CommandType = CommandType.StoredProcedure;
          sqlAdd.CommandText = "dbo.proc_Request_AddToBatch";
          sqlAdd.Parameters.Add(new SqlParameter("@BatchId", batchId));
          sqlAdd.Parameters.Add(new SqlParameter("@RequestId", item.Id));
          sqlAdd.ExecuteNonQuery();
        }

        // Reached only when every call has succeeded. Without it, the using declaration disposes
        // the transaction uncommitted, and that rolls all the changes back.
        tx.Commit();

    }
  }
}
