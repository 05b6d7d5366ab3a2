/*
 * Loads import attribute definitions for a template and maps each result row to an
 * ImportAttributeVO. ListForTemplate runs the query with the template id and passes each row to
 * populateVO. Inside populateVO, plain columns are set directly, foreign keys become VO stubs, a
 * packed dependency column is parsed into a dictionary, and a text column is parsed into an enum.
 * Failures in the query or the mapping are rethrown as DataAccessException, and the connection is
 * disposed in finally.
 */
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.DataImport;
using DataRow = System.Data.DataRow;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    public class ImportAttributeDO : DataAccessBase
    {
        #region singleton and constructor

        protected static ImportAttributeDO instance;
        /// <summary>
        /// Created on first access and reused for every later call.
        /// </summary>
        public static ImportAttributeDO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ImportAttributeDO();
                }
                return instance;
            }
        }

        #endregion

        /// <summary>
        /// List alls attributes for a given template
        /// </summary>
        /// <param name="pTemplateId">the ID of the template</param>
        /// <returns>a list attributes</returns>
        public List<ImportAttributeVO> ListForTemplate(int pTemplateId)
        {
            // Starts empty, so a template with no attributes returns an empty list.
            List<ImportAttributeVO> atts = new List<ImportAttributeVO>();
            DbCommand comm = null;
            try
            {
                comm = GetCommand("proc_T4601_IMPORTATTRIBUTE_ListForTemplate");

                comm.Parameters.Add(new SqlParameter("@TemplateId", SqlDbType.Int));
                comm.Parameters["@TemplateId"].Value = pTemplateId;

                comm.Connection.Open();
                DbDataReader reader = comm.ExecuteReader();

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        ImportAttributeVO impvo = populateVO(reader);
                        atts.Add(impvo);
                    }
                }
                return atts;
            }
            catch (Exception e)
            {
                throw new DataAccessException(e.Message, e);
            }
            finally
            {
                if (comm != null && comm.Connection != null)
                {
                    comm.Connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Populate a VO based on a DBDataReader's results
        /// </summary>
        /// <param name="pReader">th reader</param>
        /// <returns></returns>
        public ImportAttributeVO populateVO(DbDataReader pReader)
        {
            ImportAttributeVO vo = new ImportAttributeVO();
            // The loop goes over column names from the schema table. Each case ends with continue,
            // which moves straight to the next column and skips the checks below, so a column is
            // handled by at most one branch.
            foreach (DataRow r in pReader.GetSchemaTable().Rows)
            {
                string co = r[0].ToString();
                switch (co)
                {

                    case "ID_0601": vo.Id = (Int32)pReader[co]; continue;
                    case "DISPLAYNAME_0601": vo.DisplayName = pReader[co].ToString(); continue;
                    case "APPNAME_0601": vo.AppName = pReader[co].ToString(); continue;

                    // Foreign keys become VOs that carry only the id. Nullable keys are skipped
                    // when NULL, leaving the property unset.
                    case "ID_0023_ATTRIBUTETYPE": vo.AttributeType = new TypeVO(((Int32)pReader[co])); continue;
                    case "ID_0504_APPENTITYELEMENT":
                        if (pReader[co] == DBNull.Value) continue;
                        vo.AppEntityElement = new AppEntityElementVO((Int32)pReader[co]); continue;
                    case "ID_0603_CLIENTTABLE":
                        if (pReader[co] == DBNull.Value) continue;
                        vo.ClientTable = new ClientTableVO((Int32)pReader[co]); continue;

                    case "COPYFROM_APPNAME_0601": vo.CopyFromAppName = pReader[co].ToString(); continue;
                    case "DEFAULTVAL_0601": vo.DefaultVal = pReader[co].ToString(); continue;
                }
               
                // Parses text like "A:1|B:2" into the pairs {A→1, B→2}. Entries without exactly
                // two parts, such as "B" or "A:1:2", are dropped. A NULL column becomes an empty
                // string, which gives an empty dictionary. A repeated key makes Dictionary.Add
                // throw, and ListForTemplate rethrows that as a DataAccessException.
                if (co == "DEPENDSONCOLUMNS_4601")
                {
                    vo.DependsOnColumn = new Dictionary<string, string>();
                    string [] pairs = pReader[co].ToString().Split("|", StringSplitOptions.RemoveEmptyEntries);
                    for(int i = 0; i < pairs.Length; i++)
                    {
                        string[] pair = pairs[i].Split(":", StringSplitOptions.RemoveEmptyEntries);
                        if(pair.Length == 2)
                        {
                            vo.DependsOnColumn.Add(pair[0], pair[1]);
                        }
                    }
                    continue;
                }

                switch (co)
                {

                    case "CUSTOMWHERE_0601": vo.CustomWhere = pReader[co].ToString();continue;
                    case "VALUETYPE_0601":
                        try
                        {
                            // The text must match an ImportValueType member name. If Enum.Parse
                            // rejects it, the exception is swallowed and ValueType keeps its
                            // default.
                            vo.ValueType = (ImportValueType)Enum.Parse(typeof(ImportValueType), pReader[co].ToString());
                        }catch (Exception){}
                        continue;
                    // These direct casts expect non-NULL bit values. A DBNull cannot be cast to
                    // bool and throws.
                    case "HIDDEN_0601": vo.Hidden = (Boolean)(pReader[co]); continue;
                    case "MANDATORY_0601": vo.Mandatory = (Boolean)(pReader[co]); continue;
                    case "PREFILL_0601": vo.AutoPrefill = (Boolean)(pReader[co]); continue;
               
                    case "LOADFROMCELL_0601": vo.LoadFromCell = pReader[co].ToString(); continue;
                    case "NOTE_0601": vo.Note = pReader[co].ToString(); continue;
                    case "NOTE2_0601": vo.Note2 = pReader[co].ToString(); continue;
                    case "KEY_0601": vo.Key = pReader[co].ToString(); continue;
                    case "CATEGORY_0601": vo.Category = pReader[co].ToString();continue;
                }
            }
            return vo;
        }
    }
}
