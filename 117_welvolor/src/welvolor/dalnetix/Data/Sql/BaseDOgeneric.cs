/*
 * Provides the shared data access for one table per concrete subclass. The subclass supplies a
 * table number and name, a per-column populate hook and its save parameters, and every procedure
 * and parameter name is derived from the number and name. Reads go through a "find", "list" or
 * "list_no_data" procedure or a plain SELECT, and PopulateVO turns each returned row into a value
 * object by passing every non-null column to PopulateColumn. Writes call the "save", "save_sync"
 * or "delete" procedure. The save paths copy the first parameter's value back into the VO's id, so
 * the subclass has to put its id parameter first.
 */
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using System.Data;
using System.Runtime.InteropServices;

namespace welvolor.dalnetix.Data.Sql
{
    /// <summary>
    /// Tdo is meant to be the concrete subclass itself, so each closed generic type holds its own
    /// static instance.
    /// </summary>
    public abstract class BaseDOgeneric<Tdo, Tvo> : BaseDO where Tdo : BaseDO where Tvo : BaseVO, new()
    {
        /// <summary>
        /// Activator creates this once per closed generic type, which requires Tdo to have a public
        /// parameterless constructor.
        /// </summary>
        private static readonly Tdo instance = Activator.CreateInstance<Tdo>();

        public static Tdo Instance => instance;

        protected static Tdo DataInstance => Instance;

        protected abstract int TableNo { get; }
        protected abstract string TableName { get; }
        protected string IdParamName => $"@ID_{TableNo:0000}";
        protected string TableFullName => $"T{TableNo:0000}_{TableName}";

        public Tvo PopulateVO(DataRow row, bool populateBaseVO = false)
        {
            var vo = new Tvo();
            PopulateVO(vo, row, populateBaseVO);
            return vo;
        }

        public abstract void PopulateColumn(Tvo vo, string columnName, object value);

        /// <summary>
        /// Columns holding DBNull are skipped, so their properties keep whatever value the VO
        /// already had. IsLoaded is set to populateBaseVO, so a VO filled without base fields is
        /// never marked as loaded.
        /// </summary>
        public virtual void PopulateVO(Tvo vo, DataRow dr, bool populateBaseVO = false)
        {
            foreach (DataColumn column in dr.Table.Columns)
            {
                if (dr[column] != DBNull.Value)
                {
                    // For each non-null column, the base fields are filled before the subclass
                    // maps that same column.
                    if (populateBaseVO)
                        populateBaseValueObject(vo, column, dr);
                    PopulateColumn(vo, column.ColumnName, dr[column]);
                }
            }

            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Looks the row up by vo.Id and, on a hit, fills that same object in place. Only the first
        /// row of the first result table is used, and false means that table had no rows.
        /// </summary>
        public bool Find(Tvo vo)
        {
            SqlParameter pa = SqlHelper.createSqlParameter(IdParamName, System.Data.SqlDbType.UniqueIdentifier, vo.Id);
            System.Data.DataSet data = SqlHelper.ExecuteDataset("proc_" + TableFullName + "_find", new SqlParameter[] { pa }, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (data.Tables[0].Rows.Count == 0)
                return false;
            PopulateVO(vo, data.Tables[0].Rows[0], true);
            return true;
        }

        public async Task<bool> FindAsync(Tvo vo)
        {
            SqlParameter pa = SqlHelper.createSqlParameter(IdParamName, System.Data.SqlDbType.UniqueIdentifier, vo.Id);
            System.Data.DataSet data = await SqlHelper.ExecuteDataSetAsync("proc_" + TableFullName + "_find", new SqlParameter[] { pa }, System
                .Data.CommandType.StoredProcedure, COMMAND_TIMEOUT)
                .ConfigureAwait(false);
            // Unlike Find, this also treats a null data set as not found.
            if (data == null || data.Tables[0].Rows.Count == 0)
                return false;
            PopulateVO(vo, data.Tables[0].Rows[0], true);
            return true;
        }

        public bool Delete(Tvo pVO, UserVO pChangeUser)
        {
            return Delete(pVO.Id, pChangeUser.LoginName);
        }

        protected List<SqlParameter> PrepareDeleteParameters(Guid id, string changeUser)
        {
            int count = 2;
            var pa = new List<SqlParameter>(count);
            // SetCount gives the list two entries so the span below can write them by index; the
            // count has to match the number of writes.
            CollectionsMarshal.SetCount(pa, count);

            Span<SqlParameter> paSpan = CollectionsMarshal.AsSpan(pa);
            int i = 0;
            paSpan[i++] = SqlHelper.createSqlParameter(IdParamName, System.Data.SqlDbType.UniqueIdentifier, id);
            // An empty change-user string is sent to the procedure as null.
            paSpan[i++] = SqlHelper.createSqlParameter(string.Concat("@CHANGEUSER_0001"), System.Data.SqlDbType.NVarChar, 50,
                changeUser.Equals("") ? null : changeUser);
            return pa;
        }

        /// <summary>
        /// Returns true whenever the command finishes without throwing; it does not check how many
        /// rows were affected.
        /// </summary>
        public bool Delete(Guid id, string changeUser)
        {
            var pa = PrepareDeleteParameters(id, changeUser);
            SqlHelper.ExecuteNonQuery("proc_" + TableFullName + "_delete", pa, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        public async ValueTask<bool> DeleteAsync(Guid id, string changeUser)
        {
            var pa = PrepareDeleteParameters(id, changeUser);
            await SqlHelper.ExecuteNonQueryAsync("proc_" + TableFullName + "_delete", pa, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT).ConfigureAwait(false);
            return true;
        }

        protected abstract List<SqlParameter> PrepareSaveParameters(Tvo values);

        /// <summary>
        /// The subclass parameters come first and the change user is appended last. Afterwards the
        /// first parameter's value is cast to Guid and stored as the VO's id, which works only if
        /// the subclass puts its InputOutput id parameter at index 0.
        /// </summary>
        public bool Save(Tvo pVO, UserVO pChangeUser)
        {
            var pa = PrepareSaveParameters(pVO);
            pa.Add(SqlHelper.createSqlParameter(string.Concat("@CHANGEUSER_0001"), System.Data.SqlDbType.NVarChar, 50,
                pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_" + TableFullName + "_save", pa, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid)pa[0].Value;
            return true;
        }

        public async Task<bool> SaveAsync(Tvo pVO, UserVO pChangeUser)
        {
            var pa = PrepareSaveParameters(pVO);
            pa.Add(SqlHelper.createSqlParameter(string.Concat("@CHANGEUSER_0001"), System.Data.SqlDbType.NVarChar, 50,
                pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));

            await SqlHelper.ExecuteNonQueryAsync("proc_" + TableFullName + "_save", pa, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT).ConfigureAwait(false);
            pVO.Id = (Guid)pa[0].Value;
            return true;
        }

        /// <summary>
        /// Instead of a single change user, this sends the VO's own created, changed, flag and
        /// origin fields, so the stored audit values are the ones the VO carries.
        /// </summary>
        public bool SyncSave(Tvo pVO)
        {
            var pa = PrepareSaveParameters(pVO);

            pa.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", System.Data.SqlDbType.DateTime, pVO.CreatedDate));
            pa.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", System.Data.SqlDbType.NVarChar, 50, pVO.CreatedUser));
            pa.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", System.Data.SqlDbType.DateTime, pVO.ChangedDate));
            pa.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", System.Data.SqlDbType.NVarChar, 50, pVO.ChangedUser));
            pa.Add(SqlHelper.createSqlParameter("@FLAG_0001", System.Data.SqlDbType.Char, 1, pVO.Flag));
            pa.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", System.Data.SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin)));

            SqlHelper.ExecuteNonQuery("proc_" + this.TableFullName + "_save_sync", pa.ToArray(), System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid)pa[0].Value;
            return true;
        }

        public async Task<bool> SyncSaveAsync(Tvo pVO)
        {
            var pa = PrepareSaveParameters(pVO);

            pa.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", System.Data.SqlDbType.DateTime, pVO.CreatedDate));
            pa.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", System.Data.SqlDbType.NVarChar, 50, pVO.CreatedUser));
            pa.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", System.Data.SqlDbType.DateTime, pVO.ChangedDate));
            pa.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", System.Data.SqlDbType.NVarChar, 50, pVO.ChangedUser));
            pa.Add(SqlHelper.createSqlParameter("@FLAG_0001", System.Data.SqlDbType.Char, 1, pVO.Flag));
            pa.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", System.Data.SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin)));

            await SqlHelper.ExecuteNonQueryAsync("proc_" + this.TableFullName + "_save_sync", pa, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT)
                .ConfigureAwait(false);
            pVO.Id = (Guid)pa[0].Value;
            return true;
        }

        /// <summary>
        /// The row is filled with base fields as well, because SyncSave then sends the VO's
        /// created, changed, flag and origin values.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            Tvo vo = PopulateVO(pData, true);
            return SyncSave(vo);
        }

        public async Task<bool> SyncSaveAsync(DataRow pData)
        {
            Tvo vo = PopulateVO(pData, true);
            return await SyncSaveAsync(vo).ConfigureAwait(false);
        }

        /// <summary>
        /// The returned sequence is lazy: PopulateVO converts the rows only when the sequence is
        /// enumerated, and each new enumeration builds fresh VOs. An empty result gives an empty
        /// list.
        /// </summary>
        public IEnumerable<Tvo> List()
        {
            System.Data.DataSet data = SqlHelper.ExecuteDataset("proc_" + TableFullName + "_list", null, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return data.Tables.Count == 0 || data.Tables[0].Rows.Count == 0
                ? new List<Tvo>()
                : data.Tables[0].Rows.Cast<DataRow>().Select(row => PopulateVO(row, true));
        }

        public IEnumerable<Tvo> ListNoData()
        {
            System.Data.DataSet data = SqlHelper.ExecuteDataset("proc_" + TableFullName + "_list_no_data", null, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return data.Tables.Count == 0 || data.Tables[0].Rows.Count == 0 ?
                new List<Tvo>() :
                data.Tables[0].Rows.Cast<DataRow>().Select(row => PopulateVO(row, true));
        }

        public async Task<IEnumerable<Tvo>> ListAsync()
        {
            var data = await SqlHelper.ExecuteDataSetAsync("proc_" + TableFullName + "_list", null, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT)
                .ConfigureAwait(false);
            return data == null || data.Tables.Count == 0 || data.Tables[0].Rows.Count == 0 ?
                new List<Tvo>() :
                data.Tables[0].Rows.Cast<DataRow>().Select(row => PopulateVO(row, true));
        }

        /// <summary>
        /// This reads every column of the table directly rather than through a procedure, so
        /// PopulateColumn is handed every column name, including ones it does not map.
        /// </summary>
        public IEnumerable<Tvo> ListAll()
        {
            var data = SqlHelper.ExecuteDataset($"SELECT * FROM {TableFullName}", null, System.Data.CommandType.Text, COMMAND_TIMEOUT);
            return data.Tables.Count == 0 || data.Tables[0].Rows.Count == 0 ?
                new List<Tvo>() :
                data.Tables[0].Rows.Cast<DataRow>().Select(row => PopulateVO(row, true));
        }

        public async Task<IEnumerable<Tvo>> ListAllAsync()
        {
            var data = await SqlHelper.ExecuteDataSetAsync($"SELECT * FROM {TableFullName}", null, System.Data.CommandType.Text, COMMAND_TIMEOUT)
                .ConfigureAwait(false);
            return data == null || data.Tables.Count == 0 || data.Tables[0].Rows.Count == 0
                ? new List<Tvo>()
                : data.Tables[0].Rows.Cast<DataRow>().Select(row => PopulateVO(row, true));
        }
    }
}
