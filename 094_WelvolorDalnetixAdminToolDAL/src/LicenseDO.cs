/*
 * Lists, looks up, saves and deletes license records through stored procedures whose commands come
 * from the inherited GetCommand. Rows are mapped to ATLicenseVO by populateVO. Each public method
 * opens its command's connection itself and disposes it in a finally block, so calls never share
 * an open connection. Save writes the stored id back into the VO through an input/output
 * parameter. Every exception is rethrown wrapped in DataAccessException.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    public class LicenseDO : DataAccessBase
    {
        /// <summary>
        /// Set on the first read of Instance and reused afterwards.
        /// </summary>
        private static LicenseDO instance;
        public static LicenseDO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LicenseDO();
                }

                return instance;
            }
        }

        /// <summary>
        /// Returns an empty list, never null, when the procedure yields no rows.
        /// </summary>
        public List<ATLicenseVO> List()
        {
            List<ATLicenseVO> result = new List<ATLicenseVO>();
            DbCommand command = null;

            try
            {
                command = GetCommand("proc_T4130_LICENSE_List");
                // The connection must be open before ExecuteReader. Disposing it in finally closes
                // it again even when reading throws.
                command.Connection.Open();

                DbDataReader dataReader = command.ExecuteReader();

                if (dataReader.HasRows)
                {
                    while (dataReader.Read())
                    {
                        ATLicenseVO vo = populateVO(dataReader);
                        result.Add(vo);
                    }
                }

                return result;
            }
            catch (Exception exception)
            {
                throw new DataAccessException(exception.Message, exception);
            }
            finally
            {
                // The null check covers a GetCommand call that throws before command is assigned.
                if (command != null && command.Connection != null)
                {
                    command.Connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the first row the procedure yields and ignores any further rows. Returns null
        /// when there are none.
        /// </summary>
        public ATLicenseVO FindForUser(int pUserId)
        {
            DbCommand command = null;

            try
            {
                command = GetCommand("proc_T4130_LICENSE_FindForUser");
                command.Parameters.Add(new SqlParameter("@ID_0090_USER", SqlDbType.Int));
                command.Parameters["@ID_0090_USER"].Value = pUserId;
                command.Connection.Open();

                DbDataReader dataReader = command.ExecuteReader();

                if (dataReader.HasRows)
                {
                    // HasRows was checked first, so this Read lands on a row before populateVO
                    // reads it.
                    dataReader.Read();
                    return populateVO(dataReader);
                }

                return null;
            }
            catch (Exception exception)
            {
                throw new DataAccessException(exception.Message, exception);
            }
            finally
            {
                if (command != null && command.Connection != null)
                {
                    command.Connection.Dispose();
                }
            }
        }

        public void Save(ATLicenseVO pVO)
        {
            DbCommand command = null;

            try
            {
                command = GetCommand("proc_T4130_LICENSE_Save");
                // InputOutput lets the same parameter carry an existing id in and bring the stored
                // record's id back out after the call.
                command.Parameters.Add(new SqlParameter("@ID_0130", SqlDbType.Int) { Direction = ParameterDirection.InputOutput });
                command.Parameters.Add(new SqlParameter("@ID_0090_USER", SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@DISCOUNT_0130", SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@VALIDFROM_0130", SqlDbType.DateTime));
                command.Parameters.Add(new SqlParameter("@VALIDTO_0130", SqlDbType.DateTime));
                // The id is set only when the VO has one. For a new VO the parameter starts
                // without a value, and the id is filled from it after ExecuteNonQuery.
                if (pVO.Id.HasValue)
                {
                    command.Parameters["@ID_0130"].Value = pVO.Id;
                }

                command.Parameters["@ID_0090_USER"].Value = pVO.UserId;
                command.Parameters["@DISCOUNT_0130"].Value = pVO.Discount;
                command.Parameters["@VALIDFROM_0130"].Value = pVO.ValidFrom;
                command.Parameters["@VALIDTO_0130"].Value = pVO.ValidTo;
                command.Connection.Open();

                command.ExecuteNonQuery();

                // The id is read back from the InputOutput @ID_0130; the cast to int? throws if
                // the value that comes back is DBNull.
                pVO.Id = (int?)command.Parameters["@ID_0130"].Value;
            }
            catch (Exception exception)
            {
                throw new DataAccessException(exception.Message, exception);
            }
            finally
            {
                if (command != null && command.Connection != null)
                {
                    command.Connection.Dispose();
                }
            }
        }

        public void Delete(int pId)
        {
            DbCommand command = null;

            try
            {
                command = GetCommand("proc_T4130_LICENSE_Delete");
                command.Parameters.Add(new SqlParameter("@ID_0130", SqlDbType.Int));
                command.Parameters["@ID_0130"].Value = pId;
                command.Connection.Open();
                command.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                throw new DataAccessException(exception.Message, exception);
            }
            finally
            {
                if (command != null && command.Connection != null)
                {
                    command.Connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Walks the columns of the result's schema, so only columns the procedure returns are
        /// mapped. DBNull values leave the VO property at its default, and names not listed in the
        /// switch are ignored. For example, a row with ID_0130 = 7 and VALIDTO_0130 NULL gives Id 7
        /// and leaves ValidTo untouched.
        /// </summary>
        public ATLicenseVO populateVO(DbDataReader pReader)
        {
            ATLicenseVO currentVO = new ATLicenseVO();
            foreach (DataRow drColumnSchema in pReader.GetSchemaTable().Rows)
            {
                // Field 0 of a schema table row holds the column name, which is then used as the
                // reader key.
                string strColumnName = drColumnSchema[0].ToString();

                if (pReader[strColumnName] != DBNull.Value)
                {
                    switch (strColumnName)
                    {
                        case "ID_0130":
                            // Unboxing needs the column's runtime type to match exactly: int here,
                            // decimal for the discount and DateTime for the dates. Any other type
                            // throws InvalidCastException.
                            currentVO.Id = (int)pReader[strColumnName];
                            break;
                        case "ID_0090_USER":
                            currentVO.UserId = (int)pReader[strColumnName];
                            break;
                        case "DISCOUNT_0130":
                            currentVO.Discount = (decimal)pReader[strColumnName];
                            break;
                        case "VALIDFROM_0130":
                            currentVO.ValidFrom = (DateTime)pReader[strColumnName];
                            break;
                        case "VALIDTO_0130":
                            currentVO.ValidTo = (DateTime)pReader[strColumnName];
                            break;
                    }
                }
            }
            return currentVO;
        }
    }
}
