/*
 * Loads promo group records through stored procedures and turns each result row into a
 * PromoGroupVO. A lazily created single instance serves every caller. Each list method runs a
 * procedure, walks the first result table and hands each row to populateVO. One path also passes
 * the same row to ProductGroupDO so the group reference is filled from the joined columns. A
 * separate query returns only the product ids promoted for a user, filtered by product group
 * types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using Dalnetix.Core.Dao.Hibernate;

namespace welvolor.dalnetix.Data.Sql
{
    public class PromoGroupDO : BaseDO
    {
        //Singleton
        private PromoGroupDO()
        {
        }


        /// <summary>
        /// Created on first read of Instance and reused afterwards.
        /// </summary>
        private static PromoGroupDO _instance;

        public static PromoGroupDO Instance
        {
            get 
            {
                if (_instance == null)
                    _instance = new PromoGroupDO();

                return _instance;
            }
        }

        #region Populate
        /// <summary>
        /// Walks every column of the row's table and skips DBNull values, so a null column leaves
        /// that property as it was. When populateBaseVO is true, the shared base fields are copied
        /// for each non-null column before the switch runs.
        /// </summary>
        public void populateVO(PromoGroupVO vo, DataRow dr, bool populateBaseVO = false)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    if (populateBaseVO)
                        this.populateBaseValueObject(vo, dc, dr);

                    switch (dc.ColumnName)
                    {
                        case "ID_0610":
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "ID_0607_PRODUCTGROUP":
                            vo.Group = new ProductGroupVO((Guid)dr[dc]);
                            break;
                        case "ID_0100_ORGUNIT":
                            vo.OrgUnit = new OrgUnitVO((Guid)dr[dc]);
                            break;
                        case "ID_3800_PERIOD":
                            vo.Period = new PeriodVO((Guid)dr[dc]);
                            break;
                        case "NAME_0023":
                            vo.TypeName = (string)dr[dc];
                            break;
                    }
                }
            }

            // IsLoaded only records which population mode was used, not whether any column
            // matched.
            vo.IsLoaded = populateBaseVO;
        }
        #endregion
    
        #region Find
        /// <summary>
        /// The org unit list goes to the procedure as one VarChar string built by buildIdListSQL.
        /// No dataset or no table gives null, while a table with zero rows gives an empty list.
        /// </summary>
        public List<PromoGroupVO> list(List<OrgUnitVO> pOrgUnitList, DateTime pDate)
        {
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            sqlParams.Add(SqlHelper.createSqlParameter("@LIST_ID_0100_ORGUNIT", SqlDbType.VarChar, buildIdListSQL<OrgUnitVO>(pOrgUnitList, false)));
            sqlParams.Add(SqlHelper.createSqlParameter("@DATE", SqlDbType.DateTime, pDate));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0610_PROMOGROUP_list_for_OU_and_date", sqlParams.ToArray(), CommandType.StoredProcedure);
            if (ds == null || ds.Tables.Count == 0)
                return null;

            List<PromoGroupVO> newList = new List<PromoGroupVO>();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PromoGroupVO vo = new PromoGroupVO();
                this.populateVO(vo, dr, false);
                // Must run after populateVO, because vo.Group only exists once the
                // ID_0607_PRODUCTGROUP column has created it. The same row is read again to fill
                // in the group's own columns.
                ProductGroupDO.Instance.PopulateVO(vo.Group, dr, false);
                newList.Add(vo);
            }

            return newList;
        }
        /// <summary>
        /// Unlike list, an empty result gives an empty list rather than null. Rows are populated
        /// with base fields, so each item ends with IsLoaded true.
        /// </summary>
        public List<PromoGroupVO> List()
        {
            List<PromoGroupVO> newList = new List<PromoGroupVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0610_PROMOGROUP_WithDetails", null, CommandType.StoredProcedure);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return newList;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PromoGroupVO promoGroup = new PromoGroupVO();
                this.populateVO(promoGroup, dr, true);
                newList.Add(promoGroup);
            }  
          
            return newList;
        }
        #endregion

        public IEnumerable<Guid> GetPromotedProducts(UserVO user, List<Guid> productGroupTypes)
        {
            var parameters = new List<SqlParameter>
            {
                SqlHelper.createSqlParameter(
                    "@ID_0090_USER",
                    SqlDbType.UniqueIdentifier,
                    getParameterValue(user))
            };

            // QueryHelper adds the product group type ids to the same parameter list as the user
            // id.
            QueryHelper.AddIdArrayParam(parameters, "@ProductGroupTypes", productGroupTypes);

            DataSet ds = SqlHelper.ExecuteDataset(
                "proc_T0610_PROMOGROUP_list_products_for_user",
                parameters,
                CommandType.StoredProcedure);

            if (ds == null || ds.Tables.Count == 0)
                return new Guid[0];

            // The Select is deferred, so each enumeration re-reads ID_0600 from the held rows. A
            // row whose value is not a Guid fails only when it is reached.
            return ds.Tables[0].Rows.Cast<DataRow>().Select(row => (Guid)row["ID_0600"]);
        }
    } 
}
