/*
 * Maps rows of the T0062 group-link table onto DynFldGrouplinkVO objects, and saves, lists and
 * deletes those links through stored procedures called via SqlHelper. list fetches the links of
 * one group and fills each one with populateVO, attaching the caller's group object.
 * listForParentAndKey fetches links by parent group and key, and uses populateVOWithGroup to build
 * a group from the row's group id column. save and delete pass the change user's login name,
 * sending null in its place when it is empty. Callers reach the class through a lazily created
 * shared instance.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using Serilog;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Values;
using TelsaVio.Core.Values;
using NHibernate.Criterion;

namespace TelsaVio.Data.Sql
{
    public class DynFldGrouplinkDO : BaseDO
    {
        private static DynFldGrouplinkDO _instance;
        /// <summary>
        /// The instance is created on the first read and the same one is returned afterwards.
        /// </summary>
        public static DynFldGrouplinkDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DynFldGrouplinkDO();
                }
                return _instance;
            }
        }

        public DynFldGrouplinkDO()
		{
		}

		public void populateVO(DynFldGrouplinkVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Columns holding DBNull are skipped, so the matching properties keep whatever values the
        /// object already had. When populateBaseVO is true, populateBaseValueObject runs for every
        /// non-null column, not only the two mapped here. IsLoaded ends up equal to populateBaseVO,
        /// so the two-argument overload always leaves it false.
        /// </summary>
        public void populateVO(DynFldGrouplinkVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (dr[col] != DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        this.populateBaseValueObject(vo, col, dr);
                    }
                    switch (col.ColumnName)
                    {
                        case "ID_0062":
                            vo.Id = (Guid)dr[col];
                            break;
                        case "LINKBEKEY_0062":
                            vo.LinkBEKey = dr[col].ToString();
                            break;
                    }
                }
            }
            vo.IsLoaded = populateBaseVO;
        }
        /// <summary>
        /// Works like populateVO without base values, but also reads ID_0060_DFGROUP. It turns that
        /// column into a DynFldGroupVO that carries only the id, parsed from the column's text.
        /// IsLoaded is not changed here.
        /// </summary>
        public void populateVOWithGroup(DynFldGrouplinkVO vo, DataRow dr)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (dr[col] != DBNull.Value)
                {
                    switch (col.ColumnName)
                    {
                        case "ID_0062":
                            vo.Id = (Guid)dr[col];
                            break;
                        case "LINKBEKEY_0062":
                            vo.LinkBEKey = dr[col].ToString();
                            break;
                        case "ID_0060_DFGROUP":
                            vo.Group = new DynFldGroupVO(new Guid(dr[col].ToString()));
                            break;
                    }
                }
            }
        }

        public bool save(DynFldGrouplinkVO pVO, UserVO pChangeUser)
        {
            int index = 0;
            SqlParameter[] parameters = new SqlParameter[4];
            // ID_0062 is passed as InputOutput, but the value the procedure may write back is not
            // copied into pVO by this method.
            parameters[index++] = SqlHelper.createSqlParameter("@ID_0062", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.ValueId);
            parameters[index++] = SqlHelper.createSqlParameter("@ID_0060_DFGROUP", SqlDbType.UniqueIdentifier, pVO.Group.Id);
            parameters[index++] = SqlHelper.createSqlParameter("@LINKBEKEY_0062", SqlDbType.NVarChar, 20, pVO.LinkBEKey);
            // An empty login name is sent as SQL null rather than as an empty string.
            parameters[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            // The method returns true whenever the procedure call completes without throwing,
            // whatever row count it reports.
            index = SqlHelper.ExecuteNonQuery("proc_T0062_DFGROUPLINK_save", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        /// <summary>
        /// Only the first result table is read, and a group with no links yields an empty list. The
        /// items in the ArrayList are DynFldGrouplinkVO objects.
        /// </summary>
        public ArrayList list(DynFldGroupVO pGroupVO)
        {
            ArrayList voList = new ArrayList();

            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@ID_0060_DFGROUP", SqlDbType.UniqueIdentifier, pGroupVO.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0062_DFGROUPLINK_list_for_DFGROUP", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DynFldGrouplinkVO vo = new DynFldGrouplinkVO();
                // The group is attached before population, so each link shares the caller's group
                // object rather than getting one rebuilt from the row.
                vo.Group = pGroupVO;
                populateVO(vo, dr);
                voList.Add(vo);
            }
            return voList;
        }

        /// <summary>
        /// Looks up links under a parent group whose key equals pLinkBEKey. Each link gets its own
        /// group object, built from the id in its row.
        /// </summary>
        public List<DynFldGrouplinkVO> listForParentAndKey(DynFldGroupVO pParentGroup, string pLinkBEKey)
        {
            List<DynFldGrouplinkVO> voList = new List<DynFldGrouplinkVO>();

            SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = SqlHelper.createSqlParameter("@ID_0060_PARENT", SqlDbType.UniqueIdentifier, pParentGroup.Id);
            parameters[1] = SqlHelper.createSqlParameter("@LINKBEKEY_0062", SqlDbType.NVarChar, 20, pLinkBEKey);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0062_DFGROUPLINK_list_for_parent_and_key", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DynFldGrouplinkVO vo = new DynFldGrouplinkVO();
                populateVOWithGroup(vo, dr);
                voList.Add(vo);
            }
            return voList;
        }

        /// <summary>
        /// Identifies the link by pVO.Id alone and returns true whenever the procedure call does
        /// not throw.
        /// </summary>
        public bool delete(DynFldGrouplinkVO pVO, UserVO pChangeUser)
        {
            int index = 0;
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[index++] = SqlHelper.createSqlParameter("@ID_0062", SqlDbType.UniqueIdentifier, pVO.Id);
            parameters[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            index = SqlHelper.ExecuteNonQuery("proc_T0062_DFGROUPLINK_delete", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }
    }
}
