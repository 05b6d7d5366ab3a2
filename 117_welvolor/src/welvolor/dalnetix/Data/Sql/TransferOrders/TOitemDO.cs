/*
 * Maps rows between ADO.NET DataRows and TOitemVO objects, and writes TOitemVO values back through
 * stored procedures run by SqlHelper. Find, List and ListByDate run a stored procedure and pass
 * each returned row to populateVO, which copies only the columns that are present and non-null.
 * SaveValue and SyncSave build a parameter list from a value object and run a save procedure.
 * SaveValue takes the changing user as an argument, while SyncSave sends the created and changed
 * audit values held on the object itself. The DataRow overload of SyncSave reads the row with
 * populateVO first, so reading and syncing share one column-to-property mapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values.Finance;

namespace welvolor.dalnetix.Data.Sql.TransferOrders
{
    public class TOitemDO : BaseDO
    {
        /// <summary>
        /// Backing field for Instance, created on the first get and replaceable through the setter.
        /// </summary>
        private static TOitemDO _instance;

        public TOitemDO()
		{ }

        public static TOitemDO Instance
        {
            get
            {
                // Lazy creation: after the setter assigns null, the next get builds a new
                // instance.
                if (_instance == null) { _instance = new TOitemDO(); }
                return _instance;
            }
            set { _instance = value; }
        }

        /// <summary>
        /// Passes false for populateBaseVO, so populateBaseValueObject is not called and IsLoaded
        /// ends up false.
        /// </summary>
        public void populateVO(TOitemVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Loops over the columns of the row's table rather than a fixed list. A column missing
        /// from the result set, or holding DBNull, leaves its property at whatever value the object
        /// already had.
        /// </summary>
        public void populateVO(TOitemVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (dr[col] != DBNull.Value)
                {
                    // When populateBaseVO is true, each non-null column is also handed to
                    // populateBaseValueObject before the specific mapping below.
                    if (populateBaseVO) { populateBaseValueObject(vo, col, dr); }
                    switch (col.ColumnName)
                    {
                        // These casts unbox, so the column's runtime type must match exactly. For
                        // example, an int column read as Decimal throws InvalidCastException.
                        case "ID_0652": vo.Id = (Guid)dr[col]; break;
                        case "DEFAULTVALUE_0652": vo.DefaultValue = (Decimal)dr[col]; break;
                        case "PRICE_0652": vo.Price = (Decimal)dr[col]; break;
                        case "SORDER_0652": vo.Sorder = (Int32)dr[col]; break;
                        // Reference columns produce a new value object that carries only the id
                        // read from the row.
                        case "ID_0600_PRODUCT": vo.Product = new ProductVO((Guid)dr[col]); break;
                        case "ID_0650_TOTEMPLATE": vo.TOtemplate = new TOtemplateVO((Guid)dr[col]); break;
                        case "ID_0023_TYPE": vo.Type = new TOitemTypeVO((Guid)dr[col]); break;
                        // Only Code is set on the new CurrencyVO, taken from the column's string
                        // form.
                        case "ID_3600_CURRENCY": vo.Currency = new CurrencyVO(); vo.Currency.Code = dr[col].ToString(); break;
                        case "DEFAULTDISCOUNT_0652": vo.DefaultDiscount = (Decimal)dr[col]; break;
                        case "MAXDISCOUNT_0652": vo.MaximalDiscount = (Decimal)dr[col]; break;
                        case "ENABLED_0652": vo.Enabled = this.getBooleanValue(dr[col]); break;
                        case "VISIBLE_0652": vo.Visible = this.getBooleanValue(dr[col]); break;
                        // The column arrives as decimal, and Convert.ToInt32 rounds half to even,
                        // so 2.5 becomes 2 and 3.5 becomes 4. A value outside the Int32 range
                        // throws OverflowException.
                        case "SUMTOPPRODUCTS": vo.TopProductSold = Convert.ToInt32((decimal)dr[col]); break;
                        case "MAX_DISC_BY_SALE_DISC": vo.MaxDiscountBySaleDiscount = (decimal)dr[col]; break;
                        case "MAX_DISC2_BY_SALE_DISC": vo.MaxDiscount2BySaleDiscount = (decimal)dr[col]; break;
                        case "FIX_MAX_DISCOUNT2_0652": vo.FixMaxDiscount2 = this.getBooleanValue(dr[col]); break;
                        case "ID_0023_GROUP": vo.GroupId = (Guid)dr[col]; break;
                        // The stored text is parsed into a new XmlDocument, and malformed XML
                        // makes LoadXml throw out of populateVO.
                        case "SETTINGS_0652":
                            var xmlOut = new System.Xml.XmlDocument();
                            xmlOut.LoadXml(dr[col].ToString());
                            vo.Settings = xmlOut; 
                            break;
                        // Unboxed to byte, so the column must arrive as a tinyint.
                        case "DECIMALS_0652": vo.Decimals = (byte)dr[col]; break;
                        case "STOCKOUT_0652": vo.StockOut = getBooleanValue(dr[col]); break;
                    }
                }
            }
            // Reflects the flag that was passed in, not whether any column actually matched.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Fills the caller's object in place and returns that same instance, or null when the
        /// procedure returns no rows. Only the first row is read.
        /// </summary>
        public TOitemVO Find(TOitemVO vo)
        {
            SqlParameter[] parameters = new SqlParameter[] { 
				SqlHelper.createSqlParameter("@ID_0652", SqlDbType.UniqueIdentifier, vo.Id)
			};

            // Tables[0] expects the procedure to return at least one result set.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0652_TOITEM_find", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            this.populateVO(vo, ds.Tables[0].Rows[0], true);
            return vo;
        }

        /// <summary>
        /// An iterator: the procedure does not run until enumeration starts, and it runs again each
        /// time the sequence is enumerated.
        /// </summary>
        public IEnumerable<TOitemVO> List()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0652_TOITEM_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                yield break;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TOitemVO vo = new TOitemVO();
                populateVO(vo, dr, true);

                yield return vo;
            }
        }

        /// <summary>
        /// Unlike List, this method builds the whole list immediately. It returns an empty list,
        /// never null, when nothing matches.
        /// </summary>
        public List<TOitemVO> ListByDate(DateTime? from, DateTime? to)
        {
            List<TOitemVO> _list = new List<TOitemVO>();
            SqlParameter[] parameters = new SqlParameter[] {
                SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, from),
                SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, to)
            };
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0652_TOITEM_list_by_date", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return _list;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TOitemVO vo = new TOitemVO();
                populateVO(vo, dr, true);
                _list.Add(vo);
            }
            return _list;
        }

        #region API

        /// <summary>
        /// Product, TOtemplate, Type and Currency must be non-null, or building the parameters
        /// throws NullReferenceException. The method returns true whenever the procedure call
        /// completes, and failures surface as exceptions.
        /// </summary>
        public bool SaveValue(TOitemVO pTOitem, UserVO pChangeUser)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0652", SqlDbType.UniqueIdentifier, pTOitem.Id));
            parameters.Add(SqlHelper.createSqlParameter("@DEFAULTVALUE_0652", SqlDbType.Decimal, pTOitem.DefaultValue));
            parameters.Add(SqlHelper.createSqlParameter("@PRICE_0652", SqlDbType.Money, pTOitem.Price));            
            parameters.Add(SqlHelper.createSqlParameter("@SORDER_0652", SqlDbType.Int, pTOitem.Sorder));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, pTOitem.Product.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0650_TOTEMPLATE", SqlDbType.UniqueIdentifier, pTOitem.TOtemplate.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_TYPE", SqlDbType.UniqueIdentifier, pTOitem.Type.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3600_CURRENCY", SqlDbType.Char, 3, pTOitem.Currency.Code));            
            // An empty login name is sent as null. A null LoginName would throw on Equals.
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")) ? null : pChangeUser.LoginName));
            parameters.Add(SqlHelper.createSqlParameter("@DEFAULTDISCOUNT_0652", SqlDbType.Decimal, pTOitem.DefaultDiscount));
            parameters.Add(SqlHelper.createSqlParameter("@MAXDISCOUNT_0652", SqlDbType.Decimal, pTOitem.MaximalDiscount));
            parameters.Add(SqlHelper.createSqlParameter("@ENABLED_0652", SqlDbType.Bit, pTOitem.Enabled));
            parameters.Add(SqlHelper.createSqlParameter("@VISIBLE_0652", SqlDbType.Bit, pTOitem.Visible));
            parameters.Add(SqlHelper.createSqlParameter("@FIX_MAX_DISCOUNT2_0652", SqlDbType.Bit, pTOitem.FixMaxDiscount2));
            // With Settings null, the null-conditional passes null as the XML value.
            parameters.Add(SqlHelper.createSqlParameter("@SETTINGS_0652", SqlDbType.Xml, pTOitem.Settings?.OuterXml));
            parameters.Add(SqlHelper.createSqlParameter("@STOCKOUT_0652", SqlDbType.Bit, pTOitem.StockOut));

            SqlHelper.ExecuteNonQuery("proc_T0652_TOITEM_save", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }
        #endregion

        /// <summary>
        /// Sends the same fields as SaveValue plus the created and changed audit values read from
        /// the object, and calls the separate sync procedure.
        /// </summary>
        public bool SyncSave(TOitemVO pTOitem)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0652", SqlDbType.UniqueIdentifier, pTOitem.Id));
            parameters.Add(SqlHelper.createSqlParameter("@DEFAULTVALUE_0652", SqlDbType.Decimal, pTOitem.DefaultValue));
            parameters.Add(SqlHelper.createSqlParameter("@PRICE_0652", SqlDbType.Money, pTOitem.Price));
            parameters.Add(SqlHelper.createSqlParameter("@SORDER_0652", SqlDbType.Int, pTOitem.Sorder));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, pTOitem.Product.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0650_TOTEMPLATE", SqlDbType.UniqueIdentifier, pTOitem.TOtemplate.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_TYPE", SqlDbType.UniqueIdentifier, pTOitem.Type.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3600_CURRENCY", SqlDbType.Char, 3, pTOitem.Currency.Code));
            parameters.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pTOitem.CreatedDate));
            parameters.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, (pTOitem.CreatedUser)));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pTOitem.ChangedDate));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pTOitem.ChangedUser)));
            parameters.Add(SqlHelper.createSqlParameter("@DEFAULTDISCOUNT_0652", SqlDbType.Decimal, pTOitem.DefaultDiscount));
            parameters.Add(SqlHelper.createSqlParameter("@MAXDISCOUNT_0652", SqlDbType.Decimal, pTOitem.MaximalDiscount));
            parameters.Add(SqlHelper.createSqlParameter("@ENABLED_0652", SqlDbType.Bit, pTOitem.Enabled));
            parameters.Add(SqlHelper.createSqlParameter("@VISIBLE_0652", SqlDbType.Bit, pTOitem.Visible));
            parameters.Add(SqlHelper.createSqlParameter("@FIX_MAX_DISCOUNT2_0652", SqlDbType.Bit, pTOitem.FixMaxDiscount2));
            parameters.Add(SqlHelper.createSqlParameter("@SETTINGS_0652", SqlDbType.Xml, pTOitem.Settings?.OuterXml));
            parameters.Add(SqlHelper.createSqlParameter("@STOCKOUT_0652", SqlDbType.Bit, pTOitem.StockOut));

            SqlHelper.ExecuteNonQuery("proc_T0652_TOITEM_save_sync", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        /// <summary>
        /// Reads the row with populateBaseVO true, so populateBaseValueObject also receives the
        /// row's columns before the object is sent to SyncSave(TOitemVO).
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            #region Exeption
            try
            {
                #endregion
                TOitemVO vo = new TOitemVO();
                this.populateVO(vo, pData, true);
                return SyncSave(vo);
                #region Exeption
            }
            catch (Exception exc)
            {
                // Attaches the failing row to the exception under "Params". The bare throw then
                // rethrows the same exception and keeps its original stack trace.
                exc.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
            #endregion
        }

    }
}
