/*
 * Reads and writes rows of table 621, which ties a sales discount to a transfer order template, as
 * SalesDiscountTORelVO objects. Every list method follows one pattern: run a stored procedure, let
 * the base PopulateVO fill the relation from the row, then let SalesDiscountDO fill
 * vo.SalesDiscount from that same row. Each procedure's result must therefore carry the discount's
 * columns alongside the relation's. The methods differ only in the procedure they call, their
 * filter parameters and whether results come back flat or grouped by discount.
 */
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;

namespace welvolor.dalnetix.Data.Sql.TransferOrders
{
    public class SalesDiscountTORelDO : BaseDOgeneric<SalesDiscountTORelDO, SalesDiscountTORelVO>
    {
        protected override int TableNo { get { return 621; } }
        protected override String TableName { get { return "SALESDISCOUNT_TOREL"; } }

        /// <summary>
        /// Only these three columns are read, and the key columns must hold Guids because the cast
        /// throws on DBNull. The discount and the template start as VOs built from the id alone.
        /// </summary>
        public override void PopulateColumn(SalesDiscountTORelVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0621":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0620_SALESDISCOUNT":
                    vo.SalesDiscount = new SalesDiscountVO((Guid)value);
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
        protected override List<SqlParameter> PrepareSaveParameters(SalesDiscountTORelVO values)
        {
            return new List<SqlParameter> 
            {
                SqlHelper.createSqlParameter("@ID_0621", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@ID_0620_SALESDISCOUNT", SqlDbType.UniqueIdentifier, getParameterValue(values.SalesDiscount)),
                SqlHelper.createSqlParameter("@ID_0650_TOTEMPLATE", SqlDbType.UniqueIdentifier, getParameterValue(values.TOTemplate))
            };
        }

        public List<SalesDiscountTORelVO> ListWithDetails()
        {
            List<SalesDiscountTORelVO> result = new List<SalesDiscountTORelVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0621_SALESDISCOUNT_TOREL_listWithDetails", null, CommandType.StoredProcedure);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                SalesDiscountTORelVO vo = new SalesDiscountTORelVO();

                // This must run before the next line, because the ID_0620_SALESDISCOUNT column is
                // what puts a VO into vo.SalesDiscount for SalesDiscountDO to fill.
                PopulateVO(vo, dr);
                SalesDiscountDO.Instance.PopulateVO(vo.SalesDiscount, dr);

                result.Add(vo);
            }

            return result;
        }

        /// <summary>
        /// Handles rows the same way as the overload without arguments, but gives the procedure one
        /// discount id to filter on.
        /// </summary>
        public List<SalesDiscountTORelVO> ListWithDetails(Guid salesDiscount)
        {
            List<SalesDiscountTORelVO> result = new List<SalesDiscountTORelVO>();

            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0620_SALESDISCOUNT", SqlDbType.UniqueIdentifier, getParameterValue(salesDiscount)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0621_SALESDISCOUNT_TOREL_filter_listWithDetails", parameters, CommandType.StoredProcedure);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                SalesDiscountTORelVO vo = new SalesDiscountTORelVO();

                PopulateVO(vo, dr);
                SalesDiscountDO.Instance.PopulateVO(vo.SalesDiscount, dr);

                result.Add(vo);
            }

            return result;
        }

        /// <summary>
        /// Calls the same procedure as the date overload below, but with no parameters.
        /// </summary>
        public List<SalesDiscountTORelVO> ListRelation()
        {
            List<SalesDiscountTORelVO> result = new List<SalesDiscountTORelVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0621_SALESDISCOUNT_TOREL_filter_salesDiscount_list", null, CommandType.StoredProcedure);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                SalesDiscountTORelVO vo = new SalesDiscountTORelVO();

                PopulateVO(vo, dr);
                SalesDiscountDO.Instance.PopulateVO(vo.SalesDiscount, dr);

                result.Add(vo);
            }

            return result;
        }

        /// <summary>
        /// Groups rows by discount id and keeps row order inside each list. For example, rows for
        /// discounts A, A and B give two keys, with A holding two relations and B holding one. An
        /// empty result set gives an empty dictionary.
        /// </summary>
        public Dictionary<Guid, List<SalesDiscountTORelVO>> ListRelation(DateTime from, DateTime to)
        {
            Dictionary<Guid, List<SalesDiscountTORelVO>> result = new Dictionary<Guid, List<SalesDiscountTORelVO>>();
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, from));
            parameters.Add(SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, to));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0621_SALESDISCOUNT_TOREL_filter_salesDiscount_list", parameters, CommandType.StoredProcedure);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                SalesDiscountTORelVO vo = new SalesDiscountTORelVO();

                PopulateVO(vo, dr);
                SalesDiscountDO.Instance.PopulateVO(vo.SalesDiscount, dr);

                if (!result.ContainsKey(vo.SalesDiscount.Id))
                {
                    result[vo.SalesDiscount.Id] = new List<SalesDiscountTORelVO>();
                }

                result[vo.SalesDiscount.Id].Add(vo);
            }

            return result;
        }

        /// <summary>
        /// The two dates and the template id are nullable and are handed to createSqlParameter as
        /// they are; templateId defaults to null.
        /// </summary>
        public List<SalesDiscountTORelVO> ListWithDetailsByDate(DateTime? from, DateTime? to, Guid? templateId = null)
        {
            List<SalesDiscountTORelVO> result = new List<SalesDiscountTORelVO>();

            var parameters = new SqlParameter[] 
            {
                SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, from),
                SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, to),
                SqlHelper.createSqlParameter("@templateId", SqlDbType.UniqueIdentifier, templateId),
            };
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0621_SALESDISCOUNT_TOREL_listWithDetails_by_date", parameters, CommandType.StoredProcedure);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // This PopulateVO overload creates the VO itself, while the other list methods
                // construct the VO first and pass it in.
                var vo = PopulateVO(dr);
                SalesDiscountDO.Instance.PopulateVO(vo.SalesDiscount, dr);

                result.Add(vo);
            }

            return result;
        }
    }
}
