/*
 * Moves address data between SQL Server and AddressVO objects through one shared AddressDO
 * instance. Reads call stored procedures or parameterized text queries that return a DataSet, and
 * populateVO copies each returned row into an AddressVO by matching column names. Writes build an
 * ordered parameter list from an AddressVO and run a save procedure whose first parameter is
 * input/output, so the id the database hands back is copied into the object afterwards. The
 * SyncSave variants also send audit and origin fields, and one of them first builds the object
 * from a DataRow. ListByIdno and ListWorkplaceAddressesByInstitutionId yield results lazily, so
 * their query runs only when the sequence is enumerated.
 */
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Linq;

namespace TelsaVio.Data.Sql
{
    /// <summary>
    /// COMMAND_TIMEOUT, getParameterValue, getBooleanValue and populateBaseValueObject are not
    /// declared here and are inherited through BaseDO.
    /// </summary>
    public class AddressDO : BaseDO
    {
        /// <summary>
        /// Holds the shared instance; it stays null until Instance is first read.
        /// </summary>
        private static AddressDO _instance;

        /// <summary>
        /// A private constructor means Instance is the only way to get an AddressDO.
        /// </summary>
        private AddressDO() { }

        public static AddressDO Instance
        {
            get
            {
                // The object is created on first access, and every later read returns that same
                // object.
                if (_instance == null)
                {
                    _instance = new AddressDO();
                }
                return AddressDO._instance;
            }
        }

        /// <summary>
        /// Copies only the address columns: base fields are left alone and IsLoaded ends up false.
        /// ListByIdno and ListWorkplaceAddressesByInstitutionId use this overload.
        /// </summary>
        public void populateVO(AddressVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        public void populateVO(AddressVO vo, DataRow dr, Boolean populateBaseVO)
        {
            // Walks every column the row's table actually has rather than a fixed list. Rows from
            // queries with different column sets therefore all work, and unknown columns fall
            // through to the default case.
            foreach (DataColumn dc in dr.Table.Columns)
            {
                // Only non-null cells are written. A DBNull cell leaves the matching property with
                // whatever value it already had.
                if (dr[dc] != DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        // When requested, each non-null column is also offered to the base mapper
                        // before the address switch runs, so base and address fields are filled in
                        // one pass.
                        populateBaseValueObject(vo, dc, dr);
                    }
                    switch (dc.ColumnName)
                    {
                        // Both column suffixes map to the same property, so rows from either
                        // naming scheme fill the object the same way. If a row carries both
                        // columns, the one later in column order wins.
                        case "ID_0011":
                        case "ID_0013":
                            // A direct cast, so a cell holding anything other than a Guid throws
                            // InvalidCastException.
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "ID_0023_ADDRESSTYPE":
                            // The address type is built from its id alone. Type, Street and
                            // Country all arrive as reference objects that carry only an id.
                            vo.Type = new AddressTypeVO((Guid)dr[dc]);
                            break;
                        case "ID_0110_GEOUNIT":
                            // The GeoUnit id and name come from separate columns in either order,
                            // so an existing GeoUnitVO is updated instead of replaced. If
                            // NAME_0110 comes first, a fresh GeoUnitVO gets the name, and then
                            // this case sets its Id on the same object, keeping the name.
                            if (vo.GeoUnit == null)
                            {
                                vo.GeoUnit = new GeoUnitVO((Guid)dr[dc]);
                            }
                            else
                            {
                                vo.GeoUnit.Id = (Guid)dr[dc];
                            }
                            break;
                        case "NAME_0110":
                            // This mirrors the id case: if the name arrives before the id, an
                            // empty GeoUnitVO is created to hold it.
                            if (vo.GeoUnit == null)
                            {
                                vo.GeoUnit = new GeoUnitVO();
                            }
                            vo.GeoUnit.GeoUnitName = dr[dc].ToString();
                            break;
                        case "SORTNAME_0011":
                            vo.SortName = dr[dc].ToString();
                            break;
                        case "PRINTNAME_0011":
                            vo.PrintName = dr[dc].ToString();
                            break;
                        case "IDNO1_0011":
                            vo.IdNo1 = dr[dc].ToString();
                            break;
                        case "IDNO2_0011":
                            vo.IdNo2 = dr[dc].ToString();
                            break;
                        case "IDNO3_0011":
                            vo.IdNo3 = dr[dc].ToString();
                            break;
                        case "ADDLINE1_0011":
                        case "ADDLINE1_0013":
                            vo.AddressLine1 = dr[dc].ToString();
                            break;
                        case "ADDLINE2_0011":
                        case "ADDLINE2_0013":
                            vo.AddressLine2 = dr[dc].ToString();
                            break;
                        case "ADDLINE3_0011":
                        case "ADDLINE3_0013":
                            vo.AddressLine3 = dr[dc].ToString();
                            break;
                        case "CITY_0011":
                        case "CITY_0013":
                            vo.City = dr[dc].ToString();
                            break;
                        case "PARISH_0011":
                        case "PARISH_0013":
                            vo.Parish = dr[dc].ToString();
                            break;
                        case "ZIP_0011":
                        case "ZIP_0013":
                            vo.Zip = dr[dc].ToString();
                            break;
                        case "PHONEWORK1_0011":
                        case "PHONEWORK1_0013":
                            vo.PhoneWork1 = dr[dc].ToString();
                            break;
                        case "PHONEWORK2_0011":
                        case "PHONEWORK2_0013":
                            vo.PhoneWork2 = dr[dc].ToString();
                            break;
                        case "PHONEWORK3_0011":
                        case "PHONEWORK3_0013":
                            vo.PhoneWork3 = dr[dc].ToString();
                            break;
                        case "PHONEHOME_0011":
                        case "PHONEHOME_0013":
                            vo.PhoneHome = dr[dc].ToString();
                            break;
                        case "PHONECELL_0011":
                        case "PHONECELL_0013":
                            vo.PhoneCell = dr[dc].ToString();
                            break;
                        case "FAXWORK_0011":
                        case "FAXWORK_0013":
                            vo.FaxWork = dr[dc].ToString();
                            break;
                        case "EMAILWORK_0011":
                        case "EMAILWORK_0013":
                            vo.EmailWork = dr[dc].ToString();
                            break;
                        case "EMAILHOME_0011":
                        case "EMAILHOME_0013":
                            vo.EmailHome = dr[dc].ToString();
                            break;
                        case "ACTIVE_0011":
                            // The raw cell goes through getBooleanValue rather than a direct cast.
                            vo.Active = this.getBooleanValue(dr[dc]);
                            break;
                        case "HOUSE_NO_0011":
                            vo.HouseNo = dr[dc].ToString();
                            break;
                        case "ID_0115_STREET":
                            vo.Street = new welvolor.dalnetix.Core.Values.StreetVO((Guid)dr[dc]);
                            break;
                        case "LOCATION_0011":
                            // The as cast means a cell that is not a Geometry sets Location to
                            // null instead of throwing.
                            vo.Location = dr[dc] as NetTopologySuite.Geometries.Geometry;
                            break;
                        case "ISDIRTY_0011":
                            vo.IsDirty = getBooleanValue(dr[dc]);
                            break;
                        case "LOCATION_MANUAL_0011":
                            Dalnetix.Common.Service.Contract.ManualLocationResolveStatus parsed;
                            // The cell text is parsed into the enum. If parsing fails, the
                            // property keeps its previous value and no exception is raised.
                            if (Enum.TryParse<Dalnetix.Common.Service.Contract.ManualLocationResolveStatus>(dr[dc].ToString(), out parsed))
                            {
                                vo.ManualLocationResolveStatus = parsed;
                            }

                            break;
                        case "ID_0110_COUNTRY":
                        // Either country column fills Country. When both are present, the later
                        // one replaces the earlier object.
                        case "ID_0110_COUNTRY1":
                            vo.Country = new GeoUnitVO((Guid)dr[dc]);
                            break;
                        default: break;
                    }
                }
            }
            // IsLoaded mirrors the populateBaseVO flag. It is true on the find, list and
            // SyncSave(DataRow) paths and false for the two-argument overload, whichever columns
            // matched.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Looks up by vo.Id and fills the same vo in place. It returns false and leaves vo as it
        /// was when no row comes back.
        /// </summary>
        public bool find(AddressVO vo)
        {
            SqlParameter sqlParam = SqlHelper.createSqlParameter("@ID_0011", SqlDbType.UniqueIdentifier, vo.Id);

            DataSet result = SqlHelper.ExecuteDataset("proc_T0011_ADDRESS_find", new SqlParameter[] { sqlParam }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Reads Tables[0] directly, and if several rows come back only the first is used.
            if (result.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            else
            {
                // Passes true, so base fields are filled and IsLoaded is set.
                populateVO(vo, result.Tables[0].Rows[0], true);
                return true;
            }
        }

        /// <summary>
        /// Returns fully populated objects, base fields included. The result is an empty list,
        /// never null, when the procedure gives no dataset, no table or no rows.
        /// </summary>
        public List<AddressVO> ListForUsers()
        {
            List<AddressVO> result = new List<AddressVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0011_ADDRESS_list_for_users_AT", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return result;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                AddressVO vo = new AddressVO();
                populateVO(vo, dr, true);
                result.Add(vo);
            }
            return result;

        }

        /// <summary>
        /// Same shape as ListForUsers, but against the general list procedure.
        /// </summary>
        public List<AddressVO> List()
        {
            List<AddressVO> result = new List<AddressVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0011_ADDRESS_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return result;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                AddressVO vo = new AddressVO();
                populateVO(vo, dr, true);
                result.Add(vo);
            }
            return result;

        }

        /// <summary>
        /// Parameter order matters: the id must stay first because parameters[0] is read back after
        /// the call.
        /// </summary>
        public bool save(AddressVO pVO, UserVO pChangeUser)
        {
            /*******************/
            // Prepare Parameters
            /*******************/
            List<SqlParameter> parameters = new List<SqlParameter>();
            // InputOutput sends the current Id and receives whatever id the procedure writes back.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0011", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_ADDRESSTYPE", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Type)));
            parameters.Add(SqlHelper.createSqlParameter("@PRINTNAME_0011", SqlDbType.NVarChar, 500, pVO.PrintName));
            parameters.Add(SqlHelper.createSqlParameter("@SORTNAME_0011", SqlDbType.NVarChar, 500, pVO.SortName));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO1_0011", SqlDbType.NVarChar, 100, getParameterValue(pVO.IdNo1)));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO2_0011", SqlDbType.NVarChar, 20, getParameterValue(pVO.IdNo2)));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO3_0011", SqlDbType.NVarChar, 20, getParameterValue(pVO.IdNo3)));
            // An empty login name is sent as null. pChangeUser and its LoginName must be non-null,
            // or Equals throws NullReferenceException.
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            parameters.Add(SqlHelper.createSqlParameter("@ADDLINE1_0011", SqlDbType.NVarChar, 200, getParameterValue(pVO.AddressLine1) ?? string.Empty));
            parameters.Add(SqlHelper.createSqlParameter("@ADDLINE2_0011", SqlDbType.NVarChar, 200, getParameterValue(pVO.AddressLine2)));
            parameters.Add(SqlHelper.createSqlParameter("@ADDLINE3_0011", SqlDbType.NVarChar, 200, getParameterValue(pVO.AddressLine3)));
            parameters.Add(SqlHelper.createSqlParameter("@CITY_0011", SqlDbType.NVarChar, 250, getParameterValue(pVO.City)));
            parameters.Add(SqlHelper.createSqlParameter("@PARISH_0011", SqlDbType.NVarChar, 250, getParameterValue(pVO.Parish)));
            parameters.Add(SqlHelper.createSqlParameter("@ZIP_0011", SqlDbType.NVarChar, 20, getParameterValue(pVO.Zip)));
            parameters.Add(SqlHelper.createSqlParameter("@PHONEWORK1_0011", SqlDbType.NVarChar, 100, getParameterValue(pVO.PhoneWork1)));
            parameters.Add(SqlHelper.createSqlParameter("@PHONEWORK2_0011", SqlDbType.NVarChar, 100, getParameterValue(pVO.PhoneWork2)));
            parameters.Add(SqlHelper.createSqlParameter("@PHONEWORK3_0011", SqlDbType.NVarChar, 100, getParameterValue(pVO.PhoneWork3)));
            parameters.Add(SqlHelper.createSqlParameter("@PHONEHOME_0011", SqlDbType.NVarChar, 100, getParameterValue(pVO.PhoneHome)));
            parameters.Add(SqlHelper.createSqlParameter("@PHONECELL_0011", SqlDbType.NVarChar, 100, getParameterValue(pVO.PhoneCell)));
            parameters.Add(SqlHelper.createSqlParameter("@FAXWORK_0011", SqlDbType.NVarChar, 100, getParameterValue(pVO.FaxWork)));
            parameters.Add(SqlHelper.createSqlParameter("@EMAILWORK_0011", SqlDbType.NVarChar, 200, getParameterValue(pVO.EmailWork)));
            parameters.Add(SqlHelper.createSqlParameter("@EMAILHOME_0011", SqlDbType.NVarChar, 200, getParameterValue(pVO.EmailHome)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier, getParameterValue(pVO.GeoUnit)));
            parameters.Add(SqlHelper.createSqlParameter("@ACTIVE_0011", SqlDbType.Bit, pVO.Active));
            // HouseNo is passed as it stands, without getParameterValue and without a size
            // argument.
            parameters.Add(SqlHelper.createSqlParameter("@HOUSE_NO_0011", SqlDbType.NVarChar, pVO.HouseNo));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0115_STREET", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Street)));
            // Location uses the dedicated geography parameter helper instead of
            // createSqlParameter.
            parameters.Add(SqlHelper.CreateGeographySqlParameter("@LOCATION_0011", pVO.Location));
            parameters.Add(SqlHelper.createSqlParameter("@ISDIRTY_0011", SqlDbType.Bit, pVO.IsDirty));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0110_COUNTRY", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Country)));


            /*********************************/
            // Send Parameters To Database
            /*********************************/
            SqlHelper.ExecuteNonQuery("proc_T0011_ADDRESS_save", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Unboxes the value the procedure wrote back. If it comes back as DBNull, the cast
            // throws. The method otherwise always returns true, so failures reach the caller only
            // as exceptions.
            pVO.Id = (Guid)parameters[0].Value;
            return true;
        }

        /// <summary>
        /// Rebuilds an AddressVO from a row, including base fields, and then saves it through the
        /// object overload.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                AddressVO vo = new AddressVO();
                this.populateVO(vo, pData, true);
                return SyncSave(vo);
            }
            catch (Exception ex)
            {
                // Attaches the offending row to the exception's Data under "Params". throw; then
                // rethrows the same exception with its original stack trace.
                ex.Data.Add("Params", new[] { pData });
                throw;
            }
        }

        /// <summary>
        /// Sends the same fields as save, but takes the change user from the object instead of a
        /// caller-supplied user. It also sends creation and change dates, the add user, the flag
        /// and the origin, and it calls a separate sync procedure.
        /// </summary>
        public bool SyncSave(AddressVO pVO)
        {
            /*******************/
            // Prepare Parameters
            /*******************/
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0011", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_ADDRESSTYPE", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Type)));
            parameters.Add(SqlHelper.createSqlParameter("@PRINTNAME_0011", SqlDbType.NVarChar, 500, pVO.PrintName));
            parameters.Add(SqlHelper.createSqlParameter("@SORTNAME_0011", SqlDbType.NVarChar, 500, pVO.SortName));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO1_0011", SqlDbType.NVarChar, 100, getParameterValue(pVO.IdNo1)));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO2_0011", SqlDbType.NVarChar, 20, getParameterValue(pVO.IdNo2)));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO3_0011", SqlDbType.NVarChar, 20, getParameterValue(pVO.IdNo3)));
            // The change user comes from pVO.ChangedUser, which makes the stored audit data follow
            // the incoming object.
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, getParameterValue(pVO.ChangedUser)));
            parameters.Add(SqlHelper.createSqlParameter("@ADDLINE1_0011", SqlDbType.NVarChar, 200, getParameterValue(pVO.AddressLine1) ?? string.Empty));
            parameters.Add(SqlHelper.createSqlParameter("@ADDLINE2_0011", SqlDbType.NVarChar, 200, getParameterValue(pVO.AddressLine2)));
            parameters.Add(SqlHelper.createSqlParameter("@ADDLINE3_0011", SqlDbType.NVarChar, 200, getParameterValue(pVO.AddressLine3)));
            parameters.Add(SqlHelper.createSqlParameter("@CITY_0011", SqlDbType.NVarChar, 250, getParameterValue(pVO.City)));
            parameters.Add(SqlHelper.createSqlParameter("@PARISH_0011", SqlDbType.NVarChar, 250, getParameterValue(pVO.Parish)));
            parameters.Add(SqlHelper.createSqlParameter("@ZIP_0011", SqlDbType.NVarChar, 20, getParameterValue(pVO.Zip)));
            parameters.Add(SqlHelper.createSqlParameter("@PHONEWORK1_0011", SqlDbType.NVarChar, 100, getParameterValue(pVO.PhoneWork1)));
            parameters.Add(SqlHelper.createSqlParameter("@PHONEWORK2_0011", SqlDbType.NVarChar, 100, getParameterValue(pVO.PhoneWork2)));
            parameters.Add(SqlHelper.createSqlParameter("@PHONEWORK3_0011", SqlDbType.NVarChar, 100, getParameterValue(pVO.PhoneWork3)));
            parameters.Add(SqlHelper.createSqlParameter("@PHONEHOME_0011", SqlDbType.NVarChar, 100, getParameterValue(pVO.PhoneHome)));
            parameters.Add(SqlHelper.createSqlParameter("@PHONECELL_0011", SqlDbType.NVarChar, 100, getParameterValue(pVO.PhoneCell)));
            parameters.Add(SqlHelper.createSqlParameter("@FAXWORK_0011", SqlDbType.NVarChar, 100, getParameterValue(pVO.FaxWork)));
            parameters.Add(SqlHelper.createSqlParameter("@EMAILWORK_0011", SqlDbType.NVarChar, 200, getParameterValue(pVO.EmailWork)));
            parameters.Add(SqlHelper.createSqlParameter("@EMAILHOME_0011", SqlDbType.NVarChar, 200, getParameterValue(pVO.EmailHome)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier, getParameterValue(pVO.GeoUnit)));
            parameters.Add(SqlHelper.createSqlParameter("@ACTIVE_0011", SqlDbType.Bit, pVO.Active));
            parameters.Add(SqlHelper.createSqlParameter("@HOUSE_NO_0011", SqlDbType.NVarChar, pVO.HouseNo));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0115_STREET", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Street)));
            parameters.Add(SqlHelper.CreateGeographySqlParameter("@LOCATION_0011", pVO.Location));
            parameters.Add(SqlHelper.createSqlParameter("@ISDIRTY_0011", SqlDbType.Bit, pVO.IsDirty));            
            // Dates go through getParameterValue like the other optional fields, while CreatedUser
            // on the next line is passed as it stands.
            parameters.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, getParameterValue(pVO.CreatedDate)));
            parameters.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, getParameterValue(pVO.ChangedDate)));
            parameters.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag));
            // Origin is reduced to a single character by the object's own convertOriginToChar
            // before it is sent.
            parameters.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0110_COUNTRY", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Country)));

            /*********************************/
            // Send Parameters To Database
            /*********************************/
            SqlHelper.ExecuteNonQuery("proc_T0011_ADDRESS_save_sync", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Same read-back as save: the id the procedure writes into the first parameter
            // replaces pVO.Id.
            pVO.Id = (Guid)parameters[0].Value;
            return true;
        }

        /// <summary>
        /// Each non-null argument adds one equality filter. An empty string is not null, so it
        /// filters for an empty value. With no arguments, every row of the view is returned.
        /// </summary>
        public IEnumerable<AddressVO> ListByIdno(string idno1 = null, string idno2 = null, string idno3 = null)
        {
            var parameters = new List<SqlParameter>();

            // Starting from "1 = 1" lets each optional filter simply begin with "and".
            var selectText = "select * from vw_T0011_ADDRESS where 1 = 1";
            if (idno1 != null)
            {
                // The values are bound as parameters, not pasted into the SQL text, and only the
                // column conditions are appended.
                parameters.Add(SqlHelper.createSqlParameter("@idno1", SqlDbType.NVarChar, idno1));
                // For example, idno1 "A" and idno3 "C" give "where 1 = 1 and IDNO1_0011 = @idno1
                // and IDNO3_0011 = @idno3", with two parameters.
                selectText = selectText + " and IDNO1_0011 = @idno1";
            }
            if (idno2 != null)
            {
                parameters.Add(SqlHelper.createSqlParameter("@idno2", SqlDbType.NVarChar, idno2));
                selectText = selectText + " and IDNO2_0011 = @idno2";
            }
            if (idno3 != null)
            {
                parameters.Add(SqlHelper.createSqlParameter("@idno3", SqlDbType.NVarChar, idno3));
                selectText = selectText + " and IDNO3_0011 = @idno3";
            }

            // This is inside an iterator, so the query runs only when enumeration starts and runs
            // again each time the sequence is enumerated.
            var result = SqlHelper.ExecuteDataset(selectText, parameters, CommandType.Text, COMMAND_TIMEOUT);
            foreach (DataRow row in result.Tables[0].Rows)
            {
                var vo = new AddressVO();
                // Uses the two-argument overload, so base fields stay unset and IsLoaded is false.
                populateVO(vo, row);

                yield return vo;
            }
        }

        /// <summary>
        /// Returns the addresses of every workplace linked to the institution. Because this is an
        /// inner join, an address shared by several of the institution's workplaces appears once
        /// per workplace row.
        /// </summary>
        public IEnumerable<AddressVO> ListWorkplaceAddressesByInstitutionId(Guid institutionId)
        {
            var parameters = SqlHelper.createSqlParameter("@id", SqlDbType.UniqueIdentifier, institutionId);
            var result = SqlHelper.ExecuteDataset(@"select a.*
from vw_T0011_ADDRESS a
join vw_T0017_WORKPLACE w on w.ID_0011_ADDRESS = a.ID_0011
where w.ID_0012_INSTITUTION = @id", new SqlParameter[] { parameters }, CommandType.Text, COMMAND_TIMEOUT);
            // As with ListByIdno, nothing runs until enumeration, and each row becomes a fresh
            // AddressVO without base fields.
            foreach (DataRow row in result.Tables[0].Rows)
            {
                var vo = new AddressVO();
                populateVO(vo, row);

                yield return vo;
            }

        }

        /// <summary>
        /// Asks a tag procedure about the user and address pair and treats any scalar result above
        /// zero as true. A null scalar is replaced by 0, which gives false.
        /// </summary>
        public bool IsInUserTags(Guid userId, Guid addressId)
        {
            var parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, userId));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0011", SqlDbType.UniqueIdentifier, addressId));

            // Uses a fixed 300-second timeout instead of COMMAND_TIMEOUT and passes an extra false
            // argument to ExecuteScalar.
            return Convert.ToInt32(SqlHelper.ExecuteScalar("proc_T0008_ADDRESSTAG_checkAddressForUser", parameters, CommandType.StoredProcedure, 300, false) ?? 0) > 0;
        }

    }
}
