/*
 * Reads cost-center parent/child relations from the COSTCENTERTREE table. PopulateColumn maps each
 * result column onto a CostCenterRelationVO. List runs a stored procedure for one cost center and
 * turns every returned row into such an object through the base class's PopulateVO. Saving is not
 * supported, because asking for save parameters throws.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values.Finance;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Data.Sql;
using System.Data;
using Microsoft.Data.SqlClient;


namespace welvolor.dalnetix.Data.Sql.Finance
{
    public class CostCenterRelationDO : BaseDOgeneric<CostCenterRelationDO, CostCenterRelationVO>
    {
        #region to implement

        #region BaseDOgeneric

        /// <summary>
        /// The 703 returned here also appears as the suffix of this table's own column names below,
        /// such as ID_0703 and VALIDTO_0703.
        /// </summary>
        protected override int TableNo
        {
            get { return 703; }
        }

        protected override string TableName
        {
            get { return "COSTCENTERTREE"; }
        }

        /// <summary>
        /// Unknown column names fall to the default branch and are ignored. The parent and child
        /// cost centers are built from their ids only, so no other cost-center data comes from this
        /// row.
        /// </summary>
        public override void PopulateColumn(CostCenterRelationVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0703":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0700_PARENT":
                    vo.ParentCC = new CostCenterVO((Guid)value);
                    break;
                case "ID_0700_CHILD":
                    vo.ChildCC = new CostCenterVO((Guid)value);
                    break;
                case "VALIDFROM_0703":
                    vo.ValidFrom = getDateTimeValue(value);
                    break;
                case "VALIDTO_0703":
                    vo.ValidTo = getDateTimeValue(value);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Any request for save parameters ends in NotSupportedException, so relations can only be
        /// read through this class.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(CostCenterRelationVO values)
        {
            throw new NotSupportedException();
        }

        #endregion
        #endregion

        public List<CostCenterRelationVO> List(Guid pCostCenterId)
        {
            List<CostCenterRelationVO> rList = new List<CostCenterRelationVO>();

            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(SqlHelper.createSqlParameter("@ID_0700_PARENT", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pCostCenterId)));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0703_COSTCENTERTREE_list_for_center", paramList, CommandType.StoredProcedure, COMMAND_TIMEOUT);


            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CostCenterRelationVO vo = new CostCenterRelationVO();
                PopulateVO(vo, dr, true);
                rList.Add(vo);
            }
            return rList;
        }
    }
}
