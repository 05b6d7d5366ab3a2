/*
 * Maps rows of the warehouse transaction target table onto WhTransactionTargetVO objects and
 * builds the parameters used to save them. The overrides supply the generic base with the table
 * number and name, a per-column mapping and the save parameter list. A target row can link a
 * transaction to a warehouse, person, institution and activity. Each link is held as a VO built
 * only from its Guid.
 */
using TelsaVio.Data.Sql;
using dalnetix.Core.Values.Warehouse;
using System;
using System.Collections.Generic;
using System.Data;
using welvolor.dalnetix.Data.Sql;
using Microsoft.Data.SqlClient;

namespace dalnetix.Data.Sql.Warehouse
{
    public class WhTransactionTargetDO : BaseDOgeneric<WhTransactionTargetDO, WhTransactionTargetVO>
    {
        /// <summary>
        /// Table number and name are given separately as two overrides.
        /// </summary>
        protected override int TableNo { get { return 3712; } }

        protected override string TableName { get { return "WHTRANTARGET"; } }

        /// <summary>
        /// Sets one VO field from one column value. Every referenced entity becomes a new VO
        /// holding only its id, and unknown column names fall through to the default case and are
        /// ignored.
        /// </summary>
        public override void PopulateColumn(WhTransactionTargetVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_3712":
                    vo.Id = (Guid)value;
                    break;
                case "ID_3710_WHTRANSACTION":
                    vo.Transaction = new WarehouseTransactionVO((Guid)value);
                    break;
                case "ID_3700_WAREHOUSE":
                    vo.Warehouse = new WarehouseVO((Guid)value);
                    break;
                case "ID_0010_PERSON":
                    vo.Person = new TelsaVio.Core.Values.PersonVO((Guid)value);
                    break;
                case "ID_0012_INSTITUTION":
                    vo.Institution = new TelsaVio.Core.Values.InstitutionVO((Guid)value);
                    break;
                case "ID_0200_ACTIVITY":
                    vo.Activity = new TelsaVio.Core.Values.ActivityVO((Guid)value);
                    break;
                default:
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(WhTransactionTargetVO values)
        {
            return new List<SqlParameter>()
            {
                SqlHelper.createSqlParameter("@ID_3712", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier,  values.Id),
                SqlHelper.createSqlParameter("@ID_3710_WHTRANSACTION", SqlDbType.UniqueIdentifier,  getParameterValue(values.Transaction)),
                SqlHelper.createSqlParameter("@ID_3700_WAREHOUSE", SqlDbType.UniqueIdentifier, getParameterValue(values.Warehouse)),
                SqlHelper.createSqlParameter("@ID_0010_PERSON",SqlDbType.UniqueIdentifier, getParameterValue(values.Person)),
                SqlHelper.createSqlParameter("@ID_0012_INSTITUTION",SqlDbType.UniqueIdentifier, getParameterValue(values.Institution)),
                SqlHelper.createSqlParameter("@ID_0200_ACTIVITY", SqlDbType.UniqueIdentifier, getParameterValue(values.Activity))
            };
        }
    }
}
