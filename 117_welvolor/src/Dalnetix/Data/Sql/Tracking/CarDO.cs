/*
 * Reads and writes car records and car-to-driver assignments through stored procedures, turning
 * result rows into value objects. Each list method builds a SqlParameter array, runs one procedure
 * with SqlHelper.ExecuteDataset and walks the first table. For each row it fills one
 * CarAndDriverVO: populateVO sets the assignment fields, PopulateVO and PopulateColumn set the
 * car, and the UserDO and PersonDO singletons set the user and person. All of these read the same
 * flat row, so each procedure's rows must carry assignment, car, user and person columns side by
 * side. PrepareSaveParameters supplies the matching column set for saving a car.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using dalnetix.Core.Values.Tracking;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using SqlHelper = TelsaVio.Data.Sql.SqlHelper;

namespace dalnetix.Data.Sql.Tracking
{
    public class CarDO : welvolor.dalnetix.Data.Sql.BaseDOgeneric<CarDO, CarVO>
    {
        /// <summary>
        /// Table name and number handed to the base class; 3055 is also the number in the T3055
        /// procedure names used below.
        /// </summary>
        protected override string TableName
        {
            get
            {
                return "CAR";
            }
        }

        protected override int TableNo
        {
            get
            {
                return 3055;
            }
        }

        /// <summary>
        /// returns list of cars for user which have assignments (CARUSER) at given dates
        /// </summary>
        /// <param name="pUserIsManager">if true, method will return list of cars for all users since if the user is manager-it has the right to seeall cars, not just his</param>
        public List<CarAndDriverVO> listFor(UserVO pUser, bool pUserIsManager, DateTime? pValidFrom = null, DateTime? pValidTo = null)
        {

            List<CarAndDriverVO> _result = new List<CarAndDriverVO>();

            List<SqlParameter> _paramList = new List<SqlParameter>();
            // A missing user goes to the procedure as a null value instead of dereferencing Id.
            _paramList.Add(SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, pUser == null ? null : getParameterValue(pUser.Id)));
            // An open-ended date goes through as null; the cast to object gives both ternary
            // branches one type.
            _paramList.Add(SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, !pValidFrom.HasValue ? null : (object)pValidFrom));
            _paramList.Add(SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, !pValidTo.HasValue ? null : (object)pValidTo));

            // The flag only chooses the procedure: the manager one spans every user's cars, the
            // other covers just the given user.
            DataSet ds = SqlHelper.ExecuteDataset((!pUserIsManager ? "proc_T3055_CAR_list_for_User" : "proc_T3055_CAR_list_for_Manager"), _paramList.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // An empty first table returns the empty list at once; otherwise every row becomes one
            // CarAndDriverVO.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 0)
            {
                return _result;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CarAndDriverVO _row = new CarAndDriverVO();
                // Fills assignment fields only, without base fields; the id-only Car and User it
                // may create are replaced below by full objects.
                populateVO(_row, dr);

                // Builds a new CarVO from the same row, so the procedure's result must hold car
                // columns next to the assignment columns.
                CarVO _car = PopulateVO(dr, true);
                UserVO _userRow = new UserVO();
                // Person is created first because PersonDO fills the instance it is given.
                _userRow.Person = new PersonVO();
                UserDO.Instance.populateVO(_userRow, dr, true);
                PersonDO.Instance.populateVO(_userRow.Person, dr, true);
                // PopulateColumn sets FuelType to an id-only object when the row has a fuel type
                // id; without one a blank object is made so TypeDO has something to fill.
                if (_car.FuelType == null) _car.FuelType = new FuelTypeVO();
                TypeDO.Instance.populateVO(_car.FuelType, dr);

                // Replaces the id-only Car and User that populateVO set with the complete objects.
                _row.Car = _car;
                _row.User = _userRow;

                _result.Add(_row);
            }

            return _result;
        }

        //gets a list of users that are assigned to a given car
        public List<CarAndDriverVO> listFor(CarVO pCar)
        {
            List<CarAndDriverVO> _result = new List<CarAndDriverVO>();

            List<SqlParameter> _paramList = new List<SqlParameter>();
            _paramList.Add(SqlHelper.createSqlParameter("@ID_3055", SqlDbType.UniqueIdentifier, getParameterValue(pCar)));

            // Uses the USERCAR procedure for table 3056, so each row is an assignment of this car.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3056_USERCAR_list_for_car", _paramList.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 0)
            {
                return _result;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CarAndDriverVO _partnerCar = new CarAndDriverVO();
                // Base fields are filled too. User and Car exist only if populateVO found non-null
                // ID_0090_USER and ID_3055_CAR values, and the next lines depend on that for every
                // row.
                populateVO(_partnerCar, dr, true);
                _partnerCar.User.Person = new PersonVO();
                UserDO.Instance.populateVO(_partnerCar.User, dr, true);
                PersonDO.Instance.populateVO(_partnerCar.User.Person, dr, true);

                // Fills the Car instance that populateVO created instead of building a new one;
                // fuel type is not expanded in this list.
                PopulateVO(_partnerCar.Car, dr, true);
                _result.Add(_partnerCar);
            }

            return _result;
        }

        /// <summary>
        /// returns a list of CARs that belong to the user being in the OU's and FTypes given
        /// </summary>
        /// <param name="pHideDeactivated">If true will hide deactivated users</param>
        public List<CarAndDriverVO> listForOUAndType(List<OrgUnitVO> pOrgUnitList, bool getPrimary, bool getSpare, bool pHideDeactivated)
        {
            List<CarAndDriverVO> _result = new List<CarAndDriverVO>();

            List<SqlParameter> _paramList = new List<SqlParameter>();
            // All org unit ids go to the procedure as one text value built by buildIdListSQL.
            _paramList.Add(SqlHelper.createSqlParameter("@LIST_ID_0100_ORGUNIT", SqlDbType.NVarChar, buildIdListSQL(pOrgUnitList)));
            _paramList.Add(SqlHelper.createSqlParameter("@PRIMARY", SqlDbType.Bit, getParameterValue(getPrimary)));
            _paramList.Add(SqlHelper.createSqlParameter("@SPARE", SqlDbType.Bit, getParameterValue(getSpare)));
            _paramList.Add(SqlHelper.createSqlParameter("@HIDE_DEACTIVATED", SqlDbType.Bit, getParameterValue(pHideDeactivated)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3055_CAR_list_for_OU_and_type", _paramList.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 0)
            {
                return _result;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CarAndDriverVO _partnerCar = new CarAndDriverVO();
                // No base fields here; the null checks below cover rows whose car or user id was
                // null, which leaves Car or User unset.
                populateVO(_partnerCar, dr);
                if (_partnerCar.Car == null) _partnerCar.Car = new CarVO();
                PopulateVO(_partnerCar.Car, dr, true);

                if (_partnerCar.User == null) _partnerCar.User = new UserVO();

                if (_partnerCar.User.Person == null) _partnerCar.User.Person = new PersonVO();

                // User and person use the overloads without the extra flag, unlike the other
                // lists, which pass true.
                UserDO.Instance.populateVO(_partnerCar.User, dr);

                PersonDO.Instance.populateVO(_partnerCar.User.Person, dr);

                _result.Add(_partnerCar);
            }

            return _result;
        }

        /// <summary>
        /// Maps one car column to its property and ignores any other name. The casts unbox the
        /// value directly, so it must arrive as exactly that type.
        /// </summary>
        public override void PopulateColumn(CarVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_3055":
                    vo.Id = (Guid)value;
                    break;
                case "CARPLATE_3055":
                    vo.CarPlate = value.ToString();
                    break;
                case "ID_0023_FUELTYPE":
                    // Keeps only the fuel type id; the lists that need the rest fill it afterwards
                    // with TypeDO.
                    vo.FuelType = new FuelTypeVO(new Guid(value.ToString()));
                    break;
                case "CAPTION_3055":
                    vo.Caption = value.ToString();
                    break;
                case "VIN_3055":
                    vo.VIN = value.ToString();
                    break;
                case "IS_SPARECAR_3055":
                    vo.IsSpareCar = (bool)value;
                    break;
                case "AVG_CONSUMPTION_3055":
                    // Unboxing to double? needs a boxed double, as SQL float yields; a boxed
                    // single would fail the cast.
                    vo.AverageConsumption = (double?)value;
                    break;
                case "TANKVOLUME_3055":
                    vo.TankVolume = (double?)value;
                    break;
              default:
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(CarVO values)
        {
            List<SqlParameter> _paramList = new List<SqlParameter>(8);
            _paramList.Add(SqlHelper.createSqlParameter("@ID_3055", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id));
            _paramList.Add(SqlHelper.createSqlParameter("@CARPLATE_3055", SqlDbType.NVarChar, 100, values.CarPlate));
            _paramList.Add(SqlHelper.createSqlParameter("@ID_0023_FUELTYPE", SqlDbType.UniqueIdentifier, getParameterValue(values.FuelType)));
            _paramList.Add(SqlHelper.createSqlParameter("@CAPTION_3055", SqlDbType.NVarChar, 100, values.Caption));
            // VIN is limited to 17 characters; plate and caption are limited to 100.
            _paramList.Add(SqlHelper.createSqlParameter("@VIN_3055", SqlDbType.VarChar, 17, values.VIN));
            _paramList.Add(SqlHelper.createSqlParameter("@IS_SPARECAR_3055", SqlDbType.Bit, values.IsSpareCar));
            _paramList.Add(SqlHelper.createSqlParameter("@AVG_CONSUMPTION_3055", SqlDbType.Float, values.AverageConsumption));
            _paramList.Add(SqlHelper.createSqlParameter("@TANKVOLUME_3055", SqlDbType.Float, values.TankVolume));

            return _paramList;
        }

        /// <summary>
        /// Fills assignment fields from the columns of the row it recognises and skips DB nulls, so
        /// those properties keep their previous values. Other tables' columns are ignored, which
        /// lets one wide row feed several populators. With populateBaseVO true, base fields are
        /// copied first for each non-null column.
        /// </summary>
        public void populateVO(CarAndDriverVO vo, DataRow dr, bool populateBaseVO = false)
        {
            foreach (DataColumn column in dr.Table.Columns)
            {
                if (dr[column] != DBNull.Value)
                {
                    if (populateBaseVO)
                        populateBaseValueObject(vo, column, dr);
                    switch (column.ColumnName)
                    {
                        case "ID_3056":
                            vo.Id = (Guid)dr[column];
                            break;
                        case "ID_0090_USER":
                            // Creates id-only User and Car objects, which callers either replace
                            // or fill in place.
                            vo.User = new UserVO((Guid)dr[column]);
                            break;
                        case "ID_3055_CAR":
                            vo.Car = new CarVO((Guid)dr[column]);
                            break;
                        case "SORDER_3056":
                            vo.Sorder = (int)dr[column];
                            break;
                        case "VALIDFROM_3056":
                            vo.ValidFrom = (DateTime)dr[column];
                            break;
                        case "VALIDTO_3056":
                            vo.ValidTo = (DateTime)dr[column];
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// returns all cars (with their partners) for given users and time frame
        /// </summary>
        public List<CarAndDriverVO> listForUsers(List<UserVO> pUsers, DateTime? pValidFrom = null, DateTime? pValidTo = null)
        {

            List<CarAndDriverVO> _result = new List<CarAndDriverVO>();

            List<SqlParameter> _paramList = new List<SqlParameter>();
            // The user ids go as one text list with size -1, which SqlClient reads as
            // NVARCHAR(MAX), so a long list is not cut.
            _paramList.Add(SqlHelper.createSqlParameter("@USER_LIST", SqlDbType.NVarChar, -1, buildIdListSQL(pUsers)));
            _paramList.Add(SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, !pValidFrom.HasValue ? null : (object)pValidFrom));
            _paramList.Add(SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, !pValidTo.HasValue ? null : (object)pValidTo));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3055_CAR_list_for_Users", _paramList.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 0)
            {
                return _result;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CarAndDriverVO _row = new CarAndDriverVO();
                // Same per-row assembly as the single-user listFor: assignment fields, then a new
                // car with its fuel type and a new user with person, which replace the id-only
                // objects.
                populateVO(_row, dr);

                CarVO _car = PopulateVO(dr, true);
                UserVO _userRow = new UserVO();
                _userRow.Person = new PersonVO();
                UserDO.Instance.populateVO(_userRow, dr, true);
                PersonDO.Instance.populateVO(_userRow.Person, dr, true);
                if (_car.FuelType == null) _car.FuelType = new FuelTypeVO();
                TypeDO.Instance.populateVO(_car.FuelType, dr);

                _row.Car = _car;
                _row.User = _userRow;

                _result.Add(_row);
            }

            return _result;
        }

        /// <summary>
        /// Returns the procedure's raw DataSet for one driver without mapping it; callers read its
        /// columns themselves.
        /// </summary>
        public DataSet GetRequiredService(UserVO driver)
        {
            SqlParameter _sqlParam = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(driver));

            return SqlHelper.ExecuteDataset("proc_T3055_CAR_required_service", new SqlParameter[] { _sqlParam }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }
    }
}
