/*
 * Moves message records between stored procedures and HPmessageVO objects. Every reader passes
 * rows through populateVO, which switches on column names and ignores columns it does not name
 * unless base fields are requested. loadDetail fills the message's relation lists (users, org
 * units, person types, institutions and optionally persons) from a multi-table result. save and
 * SyncSave send the same message fields, and both read the id back from the InputOutput id
 * parameter after the procedure runs. Instance exposes one shared object, though the public
 * constructor also allows separate ones.
 */
namespace TelsaVio.Data.Sql
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using Microsoft.Data.SqlClient;
    using TelsaVio.Core.Values;
    using welvolor.dalnetix.Core.Values;

    // File generated on: August 30, 2016 4:04 PM
    /// <summary>
    /// Generated data object Class for the HPMESSAGE table
    /// </summary>
    public class HPmessageDO : BaseDO
    {
        /// <summary>
        /// Backing field for Instance; nothing in this class resets it once set.
        /// </summary>
        private static HPmessageDO _instance;

        /// <summary>
        /// Creates the shared object on first access and returns that same object afterwards.
        /// </summary>
        public static HPmessageDO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new HPmessageDO();
                return _instance;
            }
        }

        public HPmessageDO()
        {
        }

        /// <summary>
        /// Maps only the columns named in the switch and leaves base fields untouched, so the
        /// object ends with IsLoaded false; listAll uses this form.
        /// </summary>
        public void populateVO(HPmessageVO vo, DataRow dr)
        {
            this.populateVO(vo, dr, false);
        }

        /// <summary>
        /// Walks every column of the row's table in column order. A DBNull value skips the column
        /// entirely, so the matching property keeps what the object already held rather than being
        /// cleared. With populateBaseVO true, each non-null column is also handed to
        /// populateBaseValueObject before the switch sees it.
        /// </summary>
        public void populateVO(HPmessageVO vo, DataRow dr, bool populateBaseVO)
        {
            DataColumn dc;

            for (int i = 0; i < dr.Table.Columns.Count; i++)
            {
                dc = dr.Table.Columns[i];

                if (dr[dc] != DBNull.Value)
                {
                    if (populateBaseVO)
                        this.populateBaseValueObject(vo, dc, dr);
                    switch (dc.ColumnName)
                    {
                        case "ID_0900":
                            // Direct unboxing casts here and below need the column's runtime type
                            // to match exactly; an id delivered as a string, for example, throws
                            // InvalidCastException rather than converting.
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "TITLE_0900":
                            vo.Title = dr[dc].ToString();
                            break;
                        case "DESCRIPTION_0900":
                            vo.Description = dr[dc].ToString();
                            break;
                        case "CONTENT_0900":
                            vo.Content = dr[dc].ToString();
                            break;
                        case "AUTHOR_0900":
                            vo.Author = dr[dc].ToString();
                            break;
                        // The case label reads "SUBMITTER_0900", matching the "@SUBMITTER_0900"
                        // parameter that save sends.
                        case "SUBMITTER_0900":
                            vo.Submitter = dr[dc].ToString();
                            break;
                        case "PUBLISHED_0900":
                            vo.Published = (bool)dr[dc];
                            break;
                        case "ID_0023_LOCATION":
                            // Built from the id alone; no other location data is read from the
                            // row.
                            vo.Location = new HPMessageLocationVO(((Guid)dr[dc]));
                            break;
                        case "ID_0023_APPLICATION":
                            vo.Application = dr[dc].Equals(DBNull.Value) ? null : new ApplicationTypeVO(((Guid)dr[dc]));
                            break;
                        case "VALIDFROM_0900":
                            // Converts through the value's default string form and DateTime.Parse
                            // under the current culture; that string form drops fractional
                            // seconds, so 10:15:30.500 comes back as 10:15:30.
                            vo.ValidFrom = dr[dc].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
                            break;
                        case "VALIDTO_0900":
                            vo.ValidTo = dr[dc].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
                            break;
                        case "PRIORITY_0900":
                            vo.Priority = (int)dr[dc];
                            break;
                        case "HAS_RESULT":
                            // Any positive count becomes true: 3 gives true, while 0 or a negative
                            // value gives false.
                            vo.HasResult = (int)dr[dc] > 0;
                            break;
                        case "DELAY_0900":
                            vo.Delay = (int)dr[dc];
                            break;
                    }
                }
            }

            // Reflects the flag, not whether any column matched: find and FindForUserAsync pass
            // true and mark the object loaded, while the two-argument overload leaves it false.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Fills pVO's relation lists from a result whose tables are, in order, users, org units,
        /// person types, institutions and, when present, persons. It returns false only when every
        /// table read is empty, leaving pVO's lists as they were. The message's own fields are not
        /// touched here.
        /// </summary>
        public bool loadDetail(HPmessageVO pVO)
        {
            SqlParameter[] sqlParams = new SqlParameter[1];

            sqlParams[0] = SqlHelper.createSqlParameter("@ID_0900", SqlDbType.UniqueIdentifier, pVO.Id);

            // The procedure must return at least four tables, because indexes 0 to 3 are read
            // unconditionally below and fewer would throw.
            DataSet dataSet = SqlHelper.ExecuteDataset("proc_T0900_MESSAGE_find_with_detail", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Table 4 counts only when it exists, so a four-table result with all tables empty
            // also returns false.
            if (dataSet.Tables[0].Rows.Count == 0 && dataSet.Tables[1].Rows.Count == 0 && dataSet.Tables[2].Rows.Count == 0 && dataSet.Tables[3].Rows.Count == 0 && (dataSet.Tables.Count <= 4 || dataSet.Tables[4].Rows.Count == 0))
            {
                return false;
            }

            // Each list is built fully before any is assigned to pVO, so an exception partway
            // through, such as an id that is not a Guid, leaves pVO's lists unchanged.
            List<HPUserRelationVO> users = new List<HPUserRelationVO>();
            List<HPOrgUnitRelationVO> orgUnits = new List<HPOrgUnitRelationVO>();
            List<HPPersonTypeRelationVO> personType = new List<HPPersonTypeRelationVO>();
            List<HPInstitutionRelationVO> institution = new List<HPInstitutionRelationVO>();
            List<HPPersonRelationVO> person = new List<HPPersonRelationVO>();

            HPUserRelationVO voUser = null;
            HPOrgUnitRelationVO voOrgUnit = null;
            HPPersonTypeRelationVO voPersonType = null;
            HPInstitutionRelationVO voInstitution = null;

            foreach (DataRow drUser in dataSet.Tables[0].Rows)
            {
                voUser = new HPUserRelationVO();
                // Ids are read as text and parsed, so the column may hold a Guid or its string
                // form. A DBNull gives an empty string, and new Guid then throws FormatException.
                voUser.Id = new Guid(drUser["ID_0901"].ToString());
                voUser.HPObjectId = pVO.Id;
                voUser.UserId = new Guid(drUser["ID_0090_USER"].ToString());
                // Name columns are optional; when the procedure omits them, the display fields are
                // simply left unset.
                if (drUser.Table.Columns.Contains("NAME_0090"))
                {
                    voUser.User = drUser["NAME_0090"].ToString();
                }
                users.Add(voUser);
            }

            foreach (DataRow drOrgUnit in dataSet.Tables[1].Rows)
            {
                voOrgUnit = new HPOrgUnitRelationVO();
                voOrgUnit.Id = new Guid(drOrgUnit["ID_0901"].ToString());
                voOrgUnit.HPObjectId = pVO.Id;
                voOrgUnit.OrgUnitId = new Guid(drOrgUnit["ID_0100_ORGUNIT"].ToString());
                if (drOrgUnit.Table.Columns.Contains("NAME_0100"))
                {
                    voOrgUnit.OrgUnit = drOrgUnit["NAME_0100"].ToString();
                }
                orgUnits.Add(voOrgUnit);
            }

            foreach (DataRow drPersonType in dataSet.Tables[2].Rows)
            {
                voPersonType = new HPPersonTypeRelationVO();
                voPersonType.Id = new Guid(drPersonType["ID_0901"].ToString());
                voPersonType.HPObjectId = pVO.Id;
                voPersonType.PersonTypeId = new Guid(drPersonType["ID_0023_BEITYPE"].ToString());
                if (drPersonType.Table.Columns.Contains("NAME_0023"))
                {
                    voPersonType.PersonType = drPersonType["NAME_0023"].ToString();
                }
                personType.Add(voPersonType);
            }

            foreach (DataRow drInstitution in dataSet.Tables[3].Rows)
            {
                voInstitution = new HPInstitutionRelationVO();
                voInstitution.Id = new Guid(drInstitution["ID_0901"].ToString());
                voInstitution.HPObjectId = pVO.Id;
                voInstitution.InstitutionId = new Guid(drInstitution["ID_0012_INSTITUTION"].ToString());
                if (drInstitution.Table.Columns.Contains("NAME_0012"))
                {
                    voInstitution.InstitutionName = drInstitution["NAME_0012"].ToString();
                }
                if (drInstitution.Table.Columns.Contains("NAME_0023"))
                {
                    voInstitution.InstitutionType = drInstitution["NAME_0023"].ToString();
                }
                if (drInstitution.Table.Columns.Contains("ADDLINE1_0011"))
                {
                    voInstitution.InstitutionStreet = drInstitution["ADDLINE1_0011"].ToString();
                }
                if (drInstitution.Table.Columns.Contains("CITY_0011"))
                {
                    voInstitution.InstitutionCity = drInstitution["CITY_0011"].ToString();
                }
                if (drInstitution.Table.Columns.Contains("ZIP_0011"))
                {
                    voInstitution.InstitutionZip = drInstitution["ZIP_0011"].ToString();
                }
                if (drInstitution.Table.Columns.Contains("NAME_0110"))
                {
                    voInstitution.InstitutionDistrict = drInstitution["NAME_0110"].ToString();
                }

                // Any column whose name starts with "df_" is taken as an extra profile field,
                // collected in the table's column order. The list depends only on the columns, so
                // it is the same for every row.
                List<string> additionalProfiles = new List<string>();

                foreach (DataColumn dc in drInstitution.Table.Columns)
                {
                    if (dc.ColumnName.StartsWith("df_"))
                    {
                        additionalProfiles.Add(dc.ColumnName);
                    }
                }

                // At most three profiles are kept, and the prefix is dropped for the name. A
                // column "df_Region" holding "North" gives Profile1Name "Region" and Profile1Value
                // "North"; a fourth df_ column is ignored.
                if (additionalProfiles.Count > 0)
                {
                    voInstitution.Profile1Name = additionalProfiles[0].Remove(0, 3);
                    voInstitution.Profile1Value = drInstitution[additionalProfiles[0]].ToString();
                }

                if (additionalProfiles.Count > 1)
                {
                    voInstitution.Profile2Name = additionalProfiles[1].Remove(0, 3);
                    voInstitution.Profile2Value = drInstitution[additionalProfiles[1]].ToString();
                }

                if (additionalProfiles.Count > 2)
                {
                    voInstitution.Profile3Name = additionalProfiles[2].Remove(0, 3);
                    voInstitution.Profile3Value = drInstitution[additionalProfiles[2]].ToString();
                }

                institution.Add(voInstitution);
            }

            // Person relations come from an optional fifth table; without it, pVO.Persons is set
            // to an empty list.
            if (dataSet.Tables.Count > 4)
            {
                HPPersonRelationVO voPerson = null;
                foreach (DataRow drPerson in dataSet.Tables[4].Rows)
                {
                    voPerson = new HPPersonRelationVO();
                    voPerson.Id = new Guid(drPerson["ID_0901"].ToString());
                    voPerson.HPObjectId = pVO.Id;
                    voPerson.PersonId = new Guid(drPerson["ID_0010_PERSON"].ToString());
                    if (drPerson.Table.Columns.Contains("SORTNAME_0010"))
                    {
                        voPerson.PersonName = drPerson["SORTNAME_0010"].ToString();
                    }
                    if (drPerson.Table.Columns.Contains("NAME_0023"))
                    {
                        voPerson.PersonType = drPerson["NAME_0023"].ToString();
                    }
                    if (drPerson.Table.Columns.Contains("ADDLINE1_0011"))
                    {
                        voPerson.PersonStreet = drPerson["ADDLINE1_0011"].ToString();
                    }
                    if (drPerson.Table.Columns.Contains("CITY_0011"))
                    {
                        voPerson.PersonCity = drPerson["CITY_0011"].ToString();
                    }
                    if (drPerson.Table.Columns.Contains("ZIP_0011"))
                    {
                        voPerson.PersonZip = drPerson["ZIP_0011"].ToString();
                    }
                    if (drPerson.Table.Columns.Contains("NAME_0110"))
                    {
                        voPerson.PersonDistrict = drPerson["NAME_0110"].ToString();
                    }

                    // Same df_ profile handling as for institutions, capped at three.
                    List<string> additionalProfiles = new List<string>();

                    foreach (DataColumn dc in drPerson.Table.Columns)
                    {
                        if (dc.ColumnName.StartsWith("df_"))
                        {
                            additionalProfiles.Add(dc.ColumnName);
                        }
                    }

                    if (additionalProfiles.Count > 0)
                    {
                        voPerson.Profile1Name = additionalProfiles[0].Remove(0, 3);
                        voPerson.Profile1Value = drPerson[additionalProfiles[0]].ToString();
                    }

                    if (additionalProfiles.Count > 1)
                    {
                        voPerson.Profile2Name = additionalProfiles[1].Remove(0, 3);
                        voPerson.Profile2Value = drPerson[additionalProfiles[1]].ToString();
                    }

                    if (additionalProfiles.Count > 2)
                    {
                        voPerson.Profile3Name = additionalProfiles[2].Remove(0, 3);
                        voPerson.Profile3Value = drPerson[additionalProfiles[2]].ToString();
                    }

                    person.Add(voPerson);
                }
            }

            // Assigned only after every table has been read; the person-type relations land in
            // UserTypes.
            pVO.Users = users;
            pVO.OrgUnits = orgUnits;
            pVO.UserTypes = personType;
            pVO.Institutions = institution;
            pVO.Persons = person;
            return true;
        }

        /// <summary>
        /// Sends the user's id as the only parameter and turns each row of the first table into a
        /// fully loaded message.
        /// </summary>
        public async System.Threading.Tasks.Task<List<HPmessageVO>> FindForUserAsync(UserVO voU)
        {
            SqlParameter[] sqlParams = new SqlParameter[1];

            sqlParams[0] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, voU.Id);

            var task = SqlHelper.ExecuteDataSetAsync("proc_T0900_MESSAGE_find_for_user", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // ConfigureAwait(false) lets the rest of the method run on any thread rather than
            // resuming on the caller's captured context.
            var awaiter = task.ConfigureAwait(false);
            DataSet dataSet = await awaiter;

            List<HPmessageVO> retList = new List<HPmessageVO>();
            foreach (DataRow dr in dataSet.Tables[0].Rows)
            {
                var vo = new HPmessageVO();
                // Passing true includes base fields and sets IsLoaded.
                populateVO(vo, dr, true);
                retList.Add(vo);
            }

            return retList;
        }

        /// <summary>
        /// Calls the procedure that stores the HPMESSAGE to database
        /// </summary>
        /// <param name="pVO">HPmessage value object</param>
        /// <returns></returns>
        public bool save(HPmessageVO pVO, UserVO pChangeUser)
        {
            // paramCount indexes the array as each parameter is added. The array size must equal
            // the number added, twelve here; otherwise a null slot is left or an
            // IndexOutOfRangeException is thrown.
            int paramCount = 0;
            SqlParameter[] sqlParams = new SqlParameter[12];
            // InputOutput lets the procedure hand back the id it used; that value is read after
            // execution.
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@ID_0900", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@TITLE_0900", SqlDbType.NVarChar, 250, pVO.Title);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@DESCRIPTION_0900", SqlDbType.NVarChar, 250, pVO.Description);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@CONTENT_0900", SqlDbType.NVarChar, pVO.Content);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@AUTHOR_0900", SqlDbType.NVarChar, 150, pVO.Author);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@SUBMITTER_0900", SqlDbType.NVarChar, 150, pVO.Submitter);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@PUBLISHED_0900", SqlDbType.Bit, pVO.Published);
            // Location must be set, since a null Location throws NullReferenceException before any
            // database call.
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@ID_0023_LOCATION", SqlDbType.UniqueIdentifier, pVO.Location.Id);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@VALIDFROM_0900", SqlDbType.DateTime, getParameterValue(pVO.ValidFrom));
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@VALIDTO_0900", SqlDbType.DateTime, getParameterValue(pVO.ValidTo));
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@PRIORITY_0900", SqlDbType.Int, pVO.Priority);

            // An empty login name is sent as null instead, and a null LoginName throws on Equals.
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50,
                pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);

            paramCount = SqlHelper.ExecuteNonQuery("proc_T0900_MESSAGE_save", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // The id comes from the output parameter rather than from pVO, so an id the procedure
            // assigned reaches updateAfterSave; the cast throws if the parameter comes back as
            // DBNull.
            this.updateAfterSave(pVO, ((Guid)sqlParams[0].Value), pChangeUser);

            // Returns true whenever no exception was thrown; the affected row count plays no part
            // in the result.
            return true;
        }

        /// <summary>
        /// Returns an arraylist with all the HPMESSAGE records in the database.
        /// </summary>
        /// <returns></returns>
        public ArrayList listAll()
        {
            // Runs the list procedure with no parameters. Rows go through the two-argument
            // populateVO, so the returned objects carry no base fields and have IsLoaded false.
            ArrayList voList = new ArrayList();
            DataSet dataSet = SqlHelper.ExecuteDataset("proc_T0900_MESSAGE_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            HPmessageVO vo = null;

            foreach (DataRow dr in dataSet.Tables[0].Rows)
            {
                vo = new HPmessageVO();
                this.populateVO(vo, dr);
                voList.Add(vo);
            }
            return voList;
        }

        /// <summary>
        /// Find the HPMESSAGE record with the specified id and populates the HPmessage VO.
        /// </summary>
        /// <param name="pVO">HPmessage value object</param>
        /// <returns></returns>
        public bool find(HPmessageVO pVO)
        {
            SqlParameter[] sqlParams = new SqlParameter[1];

            sqlParams[0] = SqlHelper.createSqlParameter("@ID_0900", SqlDbType.UniqueIdentifier, pVO.Id);

            DataSet dataSet = SqlHelper.ExecuteDataset("proc_T0900_MESSAGE_find", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Only the first row is mapped; any further rows are ignored.
            if (dataSet.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            else
            {
                // Passing true fills base fields on the caller's own object and marks it loaded.
                this.populateVO(pVO, dataSet.Tables[0].Rows[0], true);
            }

            return true;
        }

        /// <summary>
        /// Calls the procedure that stores the HPMESSAGE to database
        /// </summary>
        /// <param name="pVO">HPmessage value object</param>
        /// <returns></returns>
        public bool SyncSave(HPmessageVO pVO)
        {
            // Unlike save, this takes no change user and instead sends the audit fields stored on
            // the VO itself (creation and change date and user, flag, origin). That brings the
            // count to seventeen parameters, and the returned id is written straight to pVO.Id
            // without calling updateAfterSave.
            int paramCount = 0;
            SqlParameter[] sqlParams = new SqlParameter[17];
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@ID_0900", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier,
                                                         pVO.Id);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@TITLE_0900", SqlDbType.NVarChar, 250, pVO.Title);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@DESCRIPTION_0900", SqlDbType.NVarChar, 250, pVO.Description);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@CONTENT_0900", SqlDbType.NVarChar, pVO.Content);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@AUTHOR_0900", SqlDbType.NVarChar, 150, pVO.Author);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@SUBMITTER_0900", SqlDbType.NVarChar, 150, pVO.Submitter);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@PUBLISHED_0900", SqlDbType.Bit, pVO.Published);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@ID_0023_LOCATION", SqlDbType.UniqueIdentifier, pVO.Location.Id);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@VALIDFROM_0900", SqlDbType.DateTime, getParameterValue(pVO.ValidFrom));
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@VALIDTO_0900", SqlDbType.DateTime, getParameterValue(pVO.ValidTo));
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@PRIORITY_0900", SqlDbType.Int, pVO.Priority);

            // These dates go out as stored, without getParameterValue, unlike the validity dates
            // above.
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser);
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);
            // The VO's own convertOriginToChar reduces the origin to one character, matching the
            // Char(1) size.
            sqlParams[paramCount++] = SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin));

            paramCount = SqlHelper.ExecuteNonQuery("proc_T0900_MESSAGE_save_sync", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // The id is taken from the InputOutput parameter, so an id assigned by the procedure
            // replaces the one pVO held.
            pVO.Id = ((Guid)sqlParams[0].Value);

            return true;
        }
    } /* end of class HPmessageDO */
} /* end of namespace */
