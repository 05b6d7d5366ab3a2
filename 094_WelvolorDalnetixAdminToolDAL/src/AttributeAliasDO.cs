/*
 * Reads the aliases of one attribute through a stored procedure and maps each row to an
 * AttributeAliasVO by column name. One shared instance is handed out by Instance; ListForAttribute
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
    public class AttributeAliasDO : DataAccessBase
    {
        protected static AttributeAliasDO instance;
        /// <summary>
        /// Created on first read and then reused; the field is protected, so a derived class can
        /// reach it.
        /// </summary>
        public static AttributeAliasDO Instance
        {
            get
            {
                if (instance == null)
                    instance = new AttributeAliasDO();

                return instance;
            }
        }




        /// <summary>
        /// Returns an empty list, not null, when the attribute has no aliases; any failure is
        /// wrapped in DataAccessException.
        /// </summary>
        public List<AttributeAliasVO> ListForAttribute(int pAttributeId)
        {
            List<AttributeAliasVO> colAttributeAlias = new List<AttributeAliasVO>();

            DbCommand cmd = null;

            try
            {
                cmd = GetCommand("proc_T4604_ATTRIBUTEALIAS_ListForAttribute");

                // The parameter is added by name and then filled through the same name, so the two
                // strings must match.
                cmd.Parameters.Add(new SqlParameter("@AttributeId", System.Data.SqlDbType.Int));
                cmd.Parameters["@AttributeId"].Value = pAttributeId;

                cmd.Connection.Open();
                DbDataReader reader = cmd.ExecuteReader();

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        AttributeAliasVO AttributeAliasVO = populateVO(reader);
                        colAttributeAlias.Add(AttributeAliasVO);
                    }
                }

                return colAttributeAlias;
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
        /// two known fields and ignores the rest. A field whose column is missing keeps its default
        /// value. The schema table is fetched again for every row.
        /// </summary>
        public AttributeAliasVO populateVO(DbDataReader pReader)
        {
            AttributeAliasVO r = new AttributeAliasVO();

            foreach (DataRow row in pReader.GetSchemaTable().Rows)
            {
                string colName = row[0].ToString();
                switch (colName)
                {
                    case "ID_0604":
                        // A NULL id would make this cast throw.
                        r.Id = (int)pReader[colName];
                        break;
                    case "ALIAS_0604":
                        // ToString turns a DBNull alias into an empty string rather than null.
                        r.Alias = (pReader[colName].ToString());
                        break;
                    default:
                        break;
                }
            }
            return r;
        }
    }
}
