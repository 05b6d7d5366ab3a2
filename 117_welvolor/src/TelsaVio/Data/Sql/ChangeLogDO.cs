/*
 * Reads and writes change-log entries through stored procedures and turns result rows into
 * ChangeLogVO headers and ChangeLogColumnVO details. Each result row carries one changed column
 * together with its header fields. The list methods therefore group rows by ID_9200, and the
 * contract method returns a flat list of columns that point back to their header. populateVO maps
 * header columns by name, while ChangeLogColumnDO.Instance fills the column part of the same row.
 * The save methods send VO fields as parameters and read the identifier back into pVO.Id.
 */
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TelsaVio.Data.Sql
{
    public class ChangeLogDO : BaseDO
    {
        /// <summary>
        /// Created on the first read of Instance and returned on every later read.
        /// </summary>
        private static ChangeLogDO _instance;

        /// <summary>
        /// Private, so Instance is the only way callers can get an object of this class.
        /// </summary>
        private ChangeLogDO()
        {

        }

        public static ChangeLogDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ChangeLogDO();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Rows that share an ID_9200 become one header, found with a linear search of resultList,
        /// so the rows need not be sorted. For example, rows A, A, B give two VOs: A with two
        /// ChangedColumns and B with one.
        /// </summary>
        public List<ChangeLogVO> GetLog(Guid recId)
        {
            List<ChangeLogVO> resultList = new List<ChangeLogVO>();

            var _param1 = SqlHelper.createSqlParameter("@RecId9200", SqlDbType.UniqueIdentifier, recId);
            var _ds = SqlHelper.ExecuteDataset("proc_T9200_CHANGELOG_list", new[] { _param1 }, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in _ds.Tables[0].Rows)
            {
                Guid _id9200 = (Guid)dr["ID_9200"];
                ChangeLogVO _vo = resultList.FirstOrDefault(l => l.Id == _id9200);
                if (_vo == null)
                {
                    _vo = new ChangeLogVO(_id9200);
                    _vo.ChangedColumns = new List<ChangeLogColumnVO>();

                    // Header fields come only from the first row seen for each id. Passing true
                    // also fills the base value fields and sets IsLoaded.
                    populateVO(_vo, dr, true);

                    resultList.Add(_vo);
                }

                ChangeLogColumnVO _column = new ChangeLogColumnVO();
                // The same DataRow supplies the column detail, so each row adds exactly one entry
                // to ChangedColumns.
                ChangeLogColumnDO.Instance.populateVO(_column, dr, true);

                // Back-reference, so a column can reach its header without going through the list.
                _column.ChangeLogVO = _vo;
                _vo.ChangedColumns.Add(_column);
            }

            return resultList;
        }

        /// <summary>
        /// Uses the same grouping as GetLog, but the rows come from a From/To date-range procedure
        /// instead of a record id.
        /// </summary>
        public List<ChangeLogVO> GetLogInstitutionByDate(DateTime from, DateTime to)
        {
            List<ChangeLogVO> resultList = new List<ChangeLogVO>();

            var _param1 = SqlHelper.createSqlParameter("@From", SqlDbType.DateTime, from);
            var _param2 = SqlHelper.createSqlParameter("@To", SqlDbType.DateTime, to);
            var _ds = SqlHelper.ExecuteDataset("proc_T9200_CHANGELOG_listInstByDate", new[] { _param1, _param2 }, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in _ds.Tables[0].Rows)
            {
                Guid _id9200 = (Guid)dr["ID_9200"];
                ChangeLogVO _vo = resultList.FirstOrDefault(l => l.Id == _id9200);
                if (_vo == null)
                {
                    _vo = new ChangeLogVO(_id9200);
                    _vo.ChangedColumns = new List<ChangeLogColumnVO>();

                    populateVO(_vo, dr, true);

                    resultList.Add(_vo);
                }

                ChangeLogColumnVO _column = new ChangeLogColumnVO();
                ChangeLogColumnDO.Instance.populateVO(_column, dr, true);

                _column.ChangeLogVO = _vo;
                _vo.ChangedColumns.Add(_column);
            }

            return resultList;
        }

        /// <summary>
        /// Identical to GetLogInstitutionByDate except for the stored procedure it calls.
        /// </summary>
        public List<ChangeLogVO> GetLogPersonByDate(DateTime from, DateTime to)
        {
            List<ChangeLogVO> resultList = new List<ChangeLogVO>();

            var _param1 = SqlHelper.createSqlParameter("@From", SqlDbType.DateTime, from);
            var _param2 = SqlHelper.createSqlParameter("@To", SqlDbType.DateTime, to);
            var _ds = SqlHelper.ExecuteDataset("proc_T9200_CHANGELOG_listPersByDate", new[] { _param1, _param2 }, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in _ds.Tables[0].Rows)
            {
                Guid _id9200 = (Guid)dr["ID_9200"];
                ChangeLogVO _vo = resultList.FirstOrDefault(l => l.Id == _id9200);
                if (_vo == null)
                {
                    _vo = new ChangeLogVO(_id9200);
                    _vo.ChangedColumns = new List<ChangeLogColumnVO>();

                    populateVO(_vo, dr, true);

                    resultList.Add(_vo);
                }

                ChangeLogColumnVO _column = new ChangeLogColumnVO();
                ChangeLogColumnDO.Instance.populateVO(_column, dr, true);

                _column.ChangeLogVO = _vo;
                _vo.ChangedColumns.Add(_column);
            }

            return resultList;
        }

        /// <summary>
        /// Loops over the columns the row's table actually has. Columns that are missing, DBNull or
        /// unknown to the switch leave the matching property untouched. When populateBaseVO is
        /// true, every non-null column is also offered to populateBaseValueObject.
        /// </summary>
        public void populateVO(ChangeLogVO vo, DataRow dr, bool populateBaseVO = false)
        {

            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    if (populateBaseVO)
                        populateBaseValueObject(vo, dc, dr);

                    switch (dc.ColumnName)
                    {
                        case "ID_9200":
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "TAB_ID_9200":
                            vo.TableId = (int)dr[dc];
                            break;
                        case "REC_ID_9200":
                            vo.RecordId = (Guid)dr[dc];
                            break;
                        case "CHANGETYPE_9200":
                            // Unboxes the stored int straight to the enum. A column of any other
                            // numeric type would throw InvalidCastException here.
                            vo.ChangeType = (ChangeLogVO.ChngType)dr[dc];
                            break;
                        case "CHANGEDATE_9200":
                            // Goes through text, so the column may hold either a DateTime or a
                            // date string. Parse uses the current culture.
                            vo.ChangeDate = DateTime.Parse(dr[dc].ToString());
                            break;
                        case "CHANGEUSER_9200":
                            vo.ChangeUser = dr[dc].ToString();
                            break;
                        case "IDNO1_0012":
                            vo.IdNo1 = dr[dc].ToString();
                            break;
                        // Both column names fill PrintName. If a row has both, the one later in
                        // column order wins.
                        case "PRINTNAME_0010":
                        case "PRINTNAME_0012":
                            vo.PrintName = dr[dc].ToString();
                            break;
                    }
                }
            }

            // Set even when no columns were copied, so it reflects only the flag that was passed.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Sends every header field, including the audit dates and users taken from the VO itself.
        /// The id parameter is InputOutput so the procedure can return the identifier it assigns.
        /// </summary>
        public bool SyncSave(ChangeLogVO pVO)
        {
            var _params = new SqlParameter[]
            {
                SqlHelper.createSqlParameter("@ID_9200", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id),
                SqlHelper.createSqlParameter("@TAB_ID_9200", SqlDbType.Int, pVO.TableId),
                SqlHelper.createSqlParameter("@REC_ID_9200", SqlDbType.UniqueIdentifier, pVO.RecordId),
                SqlHelper.createSqlParameter("@CHANGETYPE_9200", SqlDbType.Int, pVO.ChangeType),
                SqlHelper.createSqlParameter("@CHANGEUSER_9200", SqlDbType.NVarChar, pVO.ChangeUser),
                SqlHelper.createSqlParameter("@CHANGEDATE_9200", SqlDbType.DateTime, pVO.ChangeDate),
                SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate),
                SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser),
                SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate),
                SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser),
                SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag),
                SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin))
            };

            SqlHelper.ExecuteNonQuery("proc_T9200_CHANGELOG_save_sync", _params, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Reads the id back from the first parameter, which must stay at index 0 in the array.
            pVO.Id = (Guid)_params[0].Value;
            return true;
        }

        /// <summary>
        /// Sends only the core fields. The change user comes from pChangeUser.LoginName rather than
        /// the VO, and no date parameters are passed.
        /// </summary>
        public bool Save(ChangeLogVO pVO, UserVO pChangeUser)
        {
            var _params = new List<SqlParameter>();
            _params.Add(SqlHelper.createSqlParameter("@ID_9200", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            _params.Add(SqlHelper.createSqlParameter("@TAB_ID_9200", SqlDbType.Int, pVO.TableId));
            _params.Add(SqlHelper.createSqlParameter("@REC_ID_9200", SqlDbType.UniqueIdentifier, pVO.RecordId));
            _params.Add(SqlHelper.createSqlParameter("@CHANGETYPE_9200", SqlDbType.Int, pVO.ChangeType));
            _params.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, pChangeUser.LoginName));
            _params.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag));
            _params.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin)));

            SqlHelper.ExecuteNonQuery("proc_T9200_CHANGELOG_save", _params, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Reads the id back from the first added parameter, so the order of the Add calls
            // matters.
            pVO.Id = (Guid)_params[0].Value;
            return true;
        }

        /// <summary>
        /// Builds a VO from a raw row and delegates to the VO overload.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                ChangeLogVO _vo = new ChangeLogVO();
                // The VO starts from the parameterless constructor, so Id is set only if the row
                // has a non-null ID_9200.
                populateVO(_vo, pData, true);

                return SyncSave(_vo);
            }
            catch (Exception ex)
            {
                // Attaches the failing row under the "Params" key. The bare throw keeps the
                // original stack trace.
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }

        /// <summary>
        /// Returns columns rather than headers. A header object is reused only while consecutive
        /// rows share ID_9200, so the result depends on the order of the procedure's rows. For
        /// example, rows A, B, A produce three headers, with the two A headers as separate objects.
        /// </summary>
        public List<ChangeLogColumnVO> getCompleteLogForContract(Guid contractId, bool includeCommission)
        {
            var resultList = new List<ChangeLogColumnVO>();

            var _params = new SqlParameter[] {
                SqlHelper.createSqlParameter("@RecId9200", SqlDbType.UniqueIdentifier,contractId)
                ,SqlHelper.createSqlParameter("@includeCommissions", SqlDbType.Bit,includeCommission)
            };
            var _ds = SqlHelper.ExecuteDataset("proc_T9200_CHANGELOG_getCompleteLogForContract", _params, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            ChangeLogVO _tempLogVO = null;
            foreach (DataRow row in _ds.Tables[0].Rows)
            {
                // Compares only with the most recent header, not with every header seen so far.
                if (_tempLogVO == null || _tempLogVO.Id != ((Guid)row["ID_9200"]))
                {
                    ChangeLogVO _vo = new ChangeLogVO();
                    populateVO(_vo, row, true);
                    _tempLogVO = _vo;
                }

                var _vo2 = new ChangeLogColumnVO();
                ChangeLogColumnDO.Instance.populateVO(_vo2, row, true);
                _vo2.ChangeLogVO = _tempLogVO;
                resultList.Add(_vo2);
            }

            return resultList;
        }
    }
}
