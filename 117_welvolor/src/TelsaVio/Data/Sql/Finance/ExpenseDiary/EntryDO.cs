/*
 * Moves expense diary entries between SQL Server stored procedures and EntryVO objects, and loads
 * and saves the targets and cost-center links that hang off each entry. Reads go through find,
 * List or listBudgetedExpenses, which run a procedure and pass each result row to populateVO; find
 * and List then attach targets and cost centers. save builds an ordered parameter list whose first
 * parameter is input/output, so the key the procedure assigns is read back before the child rows
 * are written with it. SyncSave writes the record's own audit columns instead and leaves child
 * rows alone. Status and approval values cross the boundary through two pairs of private mapping
 * methods.
 */
using System;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;

using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using dalnetix.Core.Values.Budget;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary;
using welvolor.dalnetix.Data.Sql;

namespace TelsaVio.Data.Sql.Finance.ExpenseDiary
{
    /************************************
     * class for EntryDO
     * 
     ***********************************/
    public class EntryDO : BaseDO
    {
        /// <summary>
        /// Backing field for the shared instance. It stays null until Instance is first read, and
        /// the same object is returned after that.
        /// </summary>
        private static EntryDO _instance = null;

        /// <summary>
        /// Shared accessor. The class uses the same pattern on the related data objects it calls
        /// (EntryCostCenterDO, EntryTargetDO, PeriodDO, TypeDO, CostCenterDO).
        /// </summary>
        public static EntryDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new EntryDO();
                }

                return _instance;
            }
        }

        public EntryDO()
        {
        }

        /// <summary>
        /// help functions for converting
        /// </summary>
        /// <param name="pKey"></param>
        /// <returns></returns>
        private EntryVO.EntryStatus mapStatusKey(string pKey)
        {
            // The key is upper-cased before each comparison, so "ok", "Ok" and "OK" all map to Ok.
            // Each call upper-cases again, and the first match returns.
            if (pKey.ToUpper().Equals("OK"))
                return EntryVO.EntryStatus.Ok;
            if (pKey.ToUpper().Equals("MODIFIED"))
                return EntryVO.EntryStatus.Modified;
            if (pKey.ToUpper().Equals("MOVED"))
                return EntryVO.EntryStatus.Moved;
            if (pKey.ToUpper().Equals("DELETED"))
                return EntryVO.EntryStatus.Deleted;
            if (pKey.ToUpper().Equals("ADDED"))
                return EntryVO.EntryStatus.Added;
            if (pKey.ToUpper().Equals("HOLD"))
                return EntryVO.EntryStatus.Hold;

            // A key that matches none of the six strings is not rejected. It becomes the enum's
            // zero-valued member, and save later writes that member back through mapStatusEnum.
            return default(EntryVO.EntryStatus);
        }

        /// <summary>
        /// help functions for converting
        /// </summary>
        /// <param name="pStatus"></param>
        /// <returns></returns>
        private string mapStatusEnum(EntryVO.EntryStatus pStatus)
        {
            // Inverse of mapStatusKey. Each of the six members maps to the exact upper-case key
            // that mapStatusKey accepts, so reading and then writing a known status gives the same
            // text.
            if (pStatus == EntryVO.EntryStatus.Ok)
                return "OK";
            if (pStatus == EntryVO.EntryStatus.Modified)
                return "MODIFIED";
            if (pStatus == EntryVO.EntryStatus.Moved)
                return "MOVED";
            if (pStatus == EntryVO.EntryStatus.Deleted)
                return "DELETED";
            if (pStatus == EntryVO.EntryStatus.Added)
                return "ADDED";
            if (pStatus == EntryVO.EntryStatus.Hold)
                return "HOLD";

            // Any other enum value is sent as an empty string in the VarChar(20) status parameter.
            return "";
        }

        /// <summary>
        /// help functions for converting
        /// </summary>
        /// <param name="pKey"></param>
        /// <returns></returns>
        private EntryVO.EntryApproved mapApprovedKey(string pKey)
        {
            // Only the single letters Y and N, in either case, are recognised. For example "y"
            // gives Yes, while "Yes", "1" or an empty value all give Unknown.
            switch (pKey.ToUpper())
            {
                case "Y":
                    return EntryVO.EntryApproved.Yes;
                case "N":
                    return EntryVO.EntryApproved.No;
                default:
                    return EntryVO.EntryApproved.Unknown;
            }
        }

        /// <summary>
        /// help functions for converting
        /// </summary>
        /// <param name="pApproved"></param>
        /// <returns></returns>
        private string mapApprovedEnum(EntryVO.EntryApproved pApproved)
        {
            // Inverse of mapApprovedKey. Unknown is written as an empty string, and reading that
            // back upper-cases to the same empty text, which hits the default case and returns
            // Unknown again, so the round trip keeps the value.
            switch (pApproved)
            {
                case EntryVO.EntryApproved.Yes:
                    return "Y";
                case EntryVO.EntryApproved.No:
                    return "N";
                default:
                    return "";
            }
        }

        /// <summary>
        /// populates value object from data row
        /// </summary>
        /// <param name="vo"></param>
        /// <param name="dr"></param>
        public void populateVO(EntryVO vo, DataRow dr)
        {
            // This overload skips the base columns and leaves IsLoaded false. listBudgetedExpenses
            // uses it for joined rows.
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// populates value object from data row
        /// </summary>
        /// <param name="vo"></param>
        /// <param name="dr"></param>
        public void populateVO(EntryVO vo, DataRow dr, bool populateBaseVO)
        {
            // Base columns are filled first by the inherited populateBaseVO. The loop below then
            // covers only the entry's own columns.
            if (populateBaseVO)
                this.populateBaseVO(vo, dr);

            // Columns are matched by name across the row's table instead of read at fixed
            // positions. A result set without a column leaves that property untouched, and columns
            // from joined tables are ignored, so rows from several procedures can share this
            // method.
            foreach (DataColumn dc in dr.Table.Columns)
            {
                // Id and No are cast without a DBNull check, so when these columns are present
                // they must hold values. A DBNull there raises InvalidCastException.
                if (dc.ColumnName.Equals("ID_3002"))
                {
                    vo.Id = (Guid)dr[dc];
                    continue;
                }
                // Each referenced record becomes a VO that carries only its id. The rest of its
                // fields stay empty unless something else fills them, as listBudgetedExpenses does
                // for diary period, type and cost center.
                if (dc.ColumnName.Equals("ID_3000_DIARY") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.Diary = new DiaryVO((Guid)dr[dc]);
                    continue;
                }
                if (dc.ColumnName.Equals("ID_0023_EDENTRYTYPE") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.Type = new EntryTypeVO((Guid)dr[dc]);
                    continue;
                }
                if (dc.ColumnName.Equals("ID_0700_COSTCENTER") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.CostCenter = new CostCenterVO((Guid)dr[dc]);
                    continue;
                }
                if (dc.ColumnName.Equals("ID_0600_PRODUCT") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.Product = new ProductVO((Guid)dr[dc]);
                    continue;
                }
                if (dc.ColumnName.Equals("ID_0601_BRAND") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.Brand = new ProductBrandVO((Guid)dr[dc]);
                    continue;
                }
                if (dc.ColumnName.Equals("DATE_3002"))
                {
                    // A null date is held as DateTime.MinValue. The save methods send it to the
                    // database as null.
                    vo.Date = dr[dc].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
                    continue;
                }
                // Status has no DBNull guard. DBNull.ToString() yields empty text, which matches
                // no key and so becomes the default status.
                if (dc.ColumnName.Equals("STATUS_3002"))
                {
                    vo.Status = mapStatusKey(dr[dc].ToString());
                    continue;
                }
                if (dc.ColumnName.Equals("NO_3002"))
                {
                    // The column must arrive as an int. The cast unboxes and does not convert, so
                    // any other numeric type throws.
                    vo.No = (int)dr[dc];
                    continue;
                }
                if (dc.ColumnName.Equals("CURRENCY_3002") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.Currency = dr[dc].ToString();
                    continue;
                }
                // Amount columns are turned into text and parsed as double. Both steps use the
                // current culture, so the decimal separator matches within one thread.
                if (dc.ColumnName.Equals("AMOUNT_3002") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.Amount = Double.Parse(dr[dc].ToString());
                    continue;
                }
                if (dc.ColumnName.Equals("DESCR_3002") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.Description = dr[dc].ToString();
                    continue;
                }
                if (dc.ColumnName.Equals("REVNOTE_3002") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.ReviewNote = dr[dc].ToString();
                    continue;
                }
                if (dc.ColumnName.Equals("VAT_3002") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.VAT = Double.Parse(dr[dc].ToString());
                    continue;
                }
                if (dc.ColumnName.Equals("AMOUNTNET_3002") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.AmountNet = Double.Parse(dr[dc].ToString());
                    continue;
                }
                if (dc.ColumnName.Equals("AMOUNTGROSS_3002") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.AmountGross = Double.Parse(dr[dc].ToString());
                    continue;
                }
                if (dc.ColumnName.Equals("AMOUNTVAT_3002") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.AmountVAT = Double.Parse(dr[dc].ToString());
                    continue;
                }
                if (dc.ColumnName.Equals("USEGROSSAMT_3002") && !dr[dc].Equals(DBNull.Value))
                {
                    // Bit columns come back as bool and are unboxed directly.
                    vo.UseGrossAmount = (bool)dr[dc];
                    continue;
                }
                // Same convention as DATE_3002: a null invoice date is held as DateTime.MinValue
                // and is not skipped.
                if (dc.ColumnName.Equals("INVOICEDATE_3002"))
                {
                    vo.InvoiceDate = dr[dc].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
                    continue;
                }
                if (dc.ColumnName.Equals("INVOICENO_3002") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.InvoiceNo = dr[dc].ToString();
                    continue;
                }
                if (dc.ColumnName.Equals("SUPPLNO_3002") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.SupplierNo = dr[dc].ToString();
                    continue;
                }
                if (dc.ColumnName.Equals("ID_0090_REVIEWBY") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.Reviewer = new UserVO((Guid)dr[dc]);
                    continue;
                }
                if (dc.ColumnName.Equals("SAPACCOUNT_3002") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.SapAccount = dr[dc].ToString();
                    continue;
                }
                if (dc.ColumnName.Equals("APPROVED_3002") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.Approved = mapApprovedKey(dr[dc].ToString());
                    continue;
                }
                if (dc.ColumnName.Equals("ID_0090_APPROVEDBY") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.ApprovedBy = new UserVO((Guid)dr[dc]);
                    continue;
                }
                if (dc.ColumnName.Equals("APPROVEDATE_3002") && !dr[dc].Equals(DBNull.Value))
                {
                    // The outer condition already excludes DBNull, so a null approval date leaves
                    // ApproveDate unchanged. On save, a value of DateTime.MinValue is sent as
                    // null.
                    vo.ApproveDate = dr[dc].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
                    continue;
                }
                if (dc.ColumnName.Equals("PAIDVISA_3002") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.PaidVisa = (bool)dr[dc];
                    continue;
                }

                #region CHC6.5

                // Lookup ids in this region follow the same rule as above: they are set only when
                // non-null and become VOs that carry only the id.
                if (dc.ColumnName.Equals("ID_0023_PAYMENTTYPE") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.PaymentType = new EDPaymentTypeVO((Guid)dr[dc]);
                    continue;
                }
                if (dc.ColumnName.Equals("ID_3007_PAYMENTDUEDATE") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.PaymentDueDate = new PaymentDueDateVO((Guid)dr[dc]);
                    continue;
                }
                if (dc.ColumnName.Equals("ID_3010_EDFIELD_PL_ACTTYPE") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.EdField_PL_ActType = new EDFieldVO((Guid)dr[dc]);
                    continue;
                }
                if (dc.ColumnName.Equals("ID_0110_GEOUNIT") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.GeoUnit = new GeoUnitVO((Guid)dr[dc]);
                    continue;
                }

                #endregion CHC6.5

                #region FenroTor6.7

                if (dc.ColumnName.Equals("ID_3006_EDENTRYDESCRIPTION") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.EntryDescription = new EntryDescriptionVO((Guid)dr[dc]);
                    continue;
                }
                if (dc.ColumnName.Equals("SUPPLIER_3002") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.Supplier = dr[dc].ToString();
                    continue;
                }
                if (dc.ColumnName.Equals("ZIPCODE_3002") && !dr[dc].Equals(DBNull.Value))
                {
                    vo.ZIPCode = dr[dc].ToString();
                    continue;
                }
                if (dc.ColumnName.Equals("REVIEWDATE_3002") && !dr[dc].Equals(DBNull.Value))
                {
                    // Review date goes through the inherited getDateTimeValue helper, not
                    // DateTime.Parse as the other dates do.
                    vo.ReviewDate = getDateTimeValue(dr[dc]);
                    continue;
                }

                #endregion FenroTor6.7

            }
            // Only a population that included base columns marks the VO as loaded. The
            // two-argument overload leaves IsLoaded false.
            vo.IsLoaded = populateBaseVO;
        }


        /// <summary>
        /// finds a specific value object
        /// </summary>
        /// <param name="vo"></param>
        /// <returns></returns>
        public bool find(EntryVO vo)
        {
            // Looks up one entry by its id, which must already be set on vo.
            SqlParameter[] parameters = new SqlParameter[]
			{
				SqlHelper.createSqlParameter("@ID_3002", SqlDbType.UniqueIdentifier, vo.Id)
			};

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3002_EDENTRY_find", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // An empty first table means no such entry. vo is left as passed in and the result is
            // false.
            if (ds.Tables[0].Rows.Count == 0)
                return false;

            // A hit fills the entry with base columns and then runs two more queries, one for
            // targets and one for cost-center links, so each find costs at least three database
            // calls.
            populateVO(vo, ds.Tables[0].Rows[0], true);
            loadTargets(vo);
            loadCostCenters(vo);
            return true;
        }

        /// <summary>
        /// saves an entry
        /// compose a list of sql parameters to be used in the
        /// stored procedure
        /// </summary>
        /// <param name="pVO"></param>
        /// <returns></returns>
        public bool save(EntryVO pVO, UserVO pChangeUser, bool pChangeLog)
        {
            // Derives the single CostCenter column from the link list before writing. Exactly one
            // link not marked for delete becomes the main cost center, and zero or several clear
            // it. For example, A kept and B marked for delete gives A, while A and B both kept
            // gives null.
            if (pVO.CostCentersList != null
                && pVO.CostCentersList.Count(p => !p.IsForDelete) == 1)
            {
                // FirstOrDefault cannot return null here, because the count just checked is
                // exactly one.
                pVO.CostCenter = pVO.CostCentersList.FirstOrDefault(p => !p.IsForDelete).CostCenter;
            }
            else
            {
                pVO.CostCenter = null;
            }

            List<SqlParameter> parameters = new List<SqlParameter>();
            // The id parameter is input/output and must stay first in the list. After execution
            // the procedure's value is read back through parameters[0], which gives a new entry
            // its key.
            parameters.Add(SqlHelper.createSqlParameter("@ID_3002", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3000_DIARY", SqlDbType.UniqueIdentifier, pVO.Diary == null ? null : pVO.Diary.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_EDENTRYTYPE", SqlDbType.UniqueIdentifier, pVO.Type == null ? null : pVO.Type.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0700_COSTCENTER", SqlDbType.UniqueIdentifier, pVO.CostCenter == null ? null : pVO.CostCenter.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, (pVO.Product == null ? null : pVO.Product.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0601_BRAND", SqlDbType.UniqueIdentifier, (pVO.Brand == null ? null : pVO.Brand.Id)));
            // DateTime.MinValue is the in-memory marker for no date, so it is sent as null, the
            // reverse of what populateVO does on read.
            parameters.Add(SqlHelper.createSqlParameter("@DATE_3002", SqlDbType.DateTime, pVO.Date == DateTime.MinValue ? null : pVO.Date));
            parameters.Add(SqlHelper.createSqlParameter("@STATUS_3002", SqlDbType.VarChar, 20, mapStatusEnum(pVO.Status)));
            parameters.Add(SqlHelper.createSqlParameter("@NO_3002", SqlDbType.Int, pVO.No));
            // Amounts are held as double and sent as Money. When read back they are parsed again
            // from the column's text.
            parameters.Add(SqlHelper.createSqlParameter("@AMOUNT_3002", SqlDbType.Money, pVO.Amount));
            parameters.Add(SqlHelper.createSqlParameter("@CURRENCY_3002", SqlDbType.Char, 3, pVO.Currency));
            parameters.Add(SqlHelper.createSqlParameter("@DESCR_3002", SqlDbType.NVarChar, 1000, pVO.Description));
            parameters.Add(SqlHelper.createSqlParameter("@REVNOTE_3002", SqlDbType.NText, pVO.ReviewNote));
            parameters.Add(SqlHelper.createSqlParameter("@VAT_3002", SqlDbType.Decimal, getParameterValue(pVO.VAT)));
            parameters.Add(SqlHelper.createSqlParameter("@AMOUNTNET_3002", SqlDbType.Money, pVO.AmountNet));
            parameters.Add(SqlHelper.createSqlParameter("@AMOUNTGROSS_3002", SqlDbType.Money, pVO.AmountGross));
            parameters.Add(SqlHelper.createSqlParameter("@USEGROSSAMT_3002", SqlDbType.Bit, pVO.UseGrossAmount));
            parameters.Add(SqlHelper.createSqlParameter("@INVOICENO_3002", SqlDbType.NVarChar, 50, getParameterValue(pVO.InvoiceNo)));
            parameters.Add(SqlHelper.createSqlParameter("@INVOICEDATE_3002", SqlDbType.DateTime, getParameterValue(pVO.InvoiceDate)));
            parameters.Add(SqlHelper.createSqlParameter("@SUPPLNO_3002", SqlDbType.NVarChar, 50, getParameterValue(pVO.SupplierNo)));
            parameters.Add(SqlHelper.createSqlParameter("@AMOUNTVAT_3002", SqlDbType.Money, pVO.AmountVAT));
            // An empty login name is sent as null. pChangeUser itself must not be null here,
            // because LoginName is read without a check; approve is the only method that allows a
            // null user.
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_REVIEWBY", SqlDbType.UniqueIdentifier, pVO.Reviewer == null ? null : pVO.Reviewer.Id));
            parameters.Add(SqlHelper.createSqlParameter("@SAPACCOUNT_3002", SqlDbType.NVarChar, 100, getParameterValue(pVO.SapAccount)));
            parameters.Add(SqlHelper.createSqlParameter("@APPROVED_3002", SqlDbType.Char, 1, mapApprovedEnum(pVO.Approved)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_APPROVEDBY", SqlDbType.UniqueIdentifier, pVO.ApprovedBy == null ? null : pVO.ApprovedBy.Id));
            parameters.Add(SqlHelper.createSqlParameter("@APPROVEDATE_3002", SqlDbType.DateTime, pVO.ApproveDate == DateTime.MinValue ? null : pVO.ApproveDate));
            parameters.Add(SqlHelper.createSqlParameter("@PAIDVISA_3002", SqlDbType.Bit, pVO.PaidVisa));
            // The change-log flag is passed straight through to the procedure. This method does
            // not branch on it.
            parameters.Add(SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog));

            #region CHC6.5

            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_PAYMENTTYPE", SqlDbType.UniqueIdentifier, getParameterValue(pVO.PaymentType)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3007_PAYMENTDUEDATE", SqlDbType.UniqueIdentifier, getParameterValue(pVO.PaymentDueDate)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3010_EDFIELD_PL_ACTTYPE", SqlDbType.UniqueIdentifier, getParameterValue(pVO.EdField_PL_ActType)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier, getParameterValue(pVO.GeoUnit)));

            #endregion CHC6.5

            #region FenroTor6.7

            parameters.Add(SqlHelper.createSqlParameter("@ID_3006_EDENTRYDESCRIPTION", SqlDbType.UniqueIdentifier, getParameterValue(pVO.EntryDescription)));
            parameters.Add(SqlHelper.createSqlParameter("@SUPPLIER_3002", SqlDbType.NVarChar, getParameterValue(pVO.Supplier)));
            parameters.Add(SqlHelper.createSqlParameter("@ZIPCODE_3002", SqlDbType.NVarChar, getParameterValue(pVO.ZIPCode)));
            parameters.Add(SqlHelper.createSqlParameter("@REVIEWDATE_3002", SqlDbType.DateTime, getParameterValue(pVO.ReviewDate)));

            #endregion FenroTor6.7

            // Only the procedure runs here. Targets and cost centers are saved afterwards, because
            // they need the entry id that is read back next.
            SqlHelper.ExecuteNonQuery("proc_T3002_EDENTRY_save", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Overwrites pVO.Id with the procedure's output. For an existing entry this is
            // expected to be the same id that was sent in.
            pVO.Id = (Guid)parameters[0].Value;

            // Targets are synced first, then cost-center links. Both use the id just set, and the
            // cost-center step replaces pVO.CostCentersList.
            saveTargets(pVO, pChangeUser, pChangeLog);
            saveCostCenters(pVO, pChangeUser, pChangeLog);
            return true;
        }

        /// <summary>
        /// Writes an entry with the parameter set that save uses, but sends the record's own
        /// created and changed dates, users and flag instead of a change user and change-log bit.
        /// CostCenter is sent as it stands, not derived from the link list, and targets and links
        /// are not written.
        /// </summary>
        public bool SyncSave(EntryVO pVO)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_3002", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3000_DIARY", SqlDbType.UniqueIdentifier, pVO.Diary == null ? null : pVO.Diary.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_EDENTRYTYPE", SqlDbType.UniqueIdentifier, pVO.Type == null ? null : pVO.Type.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0700_COSTCENTER", SqlDbType.UniqueIdentifier, pVO.CostCenter == null ? null : pVO.CostCenter.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, (pVO.Product == null ? null : pVO.Product.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0601_BRAND", SqlDbType.UniqueIdentifier, (pVO.Brand == null ? null : pVO.Brand.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@DATE_3002", SqlDbType.DateTime, pVO.Date == DateTime.MinValue ? null : pVO.Date));
            parameters.Add(SqlHelper.createSqlParameter("@STATUS_3002", SqlDbType.VarChar, 20, mapStatusEnum(pVO.Status)));
            parameters.Add(SqlHelper.createSqlParameter("@NO_3002", SqlDbType.Int, pVO.No));
            parameters.Add(SqlHelper.createSqlParameter("@AMOUNT_3002", SqlDbType.Money, pVO.Amount));
            parameters.Add(SqlHelper.createSqlParameter("@CURRENCY_3002", SqlDbType.Char, 3, pVO.Currency));
            parameters.Add(SqlHelper.createSqlParameter("@DESCR_3002", SqlDbType.NVarChar, 1000, pVO.Description));
            parameters.Add(SqlHelper.createSqlParameter("@REVNOTE_3002", SqlDbType.NText, pVO.ReviewNote));
            parameters.Add(SqlHelper.createSqlParameter("@VAT_3002", SqlDbType.Decimal, getParameterValue(pVO.VAT)));
            parameters.Add(SqlHelper.createSqlParameter("@AMOUNTNET_3002", SqlDbType.Money, pVO.AmountNet));
            parameters.Add(SqlHelper.createSqlParameter("@AMOUNTGROSS_3002", SqlDbType.Money, pVO.AmountGross));
            parameters.Add(SqlHelper.createSqlParameter("@USEGROSSAMT_3002", SqlDbType.Bit, pVO.UseGrossAmount));
            parameters.Add(SqlHelper.createSqlParameter("@INVOICENO_3002", SqlDbType.NVarChar, 50, getParameterValue(pVO.InvoiceNo)));
            parameters.Add(SqlHelper.createSqlParameter("@INVOICEDATE_3002", SqlDbType.DateTime, getParameterValue(pVO.InvoiceDate)));
            parameters.Add(SqlHelper.createSqlParameter("@SUPPLNO_3002", SqlDbType.NVarChar, 50, getParameterValue(pVO.SupplierNo)));
            parameters.Add(SqlHelper.createSqlParameter("@AMOUNTVAT_3002", SqlDbType.Money, pVO.AmountVAT));
            parameters.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate));
            parameters.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser));
            parameters.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_REVIEWBY", SqlDbType.UniqueIdentifier, pVO.Reviewer == null ? null : pVO.Reviewer.Id));
            parameters.Add(SqlHelper.createSqlParameter("@SAPACCOUNT_3002", SqlDbType.NVarChar, 100, getParameterValue(pVO.SapAccount)));
            parameters.Add(SqlHelper.createSqlParameter("@APPROVED_3002", SqlDbType.Char, 1, mapApprovedEnum(pVO.Approved)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_APPROVEDBY", SqlDbType.UniqueIdentifier, pVO.ApprovedBy == null ? null : pVO.ApprovedBy.Id));
            parameters.Add(SqlHelper.createSqlParameter("@APPROVEDATE_3002", SqlDbType.DateTime, pVO.ApproveDate == DateTime.MinValue ? null : pVO.ApproveDate));
            parameters.Add(SqlHelper.createSqlParameter("@PAIDVISA_3002", SqlDbType.Bit, pVO.PaidVisa));

            #region CHC6.5

            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_PAYMENTTYPE", SqlDbType.UniqueIdentifier, getParameterValue(pVO.PaymentType)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3007_PAYMENTDUEDATE", SqlDbType.UniqueIdentifier, getParameterValue(pVO.PaymentDueDate)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3010_EDFIELD_PL_ACTTYPE", SqlDbType.UniqueIdentifier, getParameterValue(pVO.EdField_PL_ActType)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier, getParameterValue(pVO.GeoUnit)));

            #endregion CHC6.5

            #region FenroTor6.7

            parameters.Add(SqlHelper.createSqlParameter("@ID_3006_EDENTRYDESCRIPTION", SqlDbType.UniqueIdentifier, getParameterValue(pVO.EntryDescription)));
            parameters.Add(SqlHelper.createSqlParameter("@SUPPLIER_3002", SqlDbType.NVarChar, getParameterValue(pVO.Supplier)));
            parameters.Add(SqlHelper.createSqlParameter("@ZIPCODE_3002", SqlDbType.NVarChar, getParameterValue(pVO.ZIPCode)));
            parameters.Add(SqlHelper.createSqlParameter("@REVIEWDATE_3002", SqlDbType.DateTime, getParameterValue(pVO.ReviewDate)));

            #endregion FenroTor6.7


            // Uses the separate _sync procedure. The id is read back the same way as in save, so
            // the id parameter must again stay first.
            SqlHelper.ExecuteNonQuery("proc_T3002_EDENTRY_save_sync", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid)parameters[0].Value;

            return true;
        }

        /// <summary>
        /// Builds an entry from a raw row, including base columns so the audit fields are present,
        /// saves it, then runs CheckItemsOrder. The &amp;&amp; would skip the order check on a
        /// false result, but SyncSave only returns true or throws.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {

            try
            {
                EntryVO vo = new EntryVO();
                populateVO(vo, pData, true);
                return SyncSave(vo) && CheckItemsOrder(vo);
            }
            catch (Exception ex)
            {
                // Adds the failing row to the exception's Data under "Params" and rethrows with
                // throw, which keeps the original stack trace.
                ex.Data.Add("Params", new[] { pData });
                throw;
            }

        }

        /// <summary>
        /// Runs the item-order procedure for the entry and its diary. The affected-row count is
        /// stored, but the method returns true whenever the call does not throw.
        /// </summary>
        private bool CheckItemsOrder(EntryVO pVo)
        {
            int parameterIndex = 0;

            // Both ids go through the inherited getParameterValue helper: one is given the entry
            // itself and the other the diary VO, not raw Guids.
            var parms = new SqlParameter[]
                        {
                            SqlHelper.createSqlParameter("@ID_3002", SqlDbType.UniqueIdentifier, getParameterValue(pVo)),
                            SqlHelper.createSqlParameter("@ID_3000", SqlDbType.UniqueIdentifier, getParameterValue(pVo.Diary))
                        };
            parameterIndex = SqlHelper.ExecuteNonQuery("proc_T3002_EDENTRY_check_items_order", parms, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            return true;
        }

        /// <summary>
        /// deletes a specific value object
        /// </summary>
        /// <param name="pVO"></param>
        /// <returns></returns>
        public bool delete(EntryVO pVO, UserVO pChangeUser, bool pChangeLog)
        {
            // Deletes one entry by id and records the change user and change-log flag. Target and
            // cost-center rows are not touched here, and the result is true whenever the procedure
            // does not throw.
            int parameterIndex = 0;

            var parms = new SqlParameter[]
                        {
                                SqlHelper.createSqlParameter("@ID_3002", SqlDbType.UniqueIdentifier, pVO.Id),
                                SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName),
                                SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog)
                        };

            parameterIndex = SqlHelper.ExecuteNonQuery("proc_T3002_EDENTRY_delete", parms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        /// <summary>
        /// Lists every entry of one diary. Both flags default to true, so n entries cost 1 + 2n
        /// queries. Pass false to skip the per-entry child loads when only entry columns are
        /// needed.
        /// </summary>
        public List<EntryVO> List(DiaryVO pDiary
            , bool pLoadTargets = true
            , bool pLoadCostCenters = true
            )
        {
            List<EntryVO> returnValue = new List<EntryVO>();

            var parms = new[] 
                        {
                                SqlHelper.createSqlParameter("@ID_3000_DIARY", SqlDbType.UniqueIdentifier, pDiary.Id)
                        };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3002_EDENTRY_find_for_Diary", parms, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new EntryVO();
                // Each row is populated with base columns, so every listed entry has IsLoaded set.
                populateVO(vo, dr, true);

                if (pLoadTargets)
                {
                    loadTargets(vo);
                }

                if (pLoadCostCenters)
                {
                    loadCostCenters(vo);
                }

                returnValue.Add(vo);
            }

            return returnValue;
        }

        /// <summary>
        /// updates status of a specific value object
        /// </summary>
        /// <param name="pVO"></param>
        /// <returns></returns>
        public bool updateStatus(EntryVO pVO, UserVO pChangeUser, bool pChangeLog)
        {
            // Writes only status, reviewer, review note and audit data. Every other entry column
            // is left as stored, which lets a review step avoid a full save.
            int parameterIndex = 0;

            var parms = new SqlParameter[]
                        {
				            SqlHelper.createSqlParameter("@ID_3002", SqlDbType.UniqueIdentifier, pVO.Id),
				            SqlHelper.createSqlParameter("@STATUS_3002", SqlDbType.VarChar, 20, mapStatusEnum(pVO.Status)),
                            SqlHelper.createSqlParameter("@ID_0090_REVIEWBY", SqlDbType.UniqueIdentifier, pVO.Reviewer == null ? null : pVO.Reviewer.Id),
				            SqlHelper.createSqlParameter("@REVNOTE_3002", SqlDbType.NText, pVO.ReviewNote),
                            SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName),
                            SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog)
                        };

            parameterIndex = SqlHelper.ExecuteNonQuery("proc_T3002_EDENTRY_update_Status", parms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        /// <summary>
        /// Replaces Targets with a fresh list read through a new EntryTargetDO each call. Any
        /// unsaved target changes on pEntry are discarded.
        /// </summary>
        public bool loadTargets(EntryVO pEntry)
        {
            pEntry.Targets = (new EntryTargetDO()).List(pEntry);
            return true;
        }

        private void loadCostCenters(EntryVO vo)
        {
            // Replaces the link list with the stored links for this entry. Any unsaved in-memory
            // links are discarded.
            vo.CostCentersList = EntryCostCenterDO.Instance.ListForEntry(vo);

            // If the entry's own CostCenter is not among the stored links, an unsaved link is
            // added for it. For example, CostCenter C with stored links A and B gives A, B and a
            // new C link. The next save then stores C as a link unless it is virtual.
            if (vo.CostCenter != null
                && !vo.CostCentersList.Any(p => p.CostCenter.Id.Equals(vo.CostCenter.Id)))
            {
                vo.CostCentersList.Add(new EntryCostCenterVO()
                {
                    CostCenter = vo.CostCenter,
                    EntryId = vo.Id
                });
            }
        }

        public bool saveTargets(EntryVO pEntry, UserVO pChangeUser, bool pChangeLog)
        {
            // Syncs stored targets with pEntry.Targets in two passes. The first deletes each
            // stored target whose target id is no longer on the entry, checked with
            // IsTargetOnList. The second saves every current target. Deletes run first, so removed
            // targets are gone before the remaining ones are written.
            SqlParameter[] parameters = new SqlParameter[]
			{
				SqlHelper.createSqlParameter("@ID_3002_EDENTRY", SqlDbType.UniqueIdentifier, pEntry.Id)
			};

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3003_EDENTRYTARGET_list_for_EDENTRY", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (!pEntry.IsTargetOnList((Guid)dr["ID_0001_TARGET"]))
                {
                    // The delete is keyed by the target row's own id, ID_3003, not by the target
                    // id that was used for the membership check.
                    EntryTargetVO vo = new EntryTargetVO((Guid)dr["ID_3003"]);
                    EntryTargetDO.Instance.delete(vo, pChangeUser, pChangeLog);
                }
            }

            foreach (EntryTargetVO vo in pEntry.Targets)
            {
                EntryTargetDO.Instance.save(vo, pChangeUser, pChangeLog);
            }

            return true;
        }

        /// <summary>
        /// Writes the link list and then replaces it with what survives. Links with no cost center
        /// or a virtual one are neither saved nor deleted, and they drop out of the list.
        /// </summary>
        private void saveCostCenters(EntryVO pVO, UserVO pChangeUser, bool pChangeLog)
        {
            var list = new List<EntryCostCenterVO>();
            foreach (var item in pVO.CostCentersList)
            {
                if (item.CostCenter != null && !item.CostCenter.IsVirtual)
                {
                    if (item.IsForDelete)
                    {
                        // A link marked for delete is removed in the database and also left out of
                        // the new list.
                        EntryCostCenterDO.Instance.Delete(item, pChangeUser);
                    }
                    else
                    {
                        EntryCostCenterDO.Instance.Save(item, pChangeUser);
                        list.Add(item);
                    }
                }
            }

            // After save the list holds only saved, non-deleted, non-virtual links, so a second
            // save does not delete the same links again.
            pVO.CostCentersList = list;
        }

        /// <summary>
        /// Writes only the approval flag, the approver and the change user. Unlike the other write
        /// methods, pChangeUser may be null here and is then sent as null.
        /// </summary>
        public bool approve(EntryVO pVO, UserVO pChangeUser)
        {
            int parameterIndex = 0;

            var parms = new SqlParameter[]
                        {
                            SqlHelper.createSqlParameter("@ID_3002", SqlDbType.UniqueIdentifier, pVO.Id),
                            SqlHelper.createSqlParameter("@APPROVED_3002", SqlDbType.Char, 1, mapApprovedEnum(pVO.Approved)),
                            SqlHelper.createSqlParameter("@ID_0090_APPROVEDBY", SqlDbType.UniqueIdentifier, pVO.ApprovedBy == null ? null : pVO.ApprovedBy.Id),
                            SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser == null || pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName)
                        };

            // The affected-row count is kept in a local but not checked, and true is returned
            // whenever the procedure does not throw.
            parameterIndex = SqlHelper.ExecuteNonQuery("proc_T3002_EDENTRY_approve", parms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        /// <summary>
        /// returns budgeted expenses for specific owner and period, which are budgeted under specific budget
        /// 
        /// STORED PROCEDURES INCLUDED:
        /// "proc_T3002_EDENTRY_list_BudgetedExpenses"
        /// </summary>
        /// <param name="pOwner">user-owner of expenses to return</param>
        /// <param name="pBudget">budget within which the expenses must be budgeted</param>
        /// <param name="pPeriodDateStartFrom">date, which represents start of period from which expenses must inside to be returned (inclusive)</param>
        /// <param name="pPeriodDateStartTo">date, which represents end of period for which expenses must inside to be returned (inclusive)</param>
        /// <returns></returns>
        public List<EntryVO> listBudgetedExpenses(UserVO pOwner, BudgetVO pBudget, DateTime pPeriodDateStartFrom, DateTime pPeriodDateStartTo)
        {
            // Each result row is a joined row. The entry columns are read first, then the same row
            // fills the diary period, entry type and cost center through their own data objects.
            List<EntryVO> returnValue = new List<EntryVO>();

            int parameterIndex = 0;

            var parms = new SqlParameter[]
                        {
                        SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pOwner.Id),
                        SqlHelper.createSqlParameter("@ID_3500_BUDGET", SqlDbType.UniqueIdentifier, pBudget.Id),
                        SqlHelper.createSqlParameter("@DATESTARTFROM_3001", SqlDbType.DateTime, pPeriodDateStartFrom),
                        SqlHelper.createSqlParameter("@DATESTARTTO_3001", SqlDbType.DateTime, pPeriodDateStartTo),
                        };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3002_EDENTRY_list_BudgetedExpenses", parms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                EntryVO vo = new EntryVO();
                // The two-argument overload skips base columns, so these entries keep IsLoaded
                // false.
                populateVO(vo, dr);
                #region expense diary
                // Missing nested objects are created before they are filled. An entry whose row
                // carried no diary id still gets an empty DiaryVO with an empty PeriodVO holding
                // whatever period columns the row has.
                if (vo.Diary == null)
                {
                    vo.Diary = new DiaryVO();
                }
                if (vo.Diary.Period == null)
                {
                    vo.Diary.Period = new PeriodVO();
                }
                PeriodDO.Instance.populateVO(vo.Diary.Period, dr);
                #endregion expense diary
                #region expense type data
                if (vo.Type == null)
                {
                    vo.Type = new EntryTypeVO();
                }
                // Entry population has already created Type from the id column when it was
                // non-null. TypeDO then fills the remaining type columns from the same row into
                // that object.
                TypeDO.Instance.populateVO(vo.Type, dr);
                #endregion expense type data
                #region cost center data
                if (vo.CostCenter == null)
                {
                    vo.CostCenter = new CostCenterVO();
                }
                // CostCenter here comes from the entry's own column or a new empty object. It is
                // not derived from the link list as it is in save.
                CostCenterDO.Instance.populateVO(vo.CostCenter, dr);
                #endregion cost center data
                returnValue.Add(vo);
            }
            return returnValue;
        }


        #region CHC_6.5

        public List<PaymentTypeExpenseVO> loadPaymentTypeExpensesDictionary()
        {

            List<PaymentTypeExpenseVO> returnValue = new List<PaymentTypeExpenseVO>();

            // The procedure takes no parameters, so null is passed as the parameter array. Every
            // row becomes one PaymentTypeExpenseVO in result order.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3008_PAYMENTTYPEEXPENSE_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PaymentTypeExpenseVO vo = new PaymentTypeExpenseVO();
                populatePaymentTypeExpenseVO(vo, dr, true);
                returnValue.Add(vo);
            }
            return returnValue;

        }

        private void populatePaymentTypeExpenseVO(PaymentTypeExpenseVO vo, DataRow dr, bool populateBaseVO)
        {
            if (populateBaseVO)
                this.populateBaseVO(vo, dr);

            foreach (DataColumn dc in dr.Table.Columns)
            {
                // Every column is checked for DBNull before the switch. A null Id or sort order
                // leaves the property at its default instead of throwing, unlike the entry Id and
                // No casts.
                if (!dr[dc].Equals(DBNull.Value))
                {
                    switch (dc.ColumnName)
                    {
                        case "ID_3008":
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "ID_0023_PAYMENTTYPE":
                            vo.PaymentType = new EDPaymentTypeVO((Guid)dr[dc]);
                            break;
                        case "ID_0023_EXPENSETYPE":
                            vo.ExpenseType = new EntryTypeVO((Guid)dr[dc]);
                            break;
                        case "SORDER_3008":
                            // Sort order and the two flags are unboxed directly, so the columns
                            // must arrive as int and bool.
                            vo.Sorder = (int)dr[dc];
                            break;
                        case "USEINWIN_3008":
                            vo.UseInWin = (bool)dr[dc];
                            break;
                        case "USEINWEB_3008":
                            vo.UseInWeb = (bool)dr[dc];
                            break;
                    }
                }
            }
            // IsLoaded is set to true whatever the flag says. The only caller passes true.
            vo.IsLoaded = true;
        }

        #endregion CHC_6.5

    }
}
