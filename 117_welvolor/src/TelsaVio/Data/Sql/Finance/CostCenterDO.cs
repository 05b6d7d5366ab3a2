/*
 * Loads and stores cost-center records through stored procedures and maps result rows onto
 * CostCenterVO objects. Every find and list method sends its parameters, then turns each returned
 * row into a value object through one of the populateVO overloads. The save variants build
 * parameter arrays with the id at index 0 as an input-output parameter and copy the id the
 * procedure returns back onto the object. The allocation lists build BERelationCCALLOCVO objects
 * through populateBERelationCCALLOCVO, which reuses populateVO and the shared CostCenterGroupDO
 * instance so that group details come from the same row. The only state kept across calls is the
 * lazily created static instance.
 */
using System;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Collections.Generic;
using System.Collections;

using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
namespace TelsaVio.Data.Sql.Finance
{
    public class CostCenterDO : BaseDO
    {
        /// <summary>
        /// Created on first read of Instance and kept for the rest of the process; the public
        /// constructor still lets callers build separate instances.
        /// </summary>
        private static CostCenterDO _instance;
        public static CostCenterDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CostCenterDO();
                }
                return _instance;
            }
        }

        public CostCenterDO()
            : base()
        {

        }
        /// <summary>
        /// Maps a row without base values, so the result always has IsLoaded set to false.
        /// </summary>
        public void populateVO(CostCenterVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }
        /// <summary>
        /// A column holding DBNull is skipped, so its property keeps whatever value it had before
        /// the call. A column the switch does not name is ignored here, apart from the base-value
        /// pass.
        /// </summary>
        public void populateVO(CostCenterVO vo, DataRow dr, bool populateBaseVO)
        {
            // Runs before the column loop, using the same "0700" suffix that every column name
            // handled here carries.
            populateValidity(vo, dr, "0700");

            foreach (DataColumn c in dr.Table.Columns)
            {
                if (dr[c] != System.DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        // When requested, every non-null column is handed to
                        // populateBaseValueObject, including those the switch below ignores.
                        populateBaseValueObject(vo, c, dr);
                    }
                    switch (c.ColumnName)
                    {
                        case "ID_0700":
                            vo.Id = (Guid)dr[c];
                            break;
                        case "ID_0701_CCGROUP":
                            // Only the group id is known at this point, so the group object starts
                            // out holding just that id.
                            vo.Group = new CostCenterGroupVO((Guid)dr[c]);
                            break;
                        case "NAME_0700":
                            vo.Caption = dr[c].ToString();
                            break;
                        case "NO_0700":
                            vo.No = dr[c].ToString();
                            break;
                        case "IDNO1_0700":
                            vo.IdNo1 = dr[c].ToString();
                            break;
                        case "IDNO2_0700":
                            vo.IdNo2 = dr[c].ToString();
                            break;
                        case "IDNO3_0700":
                            vo.IdNo3 = dr[c].ToString();
                            break;
                        case "COMPCODE_0700":
                            vo.CompanyCode = dr[c].ToString();
                            break;
                        case "CORPORATE_0700":
                            // Any non-zero value counts as corporate. For example, a stored 2
                            // reads as true, and a later save writes it back as 1.
                            vo.IsCorporate = (int)dr[c] == 0 ? false : true;
                            break;
                        case "PC_0700":
                            vo.PC = dr[c].ToString();
                            break;
                        case "BAREA_0700":
                            vo.BusinessArea = dr[c].ToString();
                            break;
                        case "RESPERSON_0700":
                            vo.ResponsiblePerson = dr[c].ToString();
                            break;
                        case "INVOICEPOINT_0700":
                            vo.InvoicePoint = dr[c].ToString();
                            break;
                    }
                }
            }
            // IsLoaded follows the populateBaseVO flag rather than the number of columns found, so
            // a row with only an id still counts as loaded when base values were requested.
            vo.IsLoaded = populateBaseVO;
        }
        /// <summary>
        /// Same mapping as the three-argument overload, but it also fills the group from this row's
        /// columns through CostCenterGroupDO. The pPopulateLinkedObjects flag is not read, so
        /// calling this overload is enough to fill linked objects.
        /// </summary>
        public void populateVO(CostCenterVO vo, DataRow dr, bool populateBaseVO, bool pPopulateLinkedObjects)
        {
            populateValidity(vo, dr, "0700");
            foreach (DataColumn c in dr.Table.Columns)
            {
                if (dr[c] != System.DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, c, dr);
                    }
                    switch (c.ColumnName)
                    {
                        case "ID_0700":
                            vo.Id = (Guid)dr[c];
                            break;
                        case "ID_0701_CCGROUP":
                            vo.Group = new CostCenterGroupVO((Guid)dr[c]);
                            break;
                        case "NAME_0700":
                            vo.Caption = dr[c].ToString();
                            break;
                        case "NO_0700":
                            vo.No = dr[c].ToString();
                            break;
                        case "IDNO1_0700":
                            vo.IdNo1 = dr[c].ToString();
                            break;
                        case "IDNO2_0700":
                            vo.IdNo2 = dr[c].ToString();
                            break;
                        case "IDNO3_0700":
                            vo.IdNo3 = dr[c].ToString();
                            break;
                        case "COMPCODE_0700":
                            vo.CompanyCode = dr[c].ToString();
                            break;
                        case "CORPORATE_0700":
                            vo.IsCorporate = (int)dr[c] == 0 ? false : true;
                            break;
                        case "PC_0700":
                            vo.PC = dr[c].ToString();
                            break;
                        case "BAREA_0700":
                            vo.BusinessArea = dr[c].ToString();
                            break;
                        case "RESPERSON_0700":
                            vo.ResponsiblePerson = dr[c].ToString();
                            break;
                        case "INVOICEPOINT_0700":
                            vo.InvoicePoint = dr[c].ToString();
                            break;
                    }
                    // This check sits inside the loop. Once ID_0701_CCGROUP has set Group, the
                    // group is refilled from the whole row for each later non-null column, so the
                    // group columns can come either before or after it.
                    if (vo.Group != null)
                    {
                        CostCenterGroupDO.Instance.populateVO(vo.Group, dr);
                    }
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Fills the given vo in place from the first returned row, with base values, and returns
        /// true. When no row comes back it returns false and leaves vo unchanged. vo.Id must be set
        /// before the call.
        /// </summary>
        public bool find(CostCenterVO vo)
        {
            SqlParameter[] sqlParams = new SqlParameter[1];
            sqlParams[0] = SqlHelper.createSqlParameter("@ID_0700", SqlDbType.UniqueIdentifier, vo.Id); ;
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0700_COSTCENTER_find", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            else
            {
                populateVO(vo, ds.Tables[0].Rows[0], true);
                return true;
            }
        }

        /// <summary>
        /// Same as find but calls the deactivated variant of the procedure, so it can load a record
        /// that find does not return.
        /// </summary>
        public bool findDeactivated(CostCenterVO vo)
        {
            SqlParameter[] sqlParams = new SqlParameter[1];
            sqlParams[0] = SqlHelper.createSqlParameter("@ID_0700", SqlDbType.UniqueIdentifier, vo.Id); ;
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0700_COSTCENTER_find_deactivated", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            else
            {
                populateVO(vo, ds.Tables[0].Rows[0], true);
                return true;
            }
        }

        /// <summary>
        /// Inserts or updates a cost center and writes the id returned by the procedure back to
        /// pVO.Id. IdNo1 to IdNo3, ResponsiblePerson, InvoicePoint and the change user's LoginName
        /// must not be null, because Equals is called on each one. An empty string is sent as null.
        /// Any failure surfaces as an exception from SqlHelper; otherwise the method returns true.
        /// </summary>
        public bool save(CostCenterVO pVO, UserVO pChangeUser)
        {
            int i = 0;
            SqlParameter[] sqlParams = new SqlParameter[14];
            // The id must stay at index 0, because that slot is read back as the output value
            // after the call.
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0700", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0701_CCGROUP", SqlDbType.UniqueIdentifier, pVO.Group == null ? null : pVO.Group.Id);
            sqlParams[i++] = SqlHelper.createSqlParameter("@NAME_0700", SqlDbType.NVarChar, 500, pVO.Caption);
            sqlParams[i++] = SqlHelper.createSqlParameter("@NO_0700", SqlDbType.VarChar, 20, pVO.No);
            sqlParams[i++] = SqlHelper.createSqlParameter("@IDNO1_0700", SqlDbType.NVarChar, 20, pVO.IdNo1.Equals("") ? null : pVO.IdNo1);
            sqlParams[i++] = SqlHelper.createSqlParameter("@IDNO2_0700", SqlDbType.NVarChar, 20, pVO.IdNo2.Equals("") ? null : pVO.IdNo2);
            sqlParams[i++] = SqlHelper.createSqlParameter("@IDNO3_0700", SqlDbType.NVarChar, 20, pVO.IdNo3.Equals("") ? null : pVO.IdNo3);
            sqlParams[i++] = SqlHelper.createSqlParameter("@PC_0700", SqlDbType.VarChar, 20, pVO.PC);
            sqlParams[i++] = SqlHelper.createSqlParameter("@BAREA_0700", SqlDbType.VarChar, 20, pVO.BusinessArea);
            sqlParams[i++] = SqlHelper.createSqlParameter("@COMPCODE_0700", SqlDbType.VarChar, 20, pVO.CompanyCode);
            sqlParams[i++] = SqlHelper.createSqlParameter("@RESPERSON_0700", SqlDbType.NVarChar, 250, pVO.ResponsiblePerson.Equals("") ? null : pVO.ResponsiblePerson);
            sqlParams[i++] = SqlHelper.createSqlParameter("@INVOICEPOINT_0700", SqlDbType.NVarChar, 250, pVO.InvoicePoint.Equals("") ? null : pVO.InvoicePoint);
            // The boolean is stored as an int: true becomes 1 and false becomes 0.
            sqlParams[i++] = SqlHelper.createSqlParameter("@CORPORATE_0700", SqlDbType.Int, pVO.IsCorporate ? 1 : 0);
            sqlParams[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);

            // The affected-row count is assigned to i and not used, so the return value does not
            // depend on it.
            i = SqlHelper.ExecuteNonQuery("proc_T0700_COSTCENTER_save", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid)sqlParams[0].Value;
            return true;
        }//save

        /// <summary>
        /// Same fields as save, plus validity dates, an optional update request and an optional
        /// reviewer. With a null transaction it runs through SqlHelper. Otherwise it runs on the
        /// transaction's own connection, so the write commits or rolls back together with the
        /// caller's other work.
        /// </summary>
        public bool saveWithHISTORY(SqlTransaction tr, CostCenterVO pVO, UpdateRequestVO pUpdateRequest, UserVO pReviewer, UserVO pChangeUser)
        {
            int i = 0;
            SqlParameter[] sqlParams = new SqlParameter[18];
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0700", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0701_CCGROUP", SqlDbType.UniqueIdentifier, pVO.Group == null ? null : pVO.Group.Id);
            sqlParams[i++] = SqlHelper.createSqlParameter("@NAME_0700", SqlDbType.NVarChar, 500, pVO.Caption);
            sqlParams[i++] = SqlHelper.createSqlParameter("@NO_0700", SqlDbType.VarChar, 20, pVO.No);
            sqlParams[i++] = SqlHelper.createSqlParameter("@IDNO1_0700", SqlDbType.NVarChar, 20, pVO.IdNo1.Equals("") ? null : pVO.IdNo1);
            sqlParams[i++] = SqlHelper.createSqlParameter("@IDNO2_0700", SqlDbType.NVarChar, 20, pVO.IdNo2.Equals("") ? null : pVO.IdNo2);
            sqlParams[i++] = SqlHelper.createSqlParameter("@IDNO3_0700", SqlDbType.NVarChar, 20, pVO.IdNo3.Equals("") ? null : pVO.IdNo3);
            sqlParams[i++] = SqlHelper.createSqlParameter("@PC_0700", SqlDbType.VarChar, 20, pVO.PC);
            sqlParams[i++] = SqlHelper.createSqlParameter("@BAREA_0700", SqlDbType.VarChar, 20, pVO.BusinessArea);
            sqlParams[i++] = SqlHelper.createSqlParameter("@COMPCODE_0700", SqlDbType.VarChar, 20, pVO.CompanyCode);
            sqlParams[i++] = SqlHelper.createSqlParameter("@RESPERSON_0700", SqlDbType.NVarChar, 250, pVO.ResponsiblePerson.Equals("") ? null : pVO.ResponsiblePerson);
            sqlParams[i++] = SqlHelper.createSqlParameter("@INVOICEPOINT_0700", SqlDbType.NVarChar, 250, pVO.InvoicePoint.Equals("") ? null : pVO.InvoicePoint);
            sqlParams[i++] = SqlHelper.createSqlParameter("@CORPORATE_0700", SqlDbType.Int, pVO.IsCorporate ? 1 : 0);
            sqlParams[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            // DateTime.MinValue and DateTime.MaxValue mean an open bound and are sent as null. Any
            // other value is cut to its date part, so 14:30 on a given day is stored as midnight
            // of that day.
            sqlParams[i++] = SqlHelper.createSqlParameter("@VALIDFROM_0001", SqlDbType.DateTime, pVO.ValidFrom.Equals(DateTime.MinValue) ? null : pVO.ValidFrom.Date);
            sqlParams[i++] = SqlHelper.createSqlParameter("@VALIDTO_0001", SqlDbType.DateTime, pVO.ValidTo.Equals(DateTime.MaxValue) ? null : pVO.ValidTo.Date);
            // A missing update request or reviewer is sent as a null id instead of throwing.
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0500_UPDATEREQUEST", SqlDbType.UniqueIdentifier, pUpdateRequest == null ? null : (Guid?)pUpdateRequest.Id);
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0090_REVIEWER", SqlDbType.UniqueIdentifier, pReviewer == null ? null : (Guid?)pReviewer.Id);

            if (tr == null)
            {
                SqlHelper.ExecuteNonQuery("proc_T0700_COSTCENTER_save", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            }
            else
            {
                using (SqlCommand cmd = new SqlCommand("proc_T0700_COSTCENTER_save", tr.Connection, tr))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The transactional path uses a fixed 300-second timeout instead of
                    // COMMAND_TIMEOUT.
                    cmd.CommandTimeout = 300;
                    // The parameter objects are added directly to this command, so sqlParams[0]
                    // below reads the output value that this command returns.
                    cmd.Parameters.AddRange(sqlParams);
                    cmd.ExecuteNonQuery();
                }
            }
            pVO.Id = (Guid)sqlParams[0].Value;
            return true;
        }//save

        /// <summary>
        /// Writes a record through the sync procedure, passing the audit values already held on the
        /// vo (created date and user, changed date and user, flag) instead of taking a change user.
        /// The same non-null rules as save apply to the optional text fields.
        /// </summary>
        public bool SyncSave(CostCenterVO pVO)
        {
            int i = 0;
            SqlParameter[] sqlParams = new SqlParameter[18];
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0700", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0701_CCGROUP", SqlDbType.UniqueIdentifier, pVO.Group == null ? null : pVO.Group.Id);
            sqlParams[i++] = SqlHelper.createSqlParameter("@NAME_0700", SqlDbType.NVarChar, 500, pVO.Caption);
            sqlParams[i++] = SqlHelper.createSqlParameter("@NO_0700", SqlDbType.VarChar, 20, pVO.No);
            sqlParams[i++] = SqlHelper.createSqlParameter("@IDNO1_0700", SqlDbType.NVarChar, 20, pVO.IdNo1.Equals("") ? null : pVO.IdNo1);
            sqlParams[i++] = SqlHelper.createSqlParameter("@IDNO2_0700", SqlDbType.NVarChar, 20, pVO.IdNo2.Equals("") ? null : pVO.IdNo2);
            sqlParams[i++] = SqlHelper.createSqlParameter("@IDNO3_0700", SqlDbType.NVarChar, 20, pVO.IdNo3.Equals("") ? null : pVO.IdNo3);
            sqlParams[i++] = SqlHelper.createSqlParameter("@PC_0700", SqlDbType.VarChar, 20, pVO.PC);
            sqlParams[i++] = SqlHelper.createSqlParameter("@BAREA_0700", SqlDbType.VarChar, 20, pVO.BusinessArea);
            sqlParams[i++] = SqlHelper.createSqlParameter("@COMPCODE_0700", SqlDbType.VarChar, 20, pVO.CompanyCode);
            sqlParams[i++] = SqlHelper.createSqlParameter("@RESPERSON_0700", SqlDbType.NVarChar, 250, pVO.ResponsiblePerson.Equals("") ? null : pVO.ResponsiblePerson);
            sqlParams[i++] = SqlHelper.createSqlParameter("@INVOICEPOINT_0700", SqlDbType.NVarChar, 250, pVO.InvoicePoint.Equals("") ? null : pVO.InvoicePoint);
            sqlParams[i++] = SqlHelper.createSqlParameter("@CORPORATE_0700", SqlDbType.Int, pVO.IsCorporate ? 1 : 0);
            sqlParams[i++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate);
            sqlParams[i++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser);
            sqlParams[i++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate);
            sqlParams[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser);
            sqlParams[i++] = SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);

            i = SqlHelper.ExecuteNonQuery("proc_T0700_COSTCENTER_save_sync", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid)sqlParams[0].Value;
            return true;
        }//save

        /// <summary>
        /// Converts a raw row into a vo, with base values so that the audit fields are available,
        /// and then saves it through the vo overload.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                CostCenterVO vo = new CostCenterVO();
                populateVO(vo, pData, true);
                return SyncSave(vo);
            }
            catch (Exception ex)
            {
                // Attaches the failing row to the exception under "Params", and the bare throw
                // keeps the original stack trace.
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }

        /// <summary>
        /// Sends only the id and the change user, whose LoginName must not be null. It returns true
        /// whenever the procedure does not throw.
        /// </summary>
        public bool delete(CostCenterVO pVO, UserVO pChangeUser)
        {
            int i = 0;
            SqlParameter[] sqlParams = new SqlParameter[2];
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0700", SqlDbType.UniqueIdentifier, pVO.Id);
            sqlParams[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            i = SqlHelper.ExecuteNonQuery("proc_T0700_COSTCENTER_delete", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }//delete

        /// <summary>
        /// Returns an empty list, not null, when the dataset is null or has no tables. Every row is
        /// mapped with base values.
        /// </summary>
        public List<CostCenterVO> listAll()
        {
            List<CostCenterVO> l = new List<CostCenterVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0700_COSTCENTER_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    CostCenterVO vo = new CostCenterVO();
                    populateVO(vo, dr, true);
                    l.Add(vo);
                }
            }
            return l;
        }//listAll()

        /// <summary>
        /// Returns an untyped ArrayList of CostCenterVO built from the first result table, with
        /// base values.
        /// </summary>
        public ArrayList listAllWithNoValid()
        {
            ArrayList l = new ArrayList();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0700_COSTCENTER_list_with_No_Valid", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CostCenterVO vo = new CostCenterVO();
                populateVO(vo, dr, true);
                l.Add(vo);
            }
            return l;
        }

        /// <summary>
        /// Lists the records that the duplicates procedure returns for a cost-center number, each
        /// mapped with base values.
        /// </summary>
        public ArrayList listAllDuplicates(String pNo)
        {
            ArrayList l = new ArrayList();
            SqlParameter[] sqlParams = new SqlParameter[1];
            // Only an exact empty string is replaced by DBNull.Value. Any other value, null
            // included, is passed through as given.
            sqlParams[0] = SqlHelper.createSqlParameter("@NO_0700", SqlDbType.VarChar, pNo != String.Empty ? pNo : DBNull.Value);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0700_COSTCENTER_list_duplicates", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CostCenterVO vo = new CostCenterVO();
                populateVO(vo, dr, true);
                l.Add(vo);
            }
            return l;
        }

        /// <summary>
        /// pGroup must not be null because its Id is read directly. Rows are mapped without the
        /// group details.
        /// </summary>
        public ArrayList list(CostCenterGroupVO pGroup)
        {
            ArrayList l = new ArrayList();
            SqlParameter[] sqlParams = new SqlParameter[1];
            sqlParams[0] = SqlHelper.createSqlParameter("@ID_0701_CCGROUP", SqlDbType.UniqueIdentifier, pGroup.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0700_COSTCENTER_find_for_Group", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CostCenterVO vo = new CostCenterVO();
                populateVO(vo, dr, true);
                l.Add(vo);

            }
            return l;
        }//list(CostCenterGroupVO pGroup)


        /// <summary>
        /// The only caller of the four-argument populateVO, so each returned cost center also has
        /// its group filled from the row. Both pBU and pGroup must not be null.
        /// </summary>
        public List<CostCenterVO> list(OrgUnitVO pBU, CostCenterGroupVO pGroup)
        {
            List<CostCenterVO> l = new List<CostCenterVO>();
            SqlParameter[] sqlParams = new SqlParameter[2];
            sqlParams[0] = SqlHelper.createSqlParameter("@ID_0100_BU", SqlDbType.UniqueIdentifier, pBU.Id);
            sqlParams[1] = SqlHelper.createSqlParameter("@ID_0701_CCGROUP", SqlDbType.UniqueIdentifier, pGroup.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0700_COSTCENTER_list_for_group_and_BU", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CostCenterVO vo = new CostCenterVO();
                populateVO(vo, dr, true, true);
                l.Add(vo);

            }
            return l;
        }//list(OrgUnitVO pBU, CostCenterGroupVO pGroup)

        /// <summary>
        /// Builds one allocation per returned row. A null or unsaved reference object is sent as a
        /// null id, and a null reference date is sent as null.
        /// </summary>
        public ArrayList listAllocatedForRefObj(IValueObject pRefObj
                                                    , DateTime? pReferenceDate)
        {
            ArrayList l = new ArrayList();

            SqlParameter[] sqlParams = new SqlParameter[2];
            sqlParams[0] = SqlHelper.createSqlParameter("@ID_0001_REFOBJ", SqlDbType.UniqueIdentifier, pRefObj == null || pRefObj.IsNew ? null : pRefObj.Id);
            sqlParams[1] = SqlHelper.createSqlParameter("@REFERENCE_DATE", SqlDbType.DateTime, !pReferenceDate.HasValue ? null : (object)pReferenceDate);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0700_COSTCENTER_find_for_Alloc_Ref", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                BERelationCCALLOCVO vo = new BERelationCCALLOCVO();
                populateBERelationCCALLOCVO(vo, dr);
                // When a reference object is given, it replaces the user read from ID_0001_A, and
                // it must be a UserVO or the cast throws.
                if (pRefObj != null)
                {
                    vo.User = (UserVO)pRefObj;
                }
                l.Add(vo);
            }
            return l;
        }

        public ArrayList listAllocatedForRefObjAT(IValueObject costCenter)
        {
            ArrayList l = new ArrayList();
            var cparam = SqlHelper.createSqlParameter("@ID_0001_BREFOBJ", SqlDbType.UniqueIdentifier, costCenter == null || costCenter.IsNew ? null : costCenter.Id);
            SqlParameter[] sqlParams = new SqlParameter[] { cparam };
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0700_COSTCENTER_find_for_Alloc_Ref_AT", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new BERelationCCALLOCVO();
                populateBERelationCCALLOCVO(vo, dr);
                l.Add(vo);
            }
            return l;
        }

        /// <summary>
        /// Same row handling as the reference-date overload, but it takes no date, and the
        /// historical-only procedure decides which rows come back.
        /// </summary>
        public ArrayList listAllocatedForRefObj_HistoricalOnly(IValueObject pRefObj)
        {
            ArrayList l = new ArrayList();

            SqlParameter[] sqlParams = new SqlParameter[1];
            sqlParams[0] = SqlHelper.createSqlParameter("@ID_0001_REFOBJ", SqlDbType.UniqueIdentifier, pRefObj == null || pRefObj.IsNew ? null : pRefObj.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0700_COSTCENTER_find_for_Alloc_Ref_historical_only", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                BERelationCCALLOCVO vo = new BERelationCCALLOCVO();
                populateBERelationCCALLOCVO(vo, dr);
                if (pRefObj != null)
                {
                    vo.User = (UserVO)pRefObj;
                }
                l.Add(vo);
            }
            return l;
        }

        /// <summary>
        /// Filters allocations by a date range. A missing bound is sent as null, and the user on
        /// each allocation is handled as in the reference-date overload.
        /// </summary>
        public ArrayList listAllocatedForRefObj(IValueObject pRefObj, DateTime? pDateFrom, DateTime? pDateTo)
        {
            var l = new ArrayList();

            SqlParameter[] sqlParams = new SqlParameter[3];
            sqlParams[0] = SqlHelper.createSqlParameter("@ID_0001_REFOBJ", SqlDbType.UniqueIdentifier, pRefObj == null || pRefObj.IsNew ? null : pRefObj.Id);
            sqlParams[1] = SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, !pDateFrom.HasValue ? null : (object)pDateFrom);
            sqlParams[2] = SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, !pDateTo.HasValue ? null : (object)pDateTo);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0700_COSTCENTER_find_for_Alloc_Ref_date_intersect", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                BERelationCCALLOCVO vo = new BERelationCCALLOCVO();
                populateBERelationCCALLOCVO(vo, dr);
                // As in the other overloads, a null pRefObj keeps the user read from the row, and
                // an object that is not a UserVO throws.
                if (pRefObj != null)
                {
                    vo.User = (UserVO)pRefObj;
                }
                l.Add(vo);
            }
            return l;
        }

        /// <summary>
        /// Reads one allocation row. The allocation's own id and validity come from the "0022"
        /// columns, and the embedded cost center is filled from the "0700" columns of the same row.
        /// </summary>
        public void populateBERelationCCALLOCVO(BERelationCCALLOCVO bealloccc, DataRow dr)
        {
            populateId(bealloccc, dr, "ID_0022");
            populateValidity(bealloccc, dr, "0022");
            // The relation type column is cast straight to Guid, so the row must carry a non-null
            // ID_0020_RELTYPE.
            bealloccc.RelType = new RelTypeVO((Guid)getColumnValue(dr, "ID_0020_RELTYPE"));
            bealloccc.CostCenter = new CostCenterVO();
            // With base values requested, the embedded cost center gets IsLoaded set to true.
            populateVO(bealloccc.CostCenter, dr, true);
            // The three-argument populateVO sets only the group id, so the group's remaining
            // fields are filled here from the same row.
            if (bealloccc.CostCenter.Group != null)
            {
                CostCenterGroupDO.Instance.populateVO(bealloccc.CostCenter.Group, dr);
            }

            foreach (DataColumn c in dr.Table.Columns)
            {
                if (dr[c] != System.DBNull.Value)
                {
                    switch (c.ColumnName)
                    {
                        // The user is set only when this column is present and not null. Otherwise
                        // User stays unset, unless a caller assigns it afterwards.
                        case "ID_0001_A":
                            bealloccc.User = new UserVO((Guid)dr[c]);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the parent of the given cost center, mapped without base values and so with
        /// IsLoaded false, or null when the procedure returns no row. Only the first row is used.
        /// </summary>
        public CostCenterVO GetParent(CostCenterVO costCenter)
        {
            SqlParameter[] sqlParams = new SqlParameter[]
            {
                SqlHelper.createSqlParameter("@ID_0700_CHILD", SqlDbType.UniqueIdentifier, getParameterValue(costCenter))
            };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0700_COSTCENTER_get_parent", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Unlike most list methods, this checks for a null dataset and a missing table before
            // reading rows, so an empty result gives null instead of an exception.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                var vo = new CostCenterVO();
                populateVO(vo, ds.Tables[0].Rows[0]);
                return vo;
            }

            return null;
        }

    }
}
