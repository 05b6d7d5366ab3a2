/*
 * Replaces the stored item rows of one discount in SQL Server and enriches item DTOs with product
 * data. BulkInsert first marks every existing row of the given discount with flag 'D', then
 * streams the new items in through SqlBulkCopy. Both commands run on the NHibernate session's
 * connection and are enlisted in a transaction begun on that session. FastLoadDto reads the
 * product view once for all referenced products and copies name and SUKL values onto the matching
 * DTOs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Security.Service.Contract;
using Microsoft.Data.SqlClient;
using NHibernate;

namespace Dalnetix.GrossToNet.Dao
{
    public class G2NDiscountItemDao : HibernateDao<G2NDiscountItem>, IG2NDiscountItemDao
    {
        /// <summary>
        /// The log.
        /// </summary>
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<G2NDiscountItemDao>();

        /// <summary>
        /// The update runs before the bulk copy so that it only touches rows that existed
        /// beforehand; if the order were reversed, it would also flag any just-copied rows that
        /// carry the same discount id.
        /// </summary>
        public void BulkInsert(IEnumerable<G2NDiscountItem> results, Guid G2NDiscountId)
        {
            // When the current principal has no name, the audit user falls back to "G2N_ADMIN".
            string user;
            if (SecurityPrincipalHelper.Context.CurrentPrincipal.GetName() != null)
                user = SecurityPrincipalHelper.Context.CurrentPrincipal.GetName()!;
            else user = "G2N_ADMIN";

            using (var reader = new G2NDiscountItemDataReader (results))
            {
                var session = DoGetSession();
                var tx = session.BeginTransaction();
                using (var cmd = new SqlCommand())
                {
                    // Enlist copies the ADO transaction behind the NHibernate transaction onto
                    // cmd; the real command takes it from there, since SqlClient rejects a command
                    // that lacks the connection's pending local transaction.
                    tx.Enlist(cmd);
                    var sqlCommand = ((SqlConnection)session.Connection).CreateCommand();
                    sqlCommand.Transaction = cmd.Transaction;
                    // Timeouts are in seconds: 600 here is ten minutes, and 6000 for the bulk copy
                    // is one hundred minutes.
                    sqlCommand.CommandTimeout = 600;
                    sqlCommand.CommandText =
                        @"UPDATE T0685_G2N_DISCOUNT_ITEM SET FLAG_0685 = 'D', CHANGEDATE_0685 = @Now, CHANGEUSER_0685 = @User
                    where ID_0680_G2N_DISCOUNT = @ID_0680";
                    // The value is typed as SqlDbType.Date, so only the day part of DateTime.Now
                    // is sent.
                    sqlCommand.Parameters.Add(QueryHelper.CreateParameter("@Now", SqlDbType.Date,
                        DateTime.Now));
                    sqlCommand.Parameters.Add(
                        QueryHelper.CreateParameter("@User", SqlDbType.NVarChar,
                            user));
                    sqlCommand.Parameters.Add(
                        QueryHelper.CreateParameter("@ID_0680", SqlDbType.UniqueIdentifier,
                            G2NDiscountId));
                    sqlCommand.ExecuteNonQuery();
                }

                using (var cmd = new SqlCommand())
                {
                    tx.Enlist(cmd);
                    // Passing the enlisted transaction keeps the copied rows in the same
                    // transaction as the preceding update.
                    var copy = new SqlBulkCopy(((SqlConnection)session.Connection), SqlBulkCopyOptions.Default, cmd.Transaction);
                    copy.DestinationTableName = "dbo.T0685_G2N_DISCOUNT_ITEM";
                    copy.BulkCopyTimeout = 6000;
                    // SqlRowsCopied fires after every 1000 rows; for example, 2500 rows log 1000
                    // and then 2000.
                    copy.NotifyAfter = 1000;
                    copy.SqlRowsCopied += (sender, args) => { Log.Debug("Inserted {0} rows", args.RowsCopied); };
                    // No column mappings are added, so SqlBulkCopy maps reader columns to table
                    // columns by ordinal, and the reader's column order must match the table.
                    copy.WriteToServer(reader);
                }
            }
        }

        public IList<G2NDiscountItemDto> FastLoadDto(IList<G2NDiscountItemDto> list)
        {
            // Builds a quoted id list; for two products it yields 'a','b'. Items without a product
            // contribute nothing.
            var ids = string.Join(",", list.Where(d => d.Product != null).Select(d => $"'{d.Product.Id}'"));

            var data = QueryHelper
                .ExecuteNativeQuery(
                    DoGetSession(),
                    $"select * from vw_T0600_PRODUCT where ID_0600 in ({ids})")
                .Tables[0];

            var res = new List<G2NDiscountItemDto>();

            foreach (var item in list)
            {
                if (item.Product != null)
                {
                    // Every item with a product is compared against every returned row, so the
                    // cost grows with items times rows.
                    foreach (DataRow row in data.Rows)
                    {
                        if (item.Product.Id == (Guid)row["ID_0600"])
                        {
                            foreach (DataColumn column in data.Columns)
                            {
                                // DBNull values are skipped, which leaves the DTO's existing Name
                                // or Sukl unchanged.
                                if (row[column] != DBNull.Value)
                                {
                                    switch (column.ColumnName)
                                    {
                                        case "NAME_0600":
                                            item.Product.Name = (string)row[column];
                                            break;

                                        case "SUKL_0600":
                                            item.Product.Sukl = (string)row[column];
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Every input item is added in input order, including those without a product; the
                // DTOs are updated in place.
                res.Add(item);
            }

            return res;
        }
    }
}
