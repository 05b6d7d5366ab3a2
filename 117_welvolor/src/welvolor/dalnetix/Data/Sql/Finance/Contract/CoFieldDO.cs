/*
 * Reads and writes contract custom fields, their per-contract values and their value-list items by
 * running stored procedures and view queries through SqlHelper, and maps each DataSet row into
 * value objects. Three row mappers walk every non-null column of a row. A row that joins field and
 * value columns can therefore fill both a CoFieldVO and a CoFieldValueVO, and the list methods
 * then attach value-list items to fields typed "valuelist" or "multivalue". The static
 * BuildFieldQuery builds join, select and where fragments for filtering contracts by custom field
 * values, and it rewrites the condition objects it is given. A shared instance is created lazily
 * by the Instance property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using TelsaVio.Core.Values;
using System.Data;
using TelsaVio.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.QueryBuilder;
using welvolor.dalnetix.Core.Values;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Data.Sql.QueryBuilder;

namespace welvolor.dalnetix.Data.Sql.Finance.Contract
{
    public class CoFieldDO : BaseDO
    {
        /// <summary>
        /// Backing field for Instance; it stays null until the property is first read.
        /// </summary>
        static CoFieldDO _instance;
        /// <summary>
        /// Creates the instance on first read and returns the same object afterwards. No
        /// constructor is declared, so the implicit public one still lets callers create their own
        /// instances.
        /// </summary>
        public static CoFieldDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CoFieldDO();
                }
                return _instance;
            }
        }



        /// <summary>
        /// Liste die zu den übergebene CoFieldGroupBoxes gehörigen CoFields.
        /// </summary>
        /// <param name="pGroupBoxes"></param>
        /// <returns></returns>
        public List<CoFieldVO> ListForGroupBoxes(List<Guid> pGroupBoxes)
        {
            List<CoFieldVO> fieldlist = new List<CoFieldVO>();

            // All group box ids go to the procedure as one NVarChar string built by
            // buildIdListSQL, so any number of ids uses a single parameter.
            var paramId3112 = SqlHelper.createSqlParameter("@LIST_ID_3112_COGROUPBOXES", SqlDbType.NVarChar, buildIdListSQL(pGroupBoxes, false));

            var ds = SqlHelper.ExecuteDataset("proc_T3108_COFIELD_list_for_GroupBoxes", new SqlParameter[] { paramId3112 }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // A null dataset, a dataset without tables and an empty first table all give an empty
            // list, never null.
            if ((ds == null) || (ds.Tables.Count == 0) || (ds.Tables[0].Rows.Count == 0))
            {
                return fieldlist;
            }

            foreach (DataRow dtr in ds.Tables[0].Rows)
            {
                // Only the field columns are mapped here; unlike ListValuesForContract, no
                // value-list items are loaded for list-type fields.
                CoFieldVO aField = populateCoFieldVO(dtr);
                fieldlist.Add(aField);
            }
            return fieldlist;
        }

        /// <summary>
        /// Liste aller Benutzerdefinierter Felder und deren Inhalte, wenn Sie ein value besitzen.
        /// </summary>
        /// <param name="pContractID"></param>
        /// <param name="pCOType"></param>
        /// <returns></returns>
        public IEnumerable<CoFieldValueVO> ListValuesForContract(Guid pContractID, CoTypeVO pCOType)
        {
            // This is an iterator method, so the procedure runs only when enumeration starts, and
            // it runs again for each new enumeration.
            var dataset = GetValuesDataSetForContract(pContractID, pCOType);

            foreach (DataRow dtr in dataset.Tables[0].Rows)
            {
                // The same row feeds both mappers. Each mapper's switch ignores columns it doesn't
                // know, so the value takes the _3111 and id columns and the field takes the _3108
                // and type columns.
                CoFieldValueVO fieldvalue = populateCoFieldValueVO(dtr);
                CoFieldVO field = populateCoFieldVO(dtr);
                if ((field.Type == "valuelist")
                    || (field.Type == "multivalue"))
                {
                    // This costs one extra query per list-type field, for every row yielded.
                    field.ValueListItems = getValueListItems(field.Id);
                }
                // This replaces the id-only CoFieldVO that populateCoFieldValueVO built from
                // ID_3108_COFIELD with the fully mapped field.
                fieldvalue.COField = field;
                yield return fieldvalue;
            }
        }

        public CoFieldValueVO GetValueByKey(Guid contractId, string fieldKey)
        {
            // The contract id and the field key, which is the KEY_3108 column mapped by
            // populateCoFieldVO, select a single value.
            var parameters = new[]
            {
                SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, contractId),
                SqlHelper.createSqlParameter("@KEY_3108", SqlDbType.NVarChar, 50, fieldKey),
            };
            var ds = SqlHelper.ExecuteDataset("proc_T3111_COVALUE_get_by_key", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Without a table or a row the result is null, unlike the list methods, which return
            // empty collections.
            if (ds.Tables.Count == 0
                || ds.Tables[0].Rows == null
                || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            // Only the first row is used; any further rows are ignored.
            var fieldValueRow = ds.Tables[0].Rows[0];
            var fieldvalue = populateCoFieldValueVO(fieldValueRow);
            var field = populateCoFieldVO(fieldValueRow);

            if (field.Type == "valuelist"
                || field.Type == "multivalue")
            {
                field.ValueListItems = getValueListItems(field.Id);
            }
            fieldvalue.COField = field;
            return fieldvalue;
        }

        /// <summary>
        /// Returns the newest CHANGEDATE_0001 among the contract's value rows, or DateTime.MinValue
        /// when there are none. For example, rows changed at t1 and t2 with t1 &lt; t2 return t2.
        /// </summary>
        public DateTime GetLastChangedValueForContract(Guid contractId, CoTypeVO coType)
        {
            var dataset = GetValuesDataSetForContract(contractId, coType);
            DateTime changeDateThreshold = DateTime.MinValue;
            foreach (DataRow dtr in dataset.Tables[0].Rows)
            {
                // Every row is expected to carry a non-null CHANGEDATE_0001; the direct cast does
                // not accept DBNull.
                DateTime changeDate = (DateTime)dtr["CHANGEDATE_0001"];
                if (changeDate > changeDateThreshold)
                {
                    changeDateThreshold = changeDate;
                }
            }
            return changeDateThreshold;
        }

        /// <summary>
        /// ListValuesForContract and GetLastChangedValueForContract both use this method, so they
        /// see the same rows for a given contract and type.
        /// </summary>
        private static DataSet GetValuesDataSetForContract(Guid contractId, CoTypeVO coType)
        {
            //aufruf
            var parameters = new[]
            {
                SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, contractId),
                SqlHelper.createSqlParameter("@ID_0023_COTYPE", SqlDbType.UniqueIdentifier, getParameterValue(coType)),
            };
            return SqlHelper.ExecuteDataset("proc_T3111_COVALUE_list_for_contract", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        public bool SaveValue(CoFieldValueVO pFieldValue, UserVO pChangeUser)
        {
            int i = 0;
            // Both pFieldValue.COField and pChangeUser.LoginName must be non-null, because their
            // members are read. An empty login name is sent as null. A size of -1 lets VALUE and
            // LABEL carry text of any length, and @CHANGELOG is fixed to 1.
            var parameters = new[]
            {
                 SqlHelper.createSqlParameter("@ID_3111", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pFieldValue.Id),
                 SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, pFieldValue.IdContract),
                 SqlHelper.createSqlParameter("@ID_3108_COFIELD", SqlDbType.UniqueIdentifier, pFieldValue.COField.Id),
                 SqlHelper.createSqlParameter("@ID_0023_COTYPE", SqlDbType.UniqueIdentifier,pFieldValue.IdCoType),
                 SqlHelper.createSqlParameter("@VALUE_3111", SqlDbType.NVarChar, -1, pFieldValue.Value),
                 SqlHelper.createSqlParameter("@LABEL_3111", SqlDbType.NVarChar, -1, pFieldValue.Label),	
                 SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("")? null: pChangeUser.LoginName),	
                 SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, 1)
             };

            i = SqlHelper.ExecuteNonQuery("proc_T3111_COVALUE_save", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            return true;
        }

        /// <summary>
        /// Unlike SaveValue, the audit columns (change and add user and date) and the flag come
        /// from the value object itself rather than from a current user, and no change-log flag is
        /// sent.
        /// </summary>
        public void SyncSave(CoFieldValueVO pFieldValue)
        {
            int i = 0;
            var parameters = new[]
            {
                 SqlHelper.createSqlParameter("@ID_3111", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pFieldValue.Id),
                 SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, pFieldValue.IdContract),
                 SqlHelper.createSqlParameter("@ID_3108_COFIELD", SqlDbType.UniqueIdentifier, pFieldValue.COField.Id),
                 SqlHelper.createSqlParameter("@ID_0023_COTYPE", SqlDbType.UniqueIdentifier,pFieldValue.IdCoType),
                 SqlHelper.createSqlParameter("@VALUE_3111", SqlDbType.NVarChar, -1, pFieldValue.Value),
                 SqlHelper.createSqlParameter("@LABEL_3111", SqlDbType.NVarChar, -1, pFieldValue.Label),
                 SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50,pFieldValue.ChangedUser),
                 SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime,pFieldValue.ChangedDate),
                 SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime,pFieldValue.CreatedDate),
                 SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pFieldValue.CreatedUser),
                 SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pFieldValue.Flag),
             };

            i = SqlHelper.ExecuteNonQuery("proc_T3111_COVALUE_save_sync", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Reads the InputOutput id after execution, so a new value gets the id assigned by the
            // procedure. The procedure must leave a non-null guid there for the cast to work.
            pFieldValue.Id = (Guid)parameters[0].Value;
        }

        /// <summary>
        /// Loads the value-list items of every field in the given group boxes with one query,
        /// passing the ids as one string the same way ListForGroupBoxes does.
        /// </summary>
        public List<CoFieldValueListItemVO> ListValueListItemsForGroupBoxes(List<Guid> pGroupBoxes)
        {
            List<CoFieldValueListItemVO> fieldlist = new List<CoFieldValueListItemVO>();

            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@LIST_ID_3112_COGROUPBOXES", SqlDbType.NVarChar, buildIdListSQL(pGroupBoxes, false)));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3109_COFIELDVALUELIST_list_for_GroupBoxes", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);


            // The result must contain at least one table, because Tables[0] is read without a
            // check.
            foreach (DataRow valueRow in ds.Tables[0].Rows)
            {
                CoFieldValueListItemVO aField = populateCoFieldValueListItemVO(valueRow);
                fieldlist.Add(aField);
            }
            return fieldlist;
        }

        /// <summary>
        /// One query per field id. Items keep the order the procedure returns them in; they are not
        /// sorted here, unlike in ListAll.
        /// </summary>
        public List<CoFieldValueListItemVO> getValueListItems(Guid pGuid)
        {
            List<CoFieldValueListItemVO> fieldlist = new List<CoFieldValueListItemVO>();

            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@ID_3108_COFIELD", SqlDbType.UniqueIdentifier, pGuid);

            var ds = SqlHelper.ExecuteDataset("proc_T3109_COFIELDVALUELIST_list_for_cofield", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow valueRow in ds.Tables[0].Rows)
            {
                CoFieldValueListItemVO aField = populateCoFieldValueListItemVO(valueRow);
                fieldlist.Add(aField);
            }
            return fieldlist;
        }

        /// <summary>
        /// ExecuteDataset runs as soon as this method is called, but the mapping is deferred. Each
        /// enumeration of the result maps the rows again into new item objects.
        /// </summary>
        public IEnumerable<CoFieldValueListItemVO> GetValueListItems()
        {
            return SqlHelper.ExecuteDataset("select * from vw_T3109_COFIELDVALUELIST", null, CommandType.Text, COMMAND_TIMEOUT).Tables[0].Rows
                .Cast<DataRow>().Select(valueRow => populateCoFieldValueListItemVO(valueRow));
        }

        /// <summary>
        /// Columns holding DBNull are skipped, so their properties keep their defaults. Every other
        /// column first goes to populateBaseValueObject and then through the switch.
        /// </summary>
        private CoFieldValueListItemVO populateCoFieldValueListItemVO(DataRow dtr)
        {
            CoFieldValueListItemVO valuelistitem = new CoFieldValueListItemVO();

            foreach (DataColumn dtc in dtr.Table.Columns)
            {
                if (dtr[dtc] != DBNull.Value)
                {
                    populateBaseValueObject(valuelistitem, dtc, dtr);
                    //Inherited

                    switch (dtc.ColumnName)
                    {
                        case "ID_3109":
                            valuelistitem.Id = (Guid)dtr[dtc]; break;
                        case "VALUE_3109":
                            valuelistitem.Value = dtr[dtc].ToString(); break;
                        case "LABEL_3109":
                            valuelistitem.Label = dtr[dtc].ToString(); break;
                        case "ID_3108_COFIELD":
                            // Gives the item an id-only CoFieldVO. ListAll groups items by this
                            // COField.Id.
                            valuelistitem.COField = new CoFieldVO(new Guid(dtr[dtc].ToString())); break;
                        case "SORDER_3109":
                            // The direct cast expects the column to arrive as an int.
                            valuelistitem.Sorder = (int)dtr[dtc];
                            break;
                        default: break;
                    }
                }

            }

            return valuelistitem;
        }


        /// <summary>
        /// Builds a value object from any row that carries the _3111 value columns. A row with
        /// additional field columns leaves those to populateCoFieldVO.
        /// </summary>
        public CoFieldValueVO populateCoFieldValueVO(DataRow dtr)
        {
            CoFieldValueVO fieldvalue = new CoFieldValueVO();

            foreach (DataColumn dtc in dtr.Table.Columns)
            {
                if (dtr[dtc] != DBNull.Value)
                {
                    populateBaseValueObject(fieldvalue, dtc, dtr);
                    //Inherited

                    switch (dtc.ColumnName)
                    {
                        case "ID_3111":
                            fieldvalue.Id = (Guid)dtr[dtc]; break;
                        case "ID_3100_CONTRACT":
                            fieldvalue.IdContract = (Guid)dtr[dtc]; break;
                        case "ID_0023_COTYPE":
                            fieldvalue.IdCoType = (Guid)dtr[dtc]; break;
                        case "ID_3108_COFIELD":
                            // COField gets only the id here; callers that also need the field
                            // definition replace it with a CoFieldVO mapped from the same row.
                            fieldvalue.COField = new CoFieldVO((Guid)dtr[dtc]); break;
                        case "VALUE_3111":
                            fieldvalue.Value = dtr[dtc].ToString(); break;
                        case "LABEL_3111":
                            fieldvalue.Label = dtr[dtc].ToString();
                            break;
                        default: break;
                    }
                }
            }

            return fieldvalue;
        }

        /// <summary>
        /// Builds a field definition from a row. Type, WriteThroughType and ValidationType stay
        /// unset when their columns are missing or null.
        /// </summary>
        public CoFieldVO populateCoFieldVO(DataRow dtr)
        {
            CoFieldVO field = new CoFieldVO();

            foreach (DataColumn dtc in dtr.Table.Columns)
            {
                if (dtr[dtc] != DBNull.Value)
                {
                    populateBaseValueObject(field, dtc, dtr);
                    //Inherited

                    switch (dtc.ColumnName)
                    {
                        case "ID_3108":
                            field.Id = (Guid)dtr[dtc]; break;
                        case "DISPLAYNAME_3108":
                            field.DisplayName = dtr[dtc].ToString(); break;
                        case "PLACEHOLDER_3108":
                            field.PlaceHolder = dtr[dtc].ToString(); break;
                        case "TYPE_3108":
                            field.Type = dtr[dtc].ToString(); break;
                        case "DEFAULTVALUE_3108":
                            field.DefaultValue = dtr[dtc].ToString(); break;
                        case "LOADFROMPREVIOUS_3108":
                            field.LoadFromPrevious = getBooleanValue(dtr[dtc]); break;
                        case "KEY_3108":
                            field.Key = dtr[dtc].ToString(); break;
                        // The id and key columns of the same type may come in either order. Each
                        // branch creates the object if it is missing and otherwise updates it, so
                        // both columns end on one object. For example, the ID column first creates
                        // the type with its id, and the KEY column then sets TypeKey on that same
                        // object.
                        case "ID_0023_WRITETHROUGHTYPE":
                            if (field.WriteThroughType == null)
                            {
                                field.WriteThroughType = new CoWriteThroughTypeVO(new Guid(dtr[dtc].ToString()));
                            }
                            else
                            {
                                field.WriteThroughType.Id = new Guid(dtr[dtc].ToString());
                            }
                            break;
                        case "ID_0023_VALIDATIONTYPE":
                            if (field.ValidationType == null)
                            {
                                field.ValidationType = new CoValidationTypeVO(new Guid(dtr[dtc].ToString()));
                            }
                            else
                            {
                                field.ValidationType.Id = new Guid(dtr[dtc].ToString());
                            }
                            break;
                        case "KEY_0023_WRITETHROUGHTYPE":
                            if (field.WriteThroughType == null)
                            {
                                field.WriteThroughType = new CoWriteThroughTypeVO();
                                field.WriteThroughType.TypeKey = dtr[dtc].ToString();
                            }
                            else
                            {
                                field.WriteThroughType.TypeKey = dtr[dtc].ToString();
                            }
                            break;
                        case "KEY_0023_VALIDATIONTYPE":
                            if (field.ValidationType == null)
                            {
                                field.ValidationType = new CoValidationTypeVO();
                                field.ValidationType.TypeKey = dtr[dtc].ToString();
                            }
                            else
                            {
                                field.ValidationType.TypeKey = dtr[dtc].ToString();
                            }
                            break;
                        case "ISMANDATORY_3108":
                            field.IsMandatory = getBooleanValue(dtr[dtc]); break;
                        case "LOGHISTORY_3108":
                            field.LogHistory = getBooleanValue(dtr[dtc]); break;
                        case "HISTORYITEMCOUNT_3108":
                            // Unboxing to int? needs the column to arrive as an int.
                            field.HistoryItemCount = (int?)dtr[dtc]; break;
                        case "HISTORYINMONTHS_3108":
                            field.HistoryInMonths = (int?)dtr[dtc]; break;
                        case "HAS_RIGHTS":
                            // Editable becomes true only when the cell's text is exactly "1"; any
                            // other text sets it to false. Without the column, Editable keeps its
                            // default.
                            field.Editable = dtr[dtc].ToString() == "1";
                            break;
                        case "ID_0141_UPITEM":
                            field.UPItem = new UserProfileItemVO((Guid)dtr[dtc]); break;
                        case "NAME_3112":
                            field.GroupBox = dtr[dtc].ToString();
                            break;
                        default: break;
                    }
                }
            }

            return field;
        }
        #region doubleton test

        /// <summary>
        /// Loads every field, then attaches value-list items from a single view query instead of
        /// running one query per field. A list-type field without any items keeps its default
        /// ValueListItems.
        /// </summary>
        public List<CoFieldVO> ListAll()
        {
            List<CoFieldVO> fieldlist = new List<CoFieldVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3108_COFIELD_listAll", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Items are grouped by field id and sorted by Sorder. For example, items with Sorder 2
            // and 1 for field A become the list [1, 2] under key A.
            var linked = GetValueListItems()
                .GroupBy(i => i.COField.Id)
                .ToDictionary(g => g.Key, g => g.OrderBy(i => i.Sorder).ToList());

            foreach (DataRow dtr in ds.Tables[0].Rows)
            {
                CoFieldVO field = populateCoFieldVO(dtr);

                List<CoFieldValueListItemVO> vals;
                if ((field.Type == "valuelist"
                        || field.Type == "multivalue")
                     && linked.TryGetValue(field.Id, out vals))
                {
                    field.ValueListItems = vals;
                }

                fieldlist.Add(field);
            }
            return fieldlist;
        }
        #endregion
        // Implementation B: Gets the value AND the editablility with one single DB access
        public CoFieldValueVO GetValueAndCheckEditability(Guid pContractId, Guid pCustomFieldId, List<RoleVO> pRoleList, Guid pUserId)
        {
            // When no row comes back, the result is a new, empty CoFieldValueVO rather than null.
            // Editability can only reach the caller through columns that populateCoFieldVO maps,
            // and HAS_RIGHTS is the column that sets Editable.
            CoFieldValueVO aFieldValue = new CoFieldValueVO();

            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, pContractId));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3108_COFIELD", SqlDbType.UniqueIdentifier, pCustomFieldId));
            // The caller's roles go to the procedure as one id list string, together with the user
            // id as @ID_0090_WATCHER.
            parameters.Add(SqlHelper.createSqlParameter("@ROLE_LIST", SqlDbType.NVarChar, buildIdListSQL<RoleVO>(pRoleList, false)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_WATCHER", SqlDbType.UniqueIdentifier, pUserId));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3108_COFIELD_get_value_and_check_editability", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if ((ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
            {
                CoFieldVO aField = populateCoFieldVO(ds.Tables[0].Rows[0]);
                aFieldValue = populateCoFieldValueVO(ds.Tables[0].Rows[0]);
                aFieldValue.COField = aField;
            }

            return aFieldValue;
        }

        /// <summary>
        /// Runs one query for all the contracts, then one more query per list-type field, in the
        /// same way as ListValuesForContract.
        /// </summary>
        public List<CoFieldVO> GetAllFieldsForContractList(List<ContractVO> pContractList)
        {
            List<CoFieldVO> fieldlist = new List<CoFieldVO>();

            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_3100_CONTRACTLIST", SqlDbType.NVarChar, buildIdListSQL<ContractVO>(pContractList, false)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3108_COFIELD_list_all_for_contract_list", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if ((ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
            {
                foreach (DataRow valueRow in ds.Tables[0].Rows)
                {
                    CoFieldVO aField = populateCoFieldVO(valueRow);
                    if (aField.Type == "valuelist" || aField.Type == "multivalue")
                    {
                        aField.ValueListItems = getValueListItems(aField.Id);
                    }
                    fieldlist.Add(aField);
                }
            }
            return fieldlist;
        }

        /// <summary>
        /// Returns the decimal in the first cell only when exactly one row comes back and that cell
        /// is not DBNull. For example, one row with 12.5 gives 12.5m, while a null cell, no rows or
        /// two rows all give 0. pExcludedStates is passed through unchanged.
        /// </summary>
        public decimal GetSumForCFInTime(Guid pSupplierId, Guid pCustomFieldId, Guid pExcludedCFValue, DateTime pDateFrom, DateTime pDateTo, string pExcludedStates)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@SUPPLIER_ID", SqlDbType.UniqueIdentifier, pSupplierId));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3108", SqlDbType.UniqueIdentifier, pCustomFieldId));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3111_EXCLUDED", SqlDbType.UniqueIdentifier, pExcludedCFValue));
            parameters.Add(SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, pDateFrom));
            parameters.Add(SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, pDateTo));
            parameters.Add(SqlHelper.createSqlParameter("@EXCLUDED_STATES", SqlDbType.NVarChar, pExcludedStates));
            
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3108_COFIELD_GetSumForTargetAndPeriod", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if ((ds.Tables.Count == 0) || (ds.Tables[0].Rows.Count == 0))
            {
                return 0.0M;
            }
            else if ((ds.Tables[0].Rows.Count == 1) && !(ds.Tables[0].Rows[0][0].GetType().Equals(typeof(DBNull))))
            {
                // The cast expects the procedure to return a decimal column.
                return (decimal)ds.Tables[0].Rows[0][0];
            }

            return 0.0M;
        }

        public List<CoFieldValueVO> ListLastValuesForSupplier(Guid supplierId)
        {
            List<CoFieldValueVO> coFieldValueList = new List<CoFieldValueVO>();

            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_0001_SUPPLIER", SqlDbType.UniqueIdentifier, supplierId));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3108_COFIELD_list_last_for_supplier", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if ((ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
            {
                foreach (DataRow valueRow in ds.Tables[0].Rows)
                {
                    // The field and its value are mapped from the same row, as in
                    // ListValuesForContract, but no value-list items are loaded.
                    CoFieldVO aField = populateCoFieldVO(valueRow);
                    CoFieldValueVO aValue = populateCoFieldValueVO(valueRow);
                    aValue.COField = aField;
                    coFieldValueList.Add(aValue);
                }
            }

            return coFieldValueList;
        }

        public static void BuildFieldQuery(
            bool parentContract,
            List<string> selectColumns,
            List<CoFieldVO> coFields,
            bool andConditions,
            List<ColumnCondition> conditions,
            out string selectPart,
            out string fromPart,
            out string wherePart)
        {

            // Starts with the distinct field ids used by the conditions and then adds the ids
            // parsed from the select column names, so each field is joined once. For example,
            // conditions on A, A and B with the columns CO_B and CO_C_LABEL give A, B, C.
            var coIds = new List<Guid>(conditions?.Select(c => c.ReferenceId).Distinct() ?? Enumerable.Empty<Guid>());
            if (selectColumns != null)
            {
                foreach (var guid in selectColumns.Select(GetId))
                {
                    if (!coIds.Contains(guid))
                    {
                        coIds.Add(guid);
                    }
                }
            }

            // A format string whose {1} is filled with the field id by string.Format(tableAlias,
            // id, id). For example, parentContract with id g gives [tab_PARENT_g].
            string tableAlias = "[tab_" + (parentContract ? "PARENT_" : "") + "{1}]"; // {1} is the field id
            string contractAlias = parentContract ? "c.CONTRACT_ID_PARENT" : "c.CONTRACT_ID";
            string cotypeAlias = parentContract ? "c.ID_0023_COTYPE_PARENT" : "c.ID_0023_COTYPE";
            // The interpolation turns '{{1}}' into '{1}', so the later AppendFormat fills in the
            // prefix {0} and the quoted id. The caller's FROM must define the alias c. For
            // example, with "left" and id g this reads: left join dbo.vw_T3111_COVALUE [tab_g] on
            // [tab_g].ID_3100_CONTRACT = c.CONTRACT_ID and [tab_g].ID_3108_COFIELD = 'g' and
            // [tab_g].ID_0023_COTYPE = c.ID_0023_COTYPE.
            string leftJoin = "{0}" + $@" join dbo.vw_T3111_COVALUE {tableAlias} on {tableAlias}.ID_3100_CONTRACT = {contractAlias} and {tableAlias}.ID_3108_COFIELD = '{{1}}' and {tableAlias}.ID_0023_COTYPE = {cotypeAlias}";

            StringBuilder fromBuilder = new StringBuilder();
            foreach (var id in coIds)
            {
                // Every id collected above needs a matching entry in coFields, since its Type is
                // read directly.
                if (coFields.FirstOrDefault(cf => cf.Id == id).Type == "combo_workplaces")
                {
                    string combotable = string.Format(tableAlias, id, id);
                    // Workplace fields store a workplace id as text, so the join goes through a
                    // derived table that casts VALUE_3111 to uniqueidentifier and exposes the
                    // printable workplace name as VALUE_3111 instead. The join is inner only when
                    // conditions are ANDed and one of them targets this field, because then a
                    // missing value could never match anyway. Like the generic template, this
                    // join uses the contract and cotype columns that match parentContract.
                    fromBuilder.AppendFormat(@"{0} join ( SELECT ([wpl_{1}].PRINTNAME_0012 + ', ' + [wpl_{1}].PRINTNAME_0011 + ', ' + [wpl_{1}].ZIP_0011) AS VALUE_3111, ID_3100_CONTRACT, ID_3108_COFIELD, ID_0023_COTYPE FROM dbo.vw_T3111_COVALUE [tab_{1}]  join vw_T0017_WORKPLACE_with_details [wpl_{1}] on [wpl_{1}].ID_0017 = CAST(CASE WHEN [tab_{1}].ID_3108_COFIELD = '{1}' THEN [tab_{1}].VALUE_3111 END as uniqueidentifier) WHERE [tab_{1}].ID_3108_COFIELD = '{1}' ) {2} on {2}.ID_3100_CONTRACT = {3} and {2}.ID_3108_COFIELD = '{1}' and {2}.ID_0023_COTYPE = {4}", conditions != null && andConditions && conditions.Any(c => c.ReferenceId == id) ? "" : "left", id, combotable, contractAlias, cotypeAlias);
                    fromBuilder.AppendLine();
                }
                else
                {
                    // An empty prefix makes an inner join, which happens only when the conditions
                    // are ANDed and one of them targets this field. Otherwise a left join keeps
                    // contracts that have no value for the field.
                    fromBuilder.AppendFormat(leftJoin, conditions != null && andConditions && conditions.Any(c => c.ReferenceId == id) ? "" : "left", id);
                    fromBuilder.AppendLine();
                }
            }
            // One join line per collected id, or an empty string when there are no ids.
            fromPart = fromBuilder.ToString();

            // build select part
            if (selectColumns == null)
            {
                selectPart = null;
            }
            else
            {
                // The builder is reused for the select list because fromPart has already been
                // taken from it.
                fromBuilder.Clear();
                foreach (var selectCol in selectColumns)
                {
                    // GetId removes the prefixes from the alias. A name containing LABEL selects
                    // LABEL_3111, and any other name selects VALUE_3111. For example, CO_g_LABEL
                    // becomes [tab_g].LABEL_3111 as [CO_g_LABEL].
                    var guid = GetId(selectCol);
                    var field = coFields.FirstOrDefault(cf => cf.Id == guid);
                    if (field == null)
                    {
                        throw new ArgumentOutOfRangeException(nameof(selectColumns), guid, "Selecting column without providing CoFieldVO");
                    }

                    if (fromBuilder.Length > 0)
                    {
                        fromBuilder.Append(", ");
                    }

                    string colValue = "";
                    string tableAlias2 = string.Format(tableAlias, guid, guid);
                    colValue = $"{tableAlias2}.{(selectCol.Contains("LABEL") ? "LABEL" : "VALUE")}_3111";
                    // The field type is passed to QueryHelper.CastColumn together with the column
                    // expression, and the original column name becomes the result alias.
                    fromBuilder.AppendFormat("{0} as [{1}]", QueryHelper.CastColumn(colValue, field.Type), selectCol);
                }

                selectPart = fromBuilder.ToString();
            }

            // All three out values are assigned before this early return; without any conditions,
            // wherePart is null.
            if (conditions == null || !conditions.Any())
            {
                wherePart = null;
                return;
            }

            foreach (var cc in conditions)
            {
                // This rewrites the condition in place, so calling BuildFieldQuery twice with the
                // same condition objects would prefix the column a second time. The alias used
                // here is the same one that was joined, including the parent form.
                cc.ColumnName = $"{string.Format(tableAlias, cc.ReferenceId, cc.ReferenceId)}.{cc.ColumnName}_3111";

                // ColumnName must hold the bare stem, such as VALUE or LABEL. For example, VALUE
                // with id g becomes [tab_g].VALUE_3111. DataType is then set to the field type for
                // QueryHelper.
                var field = coFields.FirstOrDefault(cf => cf.Id == cc.ReferenceId);
                if (field == null)
                {
                    throw new ArgumentOutOfRangeException(nameof(selectColumns), cc.ReferenceId, "Selecting column without providing CoFieldVO");
                }

                cc.DataType = field.Type;
            }

            // ANDed conditions go through WhereAll and the others through WhereAny. The AND case
            // is also the one that chose inner joins above.
            wherePart = andConditions ? QueryHelper.WhereAll(conditions) : QueryHelper.WhereAny(conditions);
        }

        /// <summary>
        /// Order matters here: CO_PARENT_ is removed before CO_, so no PARENT_ text is left behind.
        /// Every occurrence is removed, wherever it appears. For example, CO_PARENT_g_LABEL becomes
        /// g. Any text that is not a guid after the removals makes the Guid constructor throw a
        /// FormatException.
        /// </summary>
        private static Guid GetId(string columnAlias)
        {
            StringBuilder sb = new StringBuilder(columnAlias);
            sb.Replace("CO_PARENT_", "").
                Replace("CO_", "").
                Replace("_LABEL", "");
            return new Guid(sb.ToString());
        }
    }
}
