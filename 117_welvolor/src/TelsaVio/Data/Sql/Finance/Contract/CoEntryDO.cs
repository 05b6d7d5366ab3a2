/*
 * Reads and writes contract entry rows: populateVO copies the non-null columns of a DataRow into a
 * CoEntryVO, and SyncSave sends a VO to a save procedure as named parameters. The save reads the
 * entry id back from its input-output parameter. listForContracts loads entries for any number of
 * contracts. It calls getDetail repeatedly, with a shared ref index that getDetail advances, and
 * merges each page's rows into the first page's table. A single shared instance is exposed through
 * Instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Runtime.InteropServices;
using TelsaVio.Core.Values.Finance.Contract;

namespace TelsaVio.Data.Sql.Finance.Contract
{
    public class CoEntryDO : BaseDO
	{
		private static CoEntryDO _instance;
		/// <summary>
		/// Lazily creates the shared instance on first read and returns that same object
		/// afterwards.
		/// </summary>
		public static CoEntryDO Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new CoEntryDO();
				}
				
				return _instance;
			}
		}

		public CoEntryDO()
		{}

        /// <summary>
        /// Maps entity columns only, so IsLoaded ends up false.
        /// </summary>
        public void populateVO(CoEntryVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        public void populateVO(CoEntryVO vo, DataRow dr, bool populateBaseVO)
        {
            // Every column of the row's table is visited, but null cells are skipped entirely. The
            // matching VO property then keeps whatever value it already had.
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (dr[col] != DBNull.Value)
                {
                    // When requested, base fields are offered every non-null column before the
                    // entity-specific mapping below.
                    if (populateBaseVO)
                        populateBaseValueObject(vo, col, dr);

                    switch (col.ColumnName)
                    {
                        case "ID_3105":
                            vo.Id = (System.Guid)dr[col];
                            break;
                        case "ID_3100_CONTRACT":
                            vo.ContractId = (System.Guid)dr[col];
                            break;
                        case "ID_0700_COSTCENTER":
                            vo.CostCenter = new TelsaVio.Core.Values.Finance.CostCenterVO((System.Guid)dr[col]);
                            break;
                        case "NO_3105":
                            vo.No = (int)dr[col];
                            break;
                        case "CURRENCY_3105":
                            vo.Currency = dr[col].ToString();
                            break;
                        case "AMOUNT_3105":
                            vo.Amount = double.Parse(dr[col].ToString());
                            break;
                        case "PROPOSEDAMOUNT_3105":
                            vo.AmountProposed = double.Parse(dr[col].ToString());
                            break;
                        case "ID_0023_AMOUNTFOR":
                            vo.AmountFor = new CoEntryAmountForVO((System.Guid)dr[col]);
                            break;
                        case "DUEDATE_3100":
                            vo.DueDate = dr[col].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[col].ToString());
                            break;
                        case "AMOUNTDESC_3100":
                            vo.AmountDesc = dr[col].ToString();
                            break;
                        // Columns not named above, such as base audit columns, are ignored here.
                        default:
                            continue;
                    }
                }
            }
            // IsLoaded mirrors whether base fields were populated, not whether any column matched.
            vo.IsLoaded = populateBaseVO;
        }
		#region SyncSave
		/// <summary>
		/// Always returns true when the procedure call completes, and exceptions from it propagate
		/// to the caller. On return, pVO.Id holds the id reported by the procedure.
		/// </summary>
		public bool SyncSave(CoEntryVO pVO)
		{
			int ndx = 0;
            // Exactly 15 parameters are filled below, so adding a column means enlarging this
            // array.
            SqlParameter[] args = new SqlParameter[15];
            args[ndx++] = SqlHelper.createSqlParameter("@ID_3105", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            args[ndx++] = SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, pVO.ContractId);
            args[ndx++] = SqlHelper.createSqlParameter("@ID_0700_COSTCENTER", SqlDbType.UniqueIdentifier, pVO.CostCenter == null ? null : pVO.CostCenter.Id);
            args[ndx++] = SqlHelper.createSqlParameter("@NO_3105", SqlDbType.Int, pVO.No);
            args[ndx++] = SqlHelper.createSqlParameter("@AMOUNT_3105", SqlDbType.Money, pVO.Amount);
            args[ndx++] = SqlHelper.createSqlParameter("@CURRENCY_3105", SqlDbType.Char, pVO.Currency);
            args[ndx++] = SqlHelper.createSqlParameter("@PROPOSEDAMOUNT_3105", SqlDbType.Money, pVO.AmountProposed);
            args[ndx++] = SqlHelper.createSqlParameter("@ID_0023_AMOUNTFOR", SqlDbType.UniqueIdentifier, pVO.AmountFor == null ? null : pVO.AmountFor.Id);
            // DateTime.MinValue stands for "no due date" and is sent as a database null.
            if (pVO.DueDate != DateTime.MinValue)
                args[ndx++] = SqlHelper.createSqlParameter("@DUEDATE_3100", SqlDbType.DateTime, pVO.DueDate);
            else
                args[ndx++] = SqlHelper.createSqlParameter("@DUEDATE_3100", SqlDbType.DateTime, null);
            args[ndx++] = SqlHelper.createSqlParameter("@AMOUNTDESC_3100", SqlDbType.NVarChar, pVO.AmountDesc);
			args[ndx++] = SqlHelper.createSqlParameter("@ADDDATE_0001",SqlDbType.DateTime,pVO.CreatedDate);
			args[ndx++] = SqlHelper.createSqlParameter("@ADDUSER_0001",SqlDbType.NVarChar,50,pVO.CreatedUser);
			args[ndx++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001",SqlDbType.DateTime,pVO.ChangedDate);
			args[ndx++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001",SqlDbType.NVarChar,50,pVO.ChangedUser);
			args[ndx++] = SqlHelper.createSqlParameter("@FLAG_0001",SqlDbType.Char,1,pVO.Flag);

			ndx = SqlHelper.ExecuteNonQuery("proc_T3105_COENTRY_save_sync",args,CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // args[0] is the input-output id parameter, so its post-execution value becomes the
            // VO's id.
            pVO.Id = (System.Guid)args[0].Value;
			return true;
		}
		
		
		/// <summary>
		/// Builds a VO from the row including base fields, then saves it. On any failure the row is
		/// attached to the exception's Data under "Params" and rethrown with its original stack.
		/// </summary>
		public bool SyncSave(DataRow pData)
		{
			try
			{
				CoEntryVO vo = new CoEntryVO();
				this.populateVO(vo,pData,true);
				return this.SyncSave(vo);
			}
			catch(Exception ex)
			{
				ex.Data.Add("Params",new DataRow[]{pData});
				throw;
			}
		}
		#endregion

        /// <summary>
        /// Returns null for an empty id array, because the loop never runs. For example, 5000 ids
        /// are fetched as pages of 2160, 2160 and 680, giving three procedure calls.
        /// </summary>
        public DataSet listForContracts(Guid[] contractIdList)
        {
            int ndx = 0;
            DataSet retVal = null;

            while (ndx < contractIdList.Length)
            {
                DataSet pageDs = getDetail(contractIdList, ref ndx);
                if (retVal == null)
                    retVal = pageDs;
                else
                {
                    DataTable pageTable = pageDs.Tables[0];
                    DataTable retTable = retVal.Tables[0];
                    // Later pages are appended by copying values by column position, which relies
                    // on every page returning the same column order.
                    foreach (DataRow pageRow in pageTable.Rows)
                    {
                        DataRow newRow = retTable.NewRow();
                        for (int i = 0; i < pageTable.Columns.Count; i++)
                            newRow[i] = pageRow[i];
                        retTable.Rows.Add(newRow);
                    }
                }
            }
            return retVal;
        }

        private DataSet getDetail(Guid[] contractIdList, ref int ndx)
        {
            // A page takes the remaining ids, capped at 2160. Since callers loop only while ndx is
            // below the length, it is at least 1.
            int pageSize = contractIdList.Length - ndx;
            if (pageSize > 2160)
                pageSize = 2160;

            StringBuilder cidListStr = new StringBuilder();
            // One parameter per chunk of up to 216 ids, so at most 10. For example, 680 ids give
            // ceil(680/216) = 4 chunks of 216, 216, 216 and 32.
            SqlParameter[] SQLparamlist = new SqlParameter[(int)Math.Ceiling((double)pageSize / 216)];
            int partNdx = 0;
            int partLength = 0;
            for (int i = ndx; i < ndx + pageSize; i++)
            {
                // The check runs before appending, so a chunk is flushed when the 217th id
                // arrives. Its trailing comma is removed and it is stored as @ListPart_n.
                if (partLength >= 216)
                {
                    cidListStr.Remove(cidListStr.Length - 1, 1);
                    SQLparamlist[partNdx] = SqlHelper.createSqlParameter("@ListPart_" + partNdx.ToString(), SqlDbType.VarChar, cidListStr.ToString());
                    partNdx++;
                    partLength = 0;
                    cidListStr.Length = 0;
                }
                cidListStr.Append(contractIdList[i].ToString() + ",");
                partLength++;
            }
            // Flushes the last, possibly partial, chunk. pageSize is at least 1, so this always
            // fills the final array slot.
            if (cidListStr.Length > 0)
            {
                cidListStr.Remove(cidListStr.Length - 1, 1);
                SQLparamlist[partNdx] = SqlHelper.createSqlParameter("@ListPart_" + partNdx.ToString(), SqlDbType.VarChar, cidListStr.ToString());
            }

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3105_COENTRY_list_for_contracts", SQLparamlist, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Advancing the caller's index through ref is what moves listForContracts to the next
            // page.
            ndx = ndx + pageSize;
            return ds;
        }
    }
}
