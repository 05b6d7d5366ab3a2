/*
 * Reads distributor-specific customer codes for institutions from table 5011 and prepares the
 * parameters for saving them. PopulateColumn maps one column at a time for the inherited
 * PopulateVO, and PrepareSaveParameters builds the full parameter list for the inherited save
 * path. List and ListFilter call stored procedures whose rows carry the code, institution, address
 * and distributor columns together. Each row is first mapped to the code object, and the same row
 * is then passed to the institution, address and distributor mappers, which fill the linked
 * objects in place. ListFilter differs from List only in its extra @Filter text and the procedure
 * it calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrders;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql.TransferOrder
{
    public class DistributorInstitutionCodeDO : BaseDOgeneric<DistributorInstitutionCodeDO, DistributorInstitutionCodeVO>
    {
        protected override int TableNo
        {
            get { return 5011; }
        }

        protected override string TableName
        {
            get { return "DISTRIB_INST_CODE"; }
        }

        public override void PopulateColumn(DistributorInstitutionCodeVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                // BaseColumns
                case "ID_5011":
                    vo.Id = (Guid) value;
                    break;
                case "ID_5010_DISTRIBUTOR":
                    // Creates a distributor object that holds only the id. List and ListFilter
                    // later fill its other fields from the same row.
                    vo.Distributor = new DistributorVO((Guid) value);
                    break;
                case "ID_0012_INSTITUTION":
                    // The institution is likewise created from its id alone and completed later by
                    // InstitutionDO in the list methods.
                    vo.Institution = new InstitutionVO((Guid) value);
                    break;
                case "CUSTOMER_CODE_5011":
                    vo.CustomerCode = (String) value;
                    break;
                case "VALIDFROM_5011":
                    vo.ValidFrom = getDateTimeValue(value);
                    break;
                case "VALIDTO_5011":
                    vo.ValidTo = getDateTimeValue(value);
                    break;
                case "CUSTOMER_NAME_5011":
                    vo.CustomerName = (String) value;
                    break;
                case "CUSTOMER_STREET_5011":
                    vo.CustomerStreet = (String) value;
                    break;
                case "CUSTOMER_CITY_5011":
                    vo.CustomerCity = (String) value;
                    break;
                case "CUSTOMER_ZIP_5011":
                    vo.CustomerZip = (String) value;
                    break;
                case "CUSTOMER_ICO_5011":
                    vo.CustomerIco = (String) value;
                    break;
                case "APPROVED_5011":
                    // APPROVED is converted through getBooleanValue rather than by a direct cast
                    // like the string columns.
                    vo.Approved = getBooleanValue(value);
                    break;
                case "APPROVEDBY_5011":
                    vo.ApprovedBy = (String) value;
                    break;
                // The chain value comes from a column with the 5012 suffix, so it is set only when
                // the query result includes that column.
                case "CHAIN_5012":
                    vo.Chain = (String) value;
                    break;
                case "IDNO1_5011":
                    vo.IdNo1 = (String) value;
                    break;
                case "NOTE_5011":
                    vo.Note = (String) value;
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(DistributorInstitutionCodeVO values)
        {
            // @ID_5011 is InputOutput, so the command can write an id back into the parameter, and
            // that id can be read after execution. Distributor, institution, code and date values
            // go through getParameterValue, while the remaining fields are passed as they are.
            // Customer text fields are sized to 1000, the approver to 50, and IdNo1 and Note have
            // no explicit size.
            return new List<SqlParameter>
            {
                SqlHelper.createSqlParameter(
                    "@ID_5011",
                    ParameterDirection.InputOutput,
                    SqlDbType.UniqueIdentifier,
                    values.Id),
                SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTOR", SqlDbType.UniqueIdentifier,
                    getParameterValue(values.Distributor)),
                SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier,
                    getParameterValue(values.Institution)),
                SqlHelper.createSqlParameter("@CUSTOMER_CODE_5011", SqlDbType.NVarChar, 1000,
                    getParameterValue(values.CustomerCode)),
                SqlHelper.createSqlParameter("@VALIDFROM_5011", SqlDbType.DateTime,
                    getParameterValue(values.ValidFrom)),
                SqlHelper.createSqlParameter("@VALIDTO_5011", SqlDbType.DateTime, getParameterValue(values.ValidTo)),
                SqlHelper.createSqlParameter("@CUSTOMER_NAME_5011", SqlDbType.NVarChar, 1000, values.CustomerName),
                SqlHelper.createSqlParameter("@CUSTOMER_STREET_5011", SqlDbType.NVarChar, 1000, values.CustomerStreet),
                SqlHelper.createSqlParameter("@CUSTOMER_CITY_5011", SqlDbType.NVarChar, 1000, values.CustomerCity),
                SqlHelper.createSqlParameter("@CUSTOMER_ZIP_5011", SqlDbType.NVarChar, 1000, values.CustomerZip),
                SqlHelper.createSqlParameter("@CUSTOMER_ICO_5011", SqlDbType.NVarChar, 1000, values.CustomerIco),
                SqlHelper.createSqlParameter("@APPROVED_5011", SqlDbType.Bit, values.Approved),
                SqlHelper.createSqlParameter("@APPROVEDBY_5011", SqlDbType.NVarChar, 50, values.ApprovedBy),
                SqlHelper.createSqlParameter("@IDNO1_5011", SqlDbType.NVarChar, values.IdNo1),
                SqlHelper.createSqlParameter("@NOTE_5011", SqlDbType.NVarChar, values.Note)
            };
        }

        /// <summary>
        /// Returns the codes for a distributor and institution. onlyApproved and filterRejected are
        /// sent as bit flags, and the procedure decides how they narrow the result.
        /// </summary>
        public List<DistributorInstitutionCodeVO> List(DistributorVO distributor, InstitutionVO institution,
            DateTime? date, bool onlyApproved, bool filterRejected)
        {
            List<SqlParameter> ls = new();
            ls.Add(SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTOR", SqlDbType.UniqueIdentifier,
                getParameterValue(distributor)));
            ls.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier,
                getParameterValue(institution)));
            // When no date is given, the @Date parameter is left out of the call rather than sent
            // as null.
            if (date != null)
            {
                // .Date drops the time of day, so a value at 15:30 is sent as midnight of the same
                // day.
                ls.Add(SqlHelper.createSqlParameter("@Date", SqlDbType.Date, date.Value.Date));
            }

            ls.Add(SqlHelper.createSqlParameter("@OnlyApproved", SqlDbType.Bit, onlyApproved));
            ls.Add(SqlHelper.createSqlParameter("@FilterRejected", SqlDbType.Bit, filterRejected));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T5011_DISTRIB_INST_CODE_get_codes", ls,
                CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // A missing data set, or one with no tables, gives an empty list. A table with no rows
            // also gives an empty list, through the loop below.
            if (ds == null || ds.Tables.Count == 0)
            {
                return new List<DistributorInstitutionCodeVO>();
            }

            List<DistributorInstitutionCodeVO> vos = new List<DistributorInstitutionCodeVO>();

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Mapping the code columns first creates the Institution and Distributor objects
                // that the next steps fill.
                DistributorInstitutionCodeVO vo = PopulateVO(row, true);
                if (vo.Institution != null)
                {
                    // The institution is filled from this same row, so the procedure's result must
                    // carry the institution columns under the names InstitutionDO expects.
                    InstitutionDO.Instance.populateVO(vo.Institution, row, false);
                    if (vo.Institution.Address != null)
                    {
                        // The address is filled only when the institution step has left an Address
                        // object on the institution.
                        AddressDO.Instance.populateVO(vo.Institution.Address, row);
                    }
                }

                if (vo.Distributor != null)
                {
                    // The distributor created from ID_5010_DISTRIBUTOR gets its remaining fields
                    // from the distributor columns in this row.
                    DistributorDO.Instance.PopulateVO(vo.Distributor, row, false);
                }


                vos.Add(vo);
            }

            return vos;
        }

        public List<DistributorInstitutionCodeVO> ListFilter(DistributorVO distributor, InstitutionVO institution,
            DateTime? date, bool onlyApproved, bool filterRejected, string filter)
        {
            List<SqlParameter> ls = new();
            ls.Add(SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTOR", SqlDbType.UniqueIdentifier,
                getParameterValue(distributor)));
            ls.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier,
                getParameterValue(institution)));
            if (date != null)
            {
                ls.Add(SqlHelper.createSqlParameter("@Date", SqlDbType.Date, date.Value.Date));
            }

            ls.Add(SqlHelper.createSqlParameter("@OnlyApproved", SqlDbType.Bit, onlyApproved));
            ls.Add(SqlHelper.createSqlParameter("@FilterRejected", SqlDbType.Bit, filterRejected));
            // @Filter is sent as NVarChar with no size, and its matching rules live in the
            // procedure.
            ls.Add(SqlHelper.createSqlParameter("@Filter", SqlDbType.NVarChar, filter));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T5011_DISTRIB_INST_CODE_get_codes_filter", ls,
                CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0)
            {
                return new List<DistributorInstitutionCodeVO>();
            }

            List<DistributorInstitutionCodeVO> vos = new List<DistributorInstitutionCodeVO>();

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Each row is filled the same way as in List: code first, then institution,
                // address and distributor from the same row.
                DistributorInstitutionCodeVO vo = PopulateVO(row, true);
                if (vo.Institution != null)
                {
                    InstitutionDO.Instance.populateVO(vo.Institution, row, false);
                    if (vo.Institution.Address != null)
                    {
                        AddressDO.Instance.populateVO(vo.Institution.Address, row);
                    }
                }

                if (vo.Distributor != null)
                {
                    DistributorDO.Instance.PopulateVO(vo.Distributor, row, false);
                }


                vos.Add(vo);
            }

            return vos;
        }
    }
}
