/*
 * Reads preferred-type links between org units and types through stored procedures, and exposes
 * them through the single shared Instance. List(orgUnits) passes all the org units as one string
 * parameter and returns TypeVO rows. List() returns every link row. GetPreferredType looks up one
 * link by its ID. Rows become OrgUnitPreferredTypeVO objects through populateVO, which skips null
 * columns and ignores column names it does not know.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql
{
    public class OrgUnitPreferredTypeDO : BaseDO
    {
        /// <summary>
        /// The private constructor makes this field the only instance.
        /// </summary>
        public static readonly OrgUnitPreferredTypeDO Instance = new OrgUnitPreferredTypeDO();

        private OrgUnitPreferredTypeDO() { }

        /// <summary>
        /// get the list of preferred type, for all orgunits <paramref name="orgUnits"/>
        /// </summary>
        public List<TypeVO> List(List<OrgUnitVO> orgUnits)
        {
            // buildIdListSQL turns the org units into one string, and the procedure receives the
            // whole set as that single parameter.
            var orgUnitList   = buildIdListSQL(orgUnits, false);

            var sqlOrgUnitList      = SqlHelper.createSqlStringParameter("@OrgUnitsArray", -1, orgUnitList);

            var dataSet = SqlHelper.ExecuteDataset("proc_T0104_ORGUNIT_PREFERRED_TYPE_list_by_OrgUnits", new[] {sqlOrgUnitList}, CommandType.StoredProcedure);
            // With no dataset or no tables, the caller gets an empty list rather than null.
            if (dataSet == null || dataSet.Tables.Count == 0)
            {
                return new List<TypeVO>();
            }

            var ret = new List<TypeVO>();
            foreach (DataRow dr in dataSet.Tables[0].Rows)
            {
                // Each row is mapped by TypeDO, so the result holds types rather than link
                // records.
                ret.Add(TypeDO.PopulateVO(dr));
            }
            return ret;
        }

        public List<OrgUnitPreferredTypeVO> List()
        {
            var list = new List<OrgUnitPreferredTypeVO>();
            // The procedure takes no parameters, so null is passed for the parameter array.
            var dataSet = SqlHelper.ExecuteDataset("proc_T0104_ORGUNIT_PREFERRED_TYPE_list", null, CommandType.StoredProcedure);
            if (dataSet == null || dataSet.Tables.Count == 0)
            {
                return list;
            }

            foreach (DataRow dr in dataSet.Tables[0].Rows)
            {
                var vo = new OrgUnitPreferredTypeVO();
                populateVO(vo, dr);
                list.Add(vo);
            }

            return list;
        }

        public OrgUnitPreferredTypeVO GetPreferredType(Guid pPreferredTypeId)
        {
            var sqlParams = new SqlParameter[1];
            sqlParams[0] = SqlHelper.createSqlParameter("@ID_0104", SqlDbType.UniqueIdentifier, pPreferredTypeId);

            var dataSet = SqlHelper.ExecuteDataset("proc_T0104_ORGUNIT_PREFERRED_TYPE_find", sqlParams, CommandType.StoredProcedure);
            // Unlike the list methods, this checks only the row count, and returns null when no
            // link has the given ID.
            if(dataSet.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            var vo = new OrgUnitPreferredTypeVO();
            populateVO(vo, dataSet.Tables[0].Rows[0]);
            return vo;
        }

        public void populateVO(OrgUnitPreferredTypeVO vo, DataRow dr)
        {
            // Columns are visited in table order. A DBNull column is skipped, so the matching
            // property keeps whatever value vo already held.
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] == System.DBNull.Value)
                {
                    // nothing
                }
                else
                {
                    switch (dc.ColumnName)
                    {
                        case "ID_0104":
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "ID_0100_ORGUNIT":
                            vo.OrgUnitId = (Guid)dr[dc];
                            break;
                        case "ID_0023_BEITYPE":
                            vo.TypeId = (Guid)dr[dc];
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }
}
