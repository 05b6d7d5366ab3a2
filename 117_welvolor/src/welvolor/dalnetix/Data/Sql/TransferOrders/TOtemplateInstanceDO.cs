/*
 * Loads, saves, deletes and searches transfer-order instance rows through stored procedures, using
 * SqlHelper for execution and BaseDO helpers for parameter values and id lists. populateVO is the
 * one row-to-object mapper, and Find, List and the List/FindBy methods all run their rows through
 * it. SaveValue writes an instance and reads the generated or existing id back into the VO, while
 * SyncSave writes it with its id and audit columns supplied by the caller. Search, Search2 and
 * SearchForAvailableParent return the raw DataSet without mapping it, and the remaining methods
 * project single columns or small records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using dalnetix.Core.Values.Warehouse;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using System.Linq;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql.TransferOrders
{
    /// <summary>
    /// Lazily created singleton with no instance state of its own, so every caller going through
    /// Instance shares one object and the methods depend only on their arguments and the database.
    /// </summary>
    public class TOtemplateInstanceDO : BaseDO
    {
        /// <summary>
        /// Holds the shared instance and stays null until the Instance getter is first read.
        /// </summary>
        private static TOtemplateInstanceDO _instance = null;

        /// <summary>
        /// A private constructor means Instance is the only way to obtain this class.
        /// </summary>
        private TOtemplateInstanceDO()
        {
        }

        /// <summary>
        /// Builds the object on first access and returns that same object on every later access.
        /// </summary>
        public static TOtemplateInstanceDO Instance
        {
            get
            {
                // Only the first read finds null and constructs; later reads skip straight to the
                // return.
                if (_instance == null)
                {
                    _instance = new TOtemplateInstanceDO();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Copies one result row into vo by column name, so only the columns present in dr's table
        /// and holding a value change the VO, and every other property keeps what it had before.
        /// Callers that want a fully fresh object pass a new VO, as List and the FindBy methods do.
        /// </summary>
        public void populateVO(TOtemplateInstanceVO vo, DataRow dr, bool populateBaseVO)
        {
            // Walks the row's own table schema rather than a fixed list, so the same mapper serves
            // procedures that return different column subsets.
            foreach (DataColumn col in dr.Table.Columns)
            {
                // Null columns are skipped entirely, before both the base-value step and the
                // switch, so a DB null never overwrites a property and never reaches a cast below.
                if (dr[col] != DBNull.Value)
                {
                    // When requested, the base helper sees every non-null column, including the
                    // ones the switch also handles, and runs before the switch for that column.
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, col, dr);
                    }
                    // Column names not listed here are ignored, so adding a column to a procedure
                    // has no effect until a case is added for it.
                    switch (col.ColumnName)
                    {
                        // Direct unboxing casts like this one need the column's .NET type to match
                        // exactly; a uniqueidentifier column yields a Guid, and any other type
                        // throws InvalidCastException.
                        case "ID_0651":
                            vo.Id = (Guid)dr[col];
                            break;
                        case "NOTE_0651":
                            vo.Note = (string)dr[col];
                            break;
                        // Reference columns become new VOs built from the Guid alone; related data
                        // is not loaded here, and FindByDateAndInstitution fills the template
                        // afterwards with a second mapper.
                        case "ID_0650_TOTEMPLATE":
                            vo.TOtemplate = new TOtemplateVO(((Guid)dr[col]));
                            break;
                        case "ID_0012_INSTITUTION":
                            vo.Institution = new InstitutionVO(((Guid)dr[col]));
                            break;
                        // The state id is wrapped in the instance-specific state type, while
                        // DeliveryStatus and Platform further down use the general TypeVO.
                        case "ID_0023_STATE":
                            vo.State = new TOtemplateInstanceStateTypeVO(((Guid)dr[col]));
                            break;
                        case "ID_5010_DISTRIBUTOR":
                            vo.Distributor = new DistributorVO(((Guid)dr[col]));
                            break;
                        case "ID_0090_OWNER":
                            vo.Owner = new UserVO(((Guid)dr[col]));
                            break;
                        // The value is formatted to a string and parsed back, so the round trip
                        // depends on the current culture's date format; for example, a stored
                        // 2020-03-04 becomes a string and returns as the same DateTime under one
                        // culture's settings.
                        case "DATE_0651":
                            vo.Date = dr[col].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[col].ToString());
                            break;
                        case "ID_3710_WHTRANSACTION":
                            vo.WHTransaction = new WarehouseTransactionVO(((Guid)dr[col]));
                            break;
                        case "ID_3700_WAREHOUSE":
                            vo.Warehouse = new WarehouseVO(((Guid)dr[col]));
                            break;
                        case "TONUMBER_0651":
                            vo.TONumber = (string)dr[col];
                            break;
                        case "INSTITUTION_NAME_0651":
                            vo.InstitutionName = (string)dr[col];
                            break;
                        case "INSTITUTION_STREET_0651":
                            vo.InstitutionStreet = (string)dr[col];
                            break;
                        case "INSTITUTION_ICO_0651":
                            vo.InstitutionICO = (string)dr[col];
                            break;
                        case "INSTITUTION_IBAN_0651":
                            vo.InstitutionIBAN = (string)dr[col];
                            break;
                        case "ID_0651_PARENT":
                            vo.ParentInstance = new TOtemplateInstanceVO(((Guid)dr[col]));
                            break;
                        case "ID_0023_MOTIVATION":
                            vo.MotivationType = new TOTemplateInstanceMotivationTypeVO(((Guid)dr[col]));
                            break;
                        // Bit-like columns go through the inherited getBooleanValue helper instead
                        // of a direct cast.
                        case "ISCOLLECTED_0651":
                            vo.Collect = getBooleanValue(dr[col]);
                            break;
                        case "ID_0023_PAYMENTTYPE":
                            vo.PaymentType = new TOTemplateInstancePaymentTypeVO(((Guid)dr[col]));
                            break;
                        // The due date is kept as text: whatever the column holds is stored via
                        // ToString, and SaveValue sends it back as NVarChar 256.
                        case "PAYMENTDUEDATE_0651":
                            vo.PaymentDueDate = dr[col].ToString();
                            break;
                        // Needs an int column; a bigint or smallint column would fail this
                        // unboxing cast.
                        case "SEQNO_0651":
                            vo.SequenceNumber = ((int)dr[col]);
                            break;
                        case "BILL_TO_INST_NAME_0651":
                            vo.BillToInstitutionName = (string)dr[col];
                            break;
                        case "BILL_TO_INST_STREET_0651":
                            vo.BillToInstitutionStreet = (string)dr[col];
                            break;
                        case "BILL_TO_INST_ICO_0651":
                            vo.BillToInstitutionICO = (string)dr[col];
                            break;
                        case "BILL_TO_INST_IBAN_0651":
                            vo.BillToInstitutionIBAN = (string)dr[col];
                            break;
                        case "DATE_OF_SHIPPING_0651":
                            vo.DateOfShipping = dr[col].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[col].ToString());
                            break;
                        case "ID_0012_INSTITUTION_BILL_TO":
                            vo.BillToInstitution = new InstitutionVO(((Guid)dr[col]));
                            break;
                        case "EXTERNAL_ID_0651":
                            vo.ExternalID = (string)dr[col];
                            break;
                        case "DISTRIBUTORCODE_0651":
                            vo.DistributorCode = (string)dr[col];
                            break;
                        // Despite the name, Promoted is a string here and is saved as NVarChar
                        // 256.
                        case "PROMOTED_0651":
                            vo.Promoted = (string)dr[col];
                            break;
                        case "EXPORTED_0651":
                            vo.Exported = getBooleanValue(dr[col]);
                            break;
                        // The second distributor uses the type from the Core.Values namespace,
                        // written with its namespace qualifier.
                        case "ID_5010_DISTRIBUTOR_2":
                            vo.SecondDistributor = new Core.Values. DistributorVO(((Guid)dr[col]));
                            break;
                        case "INSTITUTION_DISTRIBUTOR_CODE_0651":
                            vo.InstitutionDistributorCode = (string)dr[col];
                            break;
                        case "INSTITUTION_DISTRIBUTOR_2_CODE_0651":
                            vo.InstitutionSecondDistributorCode = (string)dr[col];
                            break;
                        case "EMAIL_0651":
                            vo.DistributorsEmail = (string)dr[col];
                            break;
                        // Casting a boxed decimal to decimal? succeeds, so these financial figures
                        // end up non-null whenever this case runs, because null columns never
                        // reach the switch.
                        case "PROFITABILITY_0651":
                            vo.Profitability = (decimal?)dr[col];
                            break;
                        case "MAXIMALDISCOUNT_0651":
                            vo.MaximalDiscount = (decimal?)dr[col];
                            break;
                        case "APPLIEDDISCOUNT_0651":
                            vo.AppliedDiscount = (decimal?)dr[col];
                            break;
                        case "APPLIEDDISCOUNT2_0651":
                            vo.AppliedDiscount2 = (decimal?)dr[col];
                            break;
                        case "TOTALVALUE_0651":
                            vo.TotalValue = (decimal?)dr[col];
                            break;
                        case "PHARMACISTNAME_0651":
                            vo.Pharmacist = (string)dr[col];
                            break;
                        case "DISTRIBUTOR_TONUMBER_0651":
                            vo.DistributorTONumber = (string)dr[col];
                            break;
                        // ExportedDate uses the getDateTimeValue helper, unlike the other date
                        // columns, which go through the string-parse pattern.
                        case "EXPORTEDDATE_0651":
                            vo.ExportedDate = getDateTimeValue(dr[col]);
                            break;
                        case "NOTE2_0651":
                            vo.Note2 = (string)dr[col];
                            break;
                        // A boxed int unboxes to int?, so the column must be SQL int.
                        case "PROMOTIONAL_PACKAGE_ID_0651":
                            vo.PromotionalPackageId = (int?)dr[col];
                            break;
                        case "PRIORITY_0651":
                            vo.Priority = (string)dr[col];
                            break;
                        case "IMPORTED_DISTRIBUTOR_CODE_0651":
                            vo.Imported_DistributorCode = (string)dr[col];
                            break;
                        case "IMPORTED_SOFTWARE_0651":
                            vo.Imported_PharmacySoftware = (string)dr[col];
                            break;
                        case "DEFFERED_0651":
                            vo.Deffered = getBooleanValue(dr[col]);
                            break;
                        // DeliveryStatus is held as the general TypeVO built from the id only.
                        case "ID_0023_DELIVERYSTATUS":
                            vo.DeliveryStatus = new TelsaVio.Core.Values.TypeVO((Guid)dr[col]);
                            break;
                        case "ID_0023_CHANNEL":
                            vo.Channel = new TOTemplateInstanceChannelTypeVO((Guid)dr[col]);
                            break;
                        case "PHARMACIST_EMAIL_0651":
                            vo.PharmacistEmail = (string)dr[col];
                            break;
                        // The points totals are non-nullable decimals, so a row with these columns
                        // null leaves whatever values the VO already had.
                        case "POINTS_CALCULATED_0651":
                            vo.PointsCalculated = (decimal)dr[col];
                            break;
                        case "POINTS_CONFIRMED_0651":
                            vo.PointsConfirmed = (decimal)dr[col];
                            break;
                        case "POINTS_NOT_AVAILABLE_0651":
                            vo.PointsNotAvailable = (decimal)dr[col];
                            break;
                        case "POINTS_EXPIRED_0651":
                            vo.PointsExpired = (decimal)dr[col];
                            break;
                        case "POINTS_REDEEMED_0651":
                            vo.PointsRedeemed = (decimal)dr[col];
                            break;
                        // Same culture-dependent string round trip as DATE_0651.
                        case "POINTS_NOT_AVAILABLE_DATE_0651":
                            vo.PointsNotAvailableDate = dr[col].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[col].ToString());
                            break;
                        case "POINTS_EXPIRED_DATE_0651":
                            vo.PointsExpiredDate = dr[col].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[col].ToString());
                            break;
                        // SEQLENGTH must come back as tinyint, which boxes as byte; an int column
                        // here would throw.
                        case "SEQLENGTH_0651":
                            vo.SequenceLength = (byte?)dr[col];
                            break;
                        case "EXPORTER_FILE1_0651":
                            vo.ExporterFile1 = (string)dr[col];
                            break;
                        case "EXPORTER_FILE2_0651":
                            vo.ExporterFile2 = (string)dr[col];
                            break;
                        // The FTP failure date follows the same parse pattern as the other plain
                        // date columns.
                        case "FTPFAILDATE_0651":
                            vo.FtpFailureDate = dr[col].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[col].ToString());
                            break;
                        case "INCIDENT_0651":
                            vo.Incident = (string)dr[col];
                            break;
                        case "NEGATIVEPLATFORM_0651":
                            vo.NegativePlatform = getBooleanValue(dr[col]);
                            break;
                        // Platform is the last mapped column; NEGATIVEPLATFORM above is its
                        // separate flag.
                        case "ID_0023_PLATFORM":
                            vo.Platform = new TelsaVio.Core.Values.TypeVO((Guid)dr[col]);
                            break;
                    }
                }
            }

            // IsLoaded mirrors the flag, so a VO filled without base values is marked not loaded
            // even though its own columns were copied.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Looks up vo by its Id and fills that same object in place, returning it; when no row
        /// comes back the result is null and vo is left untouched.
        /// </summary>
        public TOtemplateInstanceVO Find(TOtemplateInstanceVO vo)
        {
            SqlParameter[] parameters = new SqlParameter[1];
            // Only Id is read from the incoming VO; all other properties are overwritten or kept
            // as populateVO decides.
            parameters[0] = SqlHelper.createSqlParameter("@ID_0651", System.Data.SqlDbType.UniqueIdentifier, vo.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0651_TOINSTANCE_find", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // An empty first table means no matching record, and callers must handle the null
            // return.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            // Only the first row is mapped; further rows, if any, are ignored.
            populateVO(vo, ds.Tables[0].Rows[0], true);
            return vo;
        }

        /// <summary>
        /// Returns every instance the list procedure yields, each as a new fully loaded VO; an
        /// empty result gives an empty list, never null.
        /// </summary>
        public List<TOtemplateInstanceVO> List()
        {
            List<TOtemplateInstanceVO> tempInstances = new List<TOtemplateInstanceVO>();
            // The list procedure takes no parameters, so null is passed instead of an array.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0651_TOINSTANCE_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Short-circuits the no-row case, which the loop below would also turn into an empty
            // list.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return tempInstances;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TOtemplateInstanceVO vo = new TOtemplateInstanceVO();
                populateVO(vo, dr, true);
                tempInstances.Add(vo);
            }
            return tempInstances;
        }

        /// <summary>
        /// Inserts or updates one instance and writes the resulting id back into
        /// pTOtemplateInstance.Id. It returns true whenever the procedure call completes; a failure
        /// surfaces as an exception rather than as false.
        /// </summary>
        public bool SaveValue(TOtemplateInstanceVO pTOtemplateInstance, UserVO pChangeUser)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The id parameter is InputOutput so the procedure can return an id, and it must stay
            // at index 0 because the read-back after execution fetches parameters[0].
            parameters.Add(SqlHelper.createSqlParameter("@ID_0651", System.Data.ParameterDirection.InputOutput, System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance)));
            parameters.Add(SqlHelper.createSqlParameter("@NOTE_0651", System.Data.SqlDbType.NVarChar, 4000, pTOtemplateInstance.Note));
            // Date is passed as is, while DateOfShipping and the other optional dates below go
            // through getParameterValue.
            parameters.Add(SqlHelper.createSqlParameter("@DATE_0651", System.Data.SqlDbType.DateTime, pTOtemplateInstance.Date));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0650_TOTEMPLATE", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.TOtemplate)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.Institution)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_STATE", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.State)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTOR", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.Distributor)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.Owner)));

            parameters.Add(SqlHelper.createSqlParameter("@ID_3710_WHTRANSACTION", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.WHTransaction)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3700_WAREHOUSE", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.Warehouse)));
            // An empty login name is sent as null rather than as an empty string; a null
            // pChangeUser or LoginName would throw here before any call.
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", System.Data.SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            parameters.Add(SqlHelper.createSqlParameter("@TONUMBER_0651", System.Data.SqlDbType.NVarChar, 64, pTOtemplateInstance.TONumber));
            parameters.Add(SqlHelper.createSqlParameter("@INSTITUTION_NAME_0651", System.Data.SqlDbType.NVarChar, 500, pTOtemplateInstance.InstitutionName));
            parameters.Add(SqlHelper.createSqlParameter("@INSTITUTION_STREET_0651", System.Data.SqlDbType.NVarChar, 200, pTOtemplateInstance.InstitutionStreet));
            parameters.Add(SqlHelper.createSqlParameter("@INSTITUTION_ICO_0651", System.Data.SqlDbType.NVarChar, 64, pTOtemplateInstance.InstitutionICO));
            parameters.Add(SqlHelper.createSqlParameter("@INSTITUTION_IBAN_0651", System.Data.SqlDbType.NVarChar, 30, pTOtemplateInstance.InstitutionIBAN));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0651_PARENT", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.ParentInstance)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_MOTIVATION", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.MotivationType)));
            // Flags are passed as the VO's bool values with the Bit type.
            parameters.Add(SqlHelper.createSqlParameter("@ISCOLLECTED_0651", System.Data.SqlDbType.Bit, pTOtemplateInstance.Collect));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_PAYMENTTYPE", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.PaymentType)));
            parameters.Add(SqlHelper.createSqlParameter("@PAYMENTDUEDATE_0651", System.Data.SqlDbType.NVarChar, 256, pTOtemplateInstance.PaymentDueDate));
            parameters.Add(SqlHelper.createSqlParameter("@SEQNO_0651", System.Data.SqlDbType.Int, pTOtemplateInstance.SequenceNumber));
            parameters.Add(SqlHelper.createSqlParameter("@BILL_TO_INST_NAME_0651", System.Data.SqlDbType.NVarChar, 500, pTOtemplateInstance.BillToInstitutionName));
            parameters.Add(SqlHelper.createSqlParameter("@BILL_TO_INST_STREET_0651", System.Data.SqlDbType.NVarChar, 200, pTOtemplateInstance.BillToInstitutionStreet));
            parameters.Add(SqlHelper.createSqlParameter("@BILL_TO_INST_ICO_0651", System.Data.SqlDbType.NVarChar, 64, pTOtemplateInstance.BillToInstitutionICO));
            parameters.Add(SqlHelper.createSqlParameter("@BILL_TO_INST_IBAN_0651", System.Data.SqlDbType.NVarChar, 30, pTOtemplateInstance.BillToInstitutionIBAN));
            // The optional dates on this save go through getParameterValue instead of being sent
            // directly.
            parameters.Add(SqlHelper.createSqlParameter("@DATE_OF_SHIPPING_0651", System.Data.SqlDbType.DateTime, getParameterValue(pTOtemplateInstance.DateOfShipping)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION_BILL_TO", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.BillToInstitution)));
            parameters.Add(SqlHelper.createSqlParameter("@EXTERNAL_ID_0651", System.Data.SqlDbType.NVarChar, 256, pTOtemplateInstance.ExternalID));
            parameters.Add(SqlHelper.createSqlParameter("@DISTRIBUTORCODE_0651", System.Data.SqlDbType.NVarChar, 256, pTOtemplateInstance.DistributorCode));
            parameters.Add(SqlHelper.createSqlParameter("@PROMOTED_0651", System.Data.SqlDbType.NVarChar, 256, pTOtemplateInstance.Promoted));
            parameters.Add(SqlHelper.createSqlParameter("@EXPORTED_0651", System.Data.SqlDbType.Bit, pTOtemplateInstance.Exported));
            parameters.Add(SqlHelper.createSqlParameter("@EMAIL_0651", System.Data.SqlDbType.NVarChar, 200, pTOtemplateInstance.DistributorsEmail));
            parameters.Add(SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTOR_2", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.SecondDistributor)));
            parameters.Add(SqlHelper.createSqlParameter("@INSTITUTION_DISTRIBUTOR_CODE_0651", System.Data.SqlDbType.NVarChar, 100, pTOtemplateInstance.InstitutionDistributorCode));
            parameters.Add(SqlHelper.createSqlParameter("@INSTITUTION_DISTRIBUTOR_2_CODE_0651", System.Data.SqlDbType.NVarChar, 100, pTOtemplateInstance.InstitutionSecondDistributorCode));
            // Nullable decimals go through getParameterValue, while the points totals further down
            // are sent directly.
            parameters.Add(SqlHelper.createSqlParameter("@PROFITABILITY_0651", System.Data.SqlDbType.Decimal, getParameterValue(pTOtemplateInstance.Profitability)));
            parameters.Add(SqlHelper.createSqlParameter("@MAXIMALDISCOUNT_0651", System.Data.SqlDbType.Decimal, getParameterValue(pTOtemplateInstance.MaximalDiscount)));
            parameters.Add(SqlHelper.createSqlParameter("@APPLIEDDISCOUNT_0651", System.Data.SqlDbType.Decimal, getParameterValue(pTOtemplateInstance.AppliedDiscount)));
            parameters.Add(SqlHelper.createSqlParameter("@TOTALVALUE_0651", System.Data.SqlDbType.Decimal, getParameterValue(pTOtemplateInstance.TotalValue)));
            // No size is given for this NVarChar, unlike the neighbouring string parameters.
            parameters.Add(SqlHelper.createSqlParameter("@PHARMACISTNAME_0651", System.Data.SqlDbType.NVarChar, getParameterValue(pTOtemplateInstance.Pharmacist)));
            parameters.Add(SqlHelper.createSqlParameter("@DISTRIBUTOR_TONUMBER_0651", System.Data.SqlDbType.NVarChar, 50, pTOtemplateInstance.DistributorTONumber));
            parameters.Add(SqlHelper.createSqlParameter("@EXPORTEDDATE_0651", System.Data.SqlDbType.DateTime, getParameterValue(pTOtemplateInstance.ExportedDate)));
            parameters.Add(SqlHelper.createSqlParameter("@NOTE2_0651", System.Data.SqlDbType.NVarChar, 512, pTOtemplateInstance.Note2));
            // The promotional package id is sent straight from the VO as an Int.
            parameters.Add(SqlHelper.createSqlParameter("@PROMOTIONAL_PACKAGE_ID_0651", System.Data.SqlDbType.Int, pTOtemplateInstance.PromotionalPackageId));
            parameters.Add(SqlHelper.createSqlParameter("@PRIORITY_0651", System.Data.SqlDbType.NVarChar, 256, pTOtemplateInstance.Priority));
            parameters.Add(SqlHelper.createSqlParameter("@IMPORTED_DISTRIBUTOR_CODE_0651", System.Data.SqlDbType.NVarChar, 64, pTOtemplateInstance.Imported_DistributorCode));
            parameters.Add(SqlHelper.createSqlParameter("@IMPORTED_SOFTWARE_0651", System.Data.SqlDbType.NVarChar, 64, pTOtemplateInstance.Imported_PharmacySoftware));
            parameters.Add(SqlHelper.createSqlParameter("@DEFFERED_0651", System.Data.SqlDbType.Bit, pTOtemplateInstance.Deffered));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_DELIVERYSTATUS", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.DeliveryStatus)));
            parameters.Add(SqlHelper.createSqlParameter("@PHARMACIST_EMAIL_0651", System.Data.SqlDbType.NVarChar, pTOtemplateInstance.PharmacistEmail));
            // The points totals are non-nullable decimals and are sent directly without
            // getParameterValue.
            parameters.Add(SqlHelper.createSqlParameter("@POINTS_CALCULATED_0651", System.Data.SqlDbType.Decimal, pTOtemplateInstance.PointsCalculated));
            parameters.Add(SqlHelper.createSqlParameter("@POINTS_CONFIRMED_0651", System.Data.SqlDbType.Decimal, pTOtemplateInstance.PointsConfirmed));
            parameters.Add(SqlHelper.createSqlParameter("@POINTS_NOT_AVAILABLE_0651", System.Data.SqlDbType.Decimal, pTOtemplateInstance.PointsNotAvailable));
            parameters.Add(SqlHelper.createSqlParameter("@POINTS_EXPIRED_0651", System.Data.SqlDbType.Decimal, pTOtemplateInstance.PointsExpired));
            parameters.Add(SqlHelper.createSqlParameter("@POINTS_REDEEMED_0651", System.Data.SqlDbType.Decimal, pTOtemplateInstance.PointsRedeemed));
            parameters.Add(SqlHelper.createSqlParameter("@POINTS_NOT_AVAILABLE_DATE_0651", System.Data.SqlDbType.DateTime, getParameterValue(pTOtemplateInstance.PointsNotAvailableDate)));
            parameters.Add(SqlHelper.createSqlParameter("@POINTS_EXPIRED_DATE_0651", System.Data.SqlDbType.DateTime, getParameterValue(pTOtemplateInstance.PointsExpiredDate)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_CHANNEL", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.Channel)));
            // SequenceLength maps to TinyInt, matching the byte? that populateVO reads back.
            parameters.Add(SqlHelper.createSqlParameter("@SEQLENGTH_0651", System.Data.SqlDbType.TinyInt, pTOtemplateInstance.SequenceLength));
            parameters.Add(SqlHelper.createSqlParameter("@EXPORTER_FILE1_0651", System.Data.SqlDbType.NVarChar, 255, pTOtemplateInstance.ExporterFile1));
            parameters.Add(SqlHelper.createSqlParameter("@EXPORTER_FILE2_0651", System.Data.SqlDbType.NVarChar, 255, pTOtemplateInstance.ExporterFile2));
            parameters.Add(SqlHelper.createSqlParameter("@FTPFAILDATE_0651", System.Data.SqlDbType.DateTime, getParameterValue(pTOtemplateInstance.FtpFailureDate)));
            parameters.Add(SqlHelper.createSqlParameter("@INCIDENT_0651", System.Data.SqlDbType.NVarChar, 512, pTOtemplateInstance.Incident));
            parameters.Add(SqlHelper.createSqlParameter("@NEGATIVEPLATFORM_0651", System.Data.SqlDbType.Bit, pTOtemplateInstance.NegativePlatform));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_PLATFORM", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.Platform)));
            // With a stored-procedure command, SqlClient binds parameters by name, so this one
            // being added last has no effect on which procedure argument it fills.
            parameters.Add(SqlHelper.createSqlParameter("@APPLIEDDISCOUNT2_0651", System.Data.SqlDbType.Decimal, getParameterValue(pTOtemplateInstance.AppliedDiscount2)));

            // Runs the save procedure; the output value of the id parameter is available only
            // after this call returns.
            SqlHelper.ExecuteNonQuery("proc_T0651_TOINSTANCE_save", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Index 0 is the InputOutput id parameter added first above.
            SqlParameter outputIdParam = parameters[0];
            // The unboxing cast requires the procedure to set the output to a Guid; a DBNull
            // output would throw here.
            pTOtemplateInstance.Id = (Guid)outputIdParam.Value;
            // Always true once execution and id read-back succeed; the boolean carries no other
            // outcome.
            return true;
        }

        /// <summary>
        /// Writes an instance through the sync procedure with the caller's id and audit values
        /// (created/changed date and user, flag) taken from the VO instead of being set by the
        /// server. Nothing is read back, and the result is always true once the call completes.
        /// </summary>
        public bool SyncSave(TOtemplateInstanceVO pTOtemplateInstance)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The id is a plain input here, so the VO must already carry the id the row should
            // have.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0651", System.Data.SqlDbType.UniqueIdentifier, pTOtemplateInstance.Id));
            parameters.Add(SqlHelper.createSqlParameter("@NOTE_0651", System.Data.SqlDbType.NVarChar, 4000, pTOtemplateInstance.Note));
            parameters.Add(SqlHelper.createSqlParameter("@DATE_0651", System.Data.SqlDbType.DateTime, pTOtemplateInstance.Date));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0650_TOTEMPLATE", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.TOtemplate)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.Institution)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_STATE", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.State)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTOR", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.Distributor)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.Owner)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3710_WHTRANSACTION", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.WHTransaction)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3700_WAREHOUSE", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.Warehouse)));
            // The audit columns come from the VO itself, so a record can be written with its
            // original creation and change metadata.
            parameters.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", System.Data.SqlDbType.DateTime, pTOtemplateInstance.CreatedDate));
            parameters.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", System.Data.SqlDbType.NVarChar, 50, pTOtemplateInstance.CreatedUser));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", System.Data.SqlDbType.DateTime, pTOtemplateInstance.ChangedDate));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", System.Data.SqlDbType.NVarChar, 50, pTOtemplateInstance.ChangedUser));
            // The flag is a single character, sent with Char of size 1.
            parameters.Add(SqlHelper.createSqlParameter("@FLAG_0001", System.Data.SqlDbType.Char, 1, pTOtemplateInstance.Flag));
            parameters.Add(SqlHelper.createSqlParameter("@TONUMBER_0651", System.Data.SqlDbType.NVarChar, 64, pTOtemplateInstance.TONumber));
            parameters.Add(SqlHelper.createSqlParameter("@INSTITUTION_NAME_0651", System.Data.SqlDbType.NVarChar, 500, pTOtemplateInstance.InstitutionName));
            parameters.Add(SqlHelper.createSqlParameter("@INSTITUTION_STREET_0651", System.Data.SqlDbType.NVarChar, 200, pTOtemplateInstance.InstitutionStreet));
            parameters.Add(SqlHelper.createSqlParameter("@INSTITUTION_ICO_0651", System.Data.SqlDbType.NVarChar, 64, pTOtemplateInstance.InstitutionICO));
            parameters.Add(SqlHelper.createSqlParameter("@INSTITUTION_IBAN_0651", System.Data.SqlDbType.NVarChar, 30, pTOtemplateInstance.InstitutionIBAN));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0651_PARENT", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.ParentInstance)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_MOTIVATION", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.MotivationType)));
            parameters.Add(SqlHelper.createSqlParameter("@ISCOLLECTED_0651", System.Data.SqlDbType.Bit, pTOtemplateInstance.Collect));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_PAYMENTTYPE", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.PaymentType)));
            parameters.Add(SqlHelper.createSqlParameter("@PAYMENTDUEDATE_0651", System.Data.SqlDbType.NVarChar, 256, pTOtemplateInstance.PaymentDueDate));
            parameters.Add(SqlHelper.createSqlParameter("@SEQNO_0651", System.Data.SqlDbType.Int, pTOtemplateInstance.SequenceNumber));
            parameters.Add(SqlHelper.createSqlParameter("@BILL_TO_INST_NAME_0651", System.Data.SqlDbType.NVarChar, 500, pTOtemplateInstance.BillToInstitutionName));
            parameters.Add(SqlHelper.createSqlParameter("@BILL_TO_INST_STREET_0651", System.Data.SqlDbType.NVarChar, 200, pTOtemplateInstance.BillToInstitutionStreet));
            parameters.Add(SqlHelper.createSqlParameter("@BILL_TO_INST_ICO_0651", System.Data.SqlDbType.NVarChar, 64, pTOtemplateInstance.BillToInstitutionICO));
            parameters.Add(SqlHelper.createSqlParameter("@BILL_TO_INST_IBAN_0651", System.Data.SqlDbType.NVarChar, 30, pTOtemplateInstance.BillToInstitutionIBAN));
            parameters.Add(SqlHelper.createSqlParameter("@DATE_OF_SHIPPING_0651", System.Data.SqlDbType.DateTime, getParameterValue(pTOtemplateInstance.DateOfShipping)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION_BILL_TO", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.BillToInstitution)));
            parameters.Add(SqlHelper.createSqlParameter("@EXTERNAL_ID_0651", System.Data.SqlDbType.NVarChar, 256, pTOtemplateInstance.ExternalID));
            parameters.Add(SqlHelper.createSqlParameter("@DISTRIBUTORCODE_0651", System.Data.SqlDbType.NVarChar, 256, pTOtemplateInstance.DistributorCode));
            parameters.Add(SqlHelper.createSqlParameter("@PROMOTED_0651", System.Data.SqlDbType.NVarChar, 256, pTOtemplateInstance.Promoted));
            parameters.Add(SqlHelper.createSqlParameter("@EXPORTED_0651", System.Data.SqlDbType.Bit, pTOtemplateInstance.Exported));
            parameters.Add(SqlHelper.createSqlParameter("@EMAIL_0651", System.Data.SqlDbType.NVarChar, 200, pTOtemplateInstance.DistributorsEmail));
            parameters.Add(SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTOR_2", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.SecondDistributor)));
            parameters.Add(SqlHelper.createSqlParameter("@INSTITUTION_DISTRIBUTOR_CODE_0651", System.Data.SqlDbType.NVarChar, 100, pTOtemplateInstance.InstitutionDistributorCode));
            parameters.Add(SqlHelper.createSqlParameter("@INSTITUTION_DISTRIBUTOR_2_CODE_0651", System.Data.SqlDbType.NVarChar, 100, pTOtemplateInstance.InstitutionSecondDistributorCode));
            parameters.Add(SqlHelper.createSqlParameter("@PROFITABILITY_0651", System.Data.SqlDbType.Decimal, getParameterValue(pTOtemplateInstance.Profitability)));
            parameters.Add(SqlHelper.createSqlParameter("@MAXIMALDISCOUNT_0651", System.Data.SqlDbType.Decimal, getParameterValue(pTOtemplateInstance.MaximalDiscount)));
            parameters.Add(SqlHelper.createSqlParameter("@APPLIEDDISCOUNT_0651", System.Data.SqlDbType.Decimal, getParameterValue(pTOtemplateInstance.AppliedDiscount)));
            parameters.Add(SqlHelper.createSqlParameter("@TOTALVALUE_0651", System.Data.SqlDbType.Decimal, getParameterValue(pTOtemplateInstance.TotalValue)));
            parameters.Add(SqlHelper.createSqlParameter("@PHARMACISTNAME_0651", System.Data.SqlDbType.NVarChar, getParameterValue(pTOtemplateInstance.Pharmacist)));
            parameters.Add(SqlHelper.createSqlParameter("@DISTRIBUTOR_TONUMBER_0651", System.Data.SqlDbType.NVarChar, 50, pTOtemplateInstance.DistributorTONumber));
            parameters.Add(SqlHelper.createSqlParameter("@EXPORTEDDATE_0651", System.Data.SqlDbType.DateTime, getParameterValue(pTOtemplateInstance.ExportedDate)));
            parameters.Add(SqlHelper.createSqlParameter("@NOTE2_0651", System.Data.SqlDbType.NVarChar, 512, pTOtemplateInstance.Note2));
            parameters.Add(SqlHelper.createSqlParameter("@PROMOTIONAL_PACKAGE_ID_0651", System.Data.SqlDbType.Int, pTOtemplateInstance.PromotionalPackageId));
            parameters.Add(SqlHelper.createSqlParameter("@PRIORITY_0651", System.Data.SqlDbType.NVarChar, 256, pTOtemplateInstance.Priority));
            parameters.Add(SqlHelper.createSqlParameter("@IMPORTED_DISTRIBUTOR_CODE_0651", System.Data.SqlDbType.NVarChar, 64, pTOtemplateInstance.Imported_DistributorCode));
            parameters.Add(SqlHelper.createSqlParameter("@IMPORTED_SOFTWARE_0651", System.Data.SqlDbType.NVarChar, 64, pTOtemplateInstance.Imported_PharmacySoftware));
            parameters.Add(SqlHelper.createSqlParameter("@DEFFERED_0651", System.Data.SqlDbType.Bit, pTOtemplateInstance.Deffered));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_DELIVERYSTATUS", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.DeliveryStatus)));
            parameters.Add(SqlHelper.createSqlParameter("@PHARMACIST_EMAIL_0651", System.Data.SqlDbType.NVarChar, pTOtemplateInstance.PharmacistEmail));
            parameters.Add(SqlHelper.createSqlParameter("@POINTS_CALCULATED_0651", System.Data.SqlDbType.Decimal, pTOtemplateInstance.PointsCalculated));
            parameters.Add(SqlHelper.createSqlParameter("@POINTS_CONFIRMED_0651", System.Data.SqlDbType.Decimal, pTOtemplateInstance.PointsConfirmed));
            parameters.Add(SqlHelper.createSqlParameter("@POINTS_NOT_AVAILABLE_0651", System.Data.SqlDbType.Decimal, pTOtemplateInstance.PointsNotAvailable));
            parameters.Add(SqlHelper.createSqlParameter("@POINTS_EXPIRED_0651", System.Data.SqlDbType.Decimal, pTOtemplateInstance.PointsExpired));
            parameters.Add(SqlHelper.createSqlParameter("@POINTS_REDEEMED_0651", System.Data.SqlDbType.Decimal, pTOtemplateInstance.PointsRedeemed));
            parameters.Add(SqlHelper.createSqlParameter("@POINTS_NOT_AVAILABLE_DATE_0651", System.Data.SqlDbType.DateTime, getParameterValue(pTOtemplateInstance.PointsNotAvailableDate)));
            parameters.Add(SqlHelper.createSqlParameter("@POINTS_EXPIRED_DATE_0651", System.Data.SqlDbType.DateTime, getParameterValue(pTOtemplateInstance.PointsExpiredDate)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_CHANNEL", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.Channel)));
            parameters.Add(SqlHelper.createSqlParameter("@SEQLENGTH_0651", System.Data.SqlDbType.TinyInt, pTOtemplateInstance.SequenceLength));
            parameters.Add(SqlHelper.createSqlParameter("@EXPORTER_FILE1_0651", System.Data.SqlDbType.NVarChar, 255, pTOtemplateInstance.ExporterFile1));
            parameters.Add(SqlHelper.createSqlParameter("@EXPORTER_FILE2_0651", System.Data.SqlDbType.NVarChar, 255, pTOtemplateInstance.ExporterFile2));
            parameters.Add(SqlHelper.createSqlParameter("@FTPFAILDATE_0651", System.Data.SqlDbType.DateTime, getParameterValue(pTOtemplateInstance.FtpFailureDate)));
            parameters.Add(SqlHelper.createSqlParameter("@INCIDENT_0651", System.Data.SqlDbType.NVarChar, 512, pTOtemplateInstance.Incident));
            parameters.Add(SqlHelper.createSqlParameter("@NEGATIVEPLATFORM_0651", System.Data.SqlDbType.Bit, pTOtemplateInstance.NegativePlatform));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_PLATFORM", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstance.Platform)));
            parameters.Add(SqlHelper.createSqlParameter("@APPLIEDDISCOUNT2_0651", System.Data.SqlDbType.Decimal, getParameterValue(pTOtemplateInstance.AppliedDiscount2)));

            // Uses the sync variant of the save procedure; the parameter set otherwise matches
            // SaveValue apart from the id direction and the audit fields.
            SqlHelper.ExecuteNonQuery("proc_T0651_TOINSTANCE_save_sync", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        /// <summary>
        /// Runs the main search procedure and returns its DataSet unmapped. Filters and requested
        /// column lists are flattened into scalar parameters: id collections through
        /// BaseDO.buildIdListSQL, string and Guid lists into comma-joined text. searchColumns,
        /// pProductProfiles, pInstitutionColumns, pBillToInstitutionColumns and deliveryColumns
        /// must be non-null because their members are called directly; periodColumns alone may be
        /// null.
        /// </summary>
        public DataSet Search(
            List<UserVO> pOwners,
            ArrayList pStates,
            DateTime pDateFrom,
            DateTime pDateTo,
            InstitutionVO pInstitution,
            bool pSearchTopClients,
            Guid targetGroupID,
            List<ConditionItem> pConditions,
            List<ProductBrandVO> pBrands,
            List<TOtemplateVO> pTemplates,
            List<string> pInstitutionColumns,
            List<Guid> pProfilesColumns,
            List<DistributorVO> pDistributors,
            bool pShowProductDetail,
            List<PeriodVO> pPeriods,
            bool showAlsoEmptyProducts,
            List<Guid> pTOStates,
            List<ProductVO> pProducts,
            OrgUnitVO pOrgUnit,
            List<Guid> pTOStatesDay,
            List<string> searchColumns,
            List<TOtemplateFSMTypeVO> FSMTypes,
            List<Guid> pProductProfiles,
            string DistributorNumber,
            Guid viewerUserId,
            List<string> periodColumns,
            List<string> pBillToInstitutionColumns,
            string pOrderNumber,
            bool filterByTag,
            List<string> deliveryColumns,
            List<Guid> toStatesChangeUser
            )
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The generic overload renders the owner VOs into one NVarChar id-list string.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_OWNERLIST", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL<UserVO>(pOwners)));
            // pStates is a non-generic ArrayList, so the non-generic buildIdListSQL overload
            // handles it.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_STATES", System.Data.SqlDbType.NVarChar, buildIdListSQL(pStates)));
            // DateTime.MinValue means no lower bound and is sent as null; SQL Server's datetime
            // type cannot hold year 1 anyway.
            if (pDateFrom == DateTime.MinValue)
            {
                parameters.Add(SqlHelper.createSqlParameter("@DATE_FROM", System.Data.SqlDbType.DateTime, null));
            }
            else
            {
                parameters.Add(SqlHelper.createSqlParameter("@DATE_FROM", System.Data.SqlDbType.DateTime, pDateFrom));
            }
            // DateTime.MaxValue likewise means no upper bound and is sent as null instead of a
            // date.
            if (pDateTo == DateTime.MaxValue)
            {
                parameters.Add(SqlHelper.createSqlParameter("@DATE_TO", System.Data.SqlDbType.DateTime, null));
            }
            else
            {
                parameters.Add(SqlHelper.createSqlParameter("@DATE_TO", System.Data.SqlDbType.DateTime, pDateTo));
            }
            // The institution filter passes through getParameterValue, as the other optional
            // single-VO filters do.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pInstitution)));
            // The top-clients flag also goes through getParameterValue instead of being sent
            // directly as Bit.
            parameters.Add(SqlHelper.createSqlParameter("@TOPCLIENTS", System.Data.SqlDbType.Bit, getParameterValue(pSearchTopClients)));
            // targetGroupID is a plain Guid and is passed through getParameterValue too.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0061_TG", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(targetGroupID)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0650_TEMPLATES", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(pTemplates)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0601_BRANDS", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(pBrands)));
            parameters.Add(SqlHelper.createSqlParameter("@ProfilesList", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(pProfilesColumns)));
            // Builds a comma list with no leading comma: ["NAME","CITY"] yields "NAME,CITY", and
            // an empty list yields "".
            string InstitutionColumns = "";
            pInstitutionColumns.ForEach(x => InstitutionColumns = InstitutionColumns + (InstitutionColumns == "" ? "" : ",") + x);
            parameters.Add(SqlHelper.createSqlParameter("@InstitutionColumnsList", System.Data.SqlDbType.NVarChar, InstitutionColumns));
            // Same accumulation for bill-to institution columns; one entry such as ["STREET"]
            // gives "STREET" with no separator.
            string billToInstitutionColumns = "";
            pBillToInstitutionColumns.ForEach(x => billToInstitutionColumns = billToInstitutionColumns + (billToInstitutionColumns == "" ? "" : ",") + x);
            parameters.Add(SqlHelper.createSqlParameter("@BillToInstitutionColumnsList", System.Data.SqlDbType.NVarChar, billToInstitutionColumns));
            parameters.Add(SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTORS", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(pDistributors)));
            parameters.Add(SqlHelper.createSqlParameter("@SHOW_PRODUCT_DETAIL", System.Data.SqlDbType.Bit, getParameterValue(pShowProductDetail)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3800_PERIODS", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(pPeriods)));
            parameters.Add(SqlHelper.createSqlParameter("@SHOW_EMPTY_PRODUCTS", System.Data.SqlDbType.Bit, getParameterValue(showAlsoEmptyProducts)));
            parameters.Add(SqlHelper.createSqlParameter("@ToStatesList", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(pTOStates)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCTS", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(pProducts)));
            parameters.Add(SqlHelper.createSqlParameter("@SELECTED_BU", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pOrgUnit)));
            parameters.Add(SqlHelper.createSqlParameter("@ToStatesDayList", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(pTOStatesDay)));
            // String.Join gives the same comma format as the ForEach loops, for example ["A","B"]
            // becomes "A,B".
            parameters.Add(SqlHelper.createSqlParameter("@searchColumnList", System.Data.SqlDbType.NVarChar, String.Join(",", searchColumns.ToArray())));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_FSMTYPES", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(FSMTypes)));
            // Joining Guids uses their default string form, so two profiles give "guid1,guid2"
            // rather than the buildIdListSQL format used for other id lists.
            parameters.Add(SqlHelper.createSqlParameter("@productProfiles", System.Data.SqlDbType.NVarChar, String.Join(",", pProductProfiles.ToArray())));
            parameters.Add(SqlHelper.createSqlParameter("@DISTRIBUTOR_TONUMBER_0651", System.Data.SqlDbType.NVarChar, DistributorNumber));
            // The viewer id is sent directly, with no getParameterValue mapping, unlike the other
            // Guid filters.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_VIEWER", System.Data.SqlDbType.UniqueIdentifier, viewerUserId));
            // A null periodColumns becomes an empty array, so the parameter is "" rather than an
            // exception.
            parameters.Add(SqlHelper.createSqlParameter("@PeriodColumns", System.Data.SqlDbType.NVarChar, String.Join(",", periodColumns?.ToArray() ?? new string[0])));
            parameters.Add(SqlHelper.createSqlParameter("@TONUMBER_0651", System.Data.SqlDbType.NVarChar, pOrderNumber));
            // filterByTag is sent as a plain bool with the Bit type.
            parameters.Add(SqlHelper.createSqlParameter("@FilterByTag", System.Data.SqlDbType.Bit, filterByTag));
            // Delivery columns are joined the same way, for example ["A","B","C"] gives "A,B,C".
            string deliveryColumnsString = "";
            deliveryColumns.ForEach(x => deliveryColumnsString = deliveryColumnsString + (deliveryColumnsString == "" ? "" : ",") + x);
            parameters.Add(SqlHelper.createSqlParameter("@DeliveryColumnsList", System.Data.SqlDbType.NVarChar, deliveryColumnsString));
            parameters.Add(SqlHelper.createSqlParameter("@ToStatesChangeUser", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(toStatesChangeUser)));
            // This search uses a fixed 1800-second timeout instead of COMMAND_TIMEOUT.
            return SqlHelper.ExecuteDataset("proc_T0651_TOINSTANCE_search", parameters.ToArray(), CommandType.StoredProcedure, 1800);
        }

        /// <summary>
        /// A narrower search against a second procedure that adds a comma-joined formula list and
        /// leaves out the brand, detail, bill-to, delivery and viewer parameters. It returns the
        /// DataSet unmapped, and the non-nullable list parameters have the same non-null
        /// requirement as in Search.
        /// </summary>
        public DataSet Search2(
            List<UserVO> pOwners,
            ArrayList pStates,
            DateTime pDateFrom,
            DateTime pDateTo,
            InstitutionVO pInstitution,
            bool pSearchTopClients,
            Guid targetGroupID,
            List<ConditionItem> pConditions,
            List<TOtemplateVO> pTemplates,
            List<DistributorVO> pDistributors,
            List<ProductVO> pProducts,
            OrgUnitVO pOrgUnit,
            List<PeriodVO> pPeriods,
            bool showAlsoEmptyProducts,
            List<TOtemplateFSMTypeVO> FSMTypes,
            List<Guid> pTOStates,
            List<Guid> pTOStatesDay,
            List<string> pInstitutionColumns,
            List<Guid> pProfilesColumns,
            List<string> searchColumns,
            List<Guid> pProductProfiles,
            List<string> pFormulas
            )
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_OWNERLIST", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL<UserVO>(pOwners)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_STATES", System.Data.SqlDbType.NVarChar, buildIdListSQL(pStates)));
            // Same sentinel handling as Search: MinValue and MaxValue are sent as null, meaning no
            // bound.
            if (pDateFrom == DateTime.MinValue)
            {
                parameters.Add(SqlHelper.createSqlParameter("@DATE_FROM", System.Data.SqlDbType.DateTime, null));
            }
            else
            {
                parameters.Add(SqlHelper.createSqlParameter("@DATE_FROM", System.Data.SqlDbType.DateTime, pDateFrom));
            }
            if (pDateTo == DateTime.MaxValue)
            {
                parameters.Add(SqlHelper.createSqlParameter("@DATE_TO", System.Data.SqlDbType.DateTime, null));
            }
            else
            {
                parameters.Add(SqlHelper.createSqlParameter("@DATE_TO", System.Data.SqlDbType.DateTime, pDateTo));
            }
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pInstitution)));
            parameters.Add(SqlHelper.createSqlParameter("@TOPCLIENTS", System.Data.SqlDbType.Bit, getParameterValue(pSearchTopClients)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0061_TG", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(targetGroupID)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0650_TEMPLATES", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(pTemplates)));
            parameters.Add(SqlHelper.createSqlParameter("@ProfilesList", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(pProfilesColumns)));
            // Same comma accumulation as in Search; an empty list sends "".
            string InstitutionColumns = "";
            pInstitutionColumns.ForEach(x => InstitutionColumns = InstitutionColumns + (InstitutionColumns == "" ? "" : ",") + x);
            parameters.Add(SqlHelper.createSqlParameter("@InstitutionColumnsList", System.Data.SqlDbType.NVarChar, InstitutionColumns));
            parameters.Add(SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTORS", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(pDistributors)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3800_PERIODS", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(pPeriods)));
            parameters.Add(SqlHelper.createSqlParameter("@SHOW_EMPTY_PRODUCTS", System.Data.SqlDbType.Bit, getParameterValue(showAlsoEmptyProducts)));
            parameters.Add(SqlHelper.createSqlParameter("@ToStatesList", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(pTOStates)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCTS", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(pProducts)));
            parameters.Add(SqlHelper.createSqlParameter("@SELECTED_BU", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pOrgUnit)));
            parameters.Add(SqlHelper.createSqlParameter("@ToStatesDayList", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(pTOStatesDay)));
            parameters.Add(SqlHelper.createSqlParameter("@searchColumnList", System.Data.SqlDbType.NVarChar, String.Join(",", searchColumns.ToArray())));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_FSMTYPES", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(FSMTypes)));
            parameters.Add(SqlHelper.createSqlParameter("@productProfiles", System.Data.SqlDbType.NVarChar, String.Join(",", pProductProfiles.ToArray())));
            // Formulas are comma-joined as is, so a formula containing a comma cannot be told
            // apart from two formulas in the resulting string.
            parameters.Add(SqlHelper.createSqlParameter("@formulas", System.Data.SqlDbType.NVarChar, String.Join(",", pFormulas.ToArray())));
            // Unlike Search, this one uses the shared COMMAND_TIMEOUT.
            return SqlHelper.ExecuteDataset("proc_T0651_TOINSTANCE_search2", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Returns the instances the procedure finds for an institution, date and user, each with
        /// its template also filled from the same row. pInstitution and pUser must be non-null
        /// since their Id is read directly.
        /// </summary>
        public List<TOtemplateInstanceVO> FindByDateAndInstitution(DateTime pDate, InstitutionVO pInstitution, UserVO pUser)
        {
            List<TOtemplateInstanceVO> vos = new List<TOtemplateInstanceVO>();
            int i = 0;
            SqlParameter[] parameters = new SqlParameter[3];
            // The array is filled through the i++ counter, so its size of 3 must match the number
            // of assignments.
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", System.Data.SqlDbType.UniqueIdentifier, pInstitution.Id);
            // The date goes through getParameterValue here, while ListByDateAndOwner sends its
            // date directly.
            parameters[i++] = SqlHelper.createSqlParameter("@DATE", System.Data.SqlDbType.DateTime, getParameterValue(pDate));
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0090_USER", System.Data.SqlDbType.UniqueIdentifier, pUser.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0651_TOINSTANCE_FindByDateAndInstitution", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // No rows gives an empty list, not null.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return vos;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TOtemplateInstanceVO vo = new TOtemplateInstanceVO();
                populateVO(vo, dr, true);
                // The second mapper fills the template VO that populateVO created from the row's
                // template id column, so the row must carry that id for vo.TOtemplate to be set
                // before this call.
                TOtemplateDO.Instance.populateVO(vo.TOtemplate, dr);
                vos.Add(vo);
            }
            return vos;
        }

        /// <summary>
        /// Same pattern as FindByDateAndInstitution but keyed by owner and date, without filling
        /// the template from the row.
        /// </summary>
        public List<TOtemplateInstanceVO> ListByDateAndOwner(DateTime pDate, UserVO pUser)
        {
            List<TOtemplateInstanceVO> vos = new List<TOtemplateInstanceVO>();
            int i = 0;
            SqlParameter[] parameters = new SqlParameter[2];
            // The date is passed as is, with no getParameterValue mapping.
            parameters[i++] = SqlHelper.createSqlParameter("@DATE", System.Data.SqlDbType.DateTime, pDate);
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0090_USER", System.Data.SqlDbType.UniqueIdentifier, pUser.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0651_TOINSTANCE_FindByDateAndOwner", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return vos;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TOtemplateInstanceVO vo = new TOtemplateInstanceVO();
                populateVO(vo, dr, true);
                vos.Add(vo);
            }
            return vos;
        }

        /// <summary>
        /// Deletes one instance by id, recording the change user. The boolean is always true when
        /// the procedure call completes.
        /// </summary>
        public bool Delete(TOtemplateInstanceVO pTempInstance, UserVO pChangeUser)
        {
            int i = 0;
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0651", System.Data.SqlDbType.UniqueIdentifier, pTempInstance.Id);
            // An empty login name is sent as null, as in SaveValue.
            parameters[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", System.Data.SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            SqlHelper.ExecuteNonQuery("proc_T0651_TOINSTANCE_delete", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // A failure in the procedure surfaces as an exception, not as a false return.
            return true;
        }

        /// <summary>
        /// Returns the sum the procedure computes for this instance and key, or 0 when there is no
        /// table, no row, or a null value. For example, a first cell of 125.50 gives 125.50m, while
        /// an empty result gives 0.
        /// </summary>
        public decimal GetPriceSumByKey(TOtemplateInstanceVO pTOtemplateInstanceVO, string pKey)
        {
            int i = 0;
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0651_TOINSTANCE", System.Data.SqlDbType.UniqueIdentifier, pTOtemplateInstanceVO.Id);
            // The key parameter is capped at NVarChar 20.
            parameters[i++] = SqlHelper.createSqlParameter("@KEY_0023", System.Data.SqlDbType.NVarChar, 20, pKey);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0651_TOINSTANCE_GetPriceSumByKey", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Guards both no result set and an empty one, each of which yields 0 through the else
            // branch.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {

                // A SUM over no matching rows comes back as DB null, which this maps to 0.
                if (ds.Tables[0].Rows[0][0] == DBNull.Value)
                {
                    return 0;
                }
                else
                {
                    // Unboxing needs the first column to be a SQL decimal or numeric; a float or
                    // int result would throw InvalidCastException.
                    return (decimal)ds.Tables[0].Rows[0][0];
                }
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Lists every instance in the given state, each as a fully loaded new VO.
        /// </summary>
        public List<TOtemplateInstanceVO> ListForState(Guid pStateId)
        {
            List<TOtemplateInstanceVO> tois = new List<TOtemplateInstanceVO>();
            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_STATE", System.Data.SqlDbType.UniqueIdentifier, pStateId));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0651_TOINSTANCE_List_for_state", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Only a missing result set returns early; an empty table simply produces no loop
            // iterations and the same empty list.
            if (ds.Tables.Count == 0)
            {
                return tois;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TOtemplateInstanceVO toi = new TOtemplateInstanceVO();
                populateVO(toi, dr, true);
                tois.Add(toi);
            }

            return tois;
        }

        /// <summary>
        /// Lists instances the procedure matches against the search text, each as a fully loaded
        /// new VO.
        /// </summary>
        public List<TOtemplateInstanceVO> ListForTONumberORInstName(string searchParam)
        {
            List<TOtemplateInstanceVO> tois = new List<TOtemplateInstanceVO>();
            List<SqlParameter> parameters = new List<SqlParameter>();

            // The search text is passed with no explicit size; how it matches order numbers or
            // names is decided inside the procedure.
            parameters.Add(SqlHelper.createSqlParameter("@TOSearch", System.Data.SqlDbType.NVarChar, searchParam));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0651_TOINSTANCE_search_TOnumber_and_institutionName", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // As in ListForState, an empty first table also ends with an empty list.
            if (ds.Tables.Count == 0)
            {
                return tois;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TOtemplateInstanceVO toi = new TOtemplateInstanceVO();
                populateVO(toi, dr, true);
                tois.Add(toi);

            }

            return tois;
        }

        /// <summary>
        /// Asks the procedure for candidate parent instances within an age limit, optionally
        /// counting working days only, from the given date and for the given institution, state
        /// types, types and template. The DataSet is returned unmapped for the caller to read.
        /// </summary>
        public DataSet SearchForAvailableParent(int pMaxAgeOfParent, bool pOnlyWorkingDays, DateTime pDateTime, InstitutionVO institutionVO, List<TOtemplateInstanceStateTypeVO> stateTypeKeys, List<TOtemplateFSMTypeVO> toTypeKeys, TOtemplateVO template)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@MAX_PARENT_AGE", System.Data.SqlDbType.Int, pMaxAgeOfParent));
            parameters.Add(SqlHelper.createSqlParameter("@ONLY_WORKING_DAYS", System.Data.SqlDbType.Bit, pOnlyWorkingDays));
            parameters.Add(SqlHelper.createSqlParameter("@DATE_FROM", System.Data.SqlDbType.DateTime, pDateTime));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(institutionVO)));
            // Both key lists are flattened into NVarChar id strings by BaseDO.buildIdListSQL.
            parameters.Add(SqlHelper.createSqlParameter("@STATE_TYPE_IDS", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(stateTypeKeys)));
            parameters.Add(SqlHelper.createSqlParameter("@TO_TYPE_IDS", System.Data.SqlDbType.NVarChar, BaseDO.buildIdListSQL(toTypeKeys)));
            parameters.Add(SqlHelper.createSqlParameter("@TO_TEMPLATE", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(template)));

            // Uses the shared COMMAND_TIMEOUT, unlike Search.
            return SqlHelper.ExecuteDataset("proc_T0651_TOINSTANCE_searchForParents", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Maps each row of the procedure's first table into a ProposedAmount for the institution;
        /// no result set gives an empty list.
        /// </summary>
        public List<ProposedAmount> GetProposedAmounts(InstitutionVO institution)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(institution)));
            var ds = SqlHelper.ExecuteDataset("proc_T0651_TOINSTANCE_getProposedAmounts", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            var res = new List<ProposedAmount>();
            // The null and table-count guards mean an absent result set returns an empty list
            // instead of throwing.
            if (ds != null && ds.Tables.Count > 0)
            {
                // ProductId is parsed from the column text, so a DB null there throws. AMOUNT that
                // is null gives "" and thus a null Amount, and Convert.ToInt32 rounds half to
                // even, so 12.5 becomes 12. Color.FromName with an unrecognised name gives a named
                // color whose ARGB is zero. IsProposed and IsZeroSale are true only when the text
                // is exactly "1".
                res.AddRange(ds.Tables[0].Rows.Cast<DataRow>().Select(row => new ProposedAmount
                {
                    ProductId = new Guid(row["ID_0600_PRODUCT"].ToString()),
                    Amount = row["AMOUNT"] == null || string.IsNullOrEmpty(row["AMOUNT"].ToString()) ? null : Convert.ToInt32(row["AMOUNT"]),
                    Color = Color.FromName(row["COLOR"].ToString()),
                    Message = row["MESSAGE"].ToString(),
                    IsProposed = row["IS_PROPOSED"].ToString().Equals("1"),
                    IsZeroSale =
                        row["IS_ZEROSALE"].ToString().Equals("1")
                }));
            }
            // The list is never null, only possibly empty.
            return res;
        }

        /// <summary>
        /// Gets the list of distributor e-mails used on transfer orders for the chosen distributor
        /// </summary>
        public List<string> ListAllDistributorsUsedEmailAddressesOnTO(DistributorVO selectedDistributor)
        {
            // The distributor id goes through getParameterValue, so a null selectedDistributor is
            // handled by that helper rather than by a direct Id read.
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTOR", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(selectedDistributor)));
            var ds = SqlHelper.ExecuteDataset("proc_T0651_TOINSTANCE_list_all_dist_emails_for_distributor", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            var res = new List<string>();
            if (ds != null && ds.Tables.Count > 0)
            {
                // A null email becomes "" because DBNull formats as an empty string, so the list
                // can hold empty entries and repeats, depending on what the procedure returns.
                res.AddRange(ds.Tables[0].Rows.Cast<DataRow>().Select(row => row["EMAIL_0651"].ToString()));
            }
            return res;
        }

        /// <summary>
        /// Returns the pharmacist names the procedure lists for an institution and person type key,
        /// as plain strings.
        /// </summary>
        public List<string> GetPharmacistForInstitution(Guid pInstitutionID, string personTypeKey)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pInstitutionID)));
            // The person type key is capped at NVarChar 20, the same size as the key in
            // GetPriceSumByKey.
            parameters.Add(SqlHelper.createSqlParameter("@PERSON_TYPEKEY", System.Data.SqlDbType.NVarChar, 20, personTypeKey));
            var ds = SqlHelper.ExecuteDataset("proc_T0651_TOINSTANCE_list_pharmacist", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            var res = new List<string>();
            if (ds != null && ds.Tables.Count > 0)
            {
                // A DB null name turns into "" here, in the same way as the email list above.
                res.AddRange(ds.Tables[0].Rows.Cast<DataRow>().Select(row => row["PHARMACISTNAME_0651"].ToString()));
            }
            return res;
        }
    }
}
