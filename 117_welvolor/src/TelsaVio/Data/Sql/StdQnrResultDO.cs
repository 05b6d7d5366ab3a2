/*
 * Maps questionnaire result rows between the database and StdQnrResultVO objects, using stored
 * procedures only. The read methods run a procedure through SqlHelper.ExecuteDataset and pass each
 * returned row to populateVO, which copies column values into the object by column name. The write
 * methods build parameter lists, compress the XML data with ZipHelper, and where needed read the
 * row id back from the first parameter. One shared instance is obtained through Instance. SyncSave
 * can follow the row write with a metadata load from the same XML, and any failure in that load is
 * logged and not rethrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Linq;
using Welvolor.Helper.Compression;
using TelsaVio.Core.Values;
using Serilog;

namespace TelsaVio.Data.Sql
{
    public class StdQnrResultDO : BaseDO
    {
        private StdQnrResultDO() { }
        /// <summary>
        /// Created on the first read of Instance; every later read returns the same object.
        /// </summary>
        private static StdQnrResultDO _instance;
        public static StdQnrResultDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new StdQnrResultDO();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Fills only the columns handled in the switch, so IsLoaded ends up false.
        /// </summary>
        public void populateVO(StdQnrResultVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }
        /// <summary>
        /// Loops over every column of the row's table. DBNull columns are skipped, so the object
        /// keeps whatever value it already had for them. Unknown column names fall through the
        /// switch. When populateBaseVO is true, base fields are filled for each non-null column
        /// before the switch, and IsLoaded is set to true at the end.
        /// </summary>
        public void populateVO(StdQnrResultVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    if (populateBaseVO)
                        populateBaseValueObject(vo, dc, dr);
                    switch (dc.ColumnName)
                    {
                        case "ID_0301": vo.Id = (Guid)dr[dc]; break;
                        case "ID_0300_STDQNR":
                            vo.StdQuestionaire = new StdQuestionaireVO((Guid)dr[dc]);
                            break;
                        case "ID_0001_OWNER":
                        // Both owner column names produce an ActivityVO that carries only the id;
                        // the find methods later swap in the caller's owner object.
                        case "ID_0001_OWNER_0301": vo.Owner = new ActivityVO((Guid)dr[dc]); break;
                        // Parses the value's string form, so the text must round-trip under the
                        // current culture.
                        case "DATECREATED_0301": vo.DateCreated = DateTime.Parse(dr[dc].ToString()); break;
                        case "DATECLOSED_0301": vo.DateClosed = DateTime.Parse(dr[dc].ToString()); break;
                        case "COMPLETED_0301":
                            // Casts straight to int, so the column must come back as an int or the
                            // cast throws.
                            vo.IsCompleted = ((int)dr[dc] != 0);
                            break;
                        case "CLOSED_0301": vo.IsClosed = ((int)dr[dc] != 0); break;
                        case "BINARYDATA_0301":
                        case "DATA_0301":
                            // XmlData is read from the text column only when the result set has no
                            // binary column. If both columns are present, the DATA_0301 case does
                            // nothing and the binary column wins. For example, a binary column
                            // that holds DBNull is skipped by the outer check, and XmlData stays
                            // unchanged even if the text column has data.
                            if (!dr.Table.Columns.Contains("BINARYDATA_0301") && dc.ColumnName.Equals("DATA_0301"))
                            {
                                vo.XmlData = dr["DATA_0301"].ToString();
                            }
                            else if (dc.ColumnName.Equals("BINARYDATA_0301"))
                            {
                                if (dr["BINARYDATA_0301"] != null)
                                {
                                    byte[] binary = (byte[])dr["BINARYDATA_0301"];
                                    // The compression format is detected from the bytes
                                    // themselves, then passed to the decompression call.
                                    vo.XmlData = ZipHelper.DecompressString(binary, ZipHelper.GetBinaryFormat(binary));
                                }

                            }
                            break;
                        case "NOTE_TEXT_0301": vo.NoteText = dr[dc].ToString(); break;
                        case "NOTE_RTF_0301": vo.NoteRtf = dr[dc].ToString(); break;
                        case "DATECOMPLETED_0301": vo.DateCompleted = getDateTimeValue(dr[dc]); break;
                    }
                }
            }
            vo.IsLoaded = populateBaseVO;
        }
        /// <summary>
        /// Hleda v databazi radek s id dle vo.
        /// </summary>
        public bool find(StdQnrResultVO vo)
        {
            // Looks up by vo.Id. Only the first returned row is used. When no row comes back, the
            // method returns false and vo is not touched.
            SqlParameter[] sqlParam = new SqlParameter[1];
            sqlParam[0] = createSqlParameter("@ID_0301", SqlDbType.UniqueIdentifier, vo.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0301_STDQNRRESULT_find", sqlParam, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0) return false;
            populateVO(vo, ds.Tables[0].Rows[0], true);
            return true;
        }

        /// <summary>
        /// Hleda v databazi radek se zadanym Owner id.
        /// </summary>
        public bool findByOwner(StdQnrResultVO pVo)
        {
            // Uses the object's own Owner and no questionnaire filter.
            return findByOwner(pVo, pVo.Owner);
        }

        /// <summary>
        /// Hleda v databazi radky se zadanym Owner id.
        /// </summary>
        public bool findByOwner(StdQnrResultVO pVo, ActivityVO pOwnerVO, StdQuestionaireVO pQuestionaire = null)
        {
            // Uses the same procedure as findAllForOwner; here the questionnaire parameter can
            // narrow the search, and only the first row is used.
            SqlParameter[] sqlParam = new SqlParameter[2];
            sqlParam[0] = createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pOwnerVO.Id);
            sqlParam[1] = createSqlParameter("@ID_0300_STDQNR", SqlDbType.UniqueIdentifier, getParameterValue(pQuestionaire));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0301_STDQNRRESULT_find_by_Owner", sqlParam, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0) return false;
            populateVO(pVo, ds.Tables[0].Rows[0], true);
            // Replaces the id-only owner built in populateVO with the caller's ActivityVO when the
            // two differ.
            if (pVo.Owner != pOwnerVO)
                pVo.Owner = pOwnerVO;
            return true;
        }

        /// <summary>
        /// zapise radek v databazi a do VO vlozi Id vracene procedurou.
        /// </summary>
        public bool save(StdQnrResultVO pVO, UserVO pChangeUser, bool pChangeLog)
        {
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            // Id is InputOutput so the procedure can send back the row id, which is read after the
            // call.
            sqlParams.Add(createSqlParameter("@ID_0301", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            sqlParams.Add(createSqlParameter("@ID_0300_STDQNR", SqlDbType.UniqueIdentifier, pVO.StdQuestionaire.Id));
            sqlParams.Add(createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pVO.Owner.Id));
            // DateTime.MinValue means "no date" and is sent as a database null.
            sqlParams.Add(createSqlParameter("@DATECLOSED_0301", SqlDbType.DateTime, (pVO.DateClosed == DateTime.MinValue ? null : pVO.DateClosed)));
            sqlParams.Add(createSqlParameter("@DATECOMPLETED_0301", SqlDbType.DateTime, getParameterValue(pVO.DateCompleted)));
            sqlParams.Add(createSqlParameter("@COMPLETED_0301", SqlDbType.Int, pVO.IsCompleted ? 1 : 0));
            sqlParams.Add(createSqlParameter("@CLOSED_0301", SqlDbType.Int, pVO.IsClosed ? 1 : 0));
            // Sends the XML both as text and, below, compressed into the binary column.
            sqlParams.Add(createSqlParameter("@DATA_0301", SqlDbType.NText, pVO.XmlData));
            byte[] hlp = ZipHelper.CompressString(pVO.XmlData);
            sqlParams.Add(createSqlParameter("@BINARYDATA_0301", SqlDbType.Image, hlp));
            // Empty notes and an empty login name are stored as null. NoteText, NoteRtf and
            // LoginName must not be null themselves, because Equals is called on them.
            sqlParams.Add(createSqlParameter("@NOTE_TEXT_0301", SqlDbType.NText, pVO.NoteText.Equals("") ? null : pVO.NoteText));
            sqlParams.Add(createSqlParameter("@NOTE_RTF_0301", SqlDbType.NText, pVO.NoteRtf.Equals("") ? null : pVO.NoteRtf));
            sqlParams.Add(createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            sqlParams.Add(createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog));

            SqlHelper.ExecuteNonQuery("proc_T0301_STDQNRRESULT_save", sqlParams, CommandType.StoredProcedure,COMMAND_TIMEOUT);
            // Reads the id back from the InputOutput parameter; the cast expects the procedure to
            // leave a non-null Guid there.
            pVO.Id = (Guid)sqlParams[0].Value;
            return true;
        }

        #region Sync Save

        private static readonly ILogger Log = Serilog.Log.ForContext<StdQnrResultDO>();

        /// <summary>
        /// Metadata is saved only when saveXmlMetadata is set and the row save returned true, which
        /// it does whenever it completes without throwing.
        /// </summary>
        public bool SyncSave(StdQnrResultVO pVO, bool saveXmlMetadata)
        {
            var result = SyncSave(pVO);
            if (result && saveXmlMetadata)
            {
                SaveMetadata(pVO.Id, pVO.XmlData);
            }
            return result;
        }

        /// <summary>
        /// Sends the XML as an unbounded nvarchar (size -1) to the metadata procedure, with a
        /// 600-second timeout instead of COMMAND_TIMEOUT. Exceptions are logged and swallowed, so
        /// the caller cannot tell whether the load failed.
        /// </summary>
        public void SaveMetadata(Guid kzId, string xmlData)
        {
            try
            {
                var sqlParams = new[]
                {
                    createSqlParameter("@T0301_ID", SqlDbType.UniqueIdentifier, kzId),
                    createSqlParameter("@doc1", SqlDbType.NVarChar, -1, xmlData)
                };
                var count = SqlHelper.ExecuteNonQuery("dbo.proc_T0302_STQQMETADATA_load_from_xml", sqlParams, CommandType.StoredProcedure,600);
                // Logs the value returned by ExecuteNonQuery together with the result id.
                Log.Debug("Zapsano {0} otazek pro KZ: '{1}'", count, kzId);
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
            }
        }

        /// <summary>
        /// Unlike save, it also sends the creation date and the audit fields taken from the VO
        /// itself (created and changed date and user, flag, origin), instead of a change user and
        /// change-log flag. It calls the separate sync procedure.
        /// </summary>
        public bool SyncSave(StdQnrResultVO pVO)
        {
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            sqlParams.Add(createSqlParameter("@ID_0301", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            sqlParams.Add(createSqlParameter("@ID_0300_STDQNR", SqlDbType.UniqueIdentifier, pVO.StdQuestionaire.Id));
            sqlParams.Add(createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pVO.Owner.Id));
            sqlParams.Add(createSqlParameter("@DATECREATED_0301", SqlDbType.DateTime, (pVO.DateCreated == DateTime.MinValue ? null : pVO.DateCreated)));
            sqlParams.Add(createSqlParameter("@DATECLOSED_0301", SqlDbType.DateTime, (pVO.DateClosed == DateTime.MinValue ? null : pVO.DateClosed)));
            sqlParams.Add(createSqlParameter("@COMPLETED_0301", SqlDbType.Int, pVO.IsCompleted ? 1 : 0));
            sqlParams.Add(createSqlParameter("@CLOSED_0301", SqlDbType.Int, pVO.IsClosed ? 1 : 0));
            // Because the text column is null, populateVO later reads this row's XML only from the
            // binary column.
            sqlParams.Add(createSqlParameter("@DATA_0301", SqlDbType.NText, System.DBNull.Value));  //save to binary data field

            byte[] hlp = Welvolor.Helper.Compression.ZipHelper.CompressString(pVO.XmlData);
            sqlParams.Add(createSqlParameter("@BINARYDATA_0301", SqlDbType.Image, hlp));


            sqlParams.Add(createSqlParameter("@NOTE_TEXT_0301", SqlDbType.NText, pVO.NoteText.Equals("") ? null : pVO.NoteText));
            sqlParams.Add(createSqlParameter("@NOTE_RTF_0301", SqlDbType.NText, pVO.NoteRtf.Equals("") ? null : pVO.NoteRtf));
            sqlParams.Add(createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate));
            sqlParams.Add(createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser));
            sqlParams.Add(createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate));
            sqlParams.Add(createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser));
            sqlParams.Add(createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag));
            // Origin is sent as a single character, converted by the VO.
            sqlParams.Add(createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin)));
             sqlParams.Add(createSqlParameter("@DATECOMPLETED_0301", SqlDbType.DateTime, getParameterValue(pVO.DateCompleted)));

            SqlHelper.ExecuteNonQuery("proc_T0301_STDQNRRESULT_save_sync", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid)sqlParams[0].Value;
            return true;
        }

        #endregion


        /// <summary>
        /// Odstraneni radku v databazi.
        /// </summary>
        public bool delete(StdQnrResultVO pVO, UserVO pChangeUser, bool pChangeLog)
        {
            // The counter fills the three parameters in the order the procedure receives them.
            int i = 0;
            SqlParameter[] sqlParams = new SqlParameter[3];
            sqlParams[i++] = createSqlParameter("@ID_0301", SqlDbType.UniqueIdentifier, pVO.Id);
            sqlParams[i++] = createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            sqlParams[i++] = createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);
            SqlHelper.ExecuteNonQuery("proc_T0301_STDQNRRESULT_delete", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Returns true whenever the call returns; no row count is checked.
            return true;
        }

        /// <summary>
        /// Uzavre vysledek dotazniku.
        /// </summary>
        public bool close(StdQnrResultVO pVO, UserVO pChangeUser, bool pChangeLog)
        {
            int i = 0;
            SqlParameter[] sqlParams = new SqlParameter[3];
            sqlParams[i++] = createSqlParameter("@ID_0301", SqlDbType.UniqueIdentifier, pVO.Id);
            sqlParams[i++] = createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            sqlParams[i++] = createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);
            SqlHelper.ExecuteNonQuery("proc_T0301_STDQNRRESULT_close", sqlParams, CommandType.StoredProcedure,COMMAND_TIMEOUT);
            // The id is copied back from the first parameter, the same as in save.
            pVO.Id = (Guid)sqlParams[0].Value;
            return true;
        }

        /// <summary>
        /// Nacte vsechny radky s danym Owner Id.
        /// </summary>
        public ArrayList findAllForOwner(ActivityVO pOwnerVO)
        {
            // Passes a null questionnaire so that every result of the owner is returned, each as a
            // new VO. No rows gives an empty list.
            ArrayList al = new ArrayList();
            SqlParameter[] sqlParam = new SqlParameter[2];
            sqlParam[0] = createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pOwnerVO.Id);
            sqlParam[1] = createSqlParameter("@ID_0300_STDQNR", SqlDbType.UniqueIdentifier, null);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0301_STDQNRRESULT_find_by_Owner", sqlParam, CommandType.StoredProcedure,COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                StdQnrResultVO vo = new StdQnrResultVO();
                populateVO(vo, dr, true);
                if (vo.Owner != pOwnerVO)
                    vo.Owner = pOwnerVO;
                al.Add(vo);
            }
            return al;
        }

        /// <summary>
        /// Passes the reference object id, the user id, an upper date bound and a row count; the
        /// selection and its limit are left to the procedure.
        /// </summary>
        public IEnumerable<StdQnrResultVO> FindPreviousQuestionaires(Guid refObjId, DateTime dateTo, Guid userId, int numberOfRows)
        {
            List<StdQnrResultVO> result = new List<StdQnrResultVO>();
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            sqlParams.Add(createSqlParameter("@ID_0001_REFBE", SqlDbType.UniqueIdentifier, refObjId));
            sqlParams.Add(createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, userId));
            sqlParams.Add(createSqlParameter("@DATE_TO", SqlDbType.DateTime, dateTo));
            sqlParams.Add(createSqlParameter("@ROW_NO", SqlDbType.Int, numberOfRows));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0301_STDQNRRESULT_find_previous_qnrs", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Returns the empty list early when no rows come back; each row otherwise becomes a
            // fully loaded VO.
            if (ds.Tables[0].Rows.Count == 0)
                return result;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                StdQnrResultVO vo = new StdQnrResultVO();
                populateVO(vo, dr, true);
                result.Add(vo);
            }
            return result;
        }
    }
}
