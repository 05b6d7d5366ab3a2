/*
 * Maps rating item rows, each holding a month, a frequency and five limit values under a rating
 * header, to and from RatingItemVO through stored procedures. list reads all items of one header
 * and builds value objects with populateVO. saveUnique and delete handle one item, and
 * saveListUnique and deleteList apply them to every element of an ArrayList in order. RatingDO
 * calls list, saveListUnique and deleteList when it finds, saves or deletes a header. NULLs read
 * from the database become 0 or Guid.Empty, and only an empty RatingId is sent back as null.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Report;

namespace TelsaVio.Data.Sql.Report
{
    public class RatingItemDO : BaseDO
    {
        /// <summary>
        /// Backing field for Instance, created lazily on first access; other code can still
        /// construct its own instances.
        /// </summary>
        private static RatingItemDO _instance;

        public RatingItemDO()
        {
        }

        public static RatingItemDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RatingItemDO();
                }
                return _instance;
            }
        }

        #region Populate

        public void populateVO(RatingItemVO vo, DataRow dr)
        {
            this.populateVO(vo, dr, false);
        }

        /// <summary>
        /// Reads only the columns present in the row's table. ID_3401 must be a non-null Guid. The
        /// numeric casts unbox, so the column types must match exactly: MONTH_3401 and
        /// FREQUENCY_3401 must arrive as Int32 and the LIMIT columns as Single (SQL real); a value
        /// that arrives as Double throws InvalidCastException.
        /// </summary>
        public void populateVO(RatingItemVO vo, DataRow dr, bool populateBaseVO)
        {
            if (populateBaseVO)
            {
                this.populateBaseVO(vo, dr);

            }
            foreach (DataColumn dc in dr.Table.Columns)
            {
                switch (dc.ColumnName)
                {
                    case "ID_3401":
                        vo.Id = (Guid) dr[dc];
                        break;
                    case "ID_3400_RATING":
                        vo.RatingId = dr[dc].Equals(DBNull.Value) ? Guid.Empty : (Guid) dr[dc];
                        break;
                    case "MONTH_3401":
                        // NULL becomes 0 here and in the limits below, so after loading, a NULL
                        // month and a stored 0 look the same; on save, both go out as 0, not NULL.
                        vo.Month = dr[dc].Equals(DBNull.Value) ? 0 : (int) dr[dc];
                        break;
                    case "FREQUENCY_3401":
                        vo.Frequency = dr[dc].Equals(DBNull.Value) ? 0 : (int)dr[dc];
                        break;
                    case "LIMIT_5_3401":
                        vo.Limit5 = dr[dc].Equals(DBNull.Value) ? 0 : (float)dr[dc];
                        break;
                    case "LIMIT_4_3401":
                        vo.Limit4 = dr[dc].Equals(DBNull.Value) ? 0 : (float)dr[dc];
                        break;
                    case "LIMIT_3_3401":
                        vo.Limit3 = dr[dc].Equals(DBNull.Value) ? 0 : (float)dr[dc];
                        break;
                    case "LIMIT_2_3401":
                        vo.Limit2 = dr[dc].Equals(DBNull.Value) ? 0 : (float)dr[dc];
                        break;
                    case "LIMIT_1_3401":
                        vo.Limit1 = dr[dc].Equals(DBNull.Value) ? 0 : (float)dr[dc];
                        break;
                }
            }
        }

        #endregion

        #region Save

        public bool saveUnique(RatingItemVO pVO, string pLoginName)
        {
            int res = 0;
            SqlParameter[] sqlParameters = new SqlParameter[10];
            sqlParameters[res++] = SqlHelper.createSqlParameter("@ID_3401",
                                                                ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier,
                                                                pVO.Id);
            // Only the header key maps Guid.Empty to null; Month, Frequency and the limits are
            // sent as they are, including 0.
            sqlParameters[res++] = SqlHelper.createSqlParameter("@ID_3400_RATING",
                                                                SqlDbType.UniqueIdentifier,
                                                                pVO.RatingId.Equals(Guid.Empty) ? null : pVO.RatingId);
            sqlParameters[res++] = SqlHelper.createSqlParameter("@MONTH_3401",
                                                                SqlDbType.Int, pVO.Month);
            sqlParameters[res++] = SqlHelper.createSqlParameter("@FREQUENCY_3401",
                                                                SqlDbType.Int, pVO.Frequency);
            // Limits are sent as SqlDbType.Real, matching the Single cast used when reading them.
            sqlParameters[res++] = SqlHelper.createSqlParameter("@LIMIT_5_3401",
                                                                SqlDbType.Real, pVO.Limit5);
            sqlParameters[res++] = SqlHelper.createSqlParameter("@LIMIT_4_3401",
                                                                SqlDbType.Real, pVO.Limit4);
            sqlParameters[res++] = SqlHelper.createSqlParameter("@LIMIT_3_3401",
                                                                SqlDbType.Real, pVO.Limit3);
            sqlParameters[res++] = SqlHelper.createSqlParameter("@LIMIT_2_3401",
                                                                SqlDbType.Real, pVO.Limit2);
            sqlParameters[res++] = SqlHelper.createSqlParameter("@LIMIT_1_3401",
                                                                SqlDbType.Real, pVO.Limit1);
            // An empty login name goes out as null; a null pLoginName throws at Equals.
            sqlParameters[res++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001",
                                                                SqlDbType.NVarChar, 50,
                                                                pLoginName.Equals(string.Empty) ? null : pLoginName);

            res = SqlHelper.ExecuteNonQuery("proc_T3401_RATING_ITEM_saveUnique",
                                            sqlParameters,
                                            CommandType.StoredProcedure,
                                            300);
            // Writes the key returned by the procedure back into pVO, so a new item has its
            // generated Id once this returns.
            pVO.Id = (Guid)(sqlParameters[0].Value);
            return true;
        }
        #endregion

        #region Delete

        /// <summary>
        /// Removes one item by Id, passing the login name as saveUnique does; always returns true.
        /// </summary>
        public bool delete(RatingItemVO pVO, string pLoginName)
        {
            SqlParameter[] sqlParameters = new SqlParameter[2];
            sqlParameters[0] = SqlHelper.createSqlParameter("@ID_3401",
                                                            SqlDbType.UniqueIdentifier,
                                                            pVO.Id);
            sqlParameters[1] = SqlHelper.createSqlParameter("@CHANGEUSER_0001",
                                                            SqlDbType.NVarChar, 50,
                                                            pLoginName.Equals(string.Empty) ? null : pLoginName);
            SqlHelper.ExecuteNonQuery("proc_T3401_RATING_ITEM_delete",
                                      sqlParameters,
                                      CommandType.StoredProcedure,
                                      300);
            return true;
        }

        #endregion

        /// <summary>
        /// Returns a new ArrayList of RatingItemVO, one per row of the first result table, in the
        /// order the procedure returns them, and an empty list when the header has none. Base
        /// fields are not populated, since the two-argument populateVO is used.
        /// </summary>
        public ArrayList list(Guid pId3400)
        {
            ArrayList al = new ArrayList();
            SqlParameter[] sqlParameters = new SqlParameter[1];
            sqlParameters[0] = SqlHelper.createSqlParameter("@Id3400",
                                                            SqlDbType.UniqueIdentifier,
                                                            pId3400);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3401_RATING_ITEM_list",
                                                  sqlParameters,
                                                  CommandType.StoredProcedure,
                                                  300);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                RatingItemVO vo = new RatingItemVO();
                this.populateVO(vo, dr);
                al.Add(vo);
            }
            return al;
        }


        /// <summary>
        /// Saves each element in list order. The foreach casts each element to RatingItemVO, so any
        /// other element type throws InvalidCastException, leaving the items before it already
        /// saved. Each item's Id is updated in place by saveUnique.
        /// </summary>
        public bool saveListUnique(ArrayList al, string pLoginName)
        {
            foreach (RatingItemVO vo in al)
            {
                this.saveUnique(vo, pLoginName);
            }
            return true;
        }

        /// <summary>
        /// Follows the same pattern for deletion: one procedure call per element, stopping at the
        /// first exception with the earlier deletions already done.
        /// </summary>
        public bool deleteList(ArrayList al, string pLoginName)
        {
            foreach (RatingItemVO vo in al)
            {
                this.delete(vo, pLoginName);
            }
            return true;
        }
    }
}
