/*
 * Maps the CATCHMENTPHARMACY table to CatchmentPharmacyVO objects and runs the stored procedures
 * for that table. The generic base class is given the table name and number. It relies on
 * PopulateColumn to fill a VO from one column at a time and on PrepareSaveParameters to turn a VO
 * into the save procedure's parameters. The search methods return raw DataSets and all share one
 * pattern. Each splits the requested columns with BuildColumnListsForPersInstSearch, passes the
 * data owners as one id-list string, and adds the optional target cycle last.
 * UpdatePecentageAndProductGroup changes two fields of one existing row by id.
 */
namespace welvolor.dalnetix.Data.Sql {
    using Microsoft.Data.SqlClient;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using welvolor.dalnetix.Core.Values;
    using TelsaVio.Core.Values;
    using TelsaVio.Data.Sql;

    public class CatchmentPharmacyDO : BaseDOgeneric<CatchmentPharmacyDO, CatchmentPharmacyVO>   {

        protected override String TableName {
            get { return "CATCHMENTPHARMACY"; }
        }

        protected override int TableNo {
            get { return 19; }
        }

        /// <summary>
        /// Copies one named column value onto the VO. Column names not listed here are ignored. The
        /// direct casts require the value to already be a Guid or decimal. Related records are set
        /// as VOs built only from their Guid, not loaded in full.
        /// </summary>
        public override void PopulateColumn(CatchmentPharmacyVO vo, string columnName, Object value) {
            switch (columnName) {
                case "ID_0019":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0010_PERSON":
                    vo.Person = new PersonVO((Guid)value);
                    break;
                case "ID_0010_COOPERATIVEPERSON":
                    vo.CooperativePerson = new PersonVO((Guid)value);
                    break;
                case "ID_0012_COOPERATIVEINSTITUTION":
                    vo.CooperativeInstitution = new InstitutionVO((Guid)value);
                    break;
                case "ID_0012_INSTITUTION":
                    vo.Institution = new InstitutionVO((Guid)value);
                    break;
                case "ID_0090_USER":
                    vo.User = new UserVO((Guid)value);
                    break;
                case "VALIDFROM_0019":
                    vo.ValidFrom = getDateTimeValue(value);
                    break;
                case "VALIDTO_0019":
                    vo.ValidTo = getDateTimeValue(value);
                    break;
                case "PERCENTAGE_0019":
                    vo.Percentage = (decimal)value;
                    break;
                case "ID_0607_PRODUCTGROUP":
                    vo.ProductGroup = new ProductGroupVO((Guid)value);
                    break;
                case "ID_0023_RELATIONTYPE":
                    // The relation type goes through the connection provider's object cache. The
                    // Guid is passed with a factory that looks the type up in the Catchment type
                    // group. The result is cast to CatchmentTypeVO, so whatever the cache holds
                    // for that Guid must be of that type.
                    vo.Type = (CatchmentTypeVO)SqlConnector.CnnProvider.GetObjectFromCache((Guid)value, () => { return TypeDO.Instance.find((Guid)value, TypeVO.TypeGroup.Catchment); });
                    break;
                // The three IDNO fields are stored with ToString, so any column value type is
                // accepted here.
                case "IDNO1_0019":
                    vo.Idno1 = value.ToString();
                    break;
                case "IDNO2_0019":
                    vo.Idno2 = value.ToString();
                    break;
                case "IDNO3_0019":
                    vo.Idno3 = value.ToString();
                    break;
            }
        }

        /// <summary>
        /// Builds one SqlParameter per saved column. Parameter names must match the save
        /// procedure's parameters.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(CatchmentPharmacyVO values)
        {
            // The id is InputOutput, so in ADO.NET the procedure can write a value back into it.
            // Related VOs go through getParameterValue, while Percentage and the IDNO strings are
            // passed as they are, with IDNO limited to 100 characters.
            return new List<SqlParameter> {
                createSqlParameter("@ID_0019", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
	            createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(values.User)),
	            createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, getParameterValue(values.Person)),
	            createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, getParameterValue(values.Institution)),
                createSqlParameter("@ID_0010_COOPERATIVEPERSON", SqlDbType.UniqueIdentifier, getParameterValue(values.CooperativePerson)),
                createSqlParameter("@ID_0012_COOPERATIVEINSTITUTION", SqlDbType.UniqueIdentifier, getParameterValue(values.CooperativeInstitution)),
	            createSqlParameter("@VALIDFROM_0019", SqlDbType.DateTime, getParameterValue(values.ValidFrom)),
	            createSqlParameter("@VALIDTO_0019", SqlDbType.DateTime, getParameterValue(values.ValidTo)),
                createSqlParameter("@PERCENTAGE_0019", SqlDbType.Decimal, values.Percentage),
                createSqlParameter("@ID_0607_PRODUCTGROUP", SqlDbType.UniqueIdentifier, getParameterValue(values.ProductGroup)),
                createSqlParameter("@ID_0023_RELATIONTYPE", SqlDbType.UniqueIdentifier, getParameterValue(values.Type)),
                createSqlParameter("@IDNO1_0019", SqlDbType.NVarChar, 100, values.Idno1),
                createSqlParameter("@IDNO2_0019", SqlDbType.NVarChar, 100, values.Idno2),
                createSqlParameter("@IDNO3_0019", SqlDbType.NVarChar, 100, values.Idno3) };

        }



        /// <summary>
        /// Finds institutions linked to a person through catchment rows that belong to the given
        /// data owners, scoped by a role definition. columnList is split into plain columns and
        /// profile columns before the call.
        /// </summary>
        public DataSet search_institutions(PersonVO pPerson, List<UserVO> pDataOwners, List<String> columnList, RoleDefinitionVO roleDef, Guid? selectedTargetId = null) {
            List<String> profilesColumnList;
            string columnListSql = BuildColumnListsForPersInstSearch(columnList, out profilesColumnList);
            var sqlParams = new List<SqlParameter>();
            sqlParams.Add(createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pPerson)));
            // The owner list is sent as one string built by buildIdListSQL. The -1 length means
            // varchar(max) in SqlClient, so the list is not cut off.
            sqlParams.Add(createSqlParameter("@CATCHMENTPHARMACY_ID_0090_USER_LIST", SqlDbType.VarChar, -1, buildIdListSQL(pDataOwners)));
            sqlParams.Add(createSqlParameter("@column_list", SqlDbType.VarChar, -1, columnListSql));
            // An empty profile column list is sent as null rather than as an empty string. For
            // example, columns ["A","B"] are joined to "A,B".
            sqlParams.Add(createSqlParameter("@profiles_column_list", SqlDbType.VarChar, -1, (profilesColumnList.Count == 0 ? null : string.Join(",", profilesColumnList.ToArray()))));
            sqlParams.Add(createSqlParameter("@ID_0098_ROLEDEFINITION", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(roleDef)));
            // @TARGET_cycle is only added when a target id is given, so the procedure sees the
            // parameter as missing otherwise.
            if (selectedTargetId != null)
                sqlParams.Add(createSqlParameter("@TARGET_cycle", SqlDbType.UniqueIdentifier, (Guid)selectedTargetId));
            return SqlHelper.ExecuteDataset("proc_T0019_CATCHMENTPHARMACY_search_institutions", sqlParams, CommandType.StoredProcedure);
        }

        /// <summary>
        /// Mirrors search_institutions in the other direction: finds persons linked to an
        /// institution, with the same owner, column, role and target handling.
        /// </summary>
        public DataSet search_persons(InstitutionVO pInstitution, List<UserVO> pDataOwners, List<String> columnList, RoleDefinitionVO roleDef, Guid? selectedTargetId = null) {
            List<String> profilesColumnList;
            string columnListSql = BuildColumnListsForPersInstSearch(columnList, out profilesColumnList);
            var sqlParams = new List<SqlParameter>();
            sqlParams.Add(createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pInstitution)));
            sqlParams.Add(createSqlParameter("@CATCHMENTPHARMACY_ID_0090_USER_LIST", SqlDbType.VarChar, -1, buildIdListSQL(pDataOwners)));
            sqlParams.Add(createSqlParameter("@column_list", SqlDbType.VarChar, -1, columnListSql));
            sqlParams.Add(createSqlParameter("@profiles_column_list", SqlDbType.VarChar, -1, (profilesColumnList.Count == 0 ? null : string.Join(",", profilesColumnList.ToArray()))));
            sqlParams.Add(createSqlParameter("@ID_0098_ROLEDEFINITION", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(roleDef)));
            if (selectedTargetId != null)
                sqlParams.Add(createSqlParameter("@TARGET_cycle", SqlDbType.UniqueIdentifier, (Guid)selectedTargetId));
            return SqlHelper.ExecuteDataset("proc_T0019_CATCHMENTPHARMACY_search_persons", sqlParams, CommandType.StoredProcedure);
        }

        /// <summary>
        /// Same parameter pattern as search_persons, keyed by person, but with no role definition.
        /// Calls the cooperative persons procedure.
        /// </summary>
        public DataSet SearchCooperativePersons(PersonVO pPerson, List<UserVO> pDataOwners, List<String> columnList, Guid? selectedTargetId = null) {
            List<String> profilesColumnList;
            string columnListSql = BuildColumnListsForPersInstSearch(columnList, out profilesColumnList);
            var sqlParams = new List<SqlParameter>();
            sqlParams.Add(createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pPerson)));
            sqlParams.Add(createSqlParameter("@CATCHMENTPHARMACY_ID_0090_USER_LIST", SqlDbType.VarChar, -1, buildIdListSQL(pDataOwners)));
            sqlParams.Add(createSqlParameter("@column_list", SqlDbType.VarChar, -1, columnListSql));
            sqlParams.Add(createSqlParameter("@profiles_column_list", SqlDbType.VarChar, -1, (profilesColumnList.Count == 0 ? null : string.Join(",", profilesColumnList.ToArray()))));            
            if (selectedTargetId != null)
                sqlParams.Add(createSqlParameter("@TARGET_cycle", SqlDbType.UniqueIdentifier, (Guid)selectedTargetId));
            return SqlHelper.ExecuteDataset("proc_T0019_CATCHMENTPHARMACY_search_cooperativePersons", sqlParams, CommandType.StoredProcedure);
        }

        /// <summary>
        /// Institution-keyed twin of SearchCooperativePersons, also sent without a role definition.
        /// </summary>
        public DataSet SearchCooperativeInstitutions(InstitutionVO pInstitution, List<UserVO> pDataOwners, List<String> columnList, Guid? selectedTargetId = null) {
            List<String> profilesColumnList;
            string columnListSql = BuildColumnListsForPersInstSearch(columnList, out profilesColumnList);
            var sqlParams = new List<SqlParameter>();
            sqlParams.Add(createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pInstitution)));
            sqlParams.Add(createSqlParameter("@CATCHMENTPHARMACY_ID_0090_USER_LIST", SqlDbType.VarChar, -1, buildIdListSQL(pDataOwners)));
            sqlParams.Add(createSqlParameter("@column_list", SqlDbType.VarChar, -1, columnListSql));
            sqlParams.Add(createSqlParameter("@profiles_column_list", SqlDbType.VarChar, -1, (profilesColumnList.Count == 0 ? null : string.Join(",", profilesColumnList.ToArray()))));
            if (selectedTargetId != null)
                sqlParams.Add(createSqlParameter("@TARGET_cycle", SqlDbType.UniqueIdentifier, (Guid)selectedTargetId));
            return SqlHelper.ExecuteDataset("proc_T0019_CATCHMENTPHARMACY_search_cooperativeInsittutions", sqlParams, CommandType.StoredProcedure);
        }

        public DataSet SearchRecommendedPersons(PersonVO pPerson, List<UserVO> pDataOwners, List<String> columnList, Guid? selectedTargetId = null) {
            List<String> profilesColumnList;
            string columnListSql = BuildColumnListsForPersInstSearch(columnList, out profilesColumnList);
            var sqlParams = new List<SqlParameter>();
            sqlParams.Add(createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pPerson)));
            sqlParams.Add(createSqlParameter("@CATCHMENTPHARMACY_ID_0090_USER_LIST", SqlDbType.VarChar, -1, buildIdListSQL(pDataOwners)));
            sqlParams.Add(createSqlParameter("@column_list", SqlDbType.VarChar, -1, columnListSql));
            sqlParams.Add(createSqlParameter("@profiles_column_list", SqlDbType.VarChar, -1, (profilesColumnList.Count == 0 ? null : string.Join(",", profilesColumnList.ToArray()))));            
            // No length is given here, unlike the other NVarChar parameters in this class.
            sqlParams.Add(createSqlParameter("@KEY_0023", SqlDbType.NVarChar, CatchmentTypeVO.RecommendedPersonTypeKey));
            if (selectedTargetId != null)
                sqlParams.Add(createSqlParameter("@TARGET_cycle", SqlDbType.UniqueIdentifier, (Guid)selectedTargetId));
            return SqlHelper.ExecuteDataset("proc_T0019_CATCHMENTPHARMACY_search_cooperativePersons", sqlParams, CommandType.StoredProcedure);
        }

        /// <summary>
        /// Updates only the percentage and product group of the catchment row with the given id.
        /// The change user's login name is recorded with it. pChangeUser is dereferenced, so it
        /// must not be null.
        /// </summary>
        public void UpdatePecentageAndProductGroup(Guid CatchID, decimal Percentge, ProductGroupVO ProdGroup, UserVO pChangeUser) {
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            sqlParams.Add(createSqlParameter("@ID_0019", SqlDbType.UniqueIdentifier, getParameterValue(CatchID)));
            sqlParams.Add(createSqlParameter("@PERCENTAGE_0019", SqlDbType.Decimal, getParameterValue(Percentge)));
            sqlParams.Add(createSqlParameter("@ID_0607_PRODUCTGROUP", SqlDbType.UniqueIdentifier, getParameterValue(ProdGroup)));
            sqlParams.Add(createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName));
            // Run through ExecuteScalar, but the returned value is not used.
            SqlHelper.ExecuteScalar("proc_T0019_CATCHMENTPHARMACY_update_percentageAndprodGroup", sqlParams, CommandType.StoredProcedure);
        }

    }
}
