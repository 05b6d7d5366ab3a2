/*
 * Loads the option options that belong to one option. It runs one stored procedure with the option
 * id and maps each row to an OptionOptionVO with populateVO. Failures come back as
 * DataAccessException, the connection is disposed in finally, and Instance returns one shared
 * object.
 */
using Welvolor.Dalnetix.AdminTool.VO.DataImport;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    public class OptionOptionDO : DataAccessBase
    {
        #region singleton

        protected static OptionOptionDO instance;

        public static OptionOptionDO Instance
        {
            get
            {
                // The object is created on first access and reused by every later call.
                if (instance == null)
                    instance = new OptionOptionDO();

                return instance;
            }
        }

        #endregion singleton

        /// <summary>
        /// Lists all Option Options for the Option
        /// </summary>
        /// <param name="pOptionId">Option Id.</param>
        /// <returns>List of Option Options</returns>
        public List<OptionOptionVO> ListForOption(int pOptionId)
        {
            List<OptionOptionVO> list = new List<OptionOptionVO>();
            System.Data.Common.DbCommand dbCommand = null;

            try
            {
                dbCommand = GetCommand("proc_T4614_OPTIONOPTION_ListForOption");

                // The size 0 is ignored for a fixed-length Int parameter.
                dbCommand.Parameters.Add(new SqlParameter("@OptionId", SqlDbType.Int, 0));
                dbCommand.Parameters["@OptionId"].Value = pOptionId;

                dbCommand.Connection.Open();
                System.Data.Common.DbDataReader reader = dbCommand.ExecuteReader();

                // When no rows match the option, the method returns an empty list.
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        OptionOptionVO option = populateVO(reader);
                        list.Add(option);
                    }
                }

                return list;
            }
            catch (Exception e)
            {
                throw new DataAccessException(e.Message, e);
            }
            finally
            {
                // This block runs on success and on failure; the null checks cover GetCommand
                // throwing before dbCommand is assigned.
                if (dbCommand != null && dbCommand.Connection != null)
                    dbCommand.Connection.Dispose();
            }
        }

        /// <summary>
        /// Populates a Option
        /// </summary>
        /// <param name="pReader">The Data Reader</param>
        /// <returns>A Option</returns>
        public OptionOptionVO populateVO(System.Data.Common.DbDataReader pReader)
        {
            OptionOptionVO tmpOption = new OptionOptionVO();

            foreach (System.Data.DataRow columnData in pReader.GetSchemaTable().Rows)
            {
                // The first schema-table column holds the column name, which is used both as the
                // switch key and to read the value.
                string columnName = columnData[0].ToString();
                // There is no DBNull check here. A NULL in either id column makes the int cast
                // throw, and a NULL key becomes an empty string.
                switch (columnName)
                {
                    case "ID_0614":
                        tmpOption.Id = (int)pReader[columnName];
                        break;

                    case "ID_0610_TARGETOPTION":
                        // TargetOptionId comes from ID_0610_TARGETOPTION, a separate column from
                        // this record's own ID_0614.
                        tmpOption.TargetOptionId = (int)pReader[columnName];
                        break;

                    case "KEY_0614":
                        tmpOption.Key = pReader[columnName].ToString();
                        break;
                }
            }
            return tmpOption;
        }
    }
}
