/*
 * Reads and writes warehouse transactions through stored procedures and maps the returned rows
 * onto value objects. PrepareSaveParameters and PopulateColumn are the overrides the generic base
 * class uses to save one transaction and to copy one column onto a WarehouseTransactionVO. The
 * query methods build SqlParameter arrays, call SqlHelper, and turn each row into a VO through
 * PopulateVO or a private populate method. FindByWarehouse reads six result sets in a fixed order
 * and links transactions, items, warehouses, persons, institutions and activities by equality. The
 * print-template and count methods return lists, dictionaries or plain numbers rather than
 * transactions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Data.SqlClient;
using dalnetix.Core.Values.Warehouse;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;
using TelsaVio.Shared;
using dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace dalnetix.Data.Sql.Warehouse
{
	public class WarehouseTransactionDO : BaseDOgeneric<WarehouseTransactionDO, WarehouseTransactionVO>
	{
		protected override String TableName {get { return "WHTRANSACTION"; }}
		protected override Int32 TableNo {get { return 3710; }}
		
		/// <summary>
		/// Prepares stored proc input parameters for Instance.Save
		/// </summary>
		/// <param name="values">Parameters to prepare from</param>
		/// <returns>Generic list of prepared stored proc input parameters</returns>
		protected override List<SqlParameter> PrepareSaveParameters(WarehouseTransactionVO values)
		{
			// The identifier parameter is InputOutput, so the procedure can hand back an
			// identifier in the same parameter. Status goes through TransactionStatusMapper, whose
			// string must fit the 10-character NVarChar.
			List<SqlParameter> param = new List<SqlParameter>
			                           	{ 
			                           		SqlHelper.createSqlParameter("@ID_3710", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
			                           		SqlHelper.createSqlParameter("@CREATEDATE_3710", SqlDbType.DateTime, getParameterValue(values.CreateDate)),
			                           		SqlHelper.createSqlParameter("@STATUS_3710", SqlDbType.NVarChar, 10, TransactionStatusMapper.ToString(values.Status)),
			                           		SqlHelper.createSqlParameter("@ID_3700_SRCWAREHOUSE", SqlDbType.UniqueIdentifier, getParameterValue(values.SourceWarehouse)),
			                           		SqlHelper.createSqlParameter("@TRNNO_3710", SqlDbType.NVarChar, 100, values.TrnNo),
			                           		SqlHelper.createSqlParameter("@ID_0301_STDQNRRESULT", SqlDbType.UniqueIdentifier, getParameterValue(values.QnrResult))
			                           	};
			param.Add(SqlHelper.createSqlParameter("@MULTIPLETRANSID_3710", SqlDbType.UniqueIdentifier, (values.MultipleTransId.HasValue ? values.MultipleTransId : null)));
			param.Add(SqlHelper.createSqlParameter("@ID_3730_WHOPERATION", SqlDbType.UniqueIdentifier, getParameterValue(values.Operation)));
			param.Add(SqlHelper.createSqlParameter("@TRANSFERDATE_3710", SqlDbType.DateTime, getParameterValue(values.TransferDate)));
			param.Add(SqlHelper.createSqlParameter("@RECEIPTCONFIRMED1_3710", SqlDbType.Bit, values.ReceiptConfirmed1));
			param.Add(SqlHelper.createSqlParameter("@RECEIPTCONFIRMED2_3710", SqlDbType.Bit, values.ReceiptConfirmed2));

			// Writes back to the caller's object: a StatusDate left at DateTime.MinValue becomes
			// the current local time, both in the parameter and on values itself.
			if (values.StatusDate == DateTime.MinValue) values.StatusDate = DateTime.Now;
			param.Add(SqlHelper.createSqlParameter("@STATUSDATE_3710", SqlDbType.DateTime, getParameterValue(values.StatusDate)));

			param.Add(SqlHelper.createSqlParameter("@ID_0160_DOCUMENT", SqlDbType.UniqueIdentifier, getParameterValue(values.Document)));
			// A size of -1 is the ADO.NET way to declare nvarchar(max), so the description has no
			// length cap on this side.
			param.Add(SqlHelper.createSqlParameter("@DESC_3710", SqlDbType.NVarChar, -1, values.Description));
			return param;
		}

		/// <summary>
		/// Populates propertyValue to value object.
		/// </summary>
		/// <param name="vo">Value object to populate.</param>
		/// <param name="columnName">Column name (T0125_PERSON.C001_PARID -> C001_PARID).</param>
		/// <param name="value">Database value to populate to value object property.</param>
		public override void PopulateColumn(WarehouseTransactionVO vo, String columnName, object value)
		{
			// Called once per column. Names not listed here are ignored. Each cast assumes value
			// already has the column's type; a DBNull or a value of another type would throw
			// InvalidCastException.
			switch (columnName)
			{
            	case "ID_3710": vo.Id = (Guid)value;  break;
				case "CREATEDATE_3710": vo.CreateDate = getDateTimeValue(value); break;
				case "STATUS_3710": vo.Status = TransactionStatusMapper.ToEnum(value.ToString()); break;
				case "MULTIPLETRANSID_3710": vo.MultipleTransId = new System.Nullable<System.Guid>((System.Guid)value); break;
				case "ID_3730_WHOPERATION": vo.Operation = new WarehouseOperationVO((Guid)value); break;
				case "ID_3700_SRCWAREHOUSE": vo.SourceWarehouse = new WarehouseVO((Guid)value); break;
                // Target is created only when first needed. Whichever target column arrives first
                // creates it, and later columns fill in the same object, so the column order does
                // not matter.
                case "ID_3712_WHTRANTARGET":
                    if (vo.Target == null)
                    {
                        vo.Target = new WhTransactionTargetVO((Guid)value);
                    }
                    else
                    {
                        vo.Target.Id = (Guid)value;
                    }
		            break;
				case "TRNNO_3710": vo.TrnNo = value.ToString(); break;
				case "ID_0301_CONTACTMSG": vo.QnrResult = new TelsaVio.Core.Values.StdQnrResultVO((Guid)value); break;
				case "ID_0160_DOCUMENT": vo.Document = new welvolor.dalnetix.Core.Values.DocumentVO((Guid)value); break;
				case "TRANSFERDATE_3710": vo.TransferDate = new System.Nullable<System.DateTime>(getDateTimeValue(value)); break;
				case "STATUSDATE_3710": vo.StatusDate = getDateTimeValue(value); break;
                case "ID_3700_DSTWAREHOUSE":
                    // The destination columns each set one property on the shared Target. A row
                    // with both a warehouse and a person fills both properties on one
                    // WhTransactionTargetVO.
                    if (vo.Target == null) vo.Target = new WhTransactionTargetVO();
                    vo.Target.Warehouse = new WarehouseVO((Guid)value);
                    break;
                case "ID_0010_DSTPERSON":
                    if (vo.Target == null) vo.Target = new WhTransactionTargetVO();
                    vo.Target.Person = new PersonVO((Guid)value);
                    break;
                case "ID_0012_DSTINSTITUTION":
                    if (vo.Target == null) vo.Target = new WhTransactionTargetVO();
                    vo.Target.Institution = new InstitutionVO((Guid)value);
                    break;
                case "ID_0200_ACTIVITY":
                    if (vo.Target == null) vo.Target = new WhTransactionTargetVO();
                    vo.Target.Activity = new ActivityVO((Guid)value); 
                    break;
                case "ID_3712_WHTARGET":
                    if (vo.Target == null) vo.Target = new WhTransactionTargetVO();
                    vo.Target.Id = (Guid)value;
                    break;
				case "DESC_3710": vo.Description = value.ToString(); break;
				case "RECEIPTCONFIRMED1_3710": vo.ReceiptConfirmed1 = getBooleanValue(value); break;
				case "RECEIPTCONFIRMED2_3710": vo.ReceiptConfirmed2 = getBooleanValue(value); break;
				// SOURCE and TARGET are plain text columns kept as strings, separate from the
				// object references above.
				case "SOURCE": vo.SourceString = value.ToString(); break;
				case "TARGET": vo.TargetString = value.ToString(); break;
			}
		}

        /// <summary>
        /// Vrátí přehled o počtech pro následné sestavení grafu.
        /// </summary>
        /// <param name="pReferencedObjectId">Id objektu evidence</param>
        /// <param name="pDateFrom">Minimální datum</param>
        /// <param name="pDateTo">Maximální datum</param>
        /// <returns>DataSet s výsledky.</returns>
        public DataSet GetCountsForRefObj(Guid pReferencedObjectId, DateTime pDateFrom, DateTime pDateTo)
        {
            // A DateTime.MinValue bound is passed as null, so a caller that has no date limit can
            // leave the argument at its default value.
            SqlParameter[] param =
                {
                    SqlHelper.createSqlParameter("@ID_0001_REFBE", SqlDbType.UniqueIdentifier, pReferencedObjectId),
					SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, pDateFrom.Equals(DateTime.MinValue) ? null :  pDateFrom),
					SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, pDateTo.Equals(DateTime.MinValue) ? null :  pDateTo)
                };
            return SqlHelper.ExecuteDataset("proc_T3710_WHTRANSACTION_counts_by_RefBe", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Unlike the other list methods, this one returns null rather than an empty list when the
        /// first table has no rows, so callers must check for null. Tables[0] is read without a
        /// table-count check.
        /// </summary>
        public List<WarehouseTransactionVO> GetWFC(WarehouseVO wvo)
        {
            var warehouseParam = SqlHelper.createSqlParameter("@ID_3700_WAREHOUSE", SqlDbType.UniqueIdentifier, wvo.Id);
            var ds = SqlHelper.ExecuteDataset("proc_T3710_WHTRANSACTION_find_WFC_by_warehouse", new[] { warehouseParam }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            List<WarehouseTransactionVO> results = new List<WarehouseTransactionVO>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                WarehouseTransactionVO vo = new WarehouseTransactionVO();
                PopulateVO(vo, row, true);
                results.Add(vo);
            }
            return results;
        }

        /// <summary>
        /// Aktualizuje dokument transakce.
        /// </summary>
        /// <param name="pVO">Transakce</param>
        /// <param name="pChangeUser">Uživatel, který požadavek odeslal.</param>
        public Boolean UpdateTransactionItem(WarehouseTransactionVO pVO, UserVO pChangeUser)
        {
            int index = 0;
            SqlParameter[] param = new SqlParameter[3];
            param[index++] = SqlHelper.createSqlParameter("@ID_3710", SqlDbType.UniqueIdentifier, pVO.Id);
            // A missing document is sent as Guid.Empty rather than null.
            param[index++] = SqlHelper.createSqlParameter("@ID_0160_DOCUMENT", SqlDbType.UniqueIdentifier, (pVO.Document == null ? System.Guid.Empty : pVO.Document.Id));
        	// An empty login name is sent as null. pChangeUser and its LoginName must both be
        	// non-null, or the Equals call throws.
        	param[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            // The row count returned by ExecuteNonQuery is stored in index but is not used. The
            // method returns true whenever no exception is thrown.
            index = SqlHelper.ExecuteNonQuery("proc_T3710_WHTRANSACTION_docid_update", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Copies whatever the first parameter holds after execution back into pVO.Id.
            pVO.Id = (Guid) param[0].Value;
            return true;
        }

		/// <summary>
		/// Vrátí všechny transakce v daném skladě
		/// </summary>
		/// <param name="warehouse">Sklad</param>
		/// <returns>Transakce</returns>
		public List<WarehouseTransactionVO> FindByWarehouse(WarehouseVO warehouse)
		{
			var replyParam = SqlHelper.createSqlParameter("@ID_3700_WAREHOUSE", SqlDbType.UniqueIdentifier, (BaseDO.getParameterValue(warehouse)));
			
			var ds = SqlHelper.ExecuteDataset("proc_T3710_WHTRANSACTION_find_by_warehouse", new[] { replyParam }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			// The procedure must return at least six tables: transactions, items, warehouses,
			// persons, institutions and activities, in that order. Any fewer raises BaseException
			// before anything is mapped.
			if (ds == null || ds.Tables.Count < 6)
			{
				throw new BaseException("Stored procedure proc_T3710_WHTRANSACTION_find_by_warehouse returns invalid number of tables");
			}
			var results = ds.Tables[0].Rows.Cast<DataRow>()
				.Select(row => PopulateVO(row, true)).ToList();

			var transactionItems = new List<WarehouseTransactionItemVO>();
			// Each item row also triggers a ProductBatchDO.Find call and each warehouse row a
			// UserDO lookup, so the number of extra queries grows with the row counts.
			foreach (DataRow row in ds.Tables[1].Rows)
			{
				var item = new WarehouseTransactionItemVO();
				WarehouseTransactionItemDO.Instance.populateVO(item, row, true);
				transactionItems.Add(item);
				// naplnim si jeste nazev baleni
				ProductBatchDO.Instance.Find(item.ProductBatch);
			}

			var warehouses = new List<WarehouseVO>();
			foreach (DataRow row in ds.Tables[2].Rows)
			{
				var item = new WarehouseVO();
				WarehouseDO.Instance.populateVO(item, row, true);
				UserDO.Instance.findDeactivatedWithDetails(item.Owner);
				warehouses.Add(item);
			}

			var persons = new List<PersonVO>();
			foreach (DataRow row in ds.Tables[3].Rows)
			{
				var item = new PersonVO();
				PersonDO.Instance.populateVO(item, row, true);
				persons.Add(item);
			}

			var institutions = new List<InstitutionVO>();
			foreach (DataRow row in ds.Tables[4].Rows)
			{
				var item = new InstitutionVO();
				InstitutionDO.Instance.populateVO(item, row, true);
				institutions.Add(item);
			}
			var activities = new List<ActivityVO>();
			foreach (DataRow row in ds.Tables[5].Rows)
			{
				var item = new ActivityVO();
				ActivityDO.Instance.populateVO(item, row, true);
				activities.Add(item);
			}
			// Replaces the id-only references that PopulateColumn created with the fully loaded
			// objects from the other tables. Single throws unless exactly one warehouse matches.
			// SingleOrDefault sets the reference to null when no match is found and throws on
			// duplicates. vo.Target must be non-null for every transaction row, or the property
			// checks throw.
			foreach (var vo in results)
			{
				var voCopy = vo;
				// Items are attached by comparing each item's WarehouseTransaction with the
				// transaction. An item whose reference matches no transaction ends up in no list.
				vo.Items = transactionItems.Where(i => i.WarehouseTransaction.Equals(voCopy)).ToList();
				vo.SourceWarehouse = warehouses.Single(w => w.Equals(voCopy.SourceWarehouse));

				if (vo.Target.Person != null)
				{
					vo.Target.Person = persons.SingleOrDefault(p => p.Equals(voCopy.Target.Person));
				}
				if (vo.Target.Institution != null)
				{
					vo.Target.Institution = institutions.SingleOrDefault(i => i.Equals(voCopy.Target.Institution));
				}
				if (vo.Target.Warehouse != null)
				{
					vo.Target.Warehouse = warehouses.Single(w => w.Equals(voCopy.Target.Warehouse));
				}
				if (vo.Target.Activity != null)
				{
					vo.Target.Activity = activities.SingleOrDefault(a => a.Equals(voCopy.Target.Activity));
				}
			}			

			return results;
		}

		/// <summary>
		/// Only the first row of the first table is mapped. Any further rows are ignored, and null
		/// is returned when there are none.
		/// </summary>
		public WarehouseTransactionVO FindForTargetAndDate(WarehouseVO sourceWarehouse, IValueObject target, DateTime transferDate)
		{
			var parrams = new List<SqlParameter>();
			parrams.Add(SqlHelper.createSqlParameter("@ID_3700_WAREHOUSE", SqlDbType.UniqueIdentifier, (BaseDO.getParameterValue(sourceWarehouse))));
			parrams.Add(SqlHelper.createSqlParameter("@ID_0001_TARGET", SqlDbType.UniqueIdentifier, (BaseDO.getParameterValue(target))));
			parrams.Add(SqlHelper.createSqlParameter("@TRANSFERDATE_3710", SqlDbType.DateTime, (BaseDO.getParameterValue(transferDate))));

			var ds = SqlHelper.ExecuteDataset("proc_T3710_WHTRANSACTION_find_by_target_date", parrams.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
			{
				return null;
			}
			WarehouseTransactionVO vo = new WarehouseTransactionVO();
			PopulateVO(vo, ds.Tables[0].Rows[0], true);
			return vo;
		}

      		/// <summary>
      		/// Returns an empty list when no table comes back, so it never returns null.
      		/// transferDate is passed unchanged rather than through getParameterValue.
      		/// </summary>
      		public List<WarehouseTransactionVO> FindOpenedForOwnerAndDate(UserVO warehouseOwner, DateTime transferDate)
		{
			var parrams = new List<SqlParameter>();
			parrams.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, (BaseDO.getParameterValue(warehouseOwner))));
			parrams.Add(SqlHelper.createSqlParameter("@TRANSFERDATE_3710", SqlDbType.DateTime, (transferDate)));

			var ds = SqlHelper.ExecuteDataset("proc_T3710_WHTRANSACTION_find_by_owner_date", parrams.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
			if (ds == null || ds.Tables.Count == 0)
			{
				return new List<WarehouseTransactionVO>();
			}
			List<WarehouseTransactionVO> results = new List<WarehouseTransactionVO>();
			foreach (DataRow row in ds.Tables[0].Rows)
			{
				WarehouseTransactionVO vo = new WarehouseTransactionVO();
				PopulateVO(vo, row, true);
				results.Add(vo);
			}
			return results;
		}

		/// <summary>
		/// Both inputs are turned into arrays before buildIdList joins them into a string, so null
		/// for roles or transactions throws ArgumentNullException from LINQ's ToArray.
		/// </summary>
		public List<WarehousePrintTemplateVO> GetTemplatesForUserRightsAndTransactions(List<welvolor.dalnetix.Core.Values.RoleVO> roles, IEnumerable<WarehouseTransactionVO> transactions)
		{
			List<WarehousePrintTemplateVO> result = new List<WarehousePrintTemplateVO>();
			SqlParameter[] param =
				{
					SqlHelper.createSqlParameter("@ROLE_LIST", SqlDbType.NVarChar, buildIdList(roles.ToArray())),
					SqlHelper.createSqlParameter("@TRANSACTION_LIST", SqlDbType.NVarChar, buildIdList(transactions.ToArray())),
				};
			DataSet ds = SqlHelper.ExecuteDataset("proc_T3713_WHPRINTTEMPLATE_list_for_UserRights_and_Transactions", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
				return result;

			foreach (DataRow row in ds.Tables[0].Rows)
			{
				WarehousePrintTemplateVO vo = new WarehousePrintTemplateVO();
				populateWarehousePrintTemplateVO(vo, row, true);
				result.Add(vo);
			}
			return result;
		}

		/// <summary>
		/// Calls the procedure with no parameters and returns an empty list when it yields no table
		/// or no rows.
		/// </summary>
		public List<WarehousePrintTemplateVO> ListTemplates()
		{
			var result = new List<WarehousePrintTemplateVO>();
			DataSet ds = SqlHelper.ExecuteDataset("proc_T3713_WHPRINTTEMPLATE_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
				return result;

			foreach (DataRow row in ds.Tables[0].Rows)
			{
				WarehousePrintTemplateVO vo = new WarehousePrintTemplateVO();
				populateWarehousePrintTemplateVO(vo, row, true);
				result.Add(vo);
			}
			return result;
		}

		/// <summary>
		/// Returns an empty list when the procedure yields no table or no rows; otherwise each row
		/// becomes a WarehousePrintTemplateRightVO.
		/// </summary>
		public List<WarehousePrintTemplateRightVO> ListTemplateAssignments()
		{
			var result = new List<WarehousePrintTemplateRightVO>();
			DataSet ds = SqlHelper.ExecuteDataset("proc_T3720_WHPRINTTEMPLATERIGHT_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
				return result;

			foreach (DataRow row in ds.Tables[0].Rows)
			{
				WarehousePrintTemplateRightVO vo = new WarehousePrintTemplateRightVO();
				populateWarehousePrintTemplateRightVO(vo, row, true);
				result.Add(vo);
			}
			return result;
		}

		/// <summary>
		/// DBNull columns are skipped entirely, so the matching properties keep their defaults.
		/// Base-object fields are copied for every non-null column before the switch. Sorder and
		/// MaxItemsCount are unboxed as Int32, so a column of any other numeric type throws
		/// InvalidCastException.
		/// </summary>
		private void populateWarehousePrintTemplateVO(WarehousePrintTemplateVO vo, DataRow dr, Boolean populateBaseVO)
		{
			foreach (DataColumn c in dr.Table.Columns)
			{
				if (dr[c] == DBNull.Value) continue;
				if (populateBaseVO) populateBaseValueObject(vo, c, dr);

				switch (c.ColumnName)
				{
					case "ID_3713": vo.Id = (Guid)dr[c]; break;
					case "DATA_3713": vo.Template = (Byte[])dr[c]; break;
					case "NAME_3713": vo.Name = dr[c].ToString(); break;
					case "SORDER_3713": vo.Sorder = (Int32)dr[c]; break;
					case "MAXITEMSCOUNT_3713": vo.MaxItemsCount = (Int32)dr[c]; break;
				}
			}
			// IsLoaded simply mirrors populateBaseVO, so rows mapped with false stay marked as not
			// loaded.
			vo.IsLoaded = populateBaseVO;
		}

		/// <summary>
		/// Same pattern as populateWarehousePrintTemplateVO: columns holding DBNull are skipped, so
		/// a null role leaves RoleId at its default.
		/// </summary>
		private void populateWarehousePrintTemplateRightVO(WarehousePrintTemplateRightVO vo, DataRow dr, Boolean populateBaseVO)
		{
			foreach (DataColumn c in dr.Table.Columns)
			{
				if (dr[c] == DBNull.Value) continue;
				if (populateBaseVO) populateBaseValueObject(vo, c, dr);

				switch (c.ColumnName)
				{
					case "ID_3720": vo.Id = (Guid)dr[c]; break;
					case "ID_3713_TEMPLATE": vo.TemplateId = (Guid)dr[c]; break;
					case "ID_3730_WHOPERATION": vo.WHOperationId = (Guid)dr[c]; break;
					case "ID_0096_ROLE": 
						if (dr[c] != DBNull.Value)
						{
							vo.RoleId = (Guid)dr[c];
						}
						break;
				}
			}
			vo.IsLoaded = populateBaseVO;
		}

        /// <summary>
        /// Returns a summary of transactions for a given reference object.
        /// </summary>
        /// <param name="refBe">Reference object.</param>
        /// <returns>DataSet with results.</returns>
        public DataSet SummaryForRefBe(IValueObject refBe)
        {
            // A null refBe is rejected before any database call. Otherwise only its Id is sent.
            if (refBe == null) throw new ArgumentNullException("refBe");

            var param = SqlHelper.createSqlParameter("@RefBeId", SqlDbType.UniqueIdentifier, refBe.Id);
            return SqlHelper.ExecuteDataset("proc_T3710_WHTRANSACTION_summaryForRefBe", new[] { param }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Returns an empty list rather than null when nothing matches. A null target throws
        /// ArgumentNullException before the query runs.
        /// </summary>
        public List<WarehouseTransactionVO> ListByTargetDateAndOwner(IValueObject target, DateTime pTransferDate, UserVO pWarehouseOwner)
        {
            if (target == null) throw new ArgumentNullException("target");

            var targetParam = SqlHelper.createSqlParameter("@TargetId", SqlDbType.UniqueIdentifier, target.Id);
            var dateParam = SqlHelper.createSqlParameter("@TransferDate", SqlDbType.DateTime, BaseDO.getParameterValue(pTransferDate));
            var ownerParam = SqlHelper.createSqlParameter("@WarehouseOwner", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pWarehouseOwner));
            var ds = SqlHelper.ExecuteDataset("proc_T3710_WHTRANSACTION_listByTargetAndDate", new[] { targetParam, dateParam, ownerParam }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return new List<WarehouseTransactionVO>();
            }
            else
            {
                return ds.Tables[0].Rows.Cast<DataRow>()
                    .Select(row => PopulateVO(row, true)).ToList();
            }
        }

        /// <summary>
        /// A Guid.Empty owner is sent as null. Rows are mapped with populateBaseVO set to false, so
        /// base-object fields are not filled from this query.
        /// </summary>
        public List<WarehouseTransactionVO> ListByDateRangeAndOwner(DateTime pFromDate, DateTime pToDate, Guid pUserId)
        {
            List<WarehouseTransactionVO> result = new List<WarehouseTransactionVO>();
            var fromDateParam = SqlHelper.createSqlParameter("@TRANSFERDATEFROM_3710", SqlDbType.DateTime, BaseDO.getParameterValue(pFromDate));
            var toDateParam = SqlHelper.createSqlParameter("@TRANSFERDATETO_3710", SqlDbType.DateTime, BaseDO.getParameterValue(pToDate));
            var userParam = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, (pUserId == Guid.Empty ? null : (Guid?) pUserId));
            var ds = SqlHelper.ExecuteDataset("proc_T3710_WHTRANSACTION_listByDateRangeAndOwner", new[] { fromDateParam, toDateParam, userParam }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return result;
            }
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                WarehouseTransactionVO vo = new WarehouseTransactionVO();
                PopulateVO(vo, row, false);
                result.Add(vo);
            }
            return result;
        }

        /// <summary>
        /// The two dates are sent as SqlDbType.Date, so their time of day is dropped; 14:30 on a
        /// given day is sent as that day's midnight. The scalar call uses a fixed 300-second
        /// timeout instead of COMMAND_TIMEOUT.
        /// </summary>
        public int TargetProductCount(Guid targetId, Guid productId, DateTime since, DateTime to, Guid excludedTransactionId)
        {
            var parrams = new List<SqlParameter>();
            parrams.Add(SqlHelper.createSqlParameter("@TargetId", SqlDbType.UniqueIdentifier, targetId));
            parrams.Add(SqlHelper.createSqlParameter("@ProductId", SqlDbType.UniqueIdentifier, productId));
            parrams.Add(SqlHelper.createSqlParameter("@SinceDate", SqlDbType.Date, since));
            parrams.Add(SqlHelper.createSqlParameter("@ToDate", SqlDbType.Date, to));
            parrams.Add(SqlHelper.createSqlParameter("@ExcludeTransactionId", SqlDbType.UniqueIdentifier, excludedTransactionId));

            var count = SqlHelper.ExecuteScalar("proc_T3710_WHTRANSACTION_TargetProductCount", parrams.ToArray(), CommandType.StoredProcedure, 300, false);
            // Only Decimal and Int32 results are converted; null, DBNull or any other type yields
            // 0. A Decimal of 12 returns 12, and Convert.ToInt32 rounds halves to even, so 2.5
            // gives 2.
            if (count is Decimal || count is Int32)
            {
                return Convert.ToInt32(count);
            }
            else
            {
                return 0;
            }
        }
        
        /// <summary>
        /// Unlike TargetProductCount, the start date is sent as a full DateTime, so its time of day
        /// is kept, and there is no upper date bound.
        /// </summary>
        public int TargetBrandCount(Guid targetId, Guid brandId, DateTime since, Guid excludedTransactionId)
        {
            var parrams = new List<SqlParameter>();
            parrams.Add(SqlHelper.createSqlParameter("@TargetId", SqlDbType.UniqueIdentifier, targetId));
            parrams.Add(SqlHelper.createSqlParameter("@BrandId", SqlDbType.UniqueIdentifier, brandId));
            parrams.Add(SqlHelper.createSqlParameter("@SinceDate", SqlDbType.DateTime, since));
            parrams.Add(SqlHelper.createSqlParameter("@ExcludeTransactionId", SqlDbType.UniqueIdentifier, excludedTransactionId));

            var count = SqlHelper.ExecuteScalar("proc_T3710_WHTRANSACTION_TargetBrandCount", parrams.ToArray(), CommandType.StoredProcedure, 300, false);
            // As in TargetProductCount, only Decimal and Int32 results are converted, and any
            // other result counts as 0.
            if (count is Decimal || count is Int32)
            {
                return Convert.ToInt32(count);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Keys come from ProductTypeKey and values from TotalPrice. A missing table gives an empty
        /// dictionary.
        /// </summary>
        public Dictionary<String, Decimal> ProductTypePrice(WarehouseTransactionVO excludedTransaction, IValueObject targetObject, DateTime since)
        {
            var param = new List<SqlParameter>();
            param.Add(SqlHelper.createSqlParameter("@TargetId", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(targetObject)));
            param.Add(SqlHelper.createSqlParameter("@SinceDate", SqlDbType.DateTime, since));
            param.Add(SqlHelper.createSqlParameter("@ExcludedTransactionId", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(excludedTransaction)));

            var ds = SqlHelper.ExecuteDataset("proc_T3710_WHTRANSACTION_ProductTypePrice", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0)
            {
                return new Dictionary<String, Decimal>();
            }
            else
            {
                // ToDictionary throws on a repeated ProductTypeKey, and the casts throw if either
                // column holds DBNull, so the procedure must return one non-null row per product
                // type.
                return ds.Tables[0].Rows.Cast<DataRow>().ToDictionary(row => (String)row["ProductTypeKey"], row => (Decimal)row["TotalPrice"]);
            }
        }

	}
}
