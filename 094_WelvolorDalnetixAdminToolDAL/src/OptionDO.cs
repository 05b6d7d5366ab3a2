/*
 * Loads the options attached to one import option. It runs a single stored procedure and maps each
 * row to an OptionVO through populateVO. Failures are rethrown as DataAccessException, the
 * connection is disposed in finally, and one shared instance is reached through Instance.
 */
using Welvolor.Dalnetix.AdminTool.VO.DataImport;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    public class OptionDO : DataAccessBase
    {
        #region singleton

        protected static OptionDO instance;

        public static OptionDO Instance
        {
            get
            {
                // The object is created on first access, and later accesses return the same one.
                if (instance == null)
                    instance = new OptionDO();

                return instance;
            }
        }

        #endregion singleton

        /// <summary>
        /// Lists all Options for the Import Option
        /// </summary>
        /// <param name="pOptionId">Import Option Id.</param>
        /// <returns>List of Options</returns>
        public List<OptionVO> ListForImportOption(int pOptionId)
        {
            List<OptionVO> list = new List<OptionVO>();
            System.Data.Common.DbCommand dbCommand = null;

            try
            {
                dbCommand = GetCommand("proc_T4611_OPTION_ListForImportOption");

                // The size 0 has no effect for an Int parameter, whose length is fixed.
                dbCommand.Parameters.Add(new SqlParameter("@ImportOptionId", SqlDbType.Int, 0));
                dbCommand.Parameters["@ImportOptionId"].Value = pOptionId;

                dbCommand.Connection.Open();
                System.Data.Common.DbDataReader reader = dbCommand.ExecuteReader();

                // When there are no rows the method returns an empty list rather than null.
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        OptionVO option = populateVO(reader);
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
                // The null checks cover the case where GetCommand throws before dbCommand is set;
                // disposal runs on success and on failure.
                if (dbCommand != null && dbCommand.Connection != null)
                    dbCommand.Connection.Dispose();
            }
        }

        /// <summary>
        /// Populates a Option
        /// </summary>
        /// <param name="pReader">The Data Reader</param>
        /// <returns>A Option</returns>
        public OptionVO populateVO(System.Data.Common.DbDataReader pReader)
        {
            OptionVO tmpOption = new OptionVO();

            // Walks the result's schema, so only columns the procedure returns are mapped and
            // unknown columns are ignored.
            foreach (System.Data.DataRow columnData in pReader.GetSchemaTable().Rows)
            {
                string columnName = columnData[0].ToString();
                // NULL values are not filtered out before the switch. A NULL id makes the int cast
                // throw, while a NULL text column becomes an empty string because
                // DBNull.ToString() returns an empty string.
                switch (columnName)
                {
                    case "ID_0611":
                        tmpOption.Id = (int)pReader[columnName];
                        break;

                    case "KEY_0611":
                        tmpOption.Key = pReader[columnName].ToString();
                        break;

                    case "TITLE_0611":
                        tmpOption.Title = pReader[columnName].ToString();
                        break;

                    case "DESCRIPTION_0611":
                        tmpOption.Description = pReader[columnName].ToString();
                        break;
                }
            }
            return tmpOption;
        }
    }
}
