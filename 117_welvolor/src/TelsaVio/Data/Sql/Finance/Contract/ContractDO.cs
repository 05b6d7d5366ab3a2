/*
 * Loads, searches and saves contracts through SQL Server stored procedures, turning value objects
 * and search objects into SqlParameter lists and turning result rows back into ContractVO
 * instances. Every row-to-object mapping runs through populateVO, which matches each non-null
 * column by name, so any procedure or query feeding it must return those column names. find and
 * findByNumber fill the contract row first and then call populateSubclasses for its entries and
 * state history, which needs the id already set. save writes the contract row first, reads back
 * its id, and only then saves states through the shared CoStateDO and entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Core.Values.SearchObjects;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Data.Sql.Finance.Contract;
using welvolor.dalnetix.Data.Sql;
using System.Data.SqlTypes;
using Dalnetix.Core.Dao.Hibernate;
using QueryHelper = Dalnetix.Core.Dao.Hibernate.QueryHelper;
using SqlHelper = TelsaVio.Data.Sql.SqlHelper;

namespace TelsaVio.Data.Sql.Finance.Contract
{
    /// <summary>
    /// One data-access object holds every contract query. Callers reach it through Instance,
    /// because the constructor is private.
    /// </summary>
    public class ContractDO : BaseDO
    {
        /// <summary>
        /// Backing field for Instance. It stays null until the getter is first read.
        /// </summary>
        static private ContractDO _instance;
        /// <summary>
        /// Creates the instance lazily on first access and returns the same object on every later
        /// access, so the _stateDO it owns is shared by all callers.
        /// </summary>
        static public ContractDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ContractDO();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Saves and loads contract state history. It is created once per ContractDO, so save and
        /// populateSubclasses use the same object.
        /// </summary>
        private CoStateDO _stateDO = new CoStateDO();
        private ContractDO() { }
        /// <summary>
        /// Runs the accounting export procedure and returns its raw DataSet. bAll and bExport go as
        /// TinyInt flags while the change-log flag goes as Bit. pShift names the state transition,
        /// so both pShift.StateFrom and pShift.StateTo must be non-null.
        /// </summary>
        public DataSet exportToAccounting(bool bAll, bool bExport, UserVO pChangeUser, bool pChangeLog, StateShiftVO pShift)
        {
            int paramIndex = 0;
            SqlParameter[] parameters = new SqlParameter[6];
            parameters[paramIndex++] = SqlHelper.createSqlParameter("@ALL", SqlDbType.TinyInt, bAll);
            parameters[paramIndex++] = SqlHelper.createSqlParameter("@MARKASEXPORTED", SqlDbType.TinyInt, bExport);
            // An empty login name is sent as SQL NULL instead of an empty string. pChangeUser and
            // its LoginName must be non-null, or Equals throws before the query runs.
            parameters[paramIndex++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")) ? null : pChangeUser.LoginName);
            parameters[paramIndex++] = SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);
            parameters[paramIndex++] = SqlHelper.createSqlParameter("@ID_STATE_FROM", SqlDbType.UniqueIdentifier, pShift.StateFrom.Id);
            parameters[paramIndex++] = SqlHelper.createSqlParameter("@ID_STATE_TO", SqlDbType.UniqueIdentifier, pShift.StateTo.Id);

            // Uses a fixed 600-second timeout instead of COMMAND_TIMEOUT, the same as search.
            return SqlHelper.ExecuteDataset("proc_T3100_CONTRACT_export_to_accounting", parameters, CommandType.StoredProcedure, 600);
        }
        /// <summary>
        /// Short form used for list results: it maps only the contract columns, skips
        /// populateBaseValueObject and leaves IsLoaded false.
        /// </summary>
        public void populateVO(ContractVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// This is a C# iterator, so the procedure runs only when the sequence is enumerated, and
        /// again on each new enumeration. Wrap it in ToList if it will be read more than once.
        /// </summary>
        public IEnumerable<ContractVO> GetContractsOfPerson(Guid personId)
        {
            var personIdParam = SqlHelper.createSqlParameter("@ID_0010", SqlDbType.UniqueIdentifier, personId);
            var dataset = SqlHelper.ExecuteDataset("proc_T3100_CONTRACT_getByPerson", new [] { personIdParam }, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Each row becomes a fresh ContractVO filled with the base fields too, so every
            // yielded contract has IsLoaded set to true.
            foreach (DataRow row in dataset.Tables[0].Rows)
            {
                var _returnValue = new ContractVO();
                populateVO(_returnValue, row, true);
                yield return _returnValue;
            }
        }

        /// <summary>
        /// Walks every column of the row's table and copies non-null values into vo by column name.
        /// Columns that are not named in the switch are ignored, and a column with DBNull leaves
        /// the existing property value untouched. Because of that, a VO refilled from a sparser row
        /// can keep stale values. When populateBaseVO is true, each non-null column is also handed
        /// to populateBaseValueObject before the switch.
        /// </summary>
        public void populateVO(ContractVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn column in dr.Table.Columns)
            {
                // Null columns are skipped entirely. An unset DateTime property therefore stays
                // DateTime.MinValue, which save later turns back into SQL NULL.
                if (dr[column] != DBNull.Value)
                {

                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, column, dr);
                    }
                    switch (column.ColumnName)
                    {
                        case "ID_3100":
                            vo.Id = (Guid)dr[column];
                            break;
                        case "ID_0010_PERSON":
                            vo.Person = new PersonVO((Guid)dr[column]);
                            break;
                        case "ID_0001_SUPPLIER":
                            // The supplier type comes from the same row. If ID_0002_SUPPLIER is
                            // present, getValueObject builds the typed object from that int and
                            // the id. Without that column the id is wrapped in an UnknownVO. A
                            // null ID_0002_SUPPLIER in a row that has the column makes the (int)
                            // cast throw.
                            vo.BeSupplier = (!dr.Table.Columns.Contains("ID_0002_SUPPLIER")) ? new UnknownVO((Guid)dr[column]) : getValueObject((int)dr["ID_0002_SUPPLIER"], (Guid)dr[column]);
                            break;
                        case "ID_0090_OWNER":
                            vo.Owner = new UserVO((Guid)dr[column]);
                            break;
                        case "ID_0023_COTYPE":
                            vo.Type = new CoTypeVO((Guid)dr[column]);
                            break;
                        case "ID_3107_COTEMP":
                            vo.Template = new CoTempVO((Guid)dr[column]);
                            break;
                        case "ID_0023_COATTACH":
                            vo.Attachment = new CoAttachTypeVO((Guid)dr[column]);
                            break;
                        case "ID_0023_COSTATETYPE":
                            vo.State = new CoStateTypeVO((Guid)dr[column]);
                            break;
                        case "ID_0011_ADDRESS":
                            vo.Address = new AddressVO((Guid)dr[column]);
                            break;
                        case "CONTRNUM_3100":
                            vo.Number = dr[column].ToString();
                            break;
                        case "RELATEDCONTRNUM_3100":
                            vo.RelNumber = dr[column].ToString();
                            break;
                        case "ACCEPTOR_3100":
                            vo.Acceptor = dr[column].ToString();
                            break;
                        case "SUPPLIER_3100":
                            vo.Supplier = dr[column].ToString();
                            break;
                        case "STREET_3100":
                            vo.Street = dr[column].ToString();
                            break;
                        case "CITY_3100":
                            vo.City = dr[column].ToString();
                            break;
                        case "ZIP_3100":
                            vo.Zip = dr[column].ToString();
                            break;
                        case "COUNTRY_3100":
                            vo.Country = dr[column].ToString();
                            break;
                        // Both column names map to Description0, so a result set may use either
                        // the plain or the suffixed name for the first description.
                        case "DESC_3100_0":
                        case "DESC_3100":
                            vo.Description0 = dr[column].ToString();
                            break;
                        case "DESC_3100_1":
                            vo.Description1 = dr[column].ToString();
                            break;
                        case "DESC_3100_2":
                            vo.Description2 = dr[column].ToString();
                            break;
                        case "ACCOUNTNUM_3100":
                            vo.AccountNumber = dr[column].ToString();
                            break;
                        case "ACCOUNTSPEC_3100":
                            vo.SpecSymbol = dr[column].ToString();
                            break;
                        case "ACCOUNTVAR_3100":
                            vo.VarSymbol = dr[column].ToString();
                            break;
                        case "ACCOUNTKONST_3100":
                            vo.ConstSymbol = dr[column].ToString();
                            break;
                        case "ACCOUNTBANK_3100":
                            vo.Bank = dr[column].ToString();
                            break;
                        case "ACCOUNTIBAN_3100":
                            vo.Iban = dr[column].ToString();
                            break;
                        case "RC_3100":
                            vo.Rc = dr[column].ToString();
                            break;
                        case "ICO_3100":
                            vo.Ico = dr[column].ToString();
                            break;
                        case "DIC_3100":
                            vo.Dic = dr[column].ToString();
                            break;
                        case "PDAGREE_3100":
                            // A bit column's value prints as "True" or "False", so this comparison
                            // turns it back into a bool.
                            vo.PDAgree = dr[column].ToString() == "True";
                            break;
                        case "PDAGREEDATE_3100":
                            // The date goes through its text form and DateTime.Parse, so the
                            // result depends on the current culture's date format. The two
                            // getDateTimeValue columns further down do not take this path.
                            vo.PDAgreeDate = dr[column].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[column].ToString());
                            break;
                        case "SIGNATURE_DATE_3100":
                            vo.SignatureDate = dr[column].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[column].ToString());
                            break;
                        case "SPECIALISTDEPUTY_3100":
                            vo.SpecialistDeputy = dr[column].ToString();
                            break;
                        case "NEGOTIATOR_3100":
                            vo.Negotiator = dr[column].ToString();
                            break;
                        case "ID_0012_PROVIDER":
                            vo.Provider = new InstitutionVO((Guid)dr[column]);
                            break;
                        case "PROVIDERNAME_3100":
                            vo.ProviderName = dr[column].ToString();
                            break;
                        case "PROVIDERADDRESS_3100":
                            vo.ProviderAddress = dr[column].ToString();
                            break;
                        case "PROVIDERICO_3100":
                            vo.ProviderICO = dr[column].ToString();
                            break;
                        case "ID_0010_SIGNATOR":
                            // Only the signer's person id is known here, so the signer object
                            // wraps a PersonVO that holds just that id.
                            vo.Signator = new ContractSignerVO( new PersonVO( (Guid)dr[column] ) );
                            break;
                        case "ID_3100_PARENT":
                            vo.ParentContract = new ContractVO((Guid)dr[column]);
                            break;
                        case "TAXABLE_FULFILLMENT_3100":
                            vo.TaxableFulfillment = getDateTimeValue(dr[column]);
                            break;
                        case "EXPIRATIONDATE_3100":
                            vo.ExpirationDate = getDateTimeValue(dr[column]);
                            break;
                        case "ID_0600_PRODUCT":
                            vo.Product = new ProductVO((Guid)dr[column]);
                            break;
                        // This is not a contract table column. It is filled only when a query,
                        // such as a parent-contract display-name query, returns a column with this
                        // alias.
                        case "CustomDisplayName":
                            vo.CustomDisplayName = dr[column].ToString();
                            break;
                    }
                }
            }
            // IsLoaded mirrors the flag, so contracts filled through the two-argument overload or
            // through getLatest stay marked as not loaded.
            vo.IsLoaded = populateBaseVO;
        }
        /// <summary>
        /// Builds the parameter list for the main contract search and returns the procedure's
        /// DataSet as is. The column lists tell the procedure which columns to return, and the
        /// CoFieldDO fragments add custom-field columns, joins and filters. Every list argument
        /// used here must be non-null, and pContractSearchVO.ContractNum must have at least three
        /// elements.
        /// </summary>
        public DataSet search(PersonSearchVO personSearchObj, InstitutionSearchVO pInstitutionSearchObj,
            ContractSearchVO pContractSearchVO, IValueObject pSupplierSearchVO, bool bAmountsAndCConly, List<String> columnList, List<string> pCoFieldsColumnList, DateTime pActualDate, List<string> pCoStatesColumnList, List<string> pCoCostCentersColumnList, List<CoFieldVO> coFields, String ParentContractDisplayNameQuery, List<string> pCoFieldsParentColumnList, List<string> pPersonFromDatabaseColumnList, List<string> pDynFldColumnList, bool filterByTag
        )
        {
            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ActualDate", SqlDbType.DateTime, pActualDate));
            // ArrayListToSB joins the requested columns with commas, for example Number and City
            // become "Number,City".
            parameters.Add(SqlHelper.createSqlParameter("@ColumnList", SqlDbType.NVarChar, ArrayListToSB(columnList)));
            parameters.Add(SqlHelper.createSqlParameter("@UserId_0090", SqlDbType.UniqueIdentifier, getParameterValue(pContractSearchVO.UserId)));
            parameters.Add(SqlHelper.createSqlParameter("@FName_0010", SqlDbType.NVarChar, 75, nullIfBlank(personSearchObj.FirstName)));
            parameters.Add(SqlHelper.createSqlParameter("@LName_0010", SqlDbType.NVarChar, 75, nullIfBlank(personSearchObj.LastName)));
            parameters.Add(SqlHelper.createSqlParameter("@Title_0010", SqlDbType.NVarChar, 75, nullIfBlank(personSearchObj.Title)));
            parameters.Add(SqlHelper.createSqlParameter("@Name_0012", SqlDbType.NVarChar, 150, nullIfBlank(pInstitutionSearchObj.InstitutionName)));
            parameters.Add(SqlHelper.createSqlParameter("@AddLine1_0011", SqlDbType.NVarChar, 150, nullIfBlank(pInstitutionSearchObj.AddressLine1)));
            parameters.Add(SqlHelper.createSqlParameter("@City_0011", SqlDbType.NVarChar, 75, nullIfBlank(pInstitutionSearchObj.City)));
            parameters.Add(SqlHelper.createSqlParameter("@Suppl_0001", SqlDbType.UniqueIdentifier, getParameterValue(pSupplierSearchVO)));
            // The three contract-number parts go as separate VarChar(10) parameters. Blank parts
            // pass through nullIfBlank before they are added.
            parameters.Add(SqlHelper.createSqlParameter("@ContractNum0", SqlDbType.VarChar, 10, nullIfBlank(pContractSearchVO.ContractNum[0])));
            parameters.Add(SqlHelper.createSqlParameter("@ContractNum1", SqlDbType.VarChar, 10, nullIfBlank(pContractSearchVO.ContractNum[1])));
            parameters.Add(SqlHelper.createSqlParameter("@ContractNum2", SqlDbType.VarChar, 10, nullIfBlank(pContractSearchVO.ContractNum[2])));
            parameters.Add(SqlHelper.createSqlParameter("@Bu_PersonId_0010", SqlDbType.UniqueIdentifier, getParameterValue(pContractSearchVO.Bu)));
            // Owner ids are passed as one NVarChar list built by BaseDO.buildIdListSQL with its
            // flag set to true. States and types below use the same helper without the flag and go
            // in 8000-character string parameters.
            parameters.Add(SqlHelper.createSqlParameter("@Owner", SqlDbType.NVarChar,
                BaseDO.buildIdListSQL(pContractSearchVO.Owners, true)));
			parameters.Add(SqlHelper.createSqlParameter("@DateFrom", SqlDbType.DateTime, getParameterValue(pContractSearchVO.SignedFrom)));
            parameters.Add(SqlHelper.createSqlParameter("@DateTo", SqlDbType.DateTime, getParameterValue(pContractSearchVO.SignedTo)));
						parameters.Add(SqlHelper.createSqlStringParameter("@State", 8000, buildIdListSQL( pContractSearchVO.States ) ) );
						parameters.Add(SqlHelper.createSqlStringParameter("@Type", 8000, buildIdListSQL(pContractSearchVO.Types)));
            parameters.Add(SqlHelper.createSqlParameter("@AmountsAndCConly", SqlDbType.TinyInt, bAmountsAndCConly));
            parameters.Add(SqlHelper.createSqlParameter("@CoStatesColumnList", SqlDbType.NVarChar, ArrayListToSB(pCoStatesColumnList)));
            // Cost-center columns are joined directly with string.Join rather than ArrayListToSB.
            // The result is the same comma list, but an empty list gives an empty string.
            parameters.Add(SqlHelper.createSqlParameter("@CoCostCentersColumnList", SqlDbType.NVarChar, string.Join(",", pCoCostCentersColumnList.ToArray())));
            parameters.Add(SqlHelper.createSqlParameter("@SortByChangeDate", SqlDbType.TinyInt, pContractSearchVO.SortByChangeDate));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3100_PARENTCONTRACT", SqlDbType.UniqueIdentifier, getParameterValue(pContractSearchVO.ParentContract)));

            //////////////// CO FIELDS ////////////////
            String CoFieldsColumnList;
            string CoFieldsFromPart;
            string CoFieldsWherePart;

            // The first BuildFieldQuery pass covers the contract's own custom fields and applies
            // the search's field conditions. It returns a column list, a FROM fragment and a WHERE
            // fragment through out parameters.
            CoFieldDO.BuildFieldQuery(false, pCoFieldsColumnList, coFields, pContractSearchVO.AndFieldsCondition,
                pContractSearchVO.CoFieldConditions, out CoFieldsColumnList, out CoFieldsFromPart, out CoFieldsWherePart);
            parameters.Add(SqlHelper.createSqlParameter("@CoFieldsColumnList", SqlDbType.NVarChar, -1, CoFieldsColumnList));

            // The FROM and WHERE fragments are added only when they are non-empty, so the
            // procedure falls back to its own defaults when no custom-field join or filter is
            // needed.
            if (!string.IsNullOrEmpty(CoFieldsFromPart))
            {
                parameters.Add(SqlHelper.createSqlParameter("@CoFieldsFromPart", SqlDbType.NVarChar, -1, CoFieldsFromPart));
            }

            if (!string.IsNullOrEmpty(CoFieldsWherePart))
            {
                parameters.Add(SqlHelper.createSqlParameter("@CoFieldsWherePart", SqlDbType.NVarChar, -1, CoFieldsWherePart));
            }
            //////////////// CO FIELDS ////////////////

            if (!string.IsNullOrEmpty( ParentContractDisplayNameQuery ) )
            {
                parameters.Add(SqlHelper.createSqlParameter("@PartnerContractDisplayNameQuery", SqlDbType.NVarChar, -1, ParentContractDisplayNameQuery));
            }
            //////////////// Commissions ////////////////
            parameters.Add(SqlHelper.createSqlParameter("@CommissionsForContractId", SqlDbType.UniqueIdentifier, getParameterValue(pContractSearchVO.CommissionForContractId)));

            String ParentFieldsColumnList;
            string ParentFieldsFromPart;

            // The second pass, with true, builds the parent contract's field columns with no field
            // conditions. Only its column list and FROM fragment are sent to the procedure.
            CoFieldDO.BuildFieldQuery(true, pCoFieldsParentColumnList, coFields, pContractSearchVO.AndFieldsCondition, null,
                out ParentFieldsColumnList, out ParentFieldsFromPart, out var CommissionFieldsWherePart);
            parameters.Add(SqlHelper.createSqlParameter("@CoFieldsParentColumnList", SqlDbType.NVarChar, -1, ParentFieldsColumnList));

            if (!string.IsNullOrEmpty(ParentFieldsFromPart))
            {
                parameters.Add(SqlHelper.createSqlParameter("@CoFieldsParentFromPart", SqlDbType.NVarChar, -1, ParentFieldsFromPart));
            }

            // Person and dynamic-field column lists go through BuildList. The person list is sized
            // NVarChar(-1), while the dynamic-field list is given no size.
            parameters.Add(SqlHelper.createSqlParameter("@PersonFromDatabaseColumnList", SqlDbType.NVarChar, -1, BuildList(pPersonFromDatabaseColumnList)));
            parameters.Add(SqlHelper.createSqlParameter("@DynamicFieldList", SqlDbType.NVarChar, BuildList(pDynFldColumnList)));

            parameters.Add(SqlHelper.createSqlParameter("@FilterByTag", SqlDbType.Bit, filterByTag));

            // Same 600-second timeout as exportToAccounting, longer than the COMMAND_TIMEOUT used
            // by the single-row lookups.
            return SqlHelper.ExecuteDataset("proc_T3100_CONTRACT_main_search", parameters, CommandType.StoredProcedure, 600);
        }


        /// <summary>
        /// Joins each item's ToString with commas and then cuts the trailing comma, so ["A","B"]
        /// becomes "A,B," and then "A,B". An empty sequence gives an empty string, and a null item
        /// throws NullReferenceException.
        /// </summary>
        private string ArrayListToSB(IEnumerable pColumns)
        {
            StringBuilder aSB = new StringBuilder();
            foreach (object str in pColumns)
            {
                aSB.Append(str.ToString() + ",");
            }

            string result = aSB.ToString();

            // The guard keeps Substring from being called with length -1 when there were no items.
            if (result.Length > 0)
            {
                result = result.Substring(0, result.Length - 1);
            }
            return result;
        }

        /// <summary>
        /// Loads one contract by vo.Id. It returns false and leaves vo untouched when no row comes
        /// back. Otherwise it fills the contract with its base fields, then its entries and state
        /// history.
        /// </summary>
        public bool find(ContractVO vo)
        {
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@ID_3100", SqlDbType.UniqueIdentifier, vo.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3100_CONTRACT_find", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            // Only the first row is used; any further rows are ignored.
            populateVO(vo, ds.Tables[0].Rows[0], true);
            populateSubclasses(vo);
            return true;
        }
        /// <summary>
        /// Finds the latest contract for a supplier, narrowed by pVo.Type. The type goes through
        /// getParameterValue, so it may be null. The found row overwrites the columns it has in
        /// pVo, but no entries or history are loaded and IsLoaded becomes false.
        /// </summary>
        public bool getLatest(ContractVO pVo, Guid pId0001Supplier)
        {
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = SqlHelper.createSqlParameter("@Id0001Supplier", SqlDbType.UniqueIdentifier, pId0001Supplier);
            parameters[1] = SqlHelper.createSqlParameter("@ID_0023_COTYPE", SqlDbType.UniqueIdentifier, getParameterValue(pVo.Type));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3100_CONTRACT_getLatest", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            populateVO(pVo, ds.Tables[0].Rows[0], false);
            return true;
        }
        /// <summary>
        /// Same as find, except the lookup uses pVO.Number, sent as Char(14). The database may
        /// therefore pad a shorter number to 14 characters.
        /// </summary>
        public bool findByNumber(ContractVO pVO)
        {
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@CONTRNUM_3100", SqlDbType.Char, 14, pVO.Number);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3100_CONTRACT_find_by_number", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            populateVO(pVO, ds.Tables[0].Rows[0], true);
            populateSubclasses(pVO);
            return true;
        }

        /// <summary>
        /// Fills the contract's entries and state history. pVO.Id must already be set, which is why
        /// find and findByNumber call this only after populateVO.
        /// </summary>
        private void populateSubclasses(ContractVO pVO)
        {
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, pVO.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3105_COENTRY_find_by_Contract", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Clearing first means calling this again on the same VO replaces the entries instead
            // of adding duplicates.
            pVO.Entries.Clear();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CoEntryVO entryvo = new CoEntryVO();
                // Each entry row goes through the entry data object's own populateVO, with the
                // base fields included.
                new TelsaVio.Data.Sql.Finance.Contract.CoEntryDO().populateVO(entryvo, dr, true);
                pVO.Entries.Add(entryvo);
            }
            // State history is loaded through the shared CoStateDO after the entries. What it
            // fills on pVO is decided by that class.
            _stateDO.listAllContractHistory(pVO);
        }
        /// <summary>
        /// Saves the contract row, then its state objects, then its entry changes, in that order,
        /// because entries need the contract id that the first call may create. It returns true
        /// whenever it finishes and has no false path, so failures show up only as exceptions.
        /// </summary>
        public bool save(ContractVO pVO, UserVO pChangeUser, bool pChangeLog)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The id is InputOutput so that the procedure can hand back the id of a newly inserted
            // contract. It is read back from parameters[0], so this parameter must stay first in
            // the list.
            parameters.Add(SqlHelper.createSqlParameter("@ID_3100", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, ((pVO.Person == null) ? null : pVO.Person.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0001_SUPPLIER", SqlDbType.UniqueIdentifier, (pVO.BeSupplier == null) ? null : pVO.BeSupplier.Id));
            // The supplier is stored as an id plus a type number from getBeTypeId. populateVO uses
            // that pair to rebuild the right value-object type through getValueObject.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0002_SUPPLIER", SqlDbType.Int, (pVO.BeSupplier == null) ? null : getBeTypeId(pVO.BeSupplier)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, ((pVO.Owner == null) ? null : pVO.Owner.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_COTYPE", SqlDbType.UniqueIdentifier, ((pVO.Type == null) ? null : pVO.Type.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3107_COTEMP", SqlDbType.UniqueIdentifier, ((pVO.Template == null) ? null : pVO.Template.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_COATTACH", SqlDbType.UniqueIdentifier, ((pVO.Attachment == null) ? null : pVO.Attachment.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_COSTATETYPE", SqlDbType.UniqueIdentifier, ((pVO.State == null) ? null : pVO.State.Id)));
            // The account reference is always sent as NULL by this method.
            parameters.Add(SqlHelper.createSqlParameter("@ID_3200_ACCOUNT", SqlDbType.UniqueIdentifier, null));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0011_ADDRESS", SqlDbType.UniqueIdentifier, ((pVO.Address == null) ? null : pVO.Address.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@CONTRNUM_3100", SqlDbType.Char, pVO.Number));
            parameters.Add(SqlHelper.createSqlParameter("@ACCEPTOR_3100", SqlDbType.NVarChar, pVO.Acceptor));
            parameters.Add(SqlHelper.createSqlParameter("@SUPPLIER_3100", SqlDbType.NVarChar, pVO.Supplier));
            parameters.Add(SqlHelper.createSqlParameter("@STREET_3100", SqlDbType.NVarChar, pVO.Street));
            parameters.Add(SqlHelper.createSqlParameter("@CITY_3100", SqlDbType.NVarChar, pVO.City));
            parameters.Add(SqlHelper.createSqlParameter("@ZIP_3100", SqlDbType.NVarChar, pVO.Zip));
            parameters.Add(SqlHelper.createSqlParameter("@COUNTRY_3100", SqlDbType.NVarChar, pVO.Country));
            parameters.Add(SqlHelper.createSqlParameter("@DESC_3100_0", SqlDbType.NText, pVO.Description0));
            parameters.Add(SqlHelper.createSqlParameter("@DESC_3100_1", SqlDbType.NText, pVO.Description1));
            parameters.Add(SqlHelper.createSqlParameter("@DESC_3100_2", SqlDbType.NText, pVO.Description2));
            parameters.Add(SqlHelper.createSqlParameter("@ACCOUNTNUM_3100", SqlDbType.NVarChar, pVO.AccountNumber));
            parameters.Add(SqlHelper.createSqlParameter("@ACCOUNTSPEC_3100", SqlDbType.NVarChar, pVO.SpecSymbol));
            parameters.Add(SqlHelper.createSqlParameter("@ACCOUNTVAR_3100", SqlDbType.NVarChar, pVO.VarSymbol));
            parameters.Add(SqlHelper.createSqlParameter("@ACCOUNTKONST_3100", SqlDbType.NVarChar, pVO.ConstSymbol));
            parameters.Add(SqlHelper.createSqlParameter("@ACCOUNTBANK_3100", SqlDbType.NVarChar, pVO.Bank));
            parameters.Add(SqlHelper.createSqlParameter("@ACCOUNTIBAN_3100", SqlDbType.NVarChar, pVO.Iban));
            parameters.Add(SqlHelper.createSqlParameter("@RC_3100", SqlDbType.NVarChar, pVO.Rc));
            parameters.Add(SqlHelper.createSqlParameter("@ICO_3100", SqlDbType.NVarChar, pVO.Ico));
            parameters.Add(SqlHelper.createSqlParameter("@DIC_3100", SqlDbType.NVarChar, pVO.Dic));
            parameters.Add(SqlHelper.createSqlParameter("@PDAGREE_3100", SqlDbType.Bit, pVO.PDAgree));
            // DateTime.MinValue means no date and is written as SQL NULL. This is the reverse of
            // populateVO leaving a null column unset, so an empty date survives a load-and-save
            // round trip.
            if (pVO.PDAgreeDate != DateTime.MinValue)
                parameters.Add(SqlHelper.createSqlParameter("@PDAGREEDATE_3100", SqlDbType.DateTime, pVO.PDAgreeDate));
            else
                parameters.Add(SqlHelper.createSqlParameter("@PDAGREEDATE_3100", SqlDbType.DateTime, null));
            if (pVO.SignatureDate != DateTime.MinValue)
                parameters.Add(SqlHelper.createSqlParameter("@SIGNATURE_DATE_3100", SqlDbType.DateTime, pVO.SignatureDate));
            else
                parameters.Add(SqlHelper.createSqlParameter("@SIGNATURE_DATE_3100", SqlDbType.DateTime, null));
            // A null or empty related number is sent as NULL, so the two cases are stored the same
            // way.
            parameters.Add(SqlHelper.createSqlParameter("@RELATEDCONTRNUM_3100", SqlDbType.Char, (pVO.RelNumber == null || pVO.RelNumber.Equals(string.Empty)) ? null : pVO.RelNumber));
            // Unlike the fields before it, the change user is not read from pVO but from the
            // caller's pChangeUser. A blank login name becomes NULL.
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")) ? null : pChangeUser.LoginName));
            parameters.Add(SqlHelper.createSqlParameter("@SPECIALISTDEPUTY_3100", SqlDbType.NVarChar, 250, pVO.SpecialistDeputy));
            parameters.Add(SqlHelper.createSqlParameter("@NEGOTIATOR_3100", SqlDbType.NVarChar, 250, pVO.Negotiator));
            parameters.Add(SqlHelper.createSqlParameter("@PROVIDERNAME_3100", SqlDbType.NVarChar, 500, pVO.ProviderName));
            parameters.Add(SqlHelper.createSqlParameter("@PROVIDERADDRESS_3100", SqlDbType.NVarChar, 200, pVO.ProviderAddress));
            parameters.Add(SqlHelper.createSqlParameter("@PROVIDERICO_3100", SqlDbType.NVarChar, 20, pVO.ProviderICO));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012_PROVIDER", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Provider)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0010_SIGNATOR", SqlDbType.UniqueIdentifier, ( pVO.Signator == null || pVO.Signator.Person == null ) ? null : getParameterValue( pVO.Signator.Person.Id ) ));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3100_PARENT", SqlDbType.UniqueIdentifier, getParameterValue(pVO.ParentContract)));
            parameters.Add(SqlHelper.createSqlParameter("@TAXABLE_FULFILLMENT_3100", SqlDbType.DateTime, getParameterValue(pVO.TaxableFulfillment)));
            parameters.Add(SqlHelper.createSqlParameter("@EXPIRATIONDATE_3100", SqlDbType.DateTime, getParameterValue(pVO.ExpirationDate)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Product)));
            // The contract must be written before the loops below, because the entry saves pass
            // pVO.Id, which is only known after this call for a new contract.
            SqlHelper.ExecuteNonQuery("proc_T3100_CONTRACT_save", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // The cast expects the procedure to leave a non-null Guid in the output parameter; a
            // DBNull here would throw InvalidCastException.
            pVO.Id = (Guid)parameters[0].Value;


            // Every state object in pVO.States is saved through CoStateDO with the same user and
            // change-log flag. This happens whether or not the state changed.
            foreach (CoStateVO statevo in pVO.States)
            {
                _stateDO.save(statevo, pChangeUser, pChangeLog);
            }

            // Entries are handled one by one. Deleted entries go to the delete procedure, new or
            // dirty entries go to the save procedure, and unchanged entries send nothing.
            foreach (CoEntryVO entryvo in pVO.Entries)
            {
                int paramIndex;
                // A deleted entry is removed even if it is also marked dirty, because this check
                // comes first.
                if (entryvo.IsDeleted)
                {
                    paramIndex = 0;
                    SqlParameter[] entryparameters = new SqlParameter[3];
                    entryparameters[paramIndex++] = SqlHelper.createSqlParameter("@ID_3105", SqlDbType.UniqueIdentifier, entryvo.Id);
                    entryparameters[paramIndex++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")) ? null : pChangeUser.LoginName);
                    entryparameters[paramIndex++] = SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);
                    paramIndex = SqlHelper.ExecuteNonQuery("proc_T3105_COENTRY_delete", entryparameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
                }
                else if (entryvo.IsDirty || entryvo.IsNew)
                {
                    // Twelve parameters are filled in a fixed order through paramIndex. The id
                    // must stay at index 0, because it is read back from entryparameters[0] after
                    // the call.
                    paramIndex = 0;
                    SqlParameter[] entryparameters = new SqlParameter[12];
                    // The entry id is sent InputOutput, and the returned value is copied back to
                    // entryvo after this save.
                    entryparameters[paramIndex++] = SqlHelper.createSqlParameter("@ID_3105", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, entryvo.Id);
                    entryparameters[paramIndex++] = SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, pVO.Id);
                    entryparameters[paramIndex++] = SqlHelper.createSqlParameter("@ID_0700_COSTCENTER", SqlDbType.UniqueIdentifier, (entryvo.CostCenter == null) ? null : entryvo.CostCenter.Id);
                    entryparameters[paramIndex++] = SqlHelper.createSqlParameter("@NO_3105", SqlDbType.Int, entryvo.No);
                    entryparameters[paramIndex++] = SqlHelper.createSqlParameter("@AMOUNT_3105", SqlDbType.Money, entryvo.Amount);
                    entryparameters[paramIndex++] = SqlHelper.createSqlParameter("@CURRENCY_3105", SqlDbType.Char, entryvo.Currency);
                    entryparameters[paramIndex++] = SqlHelper.createSqlParameter("@PROPOSEDAMOUNT_3105", SqlDbType.Money, entryvo.AmountProposed);
                    entryparameters[paramIndex++] = SqlHelper.createSqlParameter("@ID_0023_AMOUNTFOR", SqlDbType.UniqueIdentifier, (entryvo.AmountFor == null) ? null : entryvo.AmountFor.Id);
                    // The entry's due date uses the same MinValue-means-NULL rule as the contract
                    // dates.
                    if (entryvo.DueDate != DateTime.MinValue)
                        entryparameters[paramIndex++] = SqlHelper.createSqlParameter("@DUEDATE_3100", SqlDbType.DateTime, entryvo.DueDate);
                    else
                        entryparameters[paramIndex++] = SqlHelper.createSqlParameter("@DUEDATE_3100", SqlDbType.DateTime, null);
                    entryparameters[paramIndex++] = SqlHelper.createSqlParameter("@AMOUNTDESC_3100", SqlDbType.NVarChar, 150, entryvo.AmountDesc);
                    entryparameters[paramIndex++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")) ? null : pChangeUser.LoginName);
                    entryparameters[paramIndex++] = SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);
                    paramIndex = SqlHelper.ExecuteNonQuery("proc_T3105_COENTRY_save", entryparameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
                    // Copying the id back means a new entry saved twice in a row is updated the
                    // second time instead of being inserted again.
                    entryvo.Id = (Guid)entryparameters[0].Value;
                }
            }

            return true;
        }
        /// <summary>
        /// Writes a contract through the sync procedure. Unlike save, it takes the created and
        /// changed dates and users and the flag from pVO itself instead of the current user. It
        /// also sends no change-log flag and does not touch pVO.States or pVO.Entries.
        /// </summary>
        public bool SyncSave(ContractVO pVO)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_3100", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, ((pVO.Person == null) ? null : pVO.Person.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0001_SUPPLIER", SqlDbType.UniqueIdentifier, (pVO.BeSupplier == null) ? null : pVO.BeSupplier.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0002_SUPPLIER", SqlDbType.Int, (pVO.BeSupplier == null) ? null : getBeTypeId(pVO.BeSupplier)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, ((pVO.Owner == null) ? null : pVO.Owner.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_COTYPE", SqlDbType.UniqueIdentifier, ((pVO.Type == null) ? null : pVO.Type.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3107_COTEMP", SqlDbType.UniqueIdentifier, ((pVO.Template == null) ? null : pVO.Template.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_COATTACH", SqlDbType.UniqueIdentifier, ((pVO.Attachment == null) ? null : pVO.Attachment.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_COSTATETYPE", SqlDbType.UniqueIdentifier, ((pVO.State == null) ? null : pVO.State.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3200_ACCOUNT", SqlDbType.UniqueIdentifier, null));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0011_ADDRESS", SqlDbType.UniqueIdentifier, ((pVO.Address == null) ? null : pVO.Address.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@CONTRNUM_3100", SqlDbType.Char, pVO.Number));
            parameters.Add(SqlHelper.createSqlParameter("@ACCEPTOR_3100", SqlDbType.NVarChar, pVO.Acceptor));
            parameters.Add(SqlHelper.createSqlParameter("@SUPPLIER_3100", SqlDbType.NVarChar, pVO.Supplier));
            parameters.Add(SqlHelper.createSqlParameter("@STREET_3100", SqlDbType.NVarChar, pVO.Street));
            parameters.Add(SqlHelper.createSqlParameter("@CITY_3100", SqlDbType.NVarChar, pVO.City));
            parameters.Add(SqlHelper.createSqlParameter("@ZIP_3100", SqlDbType.NVarChar, pVO.Zip));
            parameters.Add(SqlHelper.createSqlParameter("@COUNTRY_3100", SqlDbType.NVarChar, pVO.Country));
            parameters.Add(SqlHelper.createSqlParameter("@DESC_3100_0", SqlDbType.NText, pVO.Description0));
            parameters.Add(SqlHelper.createSqlParameter("@DESC_3100_1", SqlDbType.NText, pVO.Description1));
            parameters.Add(SqlHelper.createSqlParameter("@DESC_3100_2", SqlDbType.NText, pVO.Description2));
            parameters.Add(SqlHelper.createSqlParameter("@ACCOUNTNUM_3100", SqlDbType.NVarChar, pVO.AccountNumber));
            parameters.Add(SqlHelper.createSqlParameter("@ACCOUNTSPEC_3100", SqlDbType.NVarChar, pVO.SpecSymbol));
            parameters.Add(SqlHelper.createSqlParameter("@ACCOUNTVAR_3100", SqlDbType.NVarChar, pVO.VarSymbol));
            parameters.Add(SqlHelper.createSqlParameter("@ACCOUNTKONST_3100", SqlDbType.NVarChar, pVO.ConstSymbol));
            parameters.Add(SqlHelper.createSqlParameter("@ACCOUNTBANK_3100", SqlDbType.NVarChar, pVO.Bank));
            parameters.Add(SqlHelper.createSqlParameter("@ACCOUNTIBAN_3100", SqlDbType.NVarChar, pVO.Iban));
            parameters.Add(SqlHelper.createSqlParameter("@RC_3100", SqlDbType.NVarChar, pVO.Rc));
            parameters.Add(SqlHelper.createSqlParameter("@ICO_3100", SqlDbType.NVarChar, pVO.Ico));
            parameters.Add(SqlHelper.createSqlParameter("@DIC_3100", SqlDbType.NVarChar, pVO.Dic));
            parameters.Add(SqlHelper.createSqlParameter("@PDAGREE_3100", SqlDbType.Bit, pVO.PDAgree));
            if (pVO.PDAgreeDate != DateTime.MinValue)
                parameters.Add(SqlHelper.createSqlParameter("@PDAGREEDATE_3100", SqlDbType.DateTime, pVO.PDAgreeDate));
            else
                parameters.Add(SqlHelper.createSqlParameter("@PDAGREEDATE_3100", SqlDbType.DateTime, null));
            if (pVO.SignatureDate != DateTime.MinValue)
                parameters.Add(SqlHelper.createSqlParameter("@SIGNATURE_DATE_3100", SqlDbType.DateTime, pVO.SignatureDate));
            else
                parameters.Add(SqlHelper.createSqlParameter("@SIGNATURE_DATE_3100", SqlDbType.DateTime, null));
            // The audit fields are copied exactly as they are on the VO, so the stored history
            // keeps the source system's dates and users.
            parameters.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate));
            parameters.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser));
            parameters.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag));
            parameters.Add(SqlHelper.createSqlParameter("@RELATEDCONTRNUM_3100", SqlDbType.Char, (pVO.RelNumber == null || pVO.RelNumber.Equals(string.Empty)) ? null : pVO.RelNumber));
            parameters.Add(SqlHelper.createSqlParameter("@SPECIALISTDEPUTY_3100", SqlDbType.NVarChar, 250, pVO.SpecialistDeputy));
            parameters.Add(SqlHelper.createSqlParameter("@NEGOTIATOR_3100 ", SqlDbType.NVarChar, 250, pVO.Negotiator));
            parameters.Add(SqlHelper.createSqlParameter("@PROVIDERNAME_3100", SqlDbType.NVarChar, 500, pVO.ProviderName));
            parameters.Add(SqlHelper.createSqlParameter("@PROVIDERADDRESS_3100", SqlDbType.NVarChar, 200, pVO.ProviderAddress));
            parameters.Add(SqlHelper.createSqlParameter("@PROVIDERICO_3100", SqlDbType.NVarChar, 20, pVO.ProviderICO));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012_PROVIDER", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Provider)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0010_SIGNATOR", SqlDbType.UniqueIdentifier, ( pVO.Signator == null || pVO.Signator.Person == null ) ? null : getParameterValue( pVO.Signator.Person.Id ) ));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3100_PARENT", SqlDbType.UniqueIdentifier, getParameterValue(pVO.ParentContract)));
            parameters.Add(SqlHelper.createSqlParameter("@TAXABLE_FULFILLMENT_3100", SqlDbType.DateTime, getParameterValue(pVO.TaxableFulfillment)));
            parameters.Add(SqlHelper.createSqlParameter("@EXPIRATIONDATE_3100", SqlDbType.DateTime, getParameterValue(pVO.ExpirationDate)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Product)));

            // The id is read back from parameters[0] exactly as in save, so the InputOutput id
            // must stay first.
            var result = SqlHelper.ExecuteNonQuery("proc_T3100_CONTRACT_save_sync", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid)parameters[0].Value;
            return true;
        }

        /// <summary>
        /// Turns a raw DataRow into a ContractVO and syncs it. If mapping or saving fails, the row
        /// is attached to the exception before it is rethrown.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                ContractVO vo = new ContractVO();
                // The row is mapped with populateBaseVO set to true, so each non-null column also
                // reaches populateBaseValueObject and not just the contract switch.
                populateVO(vo, pData, true);
                return SyncSave(vo);
            }
            catch (Exception exc)
            {
                // The failing row is stored under "Params" in exc.Data, and the bare throw
                // rethrows it with its original stack trace kept.
                exc.Data.Add("Params", (new DataRow[] { pData }));
                throw;
            }
        }
        #region PDFGeneratingInterface

        /// <summary>
        /// Returns the raw template DataSet for one contract type, keyed by the type id.
        /// </summary>
        public DataSet getTemplate(Guid pContractTypeId)
        {
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@ID_0023_COTYPE", SqlDbType.UniqueIdentifier, pContractTypeId);
            return SqlHelper.ExecuteDataset("proc_T3107_COTEMP_find_type", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Asks the budget procedure for the remaining amount for a contract type, period and
        /// supplier, leaving out one contract and the listed states. It returns the scalar as a
        /// plain object, so the caller must cast it and handle whatever type or null the procedure
        /// yields.
        /// </summary>
        public object getRemainingBudgetValue(Guid pContractTypeId, Guid pPeriodId, Guid pSupplierId, Guid pNewContractId,
                                              List<string> excludedStates)
        {
            int paramIndex = 0;
            SqlParameter[] parameters = new SqlParameter[5];
            parameters[paramIndex++] = SqlHelper.createSqlParameter("@ID_0023_COTYPE", SqlDbType.UniqueIdentifier, pContractTypeId);
            parameters[paramIndex++] = SqlHelper.createSqlParameter("@ID_3800_PERIOD", SqlDbType.UniqueIdentifier, pPeriodId);
            parameters[paramIndex++] = SqlHelper.createSqlParameter("@ID_0001_SUPPLIER", SqlDbType.UniqueIdentifier, pSupplierId);
            parameters[paramIndex++] = SqlHelper.createSqlParameter("@ID_3100_EXCLUDE", SqlDbType.UniqueIdentifier, pNewContractId);
            // The excluded states become one quoted SQL list, for example ["A","B"] becomes
            // 'A','B'. An empty list sends NULL. A null list throws on Count.
            parameters[paramIndex++] = SqlHelper.createSqlParameter("@EXCLUDED_STATES", SqlDbType.NVarChar, (excludedStates.Count > 0) ? "'" + string.Join("','", excludedStates.ToArray()) + "'" : null);
            return SqlHelper.ExecuteScalar("proc_T3115_COREFBEBUDGET_remaining_amount_for_type_and_period", parameters, CommandType.StoredProcedure, 300, false);
        }
        #endregion

        /// <summary>
        /// Counts contract notifications for a user and a set of roles. The procedure returns one
        /// row per key, and each row becomes a dictionary entry mapping the key to its count.
        /// </summary>
        public Dictionary<string,int> getNotificationCountsForUserAndRoles(UserVO pUser, List<welvolor.dalnetix.Core.Values.RoleVO> pRoleList)
        {
            var returnValue = new Dictionary<string, int>();

            var parameters = new List< SqlParameter>();
            // The role ids are joined by buildIdList into one NVarChar(max) parameter.
            parameters.Add(SqlHelper.createSqlParameter("@ROLE_ID_LIST", SqlDbType.NVarChar, -1, buildIdList(pRoleList.ToArray())));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pUser)));

            var resultDs = SqlHelper.ExecuteDataset("proc_T3100_CONTRACT_notification_counts", 
                parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach( DataRow row in resultDs.Tables[0].Rows )
            {
                // KEY_COUNT is parsed from its text form. A duplicate KEY_0023 in the result makes
                // Dictionary.Add throw ArgumentException.
                returnValue.Add(row["KEY_0023"].ToString(), int.Parse(row["KEY_COUNT"].ToString()));
            }

            return returnValue;
        }

        #region Contract COntract


        /// <summary>
        /// Get all children of selected contract
        /// </summary>
        /// <param name="contractId"> Id of selected id of contract </param>
        /// <returns> List of contract </returns>
        public List<ContractVO> GetChildrenContract(Guid contractId)
        {
            var retVal = new List<ContractVO>();

            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@CONTRACT_ID_PARENT", SqlDbType.UniqueIdentifier, contractId));

            var resultDs = SqlHelper.ExecuteDataset("proc_T3100_CONTRACT_getChildrenContracts",
                parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // A result with no table gives an empty list rather than null.
            if (resultDs.Tables.Count == 0) return retVal;

            foreach (DataRow row in resultDs.Tables[0].Rows)
            {
                var contractVo = new ContractVO();
                // Children are mapped with the two-argument populateVO, so they carry only
                // contract columns and keep IsLoaded false.
                populateVO(contractVo, row);
                retVal.Add(contractVo);
            }

            return retVal;
        }
        /// <summary>
        /// Runs the same child-contract procedure as GetChildrenContract and counts the returned
        /// rows. The full child rows are fetched just to count them.
        /// </summary>
        public int GetChildrenCount(Guid contractId)
        {
            var para = SqlHelper.createSqlParameter("@CONTRACT_ID_PARENT", SqlDbType.UniqueIdentifier, contractId);

            var resultDs = SqlHelper.ExecuteDataset("proc_T3100_CONTRACT_getChildrenContracts",
                new[] { para }, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            return resultDs.Tables.Count == 0 ? 0 : resultDs.Tables[0].Rows.Count;
        }


        /// <summary>
        /// Count contracts for target type and period
        /// </summary>
        public int GetContractCountForTargetTypeAndPeriod(Guid? pSupplierId, string pContracTypeKey, DateTime pDateFrom, DateTime pDateTo, string pExcludedStates, Guid? pParentContractId = null)
        {
            // The excluded states go as one string, already formatted by the caller; this method
            // does not quote or join them. The supplier and parent ids are nullable and go through
            // getParameterValue.
            var parameters = new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@SUPPLIER_ID", SqlDbType.UniqueIdentifier,getParameterValue(pSupplierId)),
                SqlHelper.createSqlParameter("@CONTRACT_TYPE_KEY", SqlDbType.NVarChar, pContracTypeKey),
                SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, pDateFrom),
                SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, pDateTo),
                SqlHelper.createSqlParameter("@EXCLUDED_STATES", SqlDbType.NVarChar, pExcludedStates),
                SqlHelper.createSqlParameter("@PARENT_CONTRACT_ID", SqlDbType.UniqueIdentifier,getParameterValue(pParentContractId))
            };

            var resultDs = SqlHelper.ExecuteDataset("proc_T3100_CONTRACT_GetContractCountForTargetTypeAndPeriod",
                parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // No table or no row is read as a count of 0.
            if (resultDs.Tables.Count == 0 || resultDs.Tables[0].Rows.Count == 0) return 0;

            // The first column of the first row must be a non-null SQL int. Any other type, or
            // DBNull, makes this cast throw.
            return (Int32)resultDs.Tables[0].Rows[0][0];
        }

        /// <summary>
        /// Lists contracts whose number matches pNumber, optionally limited to the given type keys.
        /// Each row is mapped with the two-argument populateVO.
        /// </summary>
        public List<ContractVO> ListContractsForNumber(string pNumber, List<string> allowedTypeKeys = null)
        {
            var retVal = new List<ContractVO>();

            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@CONTRNUM_3100", SqlDbType.NVarChar, pNumber));

            // When allowedTypeKeys is null, the parameter is not sent at all, so the procedure's
            // own default decides. An empty list is different: it sends '' as the list.
            if (allowedTypeKeys != null)
            {
                // The keys become one quoted list, for example ["A","B"] becomes 'A','B'.
                parameters.Add(SqlHelper.createSqlParameter("@CONTRACT_TYPES_LIST", SqlDbType.NVarChar, "'" + string.Join("','", allowedTypeKeys) + "'"));
            }

            var resultDs = SqlHelper.ExecuteDataset("proc_T3100_CONTRACT_list_for_number_AT",
                parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (resultDs.Tables.Count == 0 || resultDs.Tables[0].Rows.Count == 0) return retVal;

            foreach (DataRow row in resultDs.Tables[0].Rows)
            {
                var contractVo = new ContractVO();
                populateVO(contractVo, row);
                retVal.Add(contractVo);
            }

            return retVal;
        }

        /// <summary>
        /// Runs caller-supplied SQL text, not a stored procedure, with a fixed set of parameters.
        /// The text must refer to those parameter names and return contract columns that populateVO
        /// recognises, including CustomDisplayName for a custom label. SingleResult is passed
        /// through for the query itself to use.
        /// </summary>
        public List<ContractVO> ExecuteParentContractDisplayNameQuery(String ParentContractDisplayNameQuery, string pSearchText, List<string> allowedTypes, Guid supplierId, ContractVO parentContract, bool SingleResult)
        {
            var retVal = new List<ContractVO>();

            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@SupplierId", SqlDbType.UniqueIdentifier, getParameterValue(supplierId)));

            // A non-null type list becomes one quoted list in the same 'A','B' form used elsewhere
            // in this class.
            if (allowedTypes != null)
            {
                parameters.Add(SqlHelper.createSqlParameter("@AllowedTypeKeys", SqlDbType.NVarChar, "'" + string.Join("','", allowedTypes) + "'"));
            }
            else
            {
                parameters.Add(SqlHelper.createSqlParameter("AllowedTypeKeys", SqlDbType.NVarChar, null));
            }

            parameters.Add(SqlHelper.createSqlParameter("@SearchText", SqlDbType.NVarChar, getParameterValue(pSearchText)));
            parameters.Add(SqlHelper.createSqlParameter("@ContractId", SqlDbType.UniqueIdentifier, getParameterValue(parentContract)));
            parameters.Add(SqlHelper.createSqlParameter("@SingleResult", SqlDbType.Bit, SingleResult));

            // CommandType.Text makes the first argument run as SQL, so
            // ParentContractDisplayNameQuery must be a complete statement.
            var resultDs = SqlHelper.ExecuteDataset(ParentContractDisplayNameQuery,
                parameters, CommandType.Text, COMMAND_TIMEOUT);

            if (resultDs.Tables.Count == 0 || resultDs.Tables[0].Rows.Count == 0) return retVal;

            foreach (DataRow row in resultDs.Tables[0].Rows)
            {
                var contractVo = new ContractVO();
                populateVO(contractVo, row);
                retVal.Add(contractVo);
            }

            return retVal;
        }


        /// <summary>
        /// Lists stored values of one custom field across contracts whose type is among the given
        /// keys. typesKeysInGroup must be non-null. An empty list sends '' as the type list.
        /// </summary>
        public List<CoFieldValueVO> GetListCFValueForKeyAndContractType(string cfKey, List<string> typesKeysInGroup)
        {
            var retVal = new List<CoFieldValueVO>();

            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@CFKEY", SqlDbType.NVarChar, cfKey));
            parameters.Add(SqlHelper.createSqlParameter("@CONTRACT_TYPE_KEY", SqlDbType.NVarChar, "'" + string.Join("','", typesKeysInGroup.ToArray()) + "'"));

            var resultDs = SqlHelper.ExecuteDataset("proc_T3100_GetListCFValueForContractType",
                parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (resultDs.Tables.Count == 0 || resultDs.Tables[0].Rows.Count == 0) return retVal;

            foreach (DataRow row in resultDs.Tables[0].Rows)
            {
                // Rows are mapped by CoFieldDO's shared instance, not by this class's populateVO.
                CoFieldValueVO coFieldValueVO = CoFieldDO.Instance.populateCoFieldValueVO(row);
                retVal.Add(coFieldValueVO);
            }

            return retVal;
        }

        /// <summary>
        /// Calls the procedure that removes the clinical-trial link from a contract. The scalar it
        /// returns is discarded, and the method returns true whenever no exception is thrown.
        /// </summary>
        public bool ClearTrialConnection(ContractVO Values, UserVO pChangeUser)
        {
            List<SqlParameter> param = new List<SqlParameter>();

            param.Add(SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, getParameterValue(Values)));
            // Unlike the other writes in this class, the login name is sent as it is, so an empty
            // name is stored as an empty string rather than NULL.
            param.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName)));

            SqlHelper.ExecuteScalar("proc_T3100_CONTRACT_remove_ClinicalTrialConnection", param.ToArray(), CommandType.StoredProcedure, 300, false);
            return true;
        }


        /// <summary>
        /// Returns the manufacturer of the product on the contract, or null when the procedure
        /// returns no row. Only the first row is mapped.
        /// </summary>
        public welvolor.dalnetix.Core.Values.ManufacturerVO GetManufacturerForProductOnContract(ContractVO pVO)
        {
            List<SqlParameter> param = new List<SqlParameter>();

            param.Add(SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, getParameterValue(pVO)));

            var resultDs = SqlHelper.ExecuteDataset("proc_T3100_CONTRACT_GetManufacturerForProduct", 
                param.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (resultDs.Tables.Count == 0 || resultDs.Tables[0].Rows == null
                                           || resultDs.Tables[0].Rows.Count == 0) return null;


            welvolor.dalnetix.Core.Values.ManufacturerVO manufVO = new welvolor.dalnetix.Core.Values.ManufacturerVO();

            // The row is mapped by ManufacturerDO's shared instance, so its columns must match
            // what that mapper expects.
            welvolor.dalnetix.Data.Sql.ManufacturerDO.Instance.PopulateVO(manufVO, resultDs.Tables[0].Rows[0]);
            return manufVO;

        }

        /// <summary>
        /// Lists the manufacturers allowed for the contract's type, found through _vo.Type.
        /// </summary>
        public List<welvolor.dalnetix.Core.Values.ManufacturerVO> GetManufacturersForContrtactType(ContractVO _vo)
        {
            var retVal = new List<welvolor.dalnetix.Core.Values.ManufacturerVO>();

            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_COTYPE", SqlDbType.UniqueIdentifier, getParameterValue(_vo.Type)));

            var resultDs = SqlHelper.ExecuteDataset("proc_T3100_CONTRACT_GetManufacturersForContractType",
                parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // An empty result returns null, not an empty list, so callers must check for null
            // before looping.
            if (resultDs.Tables.Count == 0 || resultDs.Tables[0].Rows == null || resultDs.Tables[0].Rows.Count == 0) return null;

            foreach (DataRow row in resultDs.Tables[0].Rows)
            {

                welvolor.dalnetix.Core.Values.ManufacturerVO manufVO = new welvolor.dalnetix.Core.Values.ManufacturerVO();

                welvolor.dalnetix.Data.Sql.ManufacturerDO.Instance.PopulateVO(manufVO, row);
                retVal.Add(manufVO);
            }

            return retVal;
        }

        /// <summary>
        /// Returns the replacement data for filling one template with one contract's values. The
        /// DataSet is passed back unchanged for the caller to turn into replacements.
        /// </summary>
        public DataSet BuildDictionaryForReplacements(ContractVO contractVO, CoTempVO template)
        {
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_3100", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(contractVO)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3107_COTEMP", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(template)));

            return SqlHelper.ExecuteDataset("proc_T3100_CONTRACT_BuildDictionaryForReplacements",
               parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Updates only the contract's state type and first description, stamping the change user.
        /// Unlike save, it does not save pVO.States or the entries.
        /// </summary>
        public void saveState(ContractVO pVO, UserVO pChangeUser)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_3100", SqlDbType.UniqueIdentifier, pVO.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_COSTATETYPE", SqlDbType.UniqueIdentifier, ((pVO.State == null) ? null : pVO.State.Id)));
            // The description is sized NVarChar(-1) here, while save sends the same field as
            // NText.
            parameters.Add(SqlHelper.createSqlParameter("@DESC_3100_0", SqlDbType.NVarChar, -1, pVO.Description0));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")) ? null : pChangeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T3100_CONTRACT_update_state", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

        }

        /// <summary>
        /// Updates only the contract type and the change user, leaving every other column as it is.
        /// </summary>
        public void saveType(ContractVO pVO, UserVO pChangeUser)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_3100", SqlDbType.UniqueIdentifier, pVO.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_COTYPE", SqlDbType.UniqueIdentifier, ((pVO.Type == null) ? null : pVO.Type.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")) ? null : pChangeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T3100_CONTRACT_update_type", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }


        /// <summary>
        /// Asks the database which target ids are used too often on other contracts, skipping the
        /// contract in contractId. The result is the first column of each returned row, as strings.
        /// procedureName can swap in another procedure that takes the same parameters.
        /// </summary>
        public List<string> GetTooFrequentTargetsFromDatabase(
            List<Guid> targetIds,
            Guid contractId,
            List<String> fieldKeys,
            Dictionary<string, List<string>> contractTypeAndExcludedStatesConfiguration,
            int maxCount,
            string? procedureName = null
            )
        {
            var retVal = new List<string>();

            var parameters = new List<SqlParameter>();
            // The target ids are added through QueryHelper.AddIdArrayParam instead of being joined
            // into a string.
            QueryHelper.AddIdArrayParam(parameters, "@TargetIdsToCheckArray", targetIds);
            parameters.Add(SqlHelper.createSqlParameter("@ID_3100", SqlDbType.UniqueIdentifier, contractId));
            // The field keys are joined with ';' by buildList.
            parameters.Add(SqlHelper.createSqlParameter("@KEYS_3108_LIST", SqlDbType.NVarChar, -1, buildList(fieldKeys, ';')));
            // Each type key is joined to its excluded states with '_' and '+', and entries are
            // separated by ';'. For example, T1 with S1 and S2 plus T2 with S3 gives
            // "T1_S1+S2;T2_S3". A type with no states gives "T1_".
            var exStates = String.Join(";", contractTypeAndExcludedStatesConfiguration.Select(i => i.Key + "_" + String.Join("+", i.Value)));
            parameters.Add(SqlHelper.createSqlParameter("@TYPE_EXCLUDEDSTATES_LIST", SqlDbType.NVarChar, -1, exStates));
            parameters.Add(SqlHelper.createSqlParameter("@MAX_COUNT", SqlDbType.Int, maxCount));

            // A null procedureName falls back to the default procedure.
            var resultDs = SqlHelper.ExecuteDataset(
                procedureName ?? "proc_T3100_CONTRACT_GetTooFrequentTargetFromDatabase",
                parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // No table or no row returns a new empty list, so callers never get null from this
            // method.
            if (resultDs.Tables.Count == 0 || resultDs.Tables[0].Rows.Count == 0) return new List<string>();

            foreach (DataRow row in resultDs.Tables[0].Rows)
            {
                // Only column 0 is read. A DBNull value becomes an empty string through ToString.
                retVal.Add(row[0].ToString());
            }

            return retVal;
        }





        #endregion Contract COntract
    }
}
