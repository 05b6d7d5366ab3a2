/*
 * Supplies the lookup values that data-import attributes and options display. GetObjects builds a
 * SELECT over a client table, or takes an option's custom SQL, and runs it through GetDBObjects.
 * GetRPEObjects then appends new entities and renames updated ones from RPE request items. Finally
 * a Dummy or All placeholder is put first. GetPrefillData, ListCultureCodes and GetValue are
 * separate calls into the core import and system info objects, and every method rethrows failures
 * as BusinessException.
 */
using Welvolor.Dalnetix.AdminTool.BLHelper.Interface;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.RPE.Data;
using Welvolor.Dalnetix.AdminTool.RPE.Util;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.DataImport;
using System.Data;
using System.Reflection;
using System.Text;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataImport;
public class DataImportBO : IDataImportBO
{
    private static DataImportBO instance;
    public static DataImportBO Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DataImportBO();
            }
            return instance;
        }
    }
    private DataImportBO()
    {
    }

    public List<DBObjectVO> GetObjects(ImportAttributeVO pAttr, object pValue)
    {
        try
        {
            // A non-mandatory attribute whose type key is not "MAP_MULTI" gets the Dummy entry. A
            // "MAP_MULTI" attribute gets All and never Dummy. A mandatory attribute of any other
            // type gets neither.
            return GetObjects(pAttr, pValue, !pAttr.Mandatory && pAttr.AttributeType.Key != "MAP_MULTI", pAttr.AttributeType.Key == "MAP_MULTI");
        }
        catch (Exception ex)
        {
            throw new BusinessException(ex.Message, ex);
        }
    }

    public List<DBObjectVO> GetObjects(ImportAttributeVO pAttr, object pValue, bool pIncludeDummy, bool pIncludeAll)
    {
        try
        {
            List<DBObjectVO> dbObjects = [];
            // With no client table there is nothing to query, so the result is empty and no
            // placeholder is added.
            if (pAttr.ClientTable == null)
            {
                return dbObjects;
            }

            string query = CreateMainDBQuery(pAttr.ClientTable, pAttr.CustomWhere, pAttr.ParamMappings, pAttr.DependsOnColumn, pValue);
            // The DependsOnColumn keys are the aliases CreateMainDBQuery gives the extra columns,
            // so they are passed on as the data column names to read back.
            dbObjects = GetDBObjects(new DBQuery(query, pAttr.DependsOnColumn?.Keys));

            // The RPE merge runs before the placeholder is inserted, so appended RPE entries
            // cannot push the placeholder off index 0.
            if (pAttr.AppEntityElement != null && !String.IsNullOrEmpty(pAttr.AppEntityElement.ObjectType))
            {
                dbObjects = GetRPEObjects(dbObjects, pAttr.AppEntityElement, pAttr.ClientTable, pAttr.ParamMappings);
            }

            // When both flags are true, Dummy wins and All is skipped, so at most one placeholder
            // is inserted.
            if (pIncludeDummy)
            {
                dbObjects.Insert(0, DBObjectVO.Dummy);
            }
            else if (pIncludeAll)
            {
                dbObjects.Insert(0, DBObjectVO.All);
            }

            return dbObjects;
        }
        catch (Exception ex)
        {
            throw new BusinessException(ex.Message, ex);
        }
    }
    public List<DBObjectVO> GetObjects(ImportOptionVO pOption, object value)
    {
        try
        {
            // Only options whose type key is "DATA_OPTION_CHKLIST" get the All entry.
            return GetObjects(pOption, value, pOption.OptionType.Key == "DATA_OPTION_CHKLIST");
        }
        catch (Exception ex)
        {
            throw new BusinessException(ex.Message, ex);
        }
    }
    public List<DBObjectVO> GetObjects(ImportOptionVO pOption, object value, bool pIncludeAll)
    {
        try
        {
            List<DBObjectVO> dbObjects = [];
            // The result is empty only when neither a client table nor custom SQL is set.
            if (pOption.ClientTable == null && string.IsNullOrEmpty(pOption.CustomSQL))
            {
                return dbObjects;
            }

            string query;
            // Custom SQL replaces the generated query entirely, so CustomWhere, ParamMappings and
            // value are then ignored. The generated query never asks for depends-on columns.
            if (String.IsNullOrEmpty(pOption.CustomSQL))
            {
                query = CreateMainDBQuery(pOption.ClientTable, pOption.CustomWhere, pOption.ParamMappings, null, value);
            }
            else
            {
                query = pOption.CustomSQL;
            }
            dbObjects = GetDBObjects(new DBQuery(query, null));
            // Unlike the attribute overload, All is added only when no RPE entity type is linked,
            // and options never get a Dummy entry.
            if (pOption.AppEntityElement != null && !String.IsNullOrEmpty(pOption.AppEntityElement.ObjectType))
            {
                dbObjects = GetRPEObjects(dbObjects, pOption.AppEntityElement, pOption.ClientTable, pOption.ParamMappings);
            }
            else if (pIncludeAll)
            {
                dbObjects.Insert(0, DBObjectVO.All);
            }
            return dbObjects;
        }
        catch (Exception ex)
        {
            throw new BusinessException(ex.Message, ex);
        }
    }
    public List<DBObjectVO> GetRPEObjects(List<DBObjectVO> dbObjects, AppEntityElementVO pAppEntityElementVO, ClientTableVO pClientTable, List<SqlEntityParamMappingVO> paramMappings)
    {
        try
        {
            // The list is changed in place and also returned. It stays unchanged when no entity
            // type is linked, or when no mapping's SqlName matches the table's display column. The
            // matching mapping's AppName names the entity property whose value becomes the display
            // name.
            if (pAppEntityElementVO == null || string.IsNullOrEmpty(pAppEntityElementVO.ObjectType))
            {
                return dbObjects;
            }
            // Find the SqlEntityParamMappingVO that maps to the ClientTable (The 'display' mapping)
            SqlEntityParamMappingVO mapping = paramMappings.Find(vo => vo.SqlName == pClientTable.DisplayColumnName);
            if (mapping == null)
            {
                return dbObjects;
            }
            // Id must be set, because .Value is read through the null-forgiving operator.
            RequestItemRowCollection requestItems = RequestData.RequestItemListByAppEntityElementId(pAppEntityElementVO.Id!.Value);
            IEnumerable<ChangeTypeRow> changeTypeRows = StaticLists.Instance.ChangeTypes;
            // Get entity type
            Type t = Type.GetType(pAppEntityElementVO.ObjectType);
            PropertyInfo propertyInfo = t.GetProperty(mapping.AppName);
            foreach (RequestItemRow ri in requestItems)
            {
                ChangeTypeRow changeTypeRow = null;
                // The scan has no break, so if several change types share an id, the last one
                // wins.
                foreach (ChangeTypeRow ctr in changeTypeRows)
                {
                    if (ctr.ChangeTypeId == ri.ChangeTypeId)
                    {
                        changeTypeRow = ctr;
                    }
                }
                DBObjectVO dbObjectVO = new();

                // New items are appended after the SQL rows, so they are not in display-name
                // order. An Update renames only the first entry with the same Id and adds nothing
                // when none matches. Every other change type is ignored.
                switch (changeTypeRow.Type!.Value)
                {
                    case RequestChangeType.New:
                        dbObjectVO.Id = RpeUtil.GetObjectId(ri, t);
                        dbObjectVO.DisplayName = RpeUtil.GetPropertyValue(ri, propertyInfo);
                        dbObjects.Add(dbObjectVO);
                        break;
                    case RequestChangeType.Update:
                        dbObjectVO.Id = RpeUtil.GetObjectId(ri, t);
                        dbObjectVO.DisplayName = RpeUtil.GetPropertyValue(ri, propertyInfo);
                        foreach (DBObjectVO o in dbObjects)
                        {
                            if (o.Id == dbObjectVO.Id)
                            {
                                o.DisplayName = dbObjectVO.DisplayName;
                                break;
                            }
                        }    
                        break;
                }

            }
            return dbObjects;
        }
        catch (Exception ex)
        {
            throw new BusinessException(ex.Message, ex);
        }
    }
    public List<DBObjectVO> GetDBObjects(DBQuery query)
    {
        try
        {
            List<DBObjectVO> dbObjects = [];
            List<welvolor.dalnetix.Core.Values.DBObjectVO> providedDbObjects =
                welvolor.dalnetix.Core.Objects.DataImportBO.GetObjects(new(query.CommandText, query.DataColumns));
            foreach (welvolor.dalnetix.Core.Values.DBObjectVO o in providedDbObjects)
            {
                // Every item becomes a DBHierarchyObjectVO, with the core Name used as
                // DisplayName. ParentId and Type are copied only when the row has a non-empty
                // ParentId or Type.
                if (o.ParentId != Guid.Empty || !String.IsNullOrEmpty(o.Type))
                {
                    DBHierarchyObjectVO vo = new()
                    {
                        ParentId = o.ParentId,
                        Type = o.Type,
                        Id = o.Id,
                        DisplayName = o.Name,
                        DataDictionary = o.DataDictionary,
                    };
                    dbObjects.Add(vo);
                }
                else
                {
                    DBObjectVO vo = new DBHierarchyObjectVO()
                    {
                        Id = o.Id,
                        DisplayName = o.Name,
                        DataDictionary = o.DataDictionary
                    };
                    dbObjects.Add(vo);
                }
            }

            return dbObjects;
        }
        catch (Exception ex)
        {
            throw new BusinessException(ex.Message, ex);
        }
    }
    /*
     * This function is used for attributes (creates a query for GetObjects), with custom where and paramMappings.
     */
    private static string CreateMainDBQuery(ClientTableVO pclientTable, string pCustomWhere, List<SqlEntityParamMappingVO> pParamMappings, Dictionary<string, string> pDependsOnColumns, object pValue)
    {
        try
        {
            // Example: for postfix "01", table "Cust", UseView on, display column "Name", one
            // mapping "Code" and the value ab'c, the result reads select, then the id column and
            // Name, then from vw_T01_Cust where (Code = 'ab''c' ), and finally ORDER BY Name.
            StringBuilder stringBuilder = new();
            stringBuilder.Append("select ");
            stringBuilder.Append(Environment.NewLine);
            stringBuilder.Append(pclientTable.IdWithPostfix + ", ");
            stringBuilder.Append(pclientTable.DisplayColumnName + " ");
            if (pDependsOnColumns?.Count > 0)
            {
                foreach (KeyValuePair<string, string> kvp in pDependsOnColumns)
                {
                    // Each depends-on column is selected under its dictionary key as alias, which
                    // is how GetDBObjects finds it again.
                    stringBuilder.Append(", [" + kvp.Value + "] AS [" + kvp.Key + "] ");
                }
            }
            stringBuilder.Append(Environment.NewLine);
            stringBuilder.Append("from ");
            if (pclientTable.UseView)
            {
                stringBuilder.Append("vw_");
            }
            stringBuilder.Append("T" + pclientTable.TablePostFix + "_" + pclientTable.TableName + " ");
            stringBuilder.Append(Environment.NewLine);
            // The value filter needs at least one mapping and a value that
            // ImportAttributeVO.isValueEmpty does not treat as empty. "where" is written only if
            // the value filter or the custom where applies.
            bool composedQuery = pParamMappings.Count > 0 && !ImportAttributeVO.isValueEmpty(pValue);
            bool customWhere = !String.IsNullOrEmpty(pCustomWhere);
            if (composedQuery || customWhere)
            {
                stringBuilder.Append("where ");
            }
            if (composedQuery)
            {
                stringBuilder.Append("(");
                foreach (SqlEntityParamMappingVO spmVO in pParamMappings)
                {
                    // Every mapped column is compared with the same value and the comparisons are
                    // joined by OR. Single quotes in the value are doubled so that it stays inside
                    // the quoted literal.
                    stringBuilder.Append(spmVO.SqlName + " = '" + pValue?.ToString()?.Replace("'", "''") + "' ");
                    stringBuilder.Append("OR ");
                }
                // This drops the trailing "OR " of three characters left by the last pass. The
                // loop always runs at least once, because Count is above zero here.
                stringBuilder.Length -= 3;
                stringBuilder.Append(")");
            }
            if (customWhere)
            {
                // When both the value filter and the custom where apply, they are joined with AND,
                // each in its own parentheses.
                if (composedQuery)
                {
                    stringBuilder.Append(Environment.NewLine);
                    stringBuilder.Append("AND ");
                }
                stringBuilder.Append("(");
                stringBuilder.Append(pCustomWhere);
                stringBuilder.Append(")");
            }
            stringBuilder.Append(Environment.NewLine);
            stringBuilder.Append("ORDER BY ");
            stringBuilder.Append(pclientTable.DisplayColumnName);
            return stringBuilder.ToString();
        }
        catch (Exception ex)
        {
            throw new BusinessException(ex.Message, ex);
        }
    }
    /*
     * Executes the given prefill sql, and returns the values as lists of guids for each prefill column.
     * 
     */
    public List<DbIdColumnVO> GetPrefillData(string pCommandText)
    {
        try
        {
            // An empty command returns an empty list without reaching the database.
            if (String.IsNullOrEmpty(pCommandText))
            {
                return [];
            }
            List<DbIdColumnVO> prefillData = [];
            System.Data.DataSet perfillDataSet = welvolor.dalnetix.Core.Objects.DataImportBO.GetPrefillData(pCommandText);
            // Only the first table is read. Each column becomes one DbIdColumnVO keyed by its
            // name, and its Values hold that column's cell from every row in row order. For
            // example, columns A and B over three rows give two items of three Guids each. A cell
            // that is not Guid text makes the Guid constructor throw.
            foreach (System.Data.DataColumn prefillDataColumn in perfillDataSet.Tables[0].Columns)
            {
                List<Guid> prefillDataIdList = [];
                foreach (System.Data.DataRow row in perfillDataSet.Tables[0].Rows)
                {
                    Guid id = new(row[prefillDataColumn].ToString());
                    prefillDataIdList.Add(id);
                }
                DbIdColumnVO prefillDataItem = new()
                {
                    Key = prefillDataColumn.ColumnName,
                    Values = prefillDataIdList
                };
                prefillData.Add(prefillDataItem);
            }
            return prefillData;
        }
        catch (Exception ex)
        {
            throw new BusinessException(ex.Message, ex);
        }
    }
    /*
     * This function is used for fetching all culture codes, for language attributes.
     */
    public List<string> ListCultureCodes()
    {
        try
        {
            // System info is loaded fresh on every call. DataImportStaticLists keeps the result so
            // the load happens only on first use or on Reload.
            TelsaVio.Core.Objects.SystemInfoBO systemInfoBO = new();
            systemInfoBO.load();
            List<string> cultureCodes = [];
            foreach (var obj in systemInfoBO.Values.Cultures)
            {
                cultureCodes.Add(obj.ToString());
            }
            return cultureCodes;
        }
        catch (Exception ex)
        {
            throw new BusinessException(ex.Message, ex);
        }
    }

    /*
     * For: Lov/MapS attribute types
     */
    public string GetValue(string pCommandText)
    {
        try
        {
            // The command text is handed over unchanged, and the core result is returned as-is.
            return welvolor.dalnetix.Core.Objects.DataImportBO.GetValue(pCommandText);
        }
        catch (Exception ex)
        {
            throw new BusinessException(ex.Message, ex);
        }
    }
}
