/*
 * Loads, saves and deletes one rating header row through stored procedures, and keeps its list of
 * rating items in step by handing that work to RatingItemDO. find reads the header by Id, fills
 * the value object from the first row, then replaces Items with a fresh list. saveUnique writes
 * the header, takes the Id the procedure returns and then saves every item, while delete removes
 * the items before the header. Database NULLs and Guid.Empty stand for each other in both
 * directions.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Report;

namespace TelsaVio.Data.Sql.Report
{
    public class RatingDO : BaseDO
    {
        /// <summary>
        /// Backing field for Instance, created on the first read; the public constructor still lets
        /// callers make separate instances.
        /// </summary>
        private static RatingDO _instance;

        public RatingDO()
        {
        }

        public static RatingDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RatingDO();
                }
                return _instance;
            }
        }

        #region Populate

        public void populateVO(RatingVO vo, DataRow dr)
        {
            this.populateVO(vo, dr, false);
        }

        /// <summary>
        /// Copies only the columns the row's table actually has, so a result set without a column
        /// leaves that property as it was. ID_3400 is cast without a null check and must be a
        /// non-null Guid; the two foreign keys turn DBNull into Guid.Empty, e.g. a NULL
        /// ID_0100_ORGUNIT yields OrgunitId == Guid.Empty.
        /// </summary>
        public void populateVO(RatingVO vo, DataRow dr, bool populateBaseVO)
        {
            // Base fields are filled only on request; find asks for them, the two-argument
            // overload does not.
            if (populateBaseVO)
            {
                this.populateBaseVO(vo, dr);

            }
            foreach (DataColumn dc in dr.Table.Columns)
            {
                switch (dc.ColumnName)
                {
                    case "ID_3400":
                        vo.Id = (Guid) dr[dc];
                        break;
                    case "ID_0023_RATING":
                        vo.RatingId = dr[dc].Equals(DBNull.Value) ? Guid.Empty : (Guid) dr[dc];
                        break;
                    case "ID_0100_ORGUNIT":
                        vo.OrgunitId = dr[dc].Equals(DBNull.Value) ? Guid.Empty : (Guid) dr[dc];
                        break;
                }
            }
        }

        #endregion

        #region Find

        /// <summary>
        /// Returns false and leaves vo untouched when the procedure yields no row; otherwise only
        /// the first row is used, and Items is reloaded from the database, dropping any items vo
        /// already held.
        /// </summary>
        public bool find(RatingVO vo)
        {
            SqlParameter[] sqlParameters = new SqlParameter[1];
            sqlParameters[0] = SqlHelper.createSqlParameter("@Id3400",
                                                            SqlDbType.UniqueIdentifier,
                                                            vo.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3400_RATING_find",
                                                  sqlParameters,
                                                  CommandType.StoredProcedure,
                                                  300);
            if (!ds.Tables[0].Rows.Count.Equals(0))
            {
                this.populateVO(vo, ds.Tables[0].Rows[0], true);
                this.populateItem(vo);
                return true;
            }
            return false;

        }

        /// <summary>
        /// Always returns true; Items becomes the ArrayList from RatingItemDO.list, which is empty
        /// when the header has no items.
        /// </summary>
        private bool populateItem(RatingVO pVo)
        {
            RatingItemDO itemDO = new RatingItemDO();
            pVo.Items = itemDO.list(pVo.Id);
            return true;
        }
        #endregion

        #region Save

        public bool saveUnique(RatingVO pVO, string pLoginName)
        {
            int res = 0;
            SqlParameter[] sqlParameters = new SqlParameter[4];
            sqlParameters[res++] = SqlHelper.createSqlParameter("@ID_3400",
                                                                ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier,
                                                                pVO.Id);
            // Guid.Empty goes out as null, the reverse of populateVO, so an unset rating key
            // round-trips as NULL.
            sqlParameters[res++] = SqlHelper.createSqlParameter("@ID_0023_RATING",
                                                                SqlDbType.UniqueIdentifier,
                                                                pVO.RatingId.Equals(Guid.Empty) ? null : pVO.RatingId);
            sqlParameters[res++] = SqlHelper.createSqlParameter("@ID_0100_ORGUNIT",
                                                                SqlDbType.UniqueIdentifier,
                                                                pVO.OrgunitId.Equals(Guid.Empty) ? null : pVO.OrgunitId);
            // An empty login name is sent as null; pLoginName itself must not be null, since
            // Equals is called on it.
            sqlParameters[res++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001",
                                                                SqlDbType.NVarChar, 50,
                                                                pLoginName.Equals(string.Empty) ? null : pLoginName);

            res = SqlHelper.ExecuteNonQuery("proc_T3400_RATING_saveUnique",
                                            sqlParameters,
                                            CommandType.StoredProcedure,
                                            300);
            // The procedure's output replaces pVO.Id, so a new header has its generated key here,
            // before the items are saved.
            pVO.Id = (Guid) (sqlParameters[0].Value);
            // Items are saved after the header, each with the RatingId it already carries.
            this.saveItemUnique(pVO, pLoginName);
            return true;
        }

        private bool saveItemUnique(RatingVO pVO, string pLoginName)
        {
            RatingItemDO itemDO = new RatingItemDO();
            itemDO.saveListUnique(pVO.Items, pLoginName);
            return true;
        }
        #endregion

        #region Delete

        /// <summary>
        /// Deletes the items held in pVO.Items first, one procedure call each, and the header last;
        /// always returns true.
        /// </summary>
        public bool delete(RatingVO pVO, string pLoginName)
        {
            RatingItemDO itemDO = new RatingItemDO();
            itemDO.deleteList(pVO.Items, pLoginName);

            SqlParameter[] sqlParameters = new SqlParameter[2];
            sqlParameters[0] = SqlHelper.createSqlParameter("@ID_3400",
                                                            SqlDbType.UniqueIdentifier,
                                                            pVO.Id);
            sqlParameters[1] = SqlHelper.createSqlParameter("@CHANGEUSER_0001",
                                                            SqlDbType.NVarChar, 50,
                                                            pLoginName.Equals(string.Empty) ? null : pLoginName);
            SqlHelper.ExecuteNonQuery("proc_T3400_RATING_delete",
                                      sqlParameters,
                                      CommandType.StoredProcedure,
                                      300);
            return true;
        }

        #endregion
    }
}
