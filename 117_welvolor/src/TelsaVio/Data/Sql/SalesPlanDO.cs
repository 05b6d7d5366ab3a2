/*
 * Converts sales plan rows from stored procedures into SalesPlanVO objects and writes plans back,
 * through one shared instance created on first use. list and listForDateRange build SQL
 * parameters, run a procedure, and pass each row of its first result table to populateVO, which
 * copies only recognised non-null columns. find reuses list with brand, geo unit and period and
 * keeps the first row. save and delete send the plan's fields and the change user's login, and
 * save reads the stored id back from an input-output parameter. AvailablePlan maps a different
 * result shape into SalesPlanAvailableDto objects rather than value objects.
 */
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using welvolor.dalnetix.Core.Values;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using Dalnetix.Core;
using TelsaVio.Shared;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql
{
    /// <summary>
    /// Provides methods for handling Sales Plan management and operations using the database
    /// </summary>
    public class SalesPlanDO : BaseDO
    {
        #region Private Fields

        /// <summary>
        /// Backing field for Instance; it stays null until Instance is first read.
        /// </summary>
        private static SalesPlanDO _instance;

        #endregion

        #region Public Properties

        /// <summary>
        /// The ??= operator creates the object on the first read, and every later read returns that
        /// same object.
        /// </summary>
        public static SalesPlanDO Instance => _instance ??= new SalesPlanDO();

        #endregion

        #region Constructors

        /// <summary>
        /// Private, so callers can obtain the object only through Instance.
        /// </summary>
        private SalesPlanDO()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Overload used by list and listForDateRange. It skips the base fields, so the resulting
        /// VO ends with IsLoaded set to false.
        /// </summary>
        public void populateVO(SalesPlanVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Popoluation SalesPlanVO from Database row with base VO option
        /// </summary>
        /// <param name="vo">SalesPlanVO</param>
        /// <param name="dr">Database row</param>
        /// <param name="populateBaseVO">true for populate base VO</param>
        public void populateVO(SalesPlanVO vo, DataRow dr, bool populateBaseVO)
        {
            // When requested, base fields are copied by populateBaseVO before the column loop
            // runs.
            if (populateBaseVO)
            {
                this.populateBaseVO(vo, dr);
            }

            // The loop walks the columns the row actually has, not a fixed list. A procedure
            // returning fewer columns sets only the matching properties, and columns not named in
            // the switch are ignored.
            foreach (DataColumn col in dr.Table.Columns)
            {
                // NULL columns are skipped, so the matching property keeps its previous value,
                // which is the default for a freshly created VO.
                if (dr[col] != DBNull.Value)
                {
                    switch (col.ColumnName)
                    {
                        case "ID_0603":
                            // A direct cast requires the column to hold a Guid; any other type
                            // throws InvalidCastException.
                            vo.Id = (Guid)dr[col];
                            break;
                        case "ID_0110_GEOUNIT":
                            // Related objects are created from their id alone, and none of their
                            // other fields are filled here.
                            vo.GeoUnit = new GeoUnitVO((Guid)dr[col]);
                            break;
                        case "ID_0607_PRODUCTGROUP":
                            vo.ProductGroup = new ProductGroupVO((Guid)dr[col]);
                            break;
                        case "ID_3800_PERIOD":
                            vo.Period = new PeriodVO((Guid)dr[col]);
                            break;
                        case "COST_0603":
                            // Convert.ToDecimal accepts any numeric column type; for example, a
                            // money value 12.50 becomes 12.50m.
                            vo.Cost = Convert.ToDecimal(dr[col]);
                            break;
                        case "CURRENCY_0603":
                            vo.Currency = dr[col].ToString();
                            break;
                        case "AMOUNT_0603":
                            // Convert.ToInt32 rounds a fractional value to the nearest even
                            // integer, so a numeric 2.5 becomes 2 and 3.5 becomes 4.
                            vo.Amount = Convert.ToInt32(dr[col]);
                            break;
                        case "ID_0090_USER":
                            vo.User = new UserVO((Guid)dr[col]);
                            break;
                        case "ID_0012_INSTITUTION":
                            vo.Institution = new InstitutionVO((Guid)dr[col]);
                            break;
                        case "NAME_0023":
                            // SalesType holds the text name from NAME_0023, while PlanType below
                            // holds a TypeVO built from ID_0023_TYPE.
                            vo.SalesType = (string)dr[col];
                            break;
                        case "ID_0023_TYPE":
                            vo.PlanType = new TypeVO((Guid)dr[col]);
                            break;
                    }
                }
            }

            // IsLoaded records only whether base fields were copied, not whether any column
            // matched.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Searches existing Sales Plan in Database by product brand, geo unit and period
        /// </summary>
        /// <param name="pBrand">Product Brand Identifier</param>
        /// <param name="pGeoUnit">Geografic Unit Identifier</param>
        /// <param name="pPeriod">Period Identifier</param>
        /// <param name="pSalesPlan">Found Sales Plan</param>
        /// <returns>true if Sales Plan exists</returns>
        public bool find(Guid pBrand, Guid pGeoUnit, Guid pPeriod, out SalesPlanVO pSalesPlan)
        {
            // User and date are passed as null, so list sends no parameter for them and filters
            // only on brand, geo unit and period.
            List<SalesPlanVO> spList = list(new ProductBrandVO(pBrand), new GeoUnitVO(pGeoUnit), null, new PeriodVO(pPeriod), null);
            // Several plans may match. The first row is taken, in whatever order the procedure
            // returns them.
            if (spList.Count == 0)
            {
                pSalesPlan = null;
                return false;
            }
            pSalesPlan = spList[0];
            return true;
        }

        /// <summary>
        /// Preparing List loaded SalesPlanVO from Database by brand, district (optional), 
        /// user and period
        /// </summary>
        /// <param name="brand">Product Brand</param>
        /// <param name="district">Geo Unit (optional)</param>
        /// <param name="user">User</param>
        /// <param name="period">Period</param>
        /// <returns>List loaded SalesPlanVO</returns>
        public List<SalesPlanVO> list(ProductBrandVO brand, GeoUnitVO district, UserVO user, PeriodVO period, DateTime? date)
        {
            // Only non-null arguments become parameters. An omitted filter is not sent at all,
            // rather than sent as NULL.
            List<SqlParameter> parList = new List<SqlParameter>();
            if (brand != null)
                parList.Add(SqlHelper.createSqlParameter("@ID_0601_BRAND", SqlDbType.UniqueIdentifier, brand.Id));
            if (district != null)
                parList.Add(SqlHelper.createSqlParameter(
                    "@ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier, district.Id));
            if (user != null)
                parList.Add(SqlHelper.createSqlParameter(
                    "@ID_0090_USER", SqlDbType.UniqueIdentifier, user.Id));
            if (period != null)
                parList.Add(SqlHelper.createSqlParameter(
                    "@ID_3800_PERIOD", SqlDbType.UniqueIdentifier, period.Id));
            // DateTime.MinValue and MaxValue are treated like null and not sent. For example,
            // MinValue (year 1) lies below SQL Server datetime's lower bound of 1753.
            if (date != null)
                if (date != DateTime.MinValue && date != DateTime.MaxValue)
                    parList.Add(SqlHelper.createSqlParameter("@DATE", SqlDbType.DateTime, date));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0603_SALESPLAN_list", parList.ToArray(),
                CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // A missing DataSet or one with no tables yields null, not an empty list, so callers
            // such as find receive null here. A first table with no rows yields an empty list.
            if (ds == null || ds.Tables.Count == 0) return null;

            List<SalesPlanVO> list = new List<SalesPlanVO>();
            // Only the first result table is read, and any further tables are ignored.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                SalesPlanVO vo = new SalesPlanVO();
                // Uses the two-argument overload, so the base fields stay unfilled and IsLoaded is
                // false.
                populateVO(vo, row);
                list.Add(vo);
            }
            return list;
        }

        /// <summary>
        /// Loading list of Sales Plans from Database by date range
        /// </summary>
        /// <param name="pDateFrom">Date from</param>
        /// <param name="pDateTo">Date to</param>
        /// <param name="pGroup">Product Group</param>
        /// <returns>List loaded Sales Plan Value Objects</returns>
        public List<SalesPlanVO> listForDateRange(DateTime pDateFrom, DateTime pDateTo, ProductGroupVO pGroup)
        {
            // All three parameters are always sent, unlike list, which drops null filters. What a
            // null product group becomes is decided by getParameterValue.
            List<SqlParameter> parameters = new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@DATEFROM", SqlDbType.DateTime, getParameterValue(pDateFrom)),
                SqlHelper.createSqlParameter("@DATETO", SqlDbType.DateTime, getParameterValue(pDateTo)),
                SqlHelper.createSqlParameter("@ID_0607_PRODUCTGROUP", SqlDbType.UniqueIdentifier, getParameterValue(pGroup))
            };

            var data = SqlHelper.ExecuteDataset("proc_T0603_SALESPLAN_list_for_date_range", parameters.ToArray(), CommandType.StoredProcedure,COMMAND_TIMEOUT);
            // Same rule as list: no tables gives null, no rows gives an empty list.
            if (data == null || data.Tables.Count == 0) return null;

            List<SalesPlanVO> list = new List<SalesPlanVO>();
            foreach (DataRow row in data.Tables[0].Rows)
            {
                SalesPlanVO vo = new SalesPlanVO();
                populateVO(vo, row);
                list.Add(vo);
            }
            return list;
        }

        /// <summary>
        /// Saves VO to database
        /// </summary>
        /// <param name="pSalesPlan">Sales Plan to save</param>
        /// <param name="pChangeUser">Change user</param>
        /// <returns>Returns boolean result</returns>
        public bool save(SalesPlanVO pSalesPlan, UserVO pChangeUser)
        {
            // The order of these parameters matters: @ID_0603 must stay at index 0, because the id
            // is read back by position after execution.
            List<SqlParameter> parameters = new List<SqlParameter>();
            //1.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0603", ParameterDirection.InputOutput,
                SqlDbType.UniqueIdentifier, pSalesPlan.Id));
            //2.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0607_PRODUCTGROUP", SqlDbType.UniqueIdentifier,
                getParameterValue(pSalesPlan.ProductGroup)));
            //3.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier,
                getParameterValue(pSalesPlan.GeoUnit)));
            //4.
            parameters.Add(SqlHelper.createSqlParameter("@ID_3800_PERIOD", SqlDbType.UniqueIdentifier,
                pSalesPlan.Period.Id));
            //5.
            parameters.Add(SqlHelper.createSqlParameter("@COST_0603", SqlDbType.Money, pSalesPlan.Cost));
            //6.
            parameters.Add(SqlHelper.createSqlParameter("@AMOUNT_0603", SqlDbType.Int, pSalesPlan.Amount));
            //7.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier,
                getParameterValue(pSalesPlan.User)));
            //8.
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50,
                (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName)));
            //9.
            parameters.Add(SqlHelper.createSqlParameter("@CURRENCY_0603", SqlDbType.Char, 3, pSalesPlan.Currency));
            //10.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier,
                getParameterValue(pSalesPlan.Institution)));
            //11.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_TYPE", SqlDbType.UniqueIdentifier,
                getParameterValue(pSalesPlan.PlanType)));

            // The Id parameter is InputOutput, so the procedure can replace the value sent in.
            // Period is read as pSalesPlan.Period.Id without getParameterValue, unlike the other
            // references.
            SqlHelper.ExecuteNonQuery("proc_T0603_SALESPLAN_save", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Copies the id from the procedure's output back onto the plan, so a newly inserted
            // plan carries its stored id. The cast requires a Guid there.
            pSalesPlan.Id = (Guid)parameters[0].Value;

            // Every path that returns gives true; nothing from the procedure's outcome reaches
            // this value.
            return true;
        }

        /// <summary>
        /// Delete sales plan from DB
        /// </summary>
        /// <param name="pVO">The sales plan for delete</param>
        /// <param name="pChangeUser">User who try delete</param>
        /// <returns>Returns boolean result</returns>
        public bool delete(SalesPlanVO pVO, UserVO pChangeUser)
        {
            // Only the plan id and the change user's login are sent; no other fields of the plan
            // take part in deletion.
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = SqlHelper.createSqlParameter("@ID_0603", SqlDbType.UniqueIdentifier, pVO.Id);
            // An empty login name is sent as NULL instead of an empty string, the same rule that
            // save applies.
            parameters[1] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50,
             (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T0603_SALESPLAN_delete", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            return true;
        }

        /// <summary>
        /// Returns available plan types for the given user.
        /// Every record in the list contains start and end date of the given plan.
        /// </summary>
        /// <returns>List of available plan types</returns>
        public List<SalesPlanAvailableDto> AvailablePlan(UserVO user)
        {
            // The single parameter carries the user id as converted by getParameterValue.
            var parameter = SqlHelper.createSqlParameter("UserId", SqlDbType.UniqueIdentifier, getParameterValue(user));

            var data = SqlHelper.ExecuteDataset("proc_T0603_SALESPLAN_availablePlans", new[] {parameter}, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Unlike list, a missing result gives an empty list, so callers need no null check.
            if (data == null || data.Tables.Count == 0)
            {
                return new List<SalesPlanAvailableDto>();
            }

            // Each row becomes one DTO. DateFrom and DateTo pass through getDateTimeValue, and the
            // PlanType text is parsed into SalesDataPlanType. PeriodType is built from
            // ID_0023_PERIODTYPE and KEY_0023 with direct casts, which throw if either column is
            // NULL.
            return data.Tables[0].Rows
                .Cast<DataRow>()
                .Select(row => new SalesPlanAvailableDto
                {
                    From = getDateTimeValue(row["DateFrom"]),
                    To = getDateTimeValue(row["DateTo"]),
                    PlanType = EnumHelper.Parse<SalesDataPlanType>(row["PlanType"].ToString()),
                    PeriodType = new PeriodTypeVO
                    {
                        Id = (Guid)row["ID_0023_PERIODTYPE"],
                        TypeKey = (string)row["KEY_0023"]
                    }
                }).ToList();
        }
        #endregion

    }
}
