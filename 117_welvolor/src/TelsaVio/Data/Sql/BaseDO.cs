/*
 * Moves entity rows between SQL Server and value objects. It maps numeric entity-type numbers to
 * value-object classes and back, fills the shared audit and validity fields of a BaseVO from
 * DataRow columns whose names end in a four-digit table suffix, and turns value objects, Guids and
 * strings into stored-procedure parameter values or quoted SQL list text. The type number found
 * for a value object decides which column suffix populateBaseValueObject accepts, and it is cached
 * per instance in typeCache. GenerateSaveSync builds an exec script for a table's save_sync
 * procedure from the current reader row, using a lazily loaded list of tables. Database calls go
 * through SqlHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Text;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql{
    /// <summary>
    /// Summary description for BaseDO. Creates and gets the vos from the sql for those queries that populates a single value object and those that populates array of value objects
    /// </summary>
    public class BaseDO{
		/// <summary>
		/// Number format used to render decimal, float and double values as SQL literals in
		/// GenerateSaveSync. It has no group separator, no currency symbol, "." as the decimal
		/// separator and 16 decimal digits, so a double 1234.5 renders as 1234.5000000000000000.
		/// </summary>
		private static readonly NumberFormatInfo CurrencyFormat;

		#region Table data

		/// <summary>
		/// The query in GetValid0001Tables runs on the first read of Value, which happens in
		/// GenerateSaveSync, and not when the type loads. With the default Lazy mode, concurrent
		/// first callers wait for a single load. If the query throws, that exception is cached and
		/// rethrown on every later read.
		/// </summary>
		private static readonly Lazy<List<string>> _tablesWithValid0001 = new Lazy<List<string>>(GetValid0001Tables);

		#endregion

		/// <summary>
		/// Runs once, before any static member is first used, so CurrencyFormat is fully set up
		/// before GenerateSaveSync formats a number.
		/// </summary>
		static BaseDO() {
			// A culture built with the constructor is not read-only, so its NumberFormat can be
			// changed below. Passing false skips user overrides from the machine's regional
			// settings, so the output does not depend on the host.
			CurrencyFormat = new CultureInfo("en-US", false).NumberFormat;
			CurrencyFormat.NumberDecimalSeparator = ".";
			CurrencyFormat.CurrencyDecimalDigits = 16;
			CurrencyFormat.CurrencyGroupSeparator = "";
			CurrencyFormat.CurrencySymbol = "";
			// The "n" format used for float and double reads NumberGroupSeparator and
			// NumberDecimalDigits. The Currency settings only affect the "C" format. Without the
			// empty group separator, 1234.5 would come out as 1,234.5..., which SQL would read as
			// two values in the argument list.
			CurrencyFormat.NumberGroupSeparator = "";
			CurrencyFormat.NumberDecimalDigits = 16;
		}

	    #region Singleton pattern

		/// <summary>
		/// Backing field for Instance, created on first read.
		/// </summary>
		private static BaseDO _instance;

		/// <summary>
		/// The constructor is public, so other instances can also exist, and each of them has its
		/// own typeCache.
		/// </summary>
		public static BaseDO Instance{
			get{
				if (_instance == null){
					_instance = new BaseDO();
					}

				return _instance;
				}
			}

		#endregion

		private static List<string> GetValid0001Tables() {
			List<string> validTables = new List<string>();

			#region Define select query

			// For proc_T0123_ABC_save_sync, the substring starts at position 6, just after the
			// 5-character "proc_", and takes the length minus 15 (5 for the prefix plus 10 for
			// "_save_sync"), which leaves T0123_ABC. The LIKE pattern writes underscores as [_]
			// because a bare _ matches any single character.
			const string commandText =
			@"select substring(o.name, 6, len(o.name)-6-9)
            from sys.parameters p
                join sys.objects o on o.object_id = p.object_id
            where o.name like 'proc[_]T%[_]%[_]save[_]sync' and p.name = '@VALIDFROM_0001'";

			#endregion

			// The using block disposes the reader even if GetString throws partway through.
			using (SqlDataReader reader = SqlHelper.ExecuteReader(commandText, null, CommandType.Text)) {
				while (reader.Read()) {
					validTables.Add(reader.GetString(0));
				}

				return validTables;
			}
		}

		#region Type cache

		/// <summary>
		/// Keyed by the runtime type of a value object. It stores null results too, so an unmapped
		/// type is not run through the long lookup again. The 300 only presizes the dictionary.
		/// </summary>
		private Dictionary<Type, object> typeCache = new Dictionary<Type, object>(300);

		#endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public BaseDO(){
            }

		#region Command helpers

		/// <summary>
		/// Timeout, in seconds, of the stored procedure calls of the derived data objects.
		/// </summary>
		protected const int COMMAND_TIMEOUT = SqlHelper.CommandTimeout;
		/// <summary>
		/// SQL_COMMAND_DEFAULT_TIMEOUT and CommandTimeout hold the same SqlHelper value as
		/// COMMAND_TIMEOUT. Only SQL_COMMAND_TIMEOUT_300_S differs, at 300 seconds.
		/// </summary>
		protected const int SQL_COMMAND_DEFAULT_TIMEOUT = SqlHelper.CommandTimeout;
		protected const int CommandTimeout = SqlHelper.CommandTimeout;
		protected const int SQL_COMMAND_TIMEOUT_300_S = 300;

		/// <summary>
		/// These overloads forward to SqlHelper unchanged, so derived data objects can build
		/// parameters without naming SqlHelper.
		/// </summary>
		protected static SqlParameter createSqlParameter(string paramName, SqlDbType paramDbType, object paramValue)
			=> SqlHelper.createSqlParameter(paramName, paramDbType, paramValue);

		protected static SqlParameter createSqlParameter(string paramName, ParameterDirection paramDirection, SqlDbType paramDbType, object paramValue)
			=> SqlHelper.createSqlParameter(paramName, paramDirection, paramDbType, paramValue);

		protected static SqlParameter createSqlParameter(string paramName, SqlDbType paramDbType, int paramSize, object paramValue)
			=> SqlHelper.createSqlParameter(paramName, paramDbType, paramSize, paramValue);

		protected static SqlParameter createSqlParameter(string paramName, ParameterDirection paramDirection, SqlDbType paramDbType, int paramSize, object paramValue)
			=> SqlHelper.createSqlParameter(paramName, paramDirection, paramDbType, paramSize, paramValue);

		protected static SqlParameter createSqlStringParameter(string paramName, int paramSize, string paramValue)
			=> SqlHelper.createSqlStringParameter(paramName, paramSize, paramValue);

		#endregion

        #region BaseVO population functions
        /// <summary>
        /// For the valueObject populates the meta fields
        /// </summary>
        /// <param name="vo">Value object being populated</param>
        /// <param name="dc">Current Data Column</param>
        /// <param name="dr">Current Data Row</param>
        protected void populateBaseValueObject(BaseVO vo, DataColumn dc, DataRow dr){
			// Goes through the cached lookup. When the type has no number, BeTypeNumber becomes 0
			// and beTypeString stays "0001", so only _0001 columns are accepted.
			object beTypeType = getBeTypeId(vo);
			string beTypeString = "0001";
			if (beTypeType != null)
			{
				vo.BeTypeNumber = (int) beTypeType;
				beTypeString = vo.BeTypeNumber.ToString("0000");
			}
			else
			{
				vo.BeTypeNumber = 0;
			}
			
			// cut off the table number suffix
			string columnName = dc.ColumnName;
            // Example for PersonVO, whose number is 10, giving "0010". "FLAG_0010" and "FLAG_0001"
            // both become "FLAG". "NAME_0010" becomes "NAME" and falls to the default case.
            // "FLAG_0042" returns here untouched. Removing 5 characters drops the underscore and
            // the four digits.
            if(columnName.EndsWith("_0001", StringComparison.Ordinal) || columnName.EndsWith("_"+ beTypeString, StringComparison.Ordinal)){
                columnName = columnName.Substring(0, columnName.Length - 5);
                }
            else{
                return;
                }

            switch (columnName)
            {
                case "FLAG":
                    vo.Flag = dr[dc].ToString();
                    break;
                case "VALIDFROM":
                    // Only the exact VALIDFROM_0001 column is read. A VALIDFROM_0010 column is
                    // also stripped to VALIDFROM but is ignored here; populateValidity handles
                    // other suffixes.
                    if (dc.ColumnName.Equals("VALIDFROM_0001"))
                    {
                        // A DateTime column is cast directly; any other column type is parsed from
                        // its text. Either way the cell must hold a value, because a DBNull makes
                        // the cast or the parse throw.
                        if (dc.DataType == typeof(DateTime))
                            vo.ValidFrom = (DateTime)dr[dc];
                        else
                            vo.ValidFrom = DateTime.Parse(dr[dc].ToString());
                    }
                    break;
                case "VALIDTO":
                    if (dc.ColumnName.Equals("VALIDTO_0001"))
                    {
                        if (dc.DataType == typeof(DateTime))
                            vo.ValidTo = (DateTime)dr[dc];
                        else
                            vo.ValidTo = DateTime.Parse(dr[dc].ToString());
                    }
                    break;
                case "ADDUSER":
                    vo.CreatedUser = dr[dc].ToString();
                    break;
                case "ADDDATE":
                    // Same rule as the validity dates: the cell must be non-null, or the cast or
                    // parse throws.
                    vo.CreatedDate = dc.DataType == typeof(DateTime) ? (DateTime) dr[dc] : DateTime.Parse(dr[dc].ToString());
                    break;
                case "CHANGEUSER":
                    vo.ChangedUser = dr[dc].ToString();
                    break;
                case "CHANGEDATE":
                    vo.ChangedDate = dc.DataType == typeof(DateTime) ? (DateTime) dr[dc] : DateTime.Parse(dr[dc].ToString());
                    break;
                case "ORIGIN":
                    // Only the first character is passed to convertCharToOrigin, so the cell must
                    // render as a non-empty string. DBNull renders as an empty string and would
                    // throw here.
                    vo.Origin = vo.convertCharToOrigin(dr[dc].ToString()[0]);
                    break;
                default:
                break;
            }
        }

        /// <summary>
        /// Reads the validity columns for any table suffix, for example tablenum "0010" reads
        /// VALIDFROM_0010 and VALIDTO_0010. A missing column leaves the field as it was. A DBNull
        /// becomes DateTime.MinValue or DateTime.MaxValue, which getParameterValue turns back into
        /// null when the value object is saved.
        /// </summary>
        public void populateValidity(BaseVO vo, DataRow dr, string tablenum = "0001") {
			string validfromCol = "VALIDFROM_" + tablenum;
			string validtoCol = "VALIDTO_" + tablenum;

			if (dr.Table.Columns.Contains(validfromCol)) {
				vo.ValidFrom = dr[validfromCol] != DBNull.Value ? DateTime.Parse(dr[validfromCol].ToString()) : DateTime.MinValue;
			}
			if (dr.Table.Columns.Contains(validtoCol)) {
				vo.ValidTo = dr[validtoCol] != DBNull.Value ? DateTime.Parse(dr[validtoCol].ToString()) : DateTime.MaxValue;
			}
		}

		/// <summary>
		/// Populate the BaseVO fields
		/// </summary>
		/// <param name="vo">BaseVO value object being populated</param>
		/// <param name="dr">The current data row</param>
		protected void populateBaseVO(BaseVO vo, DataRow dr){
			// Every column is offered, and populateBaseValueObject returns early for any column
			// that does not end in an accepted suffix.
			for(int i=0; i<dr.Table.Columns.Count; i++){
				populateBaseValueObject(vo, dr.Table.Columns[i], dr);
				}
			}

		public object getColumnValue(DataRow dr, string column)
		{
			// A missing column and a DBNull cell both give null, so a caller cannot tell the two
			// apart.
			if (dr.Table.Columns.Contains(column) && dr[column] != DBNull.Value)
			{
				return dr[column];
			}
			return null;
		}

		/// <summary>
		/// Populate the id from the given column
		/// </summary>
		/// <param name="vo">BaseVO value object being populated</param>
		/// <param name="dr">The current data row</param>
		/// <param name="column">Column name</param>
		protected void populateId(BaseVO vo, DataRow dr, string column){
			// A missing column throws here rather than leaving Id unset. The cast below also needs
			// the cell to hold a Guid, so a DBNull throws InvalidCastException.
			if (!dr.Table.Columns.Contains(column))
			{
				throw new ApplicationException(string.Format("Cannot populate Id from column {0}", column));
			}
			vo.Id = (Guid) dr[column];
		}

		#endregion

		#region Get value object by BeType etc.

		/// <summary>
		/// Returns the value object depending on the be type number given
		/// </summary>
		/// <param name="pBeTypeId">The be type number</param>
		public BaseVO getValueObject(int pBeTypeId, Guid pId){
			// Builds an empty value object of the class mapped to the number and sets its Id; an
			// unknown number gives null. Several numbers returned by getBeTypeId have no case
			// here, for example 61, 700, 3056, 611, 612, 617, 618, 602, 604 and 5040, so a round
			// trip through both methods gives null for those.
			switch(pBeTypeId){
				case  4:
					return new ExtraDataVO(pId);

				case  6:
					return new BinaryDataVO(pId);

				case 10:
					return new PersonVO(pId);

				case 11:
					return new AddressVO(pId);

				case 12:
					return new InstitutionVO(pId);

				case 14:
					return new InstitutionUnitVO(pId);

				case 15:
					return new PositionVO(pId);

				case 17:
					return new WorkplaceVO(pId);

				case 18:
					return new welvolor.dalnetix.Core.Values.ContactHoursDayDetailsVO(pId);
				
				case 19:
					return new welvolor.dalnetix.Core.Values.CatchmentPharmacyVO(pId);

				case 64:
					return new DynFldItemVO.ItemValue(pId);

				case 70:
					return new NoteVO(pId);

				case 90:
					return new UserVO(pId);

				case 100:
					return new OrgUnitVO(pId);

				case 110:
					return new GeoUnitVO(pId);
					
				case 195:
					// PasswordExpiryVO, ActivityHistoryVO and several event and data-check types
					// get their Id through an object initializer instead of a constructor
					// argument.
					return new PasswordExpiryVO(){Id = pId};

				case 197:
					return new CharGroupVO(pId);
					
				case 198:
					return new PasswordPolicyVO(pId);
					
				case 199:
					return new PolicyCharGroupVO(pId);
					
				case 200:
					return new ActivityVO(pId);
					
				case 201:
					// The ScheduleDayVO case does not use pId, so the object comes back with its
					// default Id.
					return new ScheduleDayVO();

				case 300:
					return new StdQuestionaireVO(pId);

				case 301:
					return new StdQnrResultVO(pId);

				case 500:
					return new UpdateRequestVO(pId);

				case 1001:
					return new SpecializationVO(pId);

				case 3100:
					return new ContractVO(pId);

				case  3105:
					return new CoEntryVO(pId);

				case 3106:
					return new CoStateVO(pId);
					
				case 3700:
					return new dalnetix.Core.Values.Warehouse.WarehouseVO(pId);

				case 3710:
					return new dalnetix.Core.Values.Warehouse.WarehouseTransactionVO(pId);

				case 3711:
					return new dalnetix.Core.Values.Warehouse.WarehouseTransactionItemVO(pId);
					
				case 3730:
					return new dalnetix.Core.Values.Warehouse.WarehouseOperationVO(pId);
					
				case 9200:
					return new ChangeLogVO(pId);
					
				case 9205:
					return new ChangeLogColumnVO(pId);

				case 67:
					return new DynFldItemVO.UserItemValue(pId);


				case 103:
					return new BEOrgUnitVO(pId);

				case 113:
					return new BEGeoUnitVO(pId);

				case 120:
					return new welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigVO(pId);
				case 121:
					return new welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigOrgUnitVO(pId);
				case 122:
					return new welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigUserVO(pId);

				case  600:
					return new ProductVO(pId);

				case  601:
					return new ProductBrandVO(pId);

				case  606:
					return new welvolor.dalnetix.Core.Values.ProductPriceVO(pId);


				case  3111:
					return new welvolor.dalnetix.Core.Values.Finance.Contract.CoFieldValueVO(pId);

				case 92:
					return new welvolor.dalnetix.Core.Values.GroupVO(pId);

				case 96:
					return new welvolor.dalnetix.Core.Values.RoleVO(pId);
				case 97:
					return new welvolor.dalnetix.Core.Values.GroupRoleVO(pId);

				case 180:
					return new welvolor.dalnetix.Core.Values.AuditVO(pId);
				case 181:
					return new welvolor.dalnetix.Core.Values.AuditItemVO(pId);
				case  5010:
					return new welvolor.dalnetix.Core.Values.DistributorVO(pId);

				case 142:
					return new welvolor.dalnetix.Core.Values.UserProfileValueVO(pId);
				case 143:
					return new welvolor.dalnetix.Core.Values.UserProfileValueHistoryVO(pId);
				case 9400:
					return new welvolor.dalnetix.Core.Values.Report.StandardReportVO(pId);
				case 9401:
					return new welvolor.dalnetix.Core.Values.Report.RSSettingVO(pId);
				case 9402:
					return new welvolor.dalnetix.Core.Values.Report.ReportGroupVO(pId);
				case 9403:
					return new welvolor.dalnetix.Core.Values.Report.ReportGroupItemVO(pId);
				case 9404:
					return new welvolor.dalnetix.Core.Values.Report.ReportListVO(pId);
				case 9405:
					return new welvolor.dalnetix.Core.Values.Report.ReportListItemVO(pId);

				#region --Expense Diary--
				case 3000:
					return new DiaryVO(pId);
				case 3002:
					return new EntryVO(pId);
				case 3003:
					return new EntryTargetVO(pId);
				#endregion


				#region TransferOrders
				case 650:
					return new welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateVO(pId);
				case 651:
					return new welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateInstanceVO(pId);
				case 654:
					return new welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateInstanceStateVO(pId);
				case 652:
					return new welvolor.dalnetix.Core.Values.TransferOrder.TOitemVO(pId);
				case 653:
					return new welvolor.dalnetix.Core.Values.TransferOrder.TOValueVO(pId);
				#endregion


				#region Real time tracking
				case 3050:
					return new dalnetix.Core.Values.Tracking.TrackingDiaryVO(pId);
				case 3052:
					return new dalnetix.Core.Values.Tracking.TrackingEntryVO(pId);
				case 3053:
					return new dalnetix.Core.Values.Tracking.TrackingValueVO(pId);
				case 3054:
					return new dalnetix.Core.Values.Tracking.TrackingBalanceVO(pId);
				case 3055:
					return new dalnetix.Core.Values.Tracking.CarVO(pId);
				#endregion



				#region --Expense Diary--
				case 3015:
					return new welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDEntryTrackingEntryVO(pId);
                #endregion



				case 3116:
					return new welvolor.dalnetix.Core.Values.Finance.Contract.CoFieldGroupBoxVO(pId);
				case 3121:
					return new welvolor.dalnetix.Core.Values.Finance.Contract.CoTypeInGroupVO(pId);

				case 65:
					return new welvolor.dalnetix.Core.Values.DynFldHistoryValueVO(pId);
				#region --Warehouse--
				case  3712:
					return new dalnetix.Core.Values.Warehouse.WhTransactionTargetVO(pId);
                #endregion

				case 69:
					return new welvolor.dalnetix.Core.Values.DFGroupLastUsedVO(pId);
				#region --Activity--
					case 204:
					return new welvolor.dalnetix.Core.Values.ActivityTargetVO(pId);
				#endregion

				case 3117:
					return new welvolor.dalnetix.Core.Values.Finance.Contract.CoValueHistoryVO(pId);

				#region --Print templates--
				case 150:
					return new welvolor.dalnetix.Core.Values.PrintTemplateVO(pId);
				case 152:
					return new welvolor.dalnetix.Core.Values.PrintTemplateRoleVO(pId);
				case 3009:
					return new welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDPrintTemplateVO(pId);
                #endregion

				case 1200:
					return new welvolor.dalnetix.Core.Values.ActivityHistoryVO() { Id = pId };

				#region -----Events------
				case 220:
					return new dalnetix.Core.Values.EventManagement.EventVO(pId);
				case 225:
					return new dalnetix.Core.Values.EventManagement.EventBudgetVO() { Id = pId };
				case 226:
					return new dalnetix.Core.Values.EventManagement.EventUserGroupAssignmentVO() {Id = pId};
				case 230:
					return new dalnetix.Core.Values.EventManagement.AttendeeVO(pId);
				case 234:
					return new dalnetix.Core.Values.EventManagement.EventExpenseTargetVO() { Id = pId };
				case 235:
					return new dalnetix.Core.Values.EventManagement.EventExpenseVO(pId);
				#endregion

				#region Occupancy
				case 35:
					return new welvolor.dalnetix.Core.Values.OccupancyVO(pId);
				case 36:
					return new welvolor.dalnetix.Core.Values.UserOccupancyVO(pId);
				case 33:
					return new welvolor.dalnetix.Core.Values.TypeAssignmentVO(pId);
				#endregion

				#region DataCheck318
				case 189:
					return new Dalnetix.WinClient.DataCheck.Value.DataCheckRunVO() { Id = pId };
				case 188:
					return new Dalnetix.WinClient.DataCheck.Value.DataCheckRunItemVO() { Id = pId };
				case 187:
					return new Dalnetix.WinClient.DataCheck.Value.DataCheckRunItemDataVO() { Id = pId };
				#endregion

				#region Contract
				case 3122:
					return new welvolor.dalnetix.Core.Values.Finance.Contract.CoTypeDetailVO(pId);
				#endregion

				#region ExpenseDiaryOther
				case 3011:
					return new welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EntryCostCenterVO(pId);
				case 3805:
					return new welvolor.dalnetix.Core.Values.TargetGroupUserEditabilityVO(pId);
				case 3017:
					return new welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDPeriodOrgUnitVO(pId);
				case 123:
					return new welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigUserGroupVO(pId);
				#endregion

				#region ProductCoType
				case 615:
					return new TelsaVio.Core.Values.Finance.Contract.ProductCotypeVO(pId);
				#endregion

				#region Real time tracking
				case 3057:
					return new dalnetix.Core.Values.Tracking.TrackingBalanceATVO(pId);
				#endregion

				#region Activity
				case 208:
					return new welvolor.dalnetix.Core.Values.ActivityStateVO(pId);
				case 209:
					return new welvolor.dalnetix.Core.Values.ActivityStateLogVO(pId);
				#endregion

				#region Trial
				case 310:
					return new welvolor.dalnetix.Core.Values.Trials.ResultVO(pId);
				#endregion
				case 3130:
					return new dalnetix.Core.Values.Trials.ContractTrialResultVO(pId);

				case 613:
					return new dalnetix.Core.Values.Warehouse.ProductBatchVO(pId);

				#region Attachments
				case 3131:
					return new CoAttachmentVO(pId);
				case 171:
					return new welvolor.dalnetix.Core.Values.PersonAttachmentVO(pId);
				case 172:
					return new welvolor.dalnetix.Core.Values.InstitutionAttachmentVO(pId);
				case 173:
					return new welvolor.dalnetix.Core.Values.UserAttachmentVO(pId);
				case 3018:
					return new welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDEntryTypeUPGroupVO(pId);
				#endregion
				case 350:
					return new welvolor.dalnetix.Core.Values.CLM.PresentationVO(pId);
				case 214:
					return new welvolor.dalnetix.Core.Values.UserCyclePlanItemVO(pId);

				case 907:
					return new welvolor.dalnetix.Core.Values.HPMsgButtonResultVO(pId);
				#region Issues
				case 850:
					return new welvolor.dalnetix.Core.Values.Issues.IssueVO(pId);
				case 851:
					return new welvolor.dalnetix.Core.Values.Issues.IssueCommentVO(pId);
				case 852:
					return new welvolor.dalnetix.Core.Values.Issues.IssueLinkVO(pId);
				#endregion

				case 5011:
					return new welvolor.dalnetix.Core.Values.TransferOrders.DistributorInstitutionCodeVO(pId);
				case 620:
					return new welvolor.dalnetix.Core.Values.SalesDiscountVO(pId);
				case 621:
					return new welvolor.dalnetix.Core.Values.TransferOrder.SalesDiscountTORelVO(pId);
				case 3140:
					return new ContractCommissionVO(pId);
				case 119:
					return new welvolor.dalnetix.Core.Values.CitizenshipVO(pId);
				case 177:
					return new welvolor.dalnetix.Core.Values.TransferOrder.TOAttachmentVO(pId);
				case 174:
					return new welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDAttachmentVO(pId);
				case 179:
					return new welvolor.dalnetix.Core.Values.NoteAttachmentVO(pId);
				default:
					return null;
				}
			}

		/// <summary>
		/// Get Be type ID from type of value object
		/// </summary>
		public object getBeTypeId(Type pValueObjectType){
			// Only exact type matches count, so a subclass of a mapped class gets null. The one
			// exception is the DynFldItemVO base-type rule below. The result is a boxed int or
			// null.
			if (pValueObjectType.Equals(typeof(ExtraDataVO)))
				return 4;
			if (pValueObjectType.Equals(typeof(BinaryDataVO)))
				return 6;
			if (pValueObjectType.Equals(typeof(PersonVO)))
				return 10;
			if (pValueObjectType.Equals(typeof(AddressVO)))
				return 11;
			if (pValueObjectType.Equals(typeof(InstitutionVO)))
				return 12;
			if (pValueObjectType.Equals(typeof(InstitutionUnitVO)))
				return 14;
			if (pValueObjectType.Equals(typeof(PositionVO)))
				return 15;
			if (pValueObjectType.Equals(typeof(WorkplaceVO)))
				return 17;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.ContactHoursDayDetailsVO)))
				return 18;
			if (pValueObjectType.Equals(typeof(NoteVO)))
				return 70;

			// This check runs before the ItemValue (64) and UserItemValue (67) checks. Any type
			// whose direct base class is DynFldItemVO returns 61 here, before those later lines
			// are reached.
			if(pValueObjectType.BaseType.Equals(typeof(DynFldItemVO)))
				return 61;
			if (pValueObjectType.Equals(typeof(DynFldItemVO.ItemValue)))
				return 64;
			if (pValueObjectType.Equals(typeof(UserVO)))
				return 90;
			if (pValueObjectType.Equals(typeof(OrgUnitVO)))
				return 100;
			if (pValueObjectType.Equals(typeof(GeoUnitVO)))
				return 110;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigVO)))
				return 120;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigOrgUnitVO)))
				return 121;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigUserVO)))
				return 122;
			if (pValueObjectType.Equals(typeof(PasswordExpiryVO)))
				return 195;
			if (pValueObjectType.Equals(typeof(CharGroupVO)))
				return 197;
			if (pValueObjectType.Equals(typeof(PasswordPolicyVO)))
				return 198;
			if (pValueObjectType.Equals(typeof(PolicyCharGroupVO)))
				return 199;
			if (pValueObjectType.Equals(typeof(ActivityVO)))
				return 200;
			if (pValueObjectType.Equals(typeof(ScheduleDayVO)))
				return 201;
			if (pValueObjectType.Equals(typeof(StdQuestionaireVO)))
				return 300;
			if (pValueObjectType.Equals(typeof(StdQnrResultVO)))
				return 301;
			if (pValueObjectType.Equals(typeof(UpdateRequestVO)))
				return 500;
			if (pValueObjectType.Equals(typeof(TelsaVio.Core.Values.Finance.CostCenterVO)))
				return 700;
			if (pValueObjectType.Equals(typeof(SpecializationVO)))
				return 1001;
			#region Expense Diary
			if (pValueObjectType.Equals(typeof(DiaryVO)))
				return 3000;
			if (pValueObjectType.Equals(typeof(EntryVO)))
				return 3002;
			if (pValueObjectType.Equals(typeof(EntryTargetVO)))
				return 3003;
			#endregion
			if (pValueObjectType.Equals(typeof(ContractVO)))
				return 3100;

			if (pValueObjectType.Equals(typeof(CoEntryVO)))
				return 3105;
			if (pValueObjectType.Equals(typeof(CoStateVO)))
				return 3106;

			#region --Warehouse--
			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.Warehouse.WarehouseVO)))
				return 3700;
			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.Warehouse.WarehouseTransactionVO)))
				return 3710;
			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.Warehouse.WarehouseTransactionItemVO)))
				return 3711;
			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.Warehouse.WarehouseOperationVO)))
				return 3730;
			#endregion
			if (pValueObjectType.Equals(typeof(ChangeLogVO)))
				return 9200;
			if (pValueObjectType.Equals(typeof(ChangeLogColumnVO)))
				return 9205;

			if (pValueObjectType.Equals(typeof(DynFldItemVO.UserItemValue)))
				return 67;
			if (pValueObjectType.Equals(typeof(ProductVO)))
				return 600;
			if (pValueObjectType.Equals(typeof(ProductBrandVO)))
				return 601;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.ProductPriceVO)))
				return 606;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Finance.Contract.CoFieldValueVO)))
				return 3111;

			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.GroupVO)))
				return 92;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.RoleVO)))
				return 96;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.GroupRoleVO)))
				return 97;

			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.AuditVO)))
				return 180;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.AuditItemVO)))
				return 181;

			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.DistributorVO)))
				return 5010;

			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.UserProfileValueVO)))
				return 142;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.UserProfileValueHistoryVO)))
				return 143;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Report.StandardReportVO)))
				return 9400;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Report.RSSettingVO)))
				return 9401;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Report.ReportGroupVO)))
				return 9402;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Report.ReportGroupItemVO)))
				return 9403;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Report.ReportListVO)))
				return 9404;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Report.ReportListItemVO)))
				return 9405;

            #region TransferOrders
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateVO)))
				return 650;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateInstanceVO)))
				return 651;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateInstanceStateVO)))
				return 654;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.TransferOrder.TOitemVO)))
				return 652;
			if(pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.TransferOrder.TOValueVO)))
				return 653;
            #endregion
			#region Real time tracking
			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.Tracking.TrackingDiaryVO)))
				return 3050;
			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.Tracking.TrackingEntryVO)))
				return 3052;
			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.Tracking.TrackingValueVO)))
				return 3053;
			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.Tracking.TrackingBalanceVO)))
				return 3054;
			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.Tracking.CarVO)))
				return 3055;
			#endregion
			#region --Expense Diary--
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDEntryTrackingEntryVO)))
				return 3015;
            #endregion
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.CatchmentPharmacyVO)))
				return 19;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Finance.Contract.CoFieldGroupBoxVO)))
				return 3116;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Finance.Contract.CoTypeInGroupVO)))
				return 3121;

			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.DynFldHistoryValueVO)))
				return 65;

			#region --Warehouse--
			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.Warehouse.WhTransactionTargetVO)))
				return 3712;
            #endregion

			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.DFGroupLastUsedVO)))
				return 69;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.ActivityTargetVO)))
				return 204;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Finance.Contract.CoValueHistoryVO)))
				return 3117;
			#region --Print templates--
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.PrintTemplateVO)))
				return 150;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.PrintTemplateRoleVO)))
				return 152;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDPrintTemplateVO)))
				return 3009;
            #endregion
			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.Tracking.CarAndDriverVO)))
				return 3056;

			#region Activity history
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.ActivityHistoryVO)))
				return 1200;
			#endregion

			#region -----Events------
			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.EventManagement.EventVO)))
				return 220;
			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.EventManagement.EventBudgetVO)))
				return 225;
			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.EventManagement.EventUserGroupAssignmentVO)))
				return 226;
			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.EventManagement.AttendeeVO)))
				return 230;
			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.EventManagement.EventExpenseTargetVO)))
				return 234;
			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.EventManagement.EventExpenseVO)))
				return 235;
			#endregion

			#region Occupancy
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.OccupancyVO)))
				return 35;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.UserOccupancyVO)))
				return 36;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.TypeAssignmentVO)))
				return 33;
			#endregion

			#region DataCheck318
			if (pValueObjectType.Equals(typeof(Dalnetix.WinClient.DataCheck.Value.DataCheckRunVO)))
				return 189;
			if (pValueObjectType.Equals(typeof(Dalnetix.WinClient.DataCheck.Value.DataCheckRunItemVO)))
				return 188;
			if (pValueObjectType.Equals(typeof(Dalnetix.WinClient.DataCheck.Value.DataCheckRunItemDataVO)))
				return 187;
			#endregion
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.ProductStockVO)))
				return 611;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.ProductStockMinVO)))
				return 612;
			#region Contract
			if(pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Finance.Contract.CoTypeDetailVO)))
				return 3122;
			#endregion
			#region ExpenseDiaryOther
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EntryCostCenterVO)))
				return 3011;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.TargetGroupUserEditabilityVO)))
				return 3805;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDPeriodOrgUnitVO)))
				return 3017;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigUserGroupVO)))
				return 123;
			#endregion
			#region ProductCoType
			if (pValueObjectType.Equals(typeof(TelsaVio.Core.Values.Finance.Contract.ProductCotypeVO)))
				return 615;
			#endregion
			#region Real time tracking
			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.Tracking.TrackingBalanceATVO)))
				return 3057;
			#endregion
			#region Activity
			if(pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.ActivityStateVO)))
				return 208;
			if(pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.ActivityStateLogVO)))
				return 209;
			#endregion
			#region Trial
			if(pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Trials.ResultVO)))
				return 310;
			#endregion
			if(pValueObjectType.Equals(typeof(dalnetix.Core.Values.Trials.ContractTrialResultVO)))
				return 3130;

			if (pValueObjectType.Equals(typeof(dalnetix.Core.Values.Warehouse.ProductBatchVO)))
				return 613;

			#region Attachments
			if (pValueObjectType.Equals(typeof(CoAttachmentVO)))
				return 3131;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.PersonAttachmentVO)))
				return 171;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.InstitutionAttachmentVO)))
				return 172;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.UserAttachmentVO)))
				return 173;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDEntryTypeUPGroupVO)))
				return 3018;
            #endregion
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.CLM.PresentationVO)))
				return 350;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.UserCyclePlanItemVO)))
				return 214;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.ProductLegalEntityVO)))
				return 618;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.ProductPriceVO)))
				return 606;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.ProductGeoUnitVO)))
				return 617;

			#region MOLECULE
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.MoleculeVO)))
				return 602;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.ProductMoleculeVO)))
				return 604;
			#endregion

			#region MANUFACTURER
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.ManufacturerVO)))
				return 5040;
			#endregion
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.HPMsgButtonResultVO)))
				return 907;
			#region Issues
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Issues.IssueVO)))
				return 850;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Issues.IssueCommentVO)))
				return 851;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Issues.IssueLinkVO)))
				return 852;
			#endregion
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.TransferOrders.DistributorInstitutionCodeVO)))
				return 5011;


			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.SalesDiscountVO)))
				return 620;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.TransferOrder.SalesDiscountTORelVO)))
				return 621;
			if (pValueObjectType.Equals(typeof(TelsaVio.Core.Values.Finance.Contract.ContractCommissionVO)))
				return 3140;
			if(pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.CitizenshipVO)))
				return 119;
			if(pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.TransferOrder.TOAttachmentVO)))
				return 177;
			if(pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDAttachmentVO)))
				return 174;
			if (pValueObjectType.Equals(typeof(welvolor.dalnetix.Core.Values.NoteAttachmentVO)))
				return 179;

            // An unmapped type ends here. populateBaseValueObject treats a null as type number 0.
            return null;
			}

		/// <summary>
		/// Caching version used by populateBaseValueObject. A null value object gives null without
		/// touching the cache.
		/// </summary>
		public object getBeTypeId(IValueObject pVo)
		{
			if (ReferenceEquals(pVo, null))
			{
				return null;
			}
			Type t = pVo.GetType();
			object value;
			// TryGetValue also hits for a stored null, so unmapped types are looked up only once
			// per instance.
			if (typeCache.TryGetValue(t, out value)) {
				return value;
			}
			value = getBeTypeId(t);
			typeCache[t] = value;
			return value;
		}

		#endregion

		#region Build list functions
		/// <summary>
		/// Returns the array of value objects from the list in pIdList. Eg. Get the org unit vo's from the ids
		/// </summary>
		/// <param name="pIdList">list of ids seperated by a semicolon or comma (ID1, ID2 ...ID3 )</param>
		/// <param name="pValueObjectType">The type object of the value object that is being created</param>
		protected ArrayList parseIdList(string pIdList, Type pValueObjectType){
			// Returns an empty list for null or empty input.
			ArrayList valueObjectsArray = new ArrayList();

			if(pIdList == null || pIdList.Equals("")){
				return valueObjectsArray;
				}

			// Both ';' and ',' separate entries. For example, "{a...};b..., c..." gives three
			// entries, each trimmed below; braces are allowed because the Guid constructor accepts
			// them.
			string[] idArray = pIdList.Split(";,".ToCharArray());
			for(int i=0; i<idArray.Length; i++){
				// An entry that is not a valid Guid, including the empty entry between ";;",
				// throws inside the try and is skipped silently. A type other than the four listed
				// adds nothing, so the result is an empty list.
				try{
					idArray[i] = idArray[i].Trim();

					if(pValueObjectType == typeof(OrgUnitVO))
						valueObjectsArray.Add(new OrgUnitVO(new Guid(idArray[i])));
					else if(pValueObjectType == typeof(ActivityTypeVO))
						valueObjectsArray.Add(new ActivityTypeVO(new Guid(idArray[i])));
					else if(pValueObjectType == typeof(SpecializationVO))
						valueObjectsArray.Add(new SpecializationVO(new Guid(idArray[i])));
					else if(pValueObjectType == typeof(PersonTypeVO))
						valueObjectsArray.Add(new PersonTypeVO(new Guid(idArray[i])));
					}
				catch{}
				}
			return valueObjectsArray;
			}


		/// <summary>
		/// Builds a string with ids from value object array seperated by ;
		/// </summary>
		protected string buildIdList(ArrayList pValueObjectsArray){
			// Builds text such as "{id1};{id2}". Every element must be an IValueObject, or the
			// foreach cast throws. The braced form parses back through parseIdList.
			string returnValue = "";

			foreach(IValueObject vo in pValueObjectsArray){
				returnValue += (returnValue.Equals("") ? "" : ";") + "{" + vo.Id.ToString() + "}";
				}

			return returnValue;
			}

        /// <summary>
        /// Builds a comma-separated list of SQL string literals, for example "'A','O''B'". Each
        /// item contributes pProperty's value if it has one, and otherwise its own ToString().
        /// </summary>
        protected string buildIdList(IEnumerable pList, string pProperty) {
            if (pList == null) {
                return null;
                }
            string returnValue = "";
			PropertyInfo valueProperty = null;

            foreach (object value in pList) {
                string idValue = value.ToString();
                if (pProperty != null) {
                    object valuePropValue = null;

                    // The PropertyInfo is looked up once, from the first item, and reused for all
                    // items. If an item of another type makes GetValue throw, the error is
                    // swallowed and that item falls back to its ToString() text.
                    if (valueProperty == null) {
                        try {
                            valueProperty = value.GetType().GetProperty(pProperty);
                            }
                        catch (Exception) {}
                        }
                    if (valueProperty != null) {
                        try {
                            valuePropValue = valueProperty.GetValue(value, null);
                            }
                        catch (Exception) {}
                        }
                    if (valuePropValue != null) {
                        idValue = valuePropValue.ToString();
                        }
                    }

                // Doubling each apostrophe keeps the quoted literal intact, so O'B becomes 'O''B'.
                returnValue += (returnValue.Equals("") ? "" : ",") + "'" + idValue?.Replace("'", "''") + "'";
				}
            // An empty input gives null, not an empty string, so callers must check for null
            // before placing the result in an IN (...) clause.
            return returnValue.Equals("") ? null : returnValue;
            }
		protected string buildIdListSQL(ArrayList list)
		{
			// Cast throws InvalidCastException for any element that is not an IValueObject. An
			// empty list gives null because isStrict is false.
			return (list == null) ? null : buildIdListSQL(list.Cast<IValueObject>(), false);
		}

		public static string BuildList(IEnumerable<object> values)
		{
			// Every value is quoted, numbers included, and a null element becomes ''. An empty
			// sequence gives an empty string.
			return string.Join(",", values.Select(v => $"'{v?.ToString()?.Replace("'", "''")}'"));
		} 

		protected static string buildIdListSQL<T>(IEnumerable<T> pValueObjectsArray, bool isStrict = false) where T: IValueObject {
			if (pValueObjectsArray == null) {
				return null;
				}

			// Null value objects are dropped before their Ids are taken.
			return buildIdListSQL(pValueObjectsArray.Where(q => q != null).Select(vo => vo.Id), isStrict);
			}

		protected static string buildIdListSQL(IEnumerable<Guid> pGuids, bool isStrict = false) {
			if (pGuids == null) {
				return null;
				}

			// With isStrict set, an empty input gives the quoted Guid.Empty, so the caller always
			// has a syntactically valid IN (...) list. Without isStrict, the caller gets null and
			// must handle it.
			if (!pGuids.Any()) {
				return isStrict ? $"'{Guid.Empty}'" : null;
				}

			// Two Ids give "'id1','id2'", with no spaces. The empty-string test decides whether a
			// comma is needed before each Id.
			return pGuids.Aggregate(string.Empty, (current, id) => $"{current + (current == string.Empty ? "" : ",")}'{id}'");
			}

		/// <summary>
		/// A null argument throws NullReferenceException. Only the exact empty string becomes null;
		/// whitespace such as " " is passed through.
		/// </summary>
		protected object nullIfBlank(string pValue){
			if(pValue.Equals("")){
				return null;
				}
			return pValue;
			}

		/// <summary>
		/// Translate BaseVO type values to their ID before sending to the SP
		/// </summary>
		public static object getParameterValue(object pValue){
			// Translate null to nothing
			if(pValue == null){
				return null;
				}

			// A value object is sent as its Id, and an empty Id becomes null, so an unsaved
			// reference is stored as a database NULL.
			if (pValue is IValueObject) {
				return !((IValueObject)pValue).Id.Equals(Guid.Empty) ? ((IValueObject)pValue).Id : null;
				}

			if (pValue.GetType().Equals(typeof(Guid)))
			{
				if (((Guid)pValue).Equals(Guid.Empty))
				{
					return null;
				}
			}

			if (pValue.GetType().Equals(typeof(double)))
			{
				// Double.Equals treats NaN as equal to NaN, unlike ==, which is why this
				// comparison actually catches NaN.
				if (((double)pValue).Equals(double.NaN))
				{
					return null;
				}
			}
			// A double? that holds a value is boxed as a plain double, so this test matches the
			// same values as the check above.
			if (pValue is double?)
			{
				if (((double?)pValue).Equals(double.NaN))
				{
					return null;
				}
			}
			if (pValue is decimal?)
			{
				if (((decimal?)pValue).Equals(null))
				{
					return null;
				}
			}
			// Only the exact empty string becomes null; whitespace strings are sent as they are.
			if (pValue.GetType().Equals(typeof(string)) || pValue.GetType().Equals(typeof(String)))
			{
				if (pValue.ToString().Equals(""))
				{
					return null;
				}
			}
			if (pValue.GetType().Equals(typeof(DateTime)))
			{
				// DateTime.MinValue and DateTime.MaxValue stand for open validity bounds, as set
				// by populateValidity on DBNull, so both are sent as NULL.
				if (((DateTime)pValue).Equals(DateTime.MinValue))
				{
					return null;
				}
				if (((DateTime)pValue).Equals(DateTime.MaxValue))
				{
					return null;
				}
			}
			if (pValue is DateTime?)
			{
				if (((DateTime?)pValue).Equals(DateTime.MinValue))
				{
					return null;
				}
				if (((DateTime?)pValue).Equals(DateTime.MaxValue))
				{
					return null;
				}
			}
			// Every other value, including 0, false and enums, is returned unchanged.
			return pValue;
		}

		protected static string doubleAnyApostrophe(string valueString)
		{
			if (valueString.Length == 0)
			{
				return valueString;
			}
			// Trace for "it's": the quote is found at index 2 and an extra quote is inserted,
			// giving "it''s". The index then moves 2 ahead to 4, past both quotes, so the inserted
			// quote is not found again, and the search returns -1. An empty string returns early;
			// a null argument throws at Length.
			for (var idx = valueString.IndexOf("'"); idx != -1; idx += 2, idx = valueString.IndexOf("'", idx))
			{
				valueString = valueString.Insert(idx, "'");
			}
			return valueString;
		}

		#endregion

		public virtual bool delete(IValueObject pVO, UserVO pChangeUser)
		{
			// A null value object or an empty Id returns false without any database call.
			if (ReferenceEquals(null, pVO)  || pVO.Id == Guid.Empty)
				{
				return false;
				}

			#region Parameters and query

			int parameterPos = 0;
            SqlParameter[] parameterList = new SqlParameter[2];
            parameterList[parameterPos++] = SqlHelper.createSqlParameter("@ID_0001", SqlDbType.UniqueIdentifier, pVO.Id);
            // pChangeUser must not be null. An empty login name is sent as NULL through the
            // parameter value.
            parameterList[parameterPos++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
			// The procedure name marks this as a logical delete keyed on @ID_0001. Any exception
			// from the call propagates, so reaching the return means the call completed.
			SqlHelper.ExecuteNonQuery("proc_T0001_BE_delete_logical", parameterList, CommandType.StoredProcedure);
			#endregion
			return true;
			}

		/// <summary>
		/// Updates value object with audit fields
		/// </summary>
		protected void updateAfterSave(BaseVO pVo, Guid pId, UserVO pChangeUser){
			// The creator fields are set only for new objects, and they use the local clock, not
			// the database time. Created and changed dates come from two separate DateTime.Now
			// reads, so they can differ slightly.
			if (pVo.IsNew) {
				pVo.CreatedUser = pChangeUser.LoginName;
				pVo.CreatedDate = DateTime.Now;
				}
			pVo.Id = pId;
			pVo.ChangedUser = pChangeUser.LoginName;
			pVo.ChangedDate = DateTime.Now;
			// Marks the object as loaded, so it counts as in step with the saved row.
			pVo.IsLoaded = true;
		}

		protected string buildIdList(IValueObject[] pVO){
			// Unlike the ArrayList overload, this one writes the Ids without braces and skips null
			// entries.
			string returnValue = "";

			foreach(IValueObject vo in pVO){
				if(!ReferenceEquals(null, vo))
					returnValue += (returnValue.Equals("") ? "" : ";") + vo.Id.ToString();
				}

			return returnValue;
			}

		public static string GenerateSaveSync(SqlDataReader reader, string tableName, string[] syncParams)
		{
			// tableName must look like "T" plus four digits, for example "T0123_ABC". Substring(1,
			// 4) takes "0123", giving the alias "_0123". A name shorter than 5 characters throws
			// here.
			string flagsAlias = "_" + tableName.Substring(1, 4);
			List<string> columnsWithFlagsSuffix = new List<string>
			{
				"ADDDATE" + flagsAlias,
				"ADDUSER" + flagsAlias,
				"CHANGEDATE" + flagsAlias,
				"CHANGEUSER" + flagsAlias,
				"FLAG" + flagsAlias,
				"ORIGIN" + flagsAlias
			};
			
			// Validity columns are renamed to the _0001 suffix only for tables whose save_sync
			// procedure declares @VALIDFROM_0001. Otherwise they keep the table suffix, like any
			// ordinary column.
			if (_tablesWithValid0001.Value.Contains(tableName))
			{
				columnsWithFlagsSuffix.Add("VALIDFROM" + flagsAlias);
				columnsWithFlagsSuffix.Add("VALIDTO" + flagsAlias);
			}
			
			string geographyDeclaration = null;
			StringBuilder sb = new StringBuilder();
			// syncParams[i] must name the column at reader index i. Values come from the reader's
			// current row, so the caller must have called Read beforehand.
			for (int i = 0; i < syncParams.Length; i++){
				try{
					if (i > 0){
						sb.Append(",");
						}
					sb.Append(" @");
					// With alias "_0123", "CHANGEUSER_0123" is written as " @CHANGEUSER_0001=".
					// "NAME_0123" is not in the audit list and stays " @NAME_0123=".
					sb.Append(columnsWithFlagsSuffix.Contains(syncParams[i]) ? syncParams[i].Replace(flagsAlias, "_0001") : syncParams[i]);
					sb.Append("=");

					// Geography columns are detected by their SQL type name, because the value
					// cannot be written as a plain literal.
					if (reader.GetDataTypeName(i).EndsWith("sys.geography"))
					{
						NetTopologySuite.Geometries.Point geographyPoint = SqlHelper.ReadGeographyColumn(reader, i);

						if (geographyPoint == null)
						{
							sb.Append("null");
						}
						else
						{
							string parameterName = "@" + reader.GetName(i);
							// geography::Point takes latitude, then longitude, then SRID, so Y
							// comes before X. SRID 4326 is WGS 84. The invariant culture keeps "."
							// as the decimal separator. The variable takes the column's name, for
							// example @LOCATION_0123, and its declare statement is collected for
							// the top of the script.
							geographyDeclaration += $"declare {parameterName} geography = geography::Point({geographyPoint.Y.ToString(CultureInfo.InvariantCulture)}, " +
								$"{geographyPoint.X.ToString(CultureInfo.InvariantCulture)}, 4326);";
							sb.Append(parameterName);
						}

					}
					else if(reader[i].Equals(DBNull.Value)){
						sb.Append("null");
						}
					else
					{
						Type readerValueType = reader[i].GetType();
						if (readerValueType.Equals(typeof(String)))
						{
							// The N prefix keeps Unicode text, and doubled apostrophes keep the
							// literal closed, so O'B becomes N'O''B'.
							sb.Append("N'").Append(reader[i].ToString().Replace("'", "''")).Append("'");
						}
						else if (readerValueType.Equals(typeof(Guid)))
						{
							sb.Append("'").Append(reader[i].ToString().Replace("'", "''")).Append("'");
						}
						else if (readerValueType.Equals(typeof(DateTime)))
						{
							// A fixed month-first format with milliseconds and the invariant
							// culture keeps the literal the same on every host. For example, 5
							// March 2020 14:07:09.25 becomes '03/05/2020 14:07:09.250'.
							sb.Append("'").Append(((DateTime) reader[i]).ToString("MM/dd/yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture)).Append("'");
						}
						else if (readerValueType.Equals(typeof(bool)))
						{
							// bit values are written as 1 or 0.
							sb.Append(((bool) reader[i]) ? "1" : "0");
						}
						else if (readerValueType.Equals(typeof(byte[])))
						{
							sb.Append("0x");
							byte[] data = (byte[]) reader[i];
							for (int j = 0; j < data.Length; j++)
							{
								// Each byte is padded to two hex digits, so {0x0A, 0xFF} becomes
								// 0x0AFF. An empty array gives just 0x.
								sb.Append((data[j].ToString("X").Length == 1 ? "0" : "") + data[j].ToString("X"));
							}
						}
						else if (readerValueType.Equals(typeof(decimal)))
						{
							// Decimals are written in full with CurrencyFormat, so no digits are
							// lost and no separators that SQL would misread appear.
							sb.Append(((decimal) reader[i]).ToString(CurrencyFormat));
						}
						else if (readerValueType.Equals(typeof(float)))
						{
							// float is widened to double and written the same way as double, with
							// 16 decimals and no group separator, as set up in CurrencyFormat.
							sb.Append(Convert.ToDouble(reader[i]).ToString("n", CurrencyFormat));
						}
						else if (readerValueType.Equals(typeof(double)))
						{
							sb.Append(Convert.ToDouble(reader[i]).ToString("n", CurrencyFormat));
						}
						else
						{
							// Other types, such as integers, are written with their plain
							// ToString() text.
							sb.Append(reader[i].ToString());
						}
					}
				}
				catch(Exception e){
					// Building the message reads reader[i] again, which can fail the same way. The
					// inner try falls back to a message built only from the index and table name.
					// The error is logged, then rethrown wrapped, so one bad column aborts the
					// whole script.
					string message;
					try {
						message = "Error on: Reader value" + reader[i] + ", Column name" + reader.GetName(i);
					}
					catch
					{
						message = $"Can't get reader value for column {i} at table {tableName}";
					}
					Serilog.Log.Error(e, message);
					throw new Exception(message, e);
				}
			}
			// When no geography column was seen, geographyDeclaration is null and prints as empty.
			// The declares sit in the same batch as the exec because a T-SQL variable only lives
			// until the batch ends. go is a batch separator read by client tools, not a T-SQL
			// statement.
			var sql = $"{geographyDeclaration}\r\n"+
				$"exec proc_{tableName}_save_sync "+ sb +"\r\n"+
                "go\r\n";
			return sql;
		}

		/// <summary>
		/// Get the entity types that have a client sync order, sorted by that order
		/// </summary>
		public List<welvolor.dalnetix.Core.Values.BeTypeVO> ListBeTypesForClientSync()
		{
			// Works on the list returned by ListBeTypes, and passes its null result through.
			List<welvolor.dalnetix.Core.Values.BeTypeVO> entityList = ListBeTypes();
			if (entityList == null)
			{
				return null;
			}
			// The index moves forward only when an entry is kept, because RemoveAt shifts the next
			// entry into position i.
			for (int i = 0; i < entityList.Count; ){
				if (entityList[i].SyncFromClientOrder == null){
					entityList.RemoveAt(i);
				}
				else{
					i++;
				}
			}
			// Sorts in ascending order. List.Sort is not stable, so entries with equal order
			// values can come back in any relative order.
			entityList.Sort((a, b) => a.SyncFromClientOrder.Value.CompareTo(b.SyncFromClientOrder.Value));
            return entityList;
		}

		/// <summary>
		/// Get the list of entity types with their dependencies
		/// </summary>
		public List<welvolor.dalnetix.Core.Values.BeTypeVO> ListBeTypes()
		{
			// An empty result set gives null rather than an empty list, so callers must check for
			// null.
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0002_BETYPE_list", null, CommandType.StoredProcedure);
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
			{
				return null;
			}
			List<welvolor.dalnetix.Core.Values.BeTypeVO> result = new List<welvolor.dalnetix.Core.Values.BeTypeVO>();

			foreach (DataRow dataRow in ds.Tables[0].Rows)
			{
				result.Add(populateBeTypeVO(dataRow));
			}
			return result;
		}

		private static welvolor.dalnetix.Core.Values.BeTypeVO populateBeTypeVO(DataRow row) {
			welvolor.dalnetix.Core.Values.BeTypeVO bevo = new welvolor.dalnetix.Core.Values.BeTypeVO();

			foreach (DataColumn dc in row.Table.Columns)
			{
				// DBNull columns are skipped, so those properties keep their defaults; for
				// example, SyncFromClientOrder stays null, which drops the type from
				// ListBeTypesForClientSync.
				if (row[dc] != DBNull.Value){
					switch(dc.ColumnName){
						case "ID_0002":
							// The cast needs an int column; another integer width would throw
							// InvalidCastException.
							bevo.Id = (int)row[dc];
							break;
						case "KEY_0002":
							bevo.Key = row[dc].ToString();
							break;
						case "NAME_0002":
							bevo.Name = row[dc].ToString();
							break;
						case "SYNCFROMCLIENTORDER_0002":
							bevo.SyncFromClientOrder = (int)row[dc];
							break;
						case "DEPENDENTGROUP_0002":
							if (string.IsNullOrEmpty(row[dc].ToString())){
								break;
							}
							// Collects the other rows in the same dependent group, matched
							// case-insensitively. Example: A (id 5, group "X", order 3), B (id 7,
							// group "x", order 1) and C (id 9, group "X", order DBNull). For A,
							// the dictionary is {7:1, 9:0}, so DependentEntities is [9, 7]. Every
							// row scans the whole table, so the cost grows with the square of the
							// row count.
							Dictionary<int, int> dic = new Dictionary<int, int>();
							foreach (DataRow futureId in row.Table.Rows)
							{
								if (futureId[dc] != DBNull.Value && !string.IsNullOrEmpty(futureId[dc].ToString()) && !futureId.Equals(row) && futureId[dc].ToString().Equals(row[dc].ToString(), StringComparison.OrdinalIgnoreCase))
								{
									// A missing order counts as 0 and sorts first. Two rows with
									// the same ID_0002 in one group make Add throw.
									dic.Add((int)futureId["ID_0002"], futureId["SYNCFROMCLIENTORDER_0002"] == DBNull.Value ? 0 : (int)futureId["SYNCFROMCLIENTORDER_0002"]);
								}
							}
							bevo.DependentEntities = dic.OrderBy(q => q.Value).Select(q => q.Key).ToList();
							break;
						default:
							break;
					}
				}
			}
			return bevo;
		}
		/// <summary>
		/// Accepts a bool, an int 1 (any other int is false), or the strings "1"/"0". Any other
		/// string is parsed case-insensitively, so "TRUE" is true and "yes" is false. A long 1 or a
		/// DBNull gives false, because only these exact types are tested.
		/// </summary>
		protected bool getBooleanValue(object pDataCell)
		{
			if (pDataCell is not null)
			{
				if(pDataCell is bool b)
				{
					return b;
				}
				if (pDataCell is int i)
				{
					return i == 1;
				}
				if (pDataCell is string str)
				{
					return str switch
					{
						"1" => true,
						"0" => false,
						_ => bool.TryParse(str, out bool result) && result,
					};
				}
			}
			return false;
		}
		/// <summary>
		/// A DateTime is returned as it is. Any other value is parsed from its text using the
		/// current culture, and failure gives DateTime.MinValue. A DBNull renders as an empty
		/// string, so it also gives MinValue, which getParameterValue later sends as NULL.
		/// </summary>
		protected DateTime getDateTimeValue(object pDataCell)
		{
			if (pDataCell is not null)
			{
				if(pDataCell is DateTime d)
				{
					return d;
				}
				if (!DateTime.TryParse(pDataCell.ToString(), out DateTime dt))
				{
					return DateTime.MinValue;
				}
				return dt;
			}
			return DateTime.MinValue;
		}

		internal string buildList(List<string> pList, char pSeparator)
		{
			// Joins with no quoting, so a separator inside an item cannot be told apart after
			// parseList.
			return string.Join(pSeparator, pList.ToArray());
		}
		internal List<string> parseList(string pString, char pSeparator)
		{
			// Keeps empty entries, so "a,,b" split on ',' gives ["a", "", "b"]. A null string
			// throws.
			return new List<string>(pString.Split(pSeparator));
		}
		/// <summary>
		/// Null input gives null.
		/// </summary>
		protected string getW3CCompliantXMLString(string pXmlData) {
			if (ReferenceEquals(null, pXmlData)) {
				return null;
				}
			// Removes numeric character references to control characters that XML 1.0 does not
			// allow: &#x0 to &#x8, B, C, E, F, and &#x10 to &#x1F. Tab, line feed and carriage
			// return are kept.
			string pattern = @"(&#[xX]([0-8bBcCeEfF]|1[0-9aAbBcCdDeEfF]);)";
			string replacement = "";
			string rgxInput = pXmlData;
			// Only hexadecimal references with one digit, or with "1" plus one digit, match.
			// "&#x0B;" and decimal forms such as "&#11;" are left in place.
			return Regex.Replace(rgxInput, pattern, replacement);
			}

		/// <summary>
		/// Splits the requested columns into two lists. DF_ columns go to configProfColList as
		/// quoted names for the config-profile lookup. Other columns are kept unless
		/// BaseVO.SearchSkippedColumns holds them. For ["NAME", "DF_COLOR"], if NAME is not
		/// skipped, the result is "NAME,GEOUNIT_IDNO2" and the out list is ["'COLOR'"].
		/// </summary>
		protected string BuildColumnListsForPersInstSearch(List<string> columnList, out List<string> configProfColList)
		{
			configProfColList = new List<string>();
			StringBuilder buidingColumnList = new StringBuilder();
			foreach (string column in columnList)
			{
				if (column.StartsWith("DF_")) //these will come from config profile tables
				{
					// Replace removes every "DF_" in the name, not only the leading one.
					string columnName = column.Replace("DF_", "");
					configProfColList.Add("'" + columnName + "'");
				}
				else if (!BaseVO.SearchSkippedColumns.Contains(column))
				{
					if (buidingColumnList.Length > 0)
						buidingColumnList.Append(",");
					buidingColumnList.Append(column);
				}
			}
			if (buidingColumnList.Length > 0)
				buidingColumnList.Append(",");
			// GEOUNIT_IDNO2 is always appended last, even when no other column is kept.
			buidingColumnList.Append("GEOUNIT_IDNO2");
			return buidingColumnList.ToString();
		}

		/// <summary>
		/// Returns true if the VO is in the database.
		/// </summary>
		public bool IsInDB(Guid pId){
			// An empty Id returns false without querying the database.
			if(pId == Guid.Empty) {
				return false;
				}

			#region Parameters and query

            int parameterPos = 0;
            SqlParameter[] parameterList = new SqlParameter[1];
            parameterList[parameterPos++] = SqlHelper.createSqlParameter("@ID_0001", SqlDbType.UniqueIdentifier, pId);
			#endregion

			// The procedure's single value must render as "True" or "False", as a bit does. A 1, a
			// 0 or a null scalar would make this line throw.
			return bool.Parse(SqlHelper.ExecuteScalar("proc_T0001_BE_exists", parameterList, CommandType.StoredProcedure).ToString());
			}

    }
}
