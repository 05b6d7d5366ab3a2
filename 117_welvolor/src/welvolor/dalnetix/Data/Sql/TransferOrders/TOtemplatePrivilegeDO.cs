/*
 * Reads transfer-order template privilege records through stored procedures and maps each result
 * row onto a TOTemplatePrivilegeVO. The constructor is private, so the class creates its own
 * shared object through Instance, though the setter can still replace it. Both list methods run a
 * procedure and send each row through the private populateVO with base fields included.
 */
namespace welvolor.dalnetix.Data.Sql.TransferOrders
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using TelsaVio.Data.Sql;
    using Microsoft.Data.SqlClient;
    using welvolor.dalnetix.Core.Values.TransferOrder;

    public class TOtemplatePrivilegeDO : BaseDO
    {
        private static TOtemplatePrivilegeDO _instance;

        private TOtemplatePrivilegeDO() : base()
        {
        }

        /// <summary>
        /// Builds the shared object on first read if none is set; any value assigned through the
        /// setter is returned from then on.
        /// </summary>
        public static TOtemplatePrivilegeDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TOtemplatePrivilegeDO();
                }
                return _instance;
            }

            set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// Copies the privilege id, template id and group id as raw Guids. Null columns are skipped
        /// and unknown columns are ignored. IsLoaded is set to populateBaseVO.
        /// </summary>
        private void populateVO(TOTemplatePrivilegeVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] == DBNull.Value)
                {
                    continue;
                }

                if (populateBaseVO)
                {
                    populateBaseValueObject(vo, dc, dr);
                }

                switch (dc.ColumnName)
                {
                    case "ID_0655":
                        vo.Id = (System.Guid)dr[dc];
                        break;
                    case "ID_0650_TOTEMPLATE":
                        vo.TemplateId = (System.Guid)dr[dc];
                        break;
                    case "ID_0092_GROUP":
                        vo.GroupId = (System.Guid)dr[dc];
                        break;
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Returns one populated object per row, or an empty list when there are no rows.
        /// </summary>
        public List<TOTemplatePrivilegeVO> List()
        {
            List<TOTemplatePrivilegeVO> retVal = new List<TOTemplatePrivilegeVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0655_TOTEMPLATE_PRIVILEGE_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return retVal;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TOTemplatePrivilegeVO vo = new TOTemplatePrivilegeVO();
                populateVO(vo, dr, true);
                retVal.Add(vo);
            }

            return retVal;
        }

        public List<TOTemplatePrivilegeVO> ListByDate(DateTime? from, DateTime? to)
        {
            List<TOTemplatePrivilegeVO> retVal = new List<TOTemplatePrivilegeVO>();

            SqlParameter[] param = new SqlParameter[2];
            param[0] = SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, from);
            param[1] = SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, to);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0655_TOTEMPLATE_PRIVILEGE_list_by_date", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return retVal;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TOTemplatePrivilegeVO vo = new TOTemplatePrivilegeVO();
                populateVO(vo, dr, true);
                retVal.Add(vo);
            }

            return retVal;
        }
        
    }
}
