/*
 * Maps rows of cost center groups to CostCenterGroupVO objects and sends them to stored procedures
 * for lookup, saving, syncing, deleting and listing. Every read path runs the procedure through
 * SqlHelper, takes the first result table, and fills one new or given value object per row through
 * populateVO. The write paths build positional SqlParameter arrays whose first entry is the
 * InputOutput @ID_0701, and they read it back by index after the call. The shared Instance is
 * created on first access and kept in a static field, but the public constructor also allows
 * separate instances.
 */
using System;
using System.Collections;
using System.Data;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql.Finance
{
    public class CostCenterGroupDO : BaseDO
    {
		#region Ctors

        /// <summary>
        /// Null until Instance is first read; after that it holds the one shared object.
        /// </summary>
        private static CostCenterGroupDO _instance;
        public static CostCenterGroupDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CostCenterGroupDO();
                }

                return _instance;
            }
        }
	
		public CostCenterGroupDO(){}
		
		#endregion

		/// <summary>
		/// Leaves base fields unset and, through the three-argument overload, leaves IsLoaded
		/// false.
		/// </summary>
		public void populateVO(CostCenterGroupVO vo , DataRow dr)
		{
			this.populateVO(vo, dr, false);
		}

        /// <summary>
        /// Only columns that are present and not DBNull are copied, so a null column keeps whatever
        /// value the object already had, and unknown columns are ignored.
        /// </summary>
        public void populateVO(CostCenterGroupVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                if(dr[col] != DBNull.Value)
                {
                    // The inherited populateBaseValueObject is offered every non-null column,
                    // including the ones the switch handles below.
                    if(populateBaseVO)
                        populateBaseValueObject(vo, col, dr);

                    switch (col.ColumnName)
                    {
                        case "ID_0701":
                            vo.Id = (Guid)dr[col];
                            break;
                        case "NAME_0701":
                            vo.Caption = dr[col].ToString();
                            break;
                        case "NO_0701":
                            vo.No = dr[col].ToString();
                            break;
                        case "IDNO1_0701":
                            vo.IdNo1 = dr[col].ToString();
                            break;
                        case "IDNO2_0701":
                            vo.IdNo2 = dr[col].ToString();
                            break;
                        case "IDNO3_0701":
                            vo.IdNo3 = dr[col].ToString();
                            break;
                        case "COMPCODE_0701":
                            vo.CompanyCode = dr[col].ToString();
                            break;
                        case "CORPORATE_0701":
                            // The column must hold a boxed 32-bit int, or the cast throws; any
                            // nonzero value, such as 1 or -1, gives true and 0 gives false.
                            vo.IsCorporate = (int)dr[col] != 0;
                            break;
                    }
                }
            }

            // IsLoaded means the base fields were populated as well, not merely that a row was
            // read.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Looks the group up by vo.Id and fills the same object in place.
        /// </summary>
        public bool find(CostCenterGroupVO vo)
        {
            var parameters = new SqlParameter[] { SqlHelper.createSqlParameter("@ID_0701", SqlDbType.UniqueIdentifier, vo.Id) };

            DataSet dsGroup = SqlHelper.ExecuteDataset("proc_T0701_CCGROUP_find",
                                                       parameters, CommandType.StoredProcedure);

            // With no rows the object is not changed and false is returned; with several rows only
            // the first is used.
            if (dsGroup.Tables[0].Rows.Count == 0)
                return false;
            else
                this.populateVO(vo, dsGroup.Tables[0].Rows[0],true);

            return true;
        }

        public bool findByNO(CostCenterGroupVO vo, string NO)
        {
            // The value is declared as VarChar(20).
            var parameters = new SqlParameter[] { SqlHelper.createSqlParameter("@NO_0701", SqlDbType.VarChar, 20, NO) };

            DataSet dsGroup = SqlHelper.ExecuteDataset("proc_T0701_CCGROUP_find_by_NO",
                                                       parameters, CommandType.StoredProcedure);

            if (dsGroup.Tables[0].Rows.Count == 0)
                return false;
            else
                this.populateVO(vo, dsGroup.Tables[0].Rows[0], true);

            return true;
        }

        /// <summary>
        /// The order of parameters matters because index 0 is read back after the call.
        /// </summary>
        public bool save(CostCenterGroupVO pVO, UserVO pChangeUser)
        {
            int i = 0;
            var parameters = new SqlParameter[9];
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0701", ParameterDirection.InputOutput,
                              SqlDbType.UniqueIdentifier, pVO.Id);
            parameters[i++] = SqlHelper.createSqlParameter("@NAME_0701", SqlDbType.NVarChar, 500, pVO.Caption);
            parameters[i++] = SqlHelper.createSqlParameter("@NO_0701", SqlDbType.VarChar, 20, pVO.No);
            // An empty IdNo is sent as null; IdNo1 to IdNo3 and LoginName must not be null
            // themselves, since Equals is called on them.
            parameters[i++] = SqlHelper.createSqlParameter("@IDNO1_0701", SqlDbType.NVarChar, 20,
                                pVO.IdNo1.Equals("") ? null : pVO.IdNo1);
            parameters[i++] = SqlHelper.createSqlParameter("@IDNO2_0701", SqlDbType.NVarChar, 20,
                                pVO.IdNo2.Equals("") ? null : pVO.IdNo2);
            parameters[i++] = SqlHelper.createSqlParameter("@IDNO3_0701", SqlDbType.NVarChar, 20,
                                pVO.IdNo3.Equals("") ? null : pVO.IdNo3);
            parameters[i++] = SqlHelper.createSqlParameter("@COMPCODE_0701", SqlDbType.VarChar, 20, pVO.CompanyCode);
            parameters[i++] = SqlHelper.createSqlParameter("@CORPORATE_0701", SqlDbType.Int, pVO.IsCorporate ? 1 : 0);
            parameters[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50,
                                pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);

            SqlHelper.ExecuteNonQuery("proc_T0701_CCGROUP_save",
                                            parameters, CommandType.StoredProcedure);
            // Copies back whatever the procedure left in the InputOutput @ID_0701, so the caller
            // sees the key it stored under.
            pVO.Id = (Guid)parameters[0].Value;
            // Returns true whenever the procedure call returns.
            return true;
        }

        /// <summary>
        /// Unlike save, the audit dates, users and flag come from the object itself rather than the
        /// current user, and they are passed unchanged, without turning empty strings into null.
        /// </summary>
        public bool SyncSave(CostCenterGroupVO pVO)
        {
            int i = 0;
            var parameters = new SqlParameter[13];
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0701", ParameterDirection.InputOutput,
                              SqlDbType.UniqueIdentifier, pVO.Id);
            parameters[i++] = SqlHelper.createSqlParameter("@NAME_0701", SqlDbType.NVarChar, 500, pVO.Caption);
            parameters[i++] = SqlHelper.createSqlParameter("@NO_0701", SqlDbType.VarChar, 20, pVO.No);
            parameters[i++] = SqlHelper.createSqlParameter("@IDNO1_0701", SqlDbType.NVarChar, 20,
                                pVO.IdNo1.Equals("") ? null : pVO.IdNo1);
            parameters[i++] = SqlHelper.createSqlParameter("@IDNO2_0701", SqlDbType.NVarChar, 20,
                                pVO.IdNo2.Equals("") ? null : pVO.IdNo2);
            parameters[i++] = SqlHelper.createSqlParameter("@IDNO3_0701", SqlDbType.NVarChar, 20,
                                pVO.IdNo3.Equals("") ? null : pVO.IdNo3);
            parameters[i++] = SqlHelper.createSqlParameter("@COMPCODE_0701", SqlDbType.VarChar, 20, pVO.CompanyCode);
            parameters[i++] = SqlHelper.createSqlParameter("@CORPORATE_0701", SqlDbType.Int, pVO.IsCorporate ? 1 : 0);
            parameters[i++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate);
            parameters[i++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser);
            parameters[i++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate);
            // Here @CHANGEUSER_0001 takes pVO.ChangedUser, not a login name.
            parameters[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser);
            parameters[i++] = SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);

            SqlHelper.ExecuteNonQuery("proc_T0701_CCGROUP_save_sync",
                                            parameters, CommandType.StoredProcedure);
            pVO.Id = (Guid)parameters[0].Value;
            return true;
        }

        public bool SyncSave(DataRow pData)
        {
            try
            {
                var cg = new CostCenterGroupVO();

                // populateBaseVO is true so that the inherited base fields can be filled from the
                // row before it is saved.
                populateVO(cg, pData, true);

                return SyncSave(cg);
            }
            catch (Exception ex)
            {
                // Attaches the failing row to the exception under "Params", and the bare throw
                // keeps the original stack trace.
                ex.Data.Add("Params", new[] { pData });
                throw;
            }

        }

        /// <summary>
        /// Sends only the key and the acting login, with an empty login passed as null.
        /// </summary>
        public bool delete(CostCenterGroupVO pVO, UserVO pChangeUser)
        {
            int i = 0;
            var parameters = new SqlParameter[2];
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0701", SqlDbType.UniqueIdentifier, pVO.Id);
            parameters[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50,
                                pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);

            SqlHelper.ExecuteNonQuery("proc_T0701_CCGROUP_delete",
                                            parameters, CommandType.StoredProcedure);
            return true;
        }

        /// <summary>
        /// Returns one fully loaded object per row in the order the procedure returns them; the
        /// ArrayList is empty, not null, when there are no rows.
        /// </summary>
        public ArrayList listAll()
		{
            var al = new ArrayList();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0701_CCGROUP_list");

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var nvo = new CostCenterGroupVO();
                populateVO(nvo, dr , true);
                al.Add(nvo);
            }

			return al;
		}

		/// <summary>
		/// Only pParentGroup.Id is used, and the result holds the groups the procedure returns for
		/// that parent.
		/// </summary>
		public ArrayList list(CostCenterGroupVO pParentGroup)
		{
			var al = new ArrayList();
            var parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@ID_0701_PARENT",SqlDbType.UniqueIdentifier,pParentGroup.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0701_CCGROUP_find_for_Parent",
                                                  parameters,
															   CommandType.StoredProcedure);

			foreach(DataRow dr in ds.Tables[0].Rows)
			{
				var nvo = new CostCenterGroupVO();
				populateVO(nvo, dr , true);
				al.Add(nvo);
			}

			return al;
		}
	}
}
