/*
 * Maps the table that ties expense diary periods to org units with validity dates, on
 * BaseDOgeneric like the other generic mappers, and adds two queries by period. findByEDPeriod
 * fills only this table's columns. findByEDPeriodWithDetails also fills the referenced period and
 * org unit from the same joined row, through the singletons of their own DOs. Both return an empty
 * list when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Data;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using TelsaVio.Data.Sql.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary
{
    public class EDPeriodOrgUnitDO : BaseDOgeneric<EDPeriodOrgUnitDO, EDPeriodOrgUnitVO>
    {
        protected override int TableNo { get { return 3017; } }

        protected override string TableName { get { return "EDPERIODORGUNIT"; } }

        /// <summary>
        /// The validity columns are cast straight to DateTime, and the two references become
        /// key-only VOs.
        /// </summary>
        public override void PopulateColumn(EDPeriodOrgUnitVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_3017":
                    vo.Id = (Guid)value;
                    break;
                case "ID_3001_EDPERIOD":
                    vo.EDPeriod = new TelsaVio.Core.Values.Finance.ExpenseDiary.PeriodVO((Guid)value);
                    break;
                case "ID_0100_ORGUNIT":
                    vo.OrgUnit = new OrgUnitVO((Guid)value);
                    break;
                case "VALIDFROM_3017":
                    vo.ValidFrom = (DateTime)value;
                    break;
                case "VALIDTO_3017":
                    vo.ValidTo = (DateTime)value;
                    break;
            }
        }

        /// <summary>
        /// The Id is InputOutput, so a value the procedure writes back can be read after execution;
        /// both validity dates are sent as they are.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(EDPeriodOrgUnitVO values)
        {
            return new List<SqlParameter>()
            {
                SqlHelper.createSqlParameter("@ID_3017", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@ID_3001_EDPERIOD", SqlDbType.UniqueIdentifier, getParameterValue(values.EDPeriod)),
                SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, getParameterValue(values.OrgUnit)),
                SqlHelper.createSqlParameter("@VALIDFROM_3017", SqlDbType.DateTime, values.ValidFrom),
                SqlHelper.createSqlParameter("@VALIDTO_3017", SqlDbType.DateTime, values.ValidTo)
            };
        }

        /// <summary>
        /// Each row carries period and org unit columns next to this table's own, so one call
        /// yields fully populated links.
        /// </summary>
        public List<EDPeriodOrgUnitVO> findByEDPeriodWithDetails(Guid EDPeriodID)
        {
            List<EDPeriodOrgUnitVO> list = new List<EDPeriodOrgUnitVO>();
            int index = 0;
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[index++] = SqlHelper.createSqlParameter("@ID_3001_EDPERIOD", SqlDbType.UniqueIdentifier, EDPeriodID);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3017_EDPERIODORGUNIT_findByEDPeriodWithDetails", parameters);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                EDPeriodOrgUnitVO vo = new EDPeriodOrgUnitVO();
                // This must run first: it creates vo.EDPeriod and vo.OrgUnit from the key columns,
                // and the next two calls fill those same objects in place.
                this.PopulateVO(vo, dr, false);
                TelsaVio.Data.Sql.Finance.ExpenseDiary.PeriodDO.Instance.populateVO(vo.EDPeriod, dr);
                OrgUnitDO.Instance.populateVO(vo.OrgUnit, dr);
                list.Add(vo);
            }

            return list;
        }

        /// <summary>
        /// Fills only this table's columns, so EDPeriod and OrgUnit stay key-only references.
        /// </summary>
        public List<EDPeriodOrgUnitVO> findByEDPeriod(Guid EDPeriodID)
        {
            List<EDPeriodOrgUnitVO> list = new List<EDPeriodOrgUnitVO>();
            int index = 0;
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[index++] = SqlHelper.createSqlParameter("@ID_3001_EDPERIOD", SqlDbType.UniqueIdentifier, EDPeriodID);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3017_EDPERIODORGUNIT_findByEDPERIOD", parameters);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                EDPeriodOrgUnitVO vo = new EDPeriodOrgUnitVO();
                this.PopulateVO(vo, dr, false);
                list.Add(vo);
            }

            return list;
        }
    }
}
