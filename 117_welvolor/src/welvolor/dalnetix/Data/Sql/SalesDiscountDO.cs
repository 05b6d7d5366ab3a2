/*
 * Reads and writes sales discount records through the generic base class. PopulateColumn maps one
 * column name and value from a result row into a SalesDiscountVO, and PrepareSaveParameters builds
 * the SQL parameters for saving one. Three list methods run stored procedures and map each row
 * through the base PopulateVO. Numeric columns are parsed from text in the invariant culture after
 * commas are turned into dots. Related records are held as value objects that carry an Id and, for
 * product group and dynamic field, a name.
 */
using System;
using System.Linq;
using System.Data; 
using System.Collections.Generic;
using Microsoft.Data.SqlClient; 
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;


namespace welvolor.dalnetix.Data.Sql {
	/// <summary> 
	/// Класс за достъп до базата данни позволяващ зареждане/записване на VO клас. 
	/// Съхранява се в таблица: T0620_SALESDISCOUNT. 
	/// </summary> 
	public class SalesDiscountDO : BaseDOgeneric<SalesDiscountDO,SalesDiscountVO> {
		/// <summary>
		/// 620 matches the _0620 suffix in this table's column and procedure names.
		/// </summary>
		protected override int TableNo { get { return 620; } }
		protected override String TableName { get { return "SALESDISCOUNT"; } }

		
		/// <summary>
		/// Values other than the parsed numbers and dates are cast directly, so an unexpected type
		/// throws InvalidCastException. Unknown column names are ignored.
		/// </summary>
		public override void PopulateColumn(SalesDiscountVO vo, String columnName, Object value) {
		
				switch (columnName) {
				
					case "ID_0620":
						vo.Id = (Guid) value;
						break;
				
					case "ID_0607_PRODUCTGROUP":
						// The id column and NAME_0607 each create the ProductGroupVO if it is
						// missing and otherwise fill in only their own part. The object therefore
						// ends up with both Id and Name, whichever of the two columns arrives
						// first.
						if (vo.ProductGroup == null) {
							vo.ProductGroup = new ProductGroupVO((Guid) value);
							break;
						}
						vo.ProductGroup.Id = (Guid) value;
						break;
				
					case "ID_0012_INSTITUTION":
						vo.Institution = new InstitutionVO((Guid) value);
						break;
				
					case "ID_0061_DFITEM":
						// This is the same pairing as for ProductGroup, here with NAME_0061
						// supplying the Caption.
						if (vo.DynField == null) {
							vo.DynField = new DynFldItemVO((Guid) value);
							break;
						}
						vo.DynField.Id = (Guid) value;
						break;
				
					case "DFITEM_VALUE_0064":
						vo.DynFieldValue = (String) value;
						break;
				
					case "PERCENTAGE_0620":
						// Going through text lets any boxed numeric type be read, and a comma
						// decimal separator is turned into a dot for the invariant culture. For
						// example, "12,5" becomes "12.5" and parses to 12.5.
						vo.Percentage = Double.Parse(value.ToString().Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
						break;
				
					case "PRICE_0620":
						vo.Price = Decimal.Parse(value.ToString().Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
						break;
				
					case "VALIDFROM_0620":
						// Date columns go through getDateTimeValue instead of a direct cast, and
						// the result is stored as a date.
						vo.ValidFrom = getDateTimeValue(value);
						break;
				
					case "VALIDTO_0620":
						vo.ValidTo = getDateTimeValue(value);
						break;
				
					case "ID_5010_DISTRIBUTOR":
						// Unlike ProductGroup, the Distributor, Product and DiscountType objects
						// are replaced with a new object holding only the Id on each call.
						vo.Distributor = new DistributorVO((Guid) value);
						break;
				
					case "NAME_0061":
						if (vo.DynField == null) {
							vo.DynField = new DynFldItemVO();
						}
						vo.DynField.Caption = (String) value;
						break;
				
					case "NAME_0607":
						if (vo.ProductGroup == null) {
							vo.ProductGroup = new ProductGroupVO();
						}
						vo.ProductGroup.Name = (String) value;
						break;
				
					case "NAME_0620":
						vo.Name = (String) value;
						break;
				
					case "PAID_PIECES_0620":
						vo.PaidPieces = (Int32?) value;
						break;
				
					case "FREE_PIECES_0620":
						vo.FreePieces = (Int32?) value;
						break;
				
					case "DISTRIBUTOR_ACTION_CODE_0620":
						vo.DistributorActionCode = (String) value;
						break;
				
					case "DESCRIPTION_AUTOGEN":
						vo.Description = (String) value;
						break;
				
					case "ID_0600_PRODUCT":
						vo.Product = new ProductVO((Guid) value);
						break;
				
					case "ID_0023_TYPE":
						vo.DiscountType = new TypeVO((Guid) value);
						break;
				
					case "PIECES_FROM_0620":
						vo.PiecesFromLevel = (int?) value;
						break;
				
					case "VALUE_FROM_0620":
						vo.ValueFromLevel = Decimal.Parse(value.ToString().Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
						break;
				
					case "IS_CUMULATIVE_0620":
						vo.IsCumulative = getBooleanValue(value);
						break;
				
					case "CONDITIONALGROUP_PIECES_FROM_0620":
						vo.ConditionalProductGroup_PiecesFromLevel = (int?) value;
						break;
				
					case "CONDITIONALGROUP_VALUE_FROM_0620":
						vo.ConditionalProductGroup_ValueFromLevel = Decimal.Parse(value.ToString().Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
						break;
				
					case "ID_0607_PRODUCTGROUP_CONDITIONAL":
						// Only the id column fills ConditionalProductGroup; no name column for it
						// is mapped here.
						if (vo.ConditionalProductGroup == null) {
							vo.ConditionalProductGroup = new ProductGroupVO((Guid) value);
							break;
						}
						vo.ConditionalProductGroup.Id = (Guid) value;
						break;
					
					case "DFITEM_VALUE_NEGATIVE_0620":
						vo.DfItemValueNegative = getBooleanValue(value);
						break;
					
				}
}
		/// <summary>
		/// Builds one parameter per saved column, named the way the save procedure expects. Related
		/// objects and nullable values go through getParameterValue, while Percentage, Price,
		/// PaidPieces, Name and DistributorActionCode are passed as they are.
		/// </summary>
		protected override List<SqlParameter> PrepareSaveParameters(SalesDiscountVO values) {
			// @ID_0620 is InputOutput so the procedure can write an id back into the parameter.
			// FREE_PIECES depends on PAID_PIECES: with PaidPieces null and FreePieces 2, null is
			// sent for both. The string parameters are declared with sizes 4000, 50 and 500.
			List<SqlParameter> paramzList = 
				new List<SqlParameter>() {
					SqlHelper.createSqlParameter("@ID_0620", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id), 
					SqlHelper.createSqlParameter("@ID_0607_PRODUCTGROUP", SqlDbType.UniqueIdentifier, getParameterValue(values.ProductGroup)) , 
					SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, getParameterValue(values.Institution)) , 
					SqlHelper.createSqlParameter("@ID_0061_DFITEM", SqlDbType.UniqueIdentifier, getParameterValue(values.DynField)) , 
					SqlHelper.createSqlParameter("@DFITEM_VALUE_0064", SqlDbType.NVarChar, 4000, getParameterValue(values.DynFieldValue)) , 
					SqlHelper.createSqlParameter("@PERCENTAGE_0620", SqlDbType.Decimal, values.Percentage) , 
					SqlHelper.createSqlParameter("@PRICE_0620", SqlDbType.Money, values.Price) , 
					SqlHelper.createSqlParameter("@VALIDFROM_0620", SqlDbType.DateTime, getParameterValue(values.ValidFrom)) , 
					SqlHelper.createSqlParameter("@VALIDTO_0620", SqlDbType.DateTime, getParameterValue(values.ValidTo)) , 
					SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTOR", SqlDbType.UniqueIdentifier, getParameterValue(values.Distributor)), 
					SqlHelper.createSqlParameter("@PAID_PIECES_0620", SqlDbType.Int, values.PaidPieces),
					SqlHelper.createSqlParameter("@FREE_PIECES_0620", SqlDbType.Int, values.PaidPieces == null ?  null : values.FreePieces),
					SqlHelper.createSqlParameter("@DISTRIBUTOR_ACTION_CODE_0620", SqlDbType.NVarChar, 50, values.DistributorActionCode),
					SqlHelper.createSqlParameter("@NAME_0620", SqlDbType.NVarChar, 500, values.Name),
					SqlHelper.createSqlParameter("@ID_0023_TYPE", SqlDbType.UniqueIdentifier, getParameterValue(values.DiscountType)),
					SqlHelper.createSqlParameter("@PIECES_FROM_0620", SqlDbType.Int, getParameterValue(values.PiecesFromLevel)),
					SqlHelper.createSqlParameter("@VALUE_FROM_0620", SqlDbType.Money, getParameterValue(values.ValueFromLevel)),
					SqlHelper.createSqlParameter("@IS_CUMULATIVE_0620", SqlDbType.Bit, getParameterValue(values.IsCumulative)),
					SqlHelper.createSqlParameter("@CONDITIONALGROUP_PIECES_FROM_0620", SqlDbType.Int, getParameterValue(values.ConditionalProductGroup_PiecesFromLevel)),
					SqlHelper.createSqlParameter("@CONDITIONALGROUP_VALUE_FROM_0620", SqlDbType.Money, getParameterValue(values.ConditionalProductGroup_ValueFromLevel)),
					SqlHelper.createSqlParameter("@ID_0607_PRODUCTGROUP_CONDITIONAL", SqlDbType.UniqueIdentifier, getParameterValue(values.ConditionalProductGroup)),
					SqlHelper.createSqlParameter("@DFITEM_VALUE_NEGATIVE_0620", SqlDbType.Bit, getParameterValue(values.DfItemValueNegative)),

				};
			return paramzList;
		}
		/// <summary>
		/// Maps each row of the first result table through the base PopulateVO, with false as the
		/// second argument, and returns the materialized list. The second Select discards the
		/// intermediate anonymous pair.
		/// </summary>
		public List<SalesDiscountVO> ListForInstitution(Guid institutionId) {
			var paramzList = new List<SqlParameter>();
			paramzList.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, institutionId));
			return SqlHelper.ExecuteDataset("proc_T0620_SALESDISCOUNT_find_for_Institution", paramzList.ToArray())
				.Tables[0].Rows.Cast<DataRow>().Select(row => new {row, vo = PopulateVO(row,false) })
				        .Select(a => a.vo).ToList();
		}

		/// <summary>
		/// The procedure runs when this method is called, but the rows are mapped lazily. Each
		/// enumeration of the result calls PopulateVO again and yields new objects, so callers that
		/// need a stable set should materialize it.
		/// </summary>
		public IEnumerable<SalesDiscountVO> ListForDates(DateTime? validFrom, DateTime? validTo)
		{
			var param1 = SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, validFrom);
			var param2 = SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, validTo);
			return SqlHelper.ExecuteDataset("proc_T0620_SALESDISCOUNT_list_for_dates", new[] { param1, param2 })
				.Tables[0].Rows.Cast<DataRow>().Select(r => PopulateVO(r, false));
		}

		/// <summary>
		/// Applies the same date filter as ListForDates through another procedure, but maps the
		/// rows at once into a list.
		/// </summary>
		public List<SalesDiscountVO> ListWithProductForDates(DateTime? validFrom, DateTime? validTo)
		{
			var param1 = SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, validFrom);
			var param2 = SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, validTo);
			return SqlHelper.ExecuteDataset("proc_T0620_SALESDISCOUNT_list_with_product_for_dates", new[] { param1, param2 })
				.Tables[0].Rows.Cast<DataRow>().Select(row => new {row, vo = PopulateVO(row,false) })
						.Select(a => a.vo).ToList();
		}
}	
}
