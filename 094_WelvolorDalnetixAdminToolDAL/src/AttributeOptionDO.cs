/*
 * Reads option rows for one option id through a stored procedure and maps each row to an
 * AttributeOptionVO by column name. One shared instance is handed out by Instance; ListForOption
 * runs the query and calls populateVO for each row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Welvolor.Dalnetix.AdminTool.VO.DataImport;
using DataRow = System.Data.DataRow;
using Microsoft.Data.SqlClient;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    public class AttributeOptionDO : DataAccessBase
    {
        protected static AttributeOptionDO instance;
        /// <summary>
        /// Created on first read and then reused; the field is protected, so a derived class can
        /// reach it.
        /// </summary>
        public static AttributeOptionDO Instance
        {
            get
            {
                if (instance == null)
                    instance = new AttributeOptionDO();

                return instance;
            }
        }




        /// <summary>
        /// Returns an empty list, not null, when no rows match pOptionId; any failure is wrapped in
        /// DataAccessException.
        /// </summary>
        public List<AttributeOptionVO> ListForOption(int pOptionId)
        {
            List<AttributeOptionVO> colAttributeOption = new List<AttributeOptionVO>();

            DbCommand cmd = null;

            try
            {
                cmd = GetCommand("proc_T4612_ATTRIBUTEOPTION_ListForOption");

                // The parameter is added by name and then filled through the same name, so the two
                // strings must match.
                cmd.Parameters.Add(new SqlParameter("@OptionId", System.Data.SqlDbType.Int));
                cmd.Parameters["@OptionId"].Value = pOptionId;

                cmd.Connection.Open();
                DbDataReader reader = cmd.ExecuteReader();

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        AttributeOptionVO AttributeOptionVO = populateVO(reader);
                        colAttributeOption.Add(AttributeOptionVO);
                    }
                }

                return colAttributeOption;
            }
            catch (Exception ex)
            {
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                // If GetCommand threw, cmd is null and nothing is disposed; otherwise the
                // command's connection is disposed.
                if (cmd != null && cmd.Connection != null)
                    cmd.Connection.Dispose();
            }
        }


        /// <summary>
        /// Takes the first schema column of each column description as the column name, fills the
        /// three known fields and ignores any other column. A field whose column is missing stays
        /// at its default. The schema table is fetched again for every row.
        /// </summary>
        public AttributeOptionVO populateVO(DbDataReader pReader)
        {
            AttributeOptionVO r = new AttributeOptionVO();

            foreach (DataRow row in pReader.GetSchemaTable().Rows)
            {
                string colName = row[0].ToString();
                switch (colName)
                {
                    case "ID_0612":
                        r.Id = (int)pReader[colName];
                        break;
                    case "ID_0601_IMPORTATTRIBUTE":
                        // Both id columns are cast straight to int, so a NULL in either one
                        // throws.
                        r.ImportAttributeId = (int)pReader[colName];
                        break;
                    case "KEY_0612":
                        // ToString turns a DBNull key into an empty string rather than null.
                        r.Key = (pReader[colName].ToString());
                        break;
                    default:
                        break;
                }
            }
            return r;
        }

    }
}
