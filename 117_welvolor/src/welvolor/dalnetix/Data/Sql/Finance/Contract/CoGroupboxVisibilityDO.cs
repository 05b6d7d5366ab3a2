/*
 * Loads where and how group boxes appear for a contract type, state and set of roles, together
 * with field values. ListGroupboxesForContract runs a procedure whose rows combine visibility,
 * group box and field value columns. Rows with the same visibility Id are merged into one entry,
 * and its group box gathers one CoFieldValueVO per row. Field definitions come from the caller's
 * existingCoFields when a match exists; otherwise they are built from the row.
 * ListValuesForClonnedContract reads the same procedure into a field-id-to-value map.
 * ListForCOTypes and ListRolesForGroupboxesForContract are plain list queries.
 */
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.StateMachine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;

namespace welvolor.dalnetix.Data.Sql.Finance.Contract
{
    public class CoGroupboxVisibilityDO : BaseDO
    {
        private static CoGroupboxVisibilityDO _instance;

        public static CoGroupboxVisibilityDO Instance
        {
            get { 
                if (_instance == null)
                {
                    _instance = new CoGroupboxVisibilityDO();
                }
                return _instance; 
            }
        }
        /// <summary>
        /// This overload leaves base value object columns unpopulated.
        /// </summary>
        public void populateVO(CoGroupboxVisibilityVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        public void populateVO(CoGroupboxVisibilityVO vo, DataRow dr, Boolean populateBaseVO)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (dr[col] != System.DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, col, dr);
                    }

                    switch (col.ColumnName)
                    {
                        case "ID_3113":
                            vo.Id = (Guid)dr[col];
                            break;
                        case "ID_3112_GROUPBOX":
                            // This id-only group box is replaced by a fully mapped one in
                            // ListGroupboxesForContract.
                            vo.CoGroupbox = new CoGroupboxVO((Guid)dr[col]);
                            break;
                        case "ID_0023_COTYPE":
                            vo.ContractType = new TelsaVio.Core.Values.Finance.Contract.CoTypeVO((Guid)dr[col]);
                            break;
                        case "FIRSTCOLUMNABSOLUTEWIDTH_3113":
                            // The short casts on this and the layout columns below need smallint
                            // columns, or InvalidCastException is thrown.
                            vo.FirstColAbsWidth = (short)dr[col];
                            break;
                        case "VALIDFROM_3113":
                            // Dates are cast directly. Because DBNull was excluded above, a null
                            // date leaves the property at its default.
                            vo.ValidFrom = (DateTime)dr[col];
                            break;
                        case "VALIDTO_3113":
                            vo.ValidTo = (DateTime)dr[col];
                            break;
                        case "ENABLEEDIT_3113":
                            vo.EnableEdit = getBooleanValue(dr[col]);
                            break;
                        case "COLUMN_3113":
                            vo.Column = (short)dr[col];
                            break;
                        case "ROW_3113":
                            vo.Row = (short)dr[col];
                            break;
                        case "COLUMNSPAN_3113":
                            vo.ColumnSpan = (short)dr[col];
                            break;
                        case "ROWSPAN_3113":
                            vo.RowSpan = (short)dr[col];
                            break;
                        case "ID_0027_STATERIGHT":
                            vo.StateRight = new StateRightVO((Guid)dr[col]);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the contract's own Type; the other overload lets the caller supply a different
        /// type.
        /// </summary>
        public List<CoGroupboxVisibilityVO> ListGroupboxesForContract(TelsaVio.Core.Values.Finance.Contract.ContractVO pContract, List<RoleVO> pRoleList, List<CoFieldVO> existingCoFields)
        {
            return ListGroupboxesForContract(pContract, pContract.Type, pRoleList, existingCoFields);
        }

        /// <summary>
        /// The contract id and state always come from pContract, and only the type can differ.
        /// pRoleList must be non-null because ToArray is called on it.
        /// </summary>
        public List<CoGroupboxVisibilityVO> ListGroupboxesForContract(TelsaVio.Core.Values.Finance.Contract.ContractVO pContract, TelsaVio.Core.Values.Finance.Contract.CoTypeVO pCoType, List<RoleVO> pRoleList, List<CoFieldVO> existingCoFields)
        {
            // Kerészítünk egy COGRUOPVISIBILITY listát, ezt térjük vissza
            List<CoGroupboxVisibilityVO> list = new List<CoGroupboxVisibilityVO>();

            // Lekérdezzük az adatbázisbol ezt a listát, amihez át kell adnunk 
            List<SqlParameter> sqlParamList = new List<SqlParameter>();

            sqlParamList.Add(SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, pContract.Id));
            sqlParamList.Add(SqlHelper.createSqlParameter("@ID_0023_COTYPE", SqlDbType.UniqueIdentifier, pCoType.Id));
            sqlParamList.Add(SqlHelper.createSqlParameter("@ID_0023_COSTATE", SqlDbType.UniqueIdentifier, pContract.State.Id));
            // The roles are flattened by buildIdList into one NVarChar string parameter.
            sqlParamList.Add(SqlHelper.createSqlParameter("@ROLE_LIST", SqlDbType.NVarChar, buildIdList(pRoleList.ToArray())));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3113_COGROUPBOXVISIBILITY_list_for_coTypeStateAndRights", sqlParamList.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Only the first result table is read; with no tables the empty list is returned.
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Feltöltjük a felolvasott sorral a COGROUPBOXVISIBILITY ValueObjectunkat
                    CoGroupboxVisibilityVO coGroupboxVisibilityVO = new CoGroupboxVisibilityVO();
                    // Each row is read twice: once as the visibility and once as its group box.
                    populateVO(coGroupboxVisibilityVO, dr);
                    CoGroupboxVO coGroupboxVO = new CoGroupboxVO();
                    CoGroupboxDO.Instance.populateVO(coGroupboxVO, dr);
                    // The fully mapped group box replaces the id-only one, so Key and Name are
                    // available on the result.
                    coGroupboxVisibilityVO.CoGroupbox = coGroupboxVO;

                    // Ha nem létezik "Az a listánkban" akkor felvesszük, különben a létező s elem éppen forációban van.
                    if (!list.Exists(p => p.Id == coGroupboxVisibilityVO.Id))
                    {
                        // Example: three rows with visibility Id A and fields F1, F2, F3 produce
                        // one entry in the list. The visibility objects built for the second and
                        // third rows are discarded, and their fields go to the first entry's group
                        // box.
                        list.Add(coGroupboxVisibilityVO);
                    }
                    else
                    {
                        // From here on, coGroupboxVisibilityVO points at the entry already in the
                        // list, so the field below is added to the kept entry.
                        coGroupboxVisibilityVO = list.Find(p => p.Id == coGroupboxVisibilityVO.Id);
                    }

                    // feltöltése coField értékkel
                    CoFieldValueVO addItem = CoFieldDO.Instance.populateCoFieldValueVO(dr);
                    // Megnézzük hogy ez a mező hozzáférhető-e
                    addItem.COField = existingCoFields != null ?
                                        existingCoFields.FirstOrDefault(f => f.Id == addItem.COField.Id) : null;
                    // No caller list, or no field in it with this Id, means the field definition
                    // is built from the row itself. This relies on populateCoFieldValueVO having
                    // set COField, whose Id was read just above.
                    if (addItem.COField == null)
                    {
                        CoFieldVO coField = CoFieldDO.Instance.populateCoFieldVO(dr);
                        // The type strings are compared exactly and are case-sensitive. Each
                        // matching row costs one extra query for its value list items.
                        if (coField.Type == "valuelist" || coField.Type == "multivalue")
                        {
                            coField.ValueListItems = CoFieldDO.Instance.getValueListItems(coField.Id);
                        }
                        addItem.COField = coField;
                    }

                    // Appends one field value per row to the CoFields of the merged entry's group
                    // box.
                    coGroupboxVisibilityVO.CoGroupbox.CoFields.Add(addItem);
                }
            }
            return list;
        }

        /// <summary>
        /// Runs the same procedure as ListGroupboxesForContract, taking the type and state from the
        /// contract. It keeps only the pair of ID_3108 and VALUE_3111 text from each row.
        /// </summary>
        public Dictionary<Guid, String> ListValuesForClonnedContract(TelsaVio.Core.Values.Finance.Contract.ContractVO _clonnedContract, List<RoleVO> pRoleList)
        {
            Dictionary<Guid, String> retDictionary = new Dictionary<Guid, string>();

            List<SqlParameter> sqlParamList = new List<SqlParameter>();

            sqlParamList.Add(SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, _clonnedContract.Id));
            sqlParamList.Add(SqlHelper.createSqlParameter("@ID_0023_COTYPE", SqlDbType.UniqueIdentifier, _clonnedContract.Type.Id));
            sqlParamList.Add(SqlHelper.createSqlParameter("@ID_0023_COSTATE", SqlDbType.UniqueIdentifier, _clonnedContract.State.Id));
            sqlParamList.Add(SqlHelper.createSqlParameter("@ROLE_LIST", SqlDbType.NVarChar, buildIdList(pRoleList.ToArray())));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3113_COGROUPBOXVISIBILITY_list_for_coTypeStateAndRights", sqlParamList.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    //Fill pair to returning dictionary
                    try
                    {
                        // The first value per field id wins. Example: rows (F1,"a") then (F1,"b")
                        // give F1→"a".
                        if (!retDictionary.ContainsKey((Guid)dr["ID_3108"]))
                        {
                            // Any exception in this block, such as a missing column or a DBNull id
                            // failing the Guid cast, is swallowed, and that row is simply left
                            // out.
                            retDictionary.Add((Guid)dr["ID_3108"], dr["VALUE_3111"].ToString());
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return retDictionary;
        }

        /// <summary>
        /// A null or table-less result gives an empty list. No fields or group box details are
        /// loaded here.
        /// </summary>
        public List<CoGroupboxVisibilityVO> ListForCOTypes(List<Guid> pTypes)
        {
            List<CoGroupboxVisibilityVO> list = new List<CoGroupboxVisibilityVO>();
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            sqlParamList.Add(SqlHelper.createSqlParameter("@LIST_ID_0023_COTYPES", SqlDbType.NVarChar, buildIdListSQL(pTypes, false)));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3113_COGROUPBOXVISIBILITY_list_for_types", sqlParamList.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0)
            {
                return list;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CoGroupboxVisibilityVO getItem = new CoGroupboxVisibilityVO();
                populateVO(getItem, dr);
                list.Add(getItem);
            }

            return list;
        }

        /// <summary>
        /// Sends only the type, state and roles, with no contract id. The returned roles are mapped
        /// by RoleDO.PopulateVO.
        /// </summary>
        public List<RoleVO> ListRolesForGroupboxesForContract(TelsaVio.Core.Values.Finance.Contract.ContractVO pContractVO, List<RoleVO> pRoleList)
        {
            List<RoleVO> list = new List<RoleVO>();

            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            sqlParamList.Add(SqlHelper.createSqlParameter("@ID_0023_COTYPE", SqlDbType.UniqueIdentifier, pContractVO.Type.Id));
            sqlParamList.Add(SqlHelper.createSqlParameter("@ID_0023_COSTATE", SqlDbType.UniqueIdentifier, pContractVO.State.Id));
            sqlParamList.Add(SqlHelper.createSqlParameter("@ROLE_LIST", SqlDbType.NVarChar, buildIdList(pRoleList.ToArray())));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3113_COGROUPBOXVISIBILITY_ListRolesForGroupboxesForContract", sqlParamList.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // A null result, no tables, or no rows each give an empty list.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return list;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                RoleVO getItem = new RoleVO();
                RoleDO.Instance.PopulateVO(getItem, dr);
                list.Add(getItem);
            }

            return list;
        }
    }
}
