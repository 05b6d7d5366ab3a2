/*
 * Loads contract signers, meaning people with a signer position and a validity range.
 * loadContractSigners lists the signers for a user on a date, and findSigner looks one up by
 * person id and creation date. Both map rows through populateVO, which first fills a new PersonVO
 * from the same row via PersonDO and then reads the signer columns. Both callers pass
 * populateBaseVO as true, so their results come back with IsLoaded set.
 */
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using System;
using System.Collections;
using System.Data;

namespace welvolor.dalnetix.Data.Sql.Finance.Contract
{
    public class ContractSignerDO : BaseDO
    {
        private static ContractSignerDO _instance;

        public static ContractSignerDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ContractSignerDO();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Returns an untyped ArrayList whose elements are ContractSignerVO, so callers must cast
        /// them.
        /// </summary>
        public ArrayList loadContractSigners(UserVO pUser, DateTime pDateValid) 
        {
            ArrayList ret = new ArrayList();

            SqlParameter[] parameters = new SqlParameter[] 
                { 
                    SqlHelper.createSqlParameter("@ID_0090", System.Data.SqlDbType.UniqueIdentifier, pUser.Id),
                    SqlHelper.createSqlParameter("@DATE_VALID", System.Data.SqlDbType.DateTime, pDateValid), 
                };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3114_COSIGNER_list_for_user", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ContractSignerVO role = new ContractSignerVO();
                // Passing true makes PersonDO populate base columns and marks the signer as
                // loaded.
                populateVO(role, dr, true);
                ret.Add(role);
            }
            return ret;
        }
        /// <summary>
        /// Only vo.Person.Id is read from the argument. A new VO is returned instead of filling vo,
        /// and null is returned when no row matches.
        /// </summary>
        public ContractSignerVO findSigner(ContractSignerVO vo, DateTime pDateCreated)
        {
            SqlParameter[] parameters = new SqlParameter[] { 
                SqlHelper.createSqlParameter("@ID_0010_SIGNATOR", System.Data.SqlDbType.UniqueIdentifier, vo.Person.Id),
                SqlHelper.createSqlParameter("@DATE_CREATED", System.Data.SqlDbType.DateTime, pDateCreated)
                };
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_find_signer", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            ContractSignerVO role = new ContractSignerVO();
            populateVO(role, ds.Tables[0].Rows[0], true);
            return role;
        }

        public void populateVO(ContractSignerVO vo, DataRow dr, bool populateBaseVO)
        {
            // A fresh PersonVO always replaces any existing Person, so earlier person data on vo
            // is lost.
            vo.Person = new TelsaVio.Core.Values.PersonVO();
            PersonDO.Instance.populateVO(vo.Person, dr, populateBaseVO);

            foreach (DataColumn col in dr.Table.Columns)
            {
                // There is no DBNull guard here; a null KEY_3114 becomes an empty string through
                // ToString.
                switch (col.ColumnName)
                {
                    case "KEY_3114":
                        vo.ContractSignerPosition = dr[col].ToString();
                        break;
                    case "VALIDFROM_3114":
                        // A null date becomes DateTime.MinValue. Otherwise the value round-trips
                        // through ToString and DateTime.Parse, both under the current culture.
                        vo.ValidFrom = dr[col].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[col].ToString());
                        break;
                    case "VALIDTO_3114":
                        vo.ValidTo = dr[col].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[col].ToString());
                        break;
                }
            }
            // IsLoaded mirrors populateBaseVO, so it is false when the method is called with
            // false.
            vo.IsLoaded = populateBaseVO;
        }
    }
}
