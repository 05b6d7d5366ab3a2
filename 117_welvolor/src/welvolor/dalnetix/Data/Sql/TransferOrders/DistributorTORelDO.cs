/*
 * Maps rows of table 657, which links a distributor to a transfer order template, to and from
 * DistributorTORelVO through the generic base data object. Reading turns each key column into a VO
 * built from its Guid alone. ListWithDetails then swaps the distributor stub for the full record
 * loaded by DistributorDO.
 */
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace welvolor.dalnetix.Data.Sql.TransferOrders
{
    public class DistributorTORelDO : BaseDOgeneric<DistributorTORelDO, DistributorTORelVO>
    {
        private static readonly ILogger Log = global::Serilog.Log.ForContext<DistributorTORelDO>();
        protected override int TableNo { get { return 657; } }
        protected override String TableName { get { return "T0657_TOTEMPLATE_DISTRIBUTOR"; } }

        /// <summary>
        /// Columns not named here are ignored. Each listed column must hold a Guid, because the
        /// cast throws on DBNull.
        /// </summary>
        public override void PopulateColumn(DistributorTORelVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0657":
                    vo.Id = (Guid)value;
                    break;
                case "ID_5010_DISTRIBUTOR":
                    vo.Distributor = new DistributorVO((Guid)value);
                    break;
                case "ID_0650_TOTEMPLATE":
                    vo.TOTemplate = new TOtemplateVO((Guid)value);
                    break;
            }
        }

        /// <summary>
        /// The id is passed as InputOutput so that a value set by the procedure can be read back
        /// after it runs.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(DistributorTORelVO values)
        {
            return new List<SqlParameter> 
            {
                SqlHelper.createSqlParameter("@ID_0657", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTOR", SqlDbType.UniqueIdentifier, getParameterValue(values.Distributor)),
                SqlHelper.createSqlParameter("@ID_0650_TOTEMPLATE", SqlDbType.UniqueIdentifier, getParameterValue(values.TOTemplate))
            };
        }

        /// <summary>
        /// This is an iterator, so both queries run only when enumeration starts, and they run
        /// again on every new enumeration.
        /// </summary>
        public IEnumerable<DistributorTORelVO> ListWithDetails()
        {
            // Keying by id gives one lookup per row; ToDictionary throws if two distributors share
            // an id.
            var distributors = DistributorDO.Instance.List(false).ToDictionary(d => d.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0657_TOTEMPLATE_DISTRIBUTOR_list", null, CommandType.StoredProcedure);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DistributorTORelVO vo = PopulateVO(dr);
                // A distributor that isn't found is logged, and the row is still returned with the
                // stub built from its Guid.
                if (distributors.TryGetValue(vo.Distributor.Id, out var distributor))
                {
                    vo.Distributor = distributor;
                }
                else
                {
                    Log.Warning("Unable to find distributor {Id}", vo.Distributor.Id);
                }


                yield return vo;
            }
        }
    }
}
