/*
 * Reads and writes institution unit records through stored procedures, turning result rows into
 * InstitutionUnitVO objects and VO fields into SQL parameters. Callers reach one lazily created
 * shared instance through Instance, because the constructor is private. Each method that returns
 * VOs fills them through populateVO, which maps known columns by name. The with-address variants
 * then pass the same row to AddressDO, so unit and address fields come from one result set. save
 * sends the VO's fields and copies the id returned in its input-output parameter back into the VO,
 * while listForInstitutionDS, SearchPersons and FullSearch hand raw DataSets to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;
using Seltevan.Common.Utils;
using welvolor.dalnetix.Data.Sql;
using System.Data.Common;

namespace TelsaVio.Data.Sql
{
    /// <summary>
    /// A singleton class for InstitutionUnit.
    /// </summary>
    public class InstitutionUnitDO : BaseDO
    {
        /// <summary>
        /// Shared instance; it stays null until Instance is first read.
        /// </summary>
        static InstitutionUnitDO _instance;

        /// <summary>
        /// Gets an instance of the InstitutionUnitDO class.
        /// </summary>
        public static InstitutionUnitDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new InstitutionUnitDO();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Private so that instances can only be obtained through Instance.
        /// </summary>
        private InstitutionUnitDO()
        {
        }

        /// <summary>
        /// Populates an InstitutionUnitVO instance with the data of a DataRow instance.
        /// </summary>
        /// <param name="vo"/>
        /// <param name="dr"/>
        public void populateVO(InstitutionUnitVO vo, DataRow dr)
        {
            // Shorthand for a light fill: base value object fields are not read and IsLoaded ends
            // up false.
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Populates an InstitutionUnitVO instance with the data of a DataRow instance.
        /// </summary>
        /// <param name="vo"/>
        /// <param name="dr"/>
        /// <param name="populateBaseVO"></param>
        public void populateVO(InstitutionUnitVO vo, DataRow dr, bool populateBaseVO)
        {
            // Walks the columns of the row's own table, so any result shape can be passed in;
            // columns the switch does not name are ignored.
            foreach (DataColumn dc in dr.Table.Columns)
            {
                // DBNull columns are skipped entirely, so the VO keeps whatever value it had for
                // them and no base field is read from them either.
                if (dr[dc] != DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        // Called once per non-null column before the switch, so base fields are
                        // picked up column by column alongside the unit's own fields.
                        this.populateBaseValueObject(vo, dc, dr);
                    }

                    switch (dc.ColumnName)
                    {
                        case "ID_0014":
                            vo.Id = (Guid)dr[dc];
                            break;

                        // Both id column names write Id; if a row carries both, the one later in
                        // column order wins.
                        case "ID_0014_INSTUNIT":
                            vo.Id = (Guid)dr[dc];
                            break;

                        case "NAME_0014":
                            vo.InstUnitName = dr[dc].ToString();
                            break;

                        case "IDNO1_0014":
                            vo.IdNo1 = dr[dc].ToString();
                            break;

                        case "IDNO2_0014":
                            vo.IdNo2 = dr[dc].ToString();
                            break;

                        case "IDNO3_0014":
                            vo.IdNo3 = dr[dc].ToString();
                            break;

                        case "ID_0023_UNITTYPE":
                            // Reference columns create a new VO holding only the Guid; none of the
                            // referenced record's other fields are loaded here.
                            vo.Type = new InstitutionUnitTypeVO((Guid)dr[dc]);
                            break;

                        case "ID_0012_INSTITUTION":
                            vo.Institution = new InstitutionVO((Guid)dr[dc]);
                            break;

                        case "ID_0011_ADDRESS":
                            vo.Address = new AddressVO((Guid)dr[dc]);
                            break;
                        case "ID_0023_INST_SPEC":
                            vo.SpecializationType = new InstitutionUnitSpecializationTypeVO((Guid)dr[dc]);
                            break;
                    }
                }
            }

            // IsLoaded mirrors the flag, so only full loads mark the VO as loaded.
            vo.IsLoaded = populateBaseVO;
        }
        
        /// <summary>
        /// Looks up by vo.Id and fills the same vo from the first returned row; on no rows it
        /// returns false and leaves vo as it was.
        /// </summary>
        public bool find(InstitutionUnitVO vo)
        {
            SqlParameter[] p = new SqlParameter[] {
                createSqlParameter("@ID_0014", SqlDbType.UniqueIdentifier, vo.Id) };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0014_INSTUNIT_find", p, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            else
            {
                this.populateVO(vo, ds.Tables[0].Rows[0],true);
                return true;
            }
        }

        public bool findByIdNo(InstitutionUnitVO pVO)
        {
            try
            {
                // Empty id numbers are sent as NULL rather than as empty strings.
                SqlParameter[] parameters = new SqlParameter[] {
                createSqlParameter("@IDNO1_0014",SqlDbType.NVarChar,20, ((pVO.IdNo1.Equals("")? null : pVO.IdNo1)) ),
                createSqlParameter("@IDNO2_0014",SqlDbType.NVarChar,20, ((pVO.IdNo2.Equals("")? null : pVO.IdNo2)) ),
                createSqlParameter("@IDNO3_0014",SqlDbType.NVarChar,20, ((pVO.IdNo3.Equals("")? null : pVO.IdNo3)) ) };

                DataSet dataSet = SqlHelper.ExecuteDataset("proc_T0014_INSTUNIT_find_by_IdNo", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
                if (dataSet.Tables[0].Rows.Count == 0)
                {
                    return false;
                }

                this.populateVO(pVO, dataSet.Tables[0].Rows[0], true);

                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Finds an InstitutionUnit by IdNo values along with its address.
        /// </summary>
        /// <param name="pIdNo1">The first identification number (required)</param>
        /// <param name="pIdNo2">The second identification number (optional)</param>
        /// <param name="pIdNo3">The third identification number (optional)</param>
        /// <returns>The InstitutionUnitVO with populated address, or null if not found</returns>
        public InstitutionUnitVO findByIdNoWithAddress(string pIdNo1, string pIdNo2 = null, string pIdNo3 = null)
        {
            // IsNullOrEmpty treats null and "" alike, so findByIdNoWithAddress("A1") sends "A1",
            // NULL, NULL.
            SqlParameter[] parameters = new SqlParameter[] {
            createSqlParameter("@IDNO1_0014", SqlDbType.NVarChar, 20, 
                (string.IsNullOrEmpty(pIdNo1) ? null : pIdNo1)),
            createSqlParameter("@IDNO2_0014", SqlDbType.NVarChar, 20, 
                (string.IsNullOrEmpty(pIdNo2) ? null : pIdNo2)),
            createSqlParameter("@IDNO3_0014", SqlDbType.NVarChar, 20, 
                (string.IsNullOrEmpty(pIdNo3) ? null : pIdNo3)) 
        };

            DataSet dataSet = SqlHelper.ExecuteDataset(
                "proc_T0014_INSTUNIT_find_by_IdNo_with_address", 
                parameters, 
                CommandType.StoredProcedure, 
                300);

            // Checks the table count as well, so a result with no tables returns null instead of
            // failing on Tables[0].
            if (dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            InstitutionUnitVO institutionUnit = new InstitutionUnitVO();
            this.populateVO(institutionUnit, dataSet.Tables[0].Rows[0], true);
            // Fills the AddressVO that populateVO created from the ID_0011_ADDRESS column, reading
            // address fields from the same row; it has to run after the unit is populated.
            AddressDO.Instance.populateVO(institutionUnit.Address, dataSet.Tables[0].Rows[0]);

            return institutionUnit;
        }

        /// <summary>
        /// Writes the unit through a single save procedure; the procedure decides between insert
        /// and update.
        /// </summary>
        public bool save(InstitutionUnitVO pVO, UserVO pChangeUser)
        {
            int index = 0;
            SqlParameter[] p = new SqlParameter[10];

            // InputOutput so the procedure can hand back the id it stored; the read of p[0].Value
            // after execution depends on this parameter staying at index 0.
            p[index++] = createSqlParameter("@ID_0014", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id); 
            p[index++] = createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, (pVO.Institution == null ? null : pVO.Institution.Id));
            // NULL when the type is missing or its Id is Guid.Empty, so a type object created
            // without an id is sent as no type.
            p[index++] = createSqlParameter("@ID_0023_UNITTYPE", SqlDbType.UniqueIdentifier, (pVO.Type == null ? null : pVO.Type.Id == Guid.Empty ? null : pVO.Type.Id));
            p[index++] = createSqlParameter("@NAME_0014", SqlDbType.NVarChar, 250, pVO.InstUnitName);
            p[index++] = createSqlParameter("@IDNO1_0014", SqlDbType.NVarChar, 20, ((pVO.IdNo1.Equals("") ? null : pVO.IdNo1)));
            p[index++] = createSqlParameter("@IDNO2_0014", SqlDbType.NVarChar, 20, ((pVO.IdNo2.Equals("") ? null : pVO.IdNo2)));
            p[index++] = createSqlParameter("@IDNO3_0014", SqlDbType.NVarChar, 20, ((pVO.IdNo3.Equals("") ? null : pVO.IdNo3)));
            // The change user's login name, with "" sent as NULL.
            p[index++] = createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, ((pChangeUser.LoginName.Equals("")) ? null : pChangeUser.LoginName));
            p[index++] = createSqlParameter("@ID_0011_ADDRESS", SqlDbType.UniqueIdentifier, (pVO.Address == null ? null : pVO.Address.Id));
            p[index++] = createSqlParameter("@ID_0023_INST_SPEC", SqlDbType.UniqueIdentifier, (pVO.SpecializationType == null ? null : pVO.SpecializationType.Id == Guid.Empty ? null : pVO.SpecializationType.Id));

            index = SqlHelper.ExecuteNonQuery("proc_T0014_INSTUNIT_save", p, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Set the ID back to the VO
            pVO.Id = (Guid)p[0].Value;

            // There is no false path: true is returned once the procedure call returns.
            return true;
        }

        /// <summary>
        /// Returns a list of InstitutionUnitVO instances that represents all units of an institution.
        /// </summary>
        /// <param name="pInstitution"/>
        public ArrayList list(InstitutionVO pInstitution)
        {
            // Each row becomes a fully loaded VO (IsLoaded true); no rows gives an empty
            // ArrayList.
            ArrayList arrayList = new ArrayList();
            SqlParameter[] p = new SqlParameter[] {
            createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, pInstitution.Id) };

            DataSet dsInstUnit = SqlHelper.ExecuteDataset("proc_T0014_INSTUNIT_list_for_INSTITUTION", p, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in dsInstUnit.Tables[0].Rows)
            {
                InstitutionUnitVO vo = new InstitutionUnitVO();
                this.populateVO(vo, dr, true);
                arrayList.Add(vo);
            }

            return arrayList;
        }

        /// <summary>
        /// Lists all institution units with their associated addresses.
        /// </summary>
        /// <returns>A generic list of InstitutionUnitVO objects populated with their address information.</returns>
        public List<InstitutionUnitVO> ListWithAddresses()
        {
            List<InstitutionUnitVO> result = new List<InstitutionUnitVO>();

            // Passes no parameters, so every unit is returned.
            DataSet dataSet = SqlHelper.ExecuteDataset(
                "proc_T0014_INSTUNIT_list_with_addresses",
                null,
                CommandType.StoredProcedure,
                300);

            // A missing DataSet or an empty Tables collection yields an empty list rather than an
            // error.
            if (dataSet == null || dataSet.Tables.Count == 0)
            {
                return result;
            }

            foreach (DataRow dr in dataSet.Tables[0].Rows)
            {
                InstitutionUnitVO institutionUnit = new InstitutionUnitVO();
                this.populateVO(institutionUnit, dr, true);

                // Populate the address
                AddressDO.Instance.populateVO(institutionUnit.Address, dr);

                result.Add(institutionUnit);
            }

            return result;
        }

        /// <summary>
        /// Uses the same procedure as listForInstitutionDS, but turns each row into a VO with its
        /// address.
        /// </summary>
        public ArrayList listWithAddress(InstitutionVO pInstitution)
        {
            ArrayList arrayList = new ArrayList();
            SqlParameter[] parameters = new SqlParameter[] { createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, pInstitution.Id) };

            // Execute the stored procedure to list institution units along with their details.
            DataSet dataSet = SqlHelper.ExecuteDataset("proc_T0014_INSTUNIT_list_for_INSTITUTION_with_details", 
                                                       parameters, 
                                                       CommandType.StoredProcedure, 
                                                       300);

            // Populate VOs for each institution unit row in the result set
            foreach (DataRow row in dataSet.Tables[0].Rows)
            {
                InstitutionUnitVO institutionUnitVO = new InstitutionUnitVO();
                this.populateVO(institutionUnitVO, row, true);

                // A fresh AddressVO replaces the one populateVO built from ID_0011_ADDRESS, so the
                // unit's address is whatever AddressDO reads from this row.
                AddressVO addressVO = new AddressVO();
                AddressDO.Instance.populateVO(addressVO, row);
                institutionUnitVO.Address = addressVO;

                arrayList.Add(institutionUnitVO);
            }

            return arrayList;
        }


        /// <summary>
        /// Returns a DataSet instance that represents all units of an institution with their details.
        /// </summary>
        /// <param name="pInstitutionId">The Id of the Institution </param>
        public DataSet listForInstitutionDS(Guid pInstitutionId)
        {
            // Each pair couples a result column name with a second name;
            // DataHelper.filterDataSetColumnsByArray receives these pairs to shape the returned
            // table.
            string[,] columnArray = {
                { "ID_0014", "Dept_Id" },
                { "NAME_0014"       ,"Dept_Name"},

                {"NAME_0110"        ,"Distr_Name"},
                {"SORTNAME_0011"    ,"Addr_SortName"},
                {"PRINTNAME_0011"   ,"Addr_PrintName"},
                {"PHONEWORK1_0011"  ,"Addr_PhoneOffice1"},
                {"PHONEWORK2_0011"  ,"Addr_PhoneOffice2"},
                {"PHONEWORK3_0011"  ,"Addr_PhoneOffice3"},
                {"PHONECELL_0011"   ,"Addr_PhoneCell"},
                {"FAXWORK_0011"     ,"Addr_Fax"},
                {"EMAILWORK_0011"   ,"Addr_EmailOffice"} 
            };

            SqlParameter[] p = new SqlParameter[] { 
			createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, pInstitutionId ) };
            
            // A 600-second timeout is used here instead of COMMAND_TIMEOUT.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0014_INSTUNIT_list_for_INSTITUTION_with_details", p, CommandType.StoredProcedure, 600);
            DataHelper.filterDataSetColumnsByArray(ds.Tables[0].Columns, columnArray);

            return ds;
        }
        //returns the DataSet of found Persons together with the columns specified in columnList
        // Columns starting with "DF_" are passed as profile columns
        public DataSet SearchPersons(InstitutionUnitVO pInstUnit, PersonVO personToExclude, List<string> columnList)
        {
            // Splits the requested columns into plain columns and profile columns, each sent to
            // the procedure as its own comma-separated string.
            StringBuilder columnStringBuilder = new StringBuilder();
            ArrayList arrayValues = new ArrayList();

            foreach (string column in columnList)
            {
                if (column.StartsWith("DF_"))
                {
                    // Replace removes every "DF_" in the name, not only the prefix. For
                    // ["NAME","DF_AGE","CITY"], @column_list becomes "NAME,CITY" and
                    // @profiles_column_list becomes "'AGE'".
                    string decodedName = column.Replace("DF_", "");

                    arrayValues.Add("'" + decodedName + "'");
                }
                else
                {
                    if (columnStringBuilder.Length > 0)
                    {
                        columnStringBuilder.Append(",");
                    }

                    columnStringBuilder.Append(column);
                }
            }

            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(createSqlParameter("@ID_0014_INSTUNIT", SqlDbType.UniqueIdentifier, getParameterValue(pInstUnit)));
            parameters.Add(createSqlParameter("@ID_0010_TO_EXCLUDE", SqlDbType.UniqueIdentifier, getParameterValue(personToExclude)));
            parameters.Add(createSqlParameter("@column_list", SqlDbType.VarChar, -1, columnStringBuilder.ToString()));

            // NULL when no DF_ column was requested; @column_list, by contrast, is sent as "" when
            // every column was a DF_ column.
            parameters.Add(createSqlParameter("@profiles_column_list", SqlDbType.VarChar, -1, arrayValues.Count == 0 ? null : string.Join(",", (string[])arrayValues.ToArray(typeof(string)))));
            return SqlHelper.ExecuteDataset("proc_T0014_INSTUNIT_search_persons", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        public System.Data.DataSet FullSearch(string search, int resultCount)             
        {
            // Collapses each double space in one pass, splits on spaces, drops empty pieces and
            // keeps the three longest words. "a  quick brown fox" gives quick, brown, fox; the
            // ordering is stable, so quick stays ahead of brown on equal length.
            string[] searchSorted = (from s in search.Replace("  ", " ").Split(' ') where s.Length > 0 orderby s.Length descending select s).Take(3).ToArray();

            var parameters = new List<SqlParameter>();

            parameters.Add(createSqlParameter("@MaxResults", SqlDbType.Int, resultCount));

            int textParameterIndex = 0;

            foreach (string searchText in searchSorted)
            {
                textParameterIndex++;

                // Parameters are named @Text1 to @Text3, and only as many are added as there are
                // words, so an empty search sends only @MaxResults.
                parameters.Add(createSqlStringParameter("@Text" + textParameterIndex.ToString(), -1, searchText));
            }

            return SqlHelper.ExecuteDataset("proc_T0014_INSTUNIT_full_search", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);               
        }

    }
}
