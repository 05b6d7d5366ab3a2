/*
 * Maps rows of the T5010_DISTRIBUTOR table onto DistributorVO objects within the generic base
 * class, which gets the table number and name from the overridden properties. PopulateColumn takes
 * one column name with its value and writes it into the matching property, so a row is loaded by
 * calling it once for each column. Related records (institution, parent distributor, distributor
 * type) are held as value objects that carry only an Id.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Data.Sql
{
	/// <summary> 
	/// Класс за достъп до базата данни позволяващ зареждане/записване на VO клас. 
	/// Съхранява се в таблица: T5010_DISTRIBUTOR. 
	/// </summary> 
	public class DistributorsDO : BaseDOgeneric<DistributorsDO, DistributorVO>
	{
		#region Overrides of BaseDOgeneric<DistributorsDO, DistributorVO>

		protected override int TableNo
		{
			get { return 620; }
		}

		protected override string TableName
		{
			get { return "T5010_DISTRIBUTOR"; }
		}

		/// <summary>
		/// Values are cast directly, so a DBNull or a value of another type throws
		/// InvalidCastException. Column names that are not listed are ignored and leave the object
		/// unchanged.
		/// </summary>
		public override void PopulateColumn(DistributorVO vo, string columnName, object value)
		{
			switch (columnName)
			{
				case "ID_5010":
					vo.Id = (Guid)value;
					break;
				case "ID_0012_INSTITUTION":
					// Institution is replaced by a fresh InstitutionVO on every call, whereas
					// Parent and DistributorType below keep an existing object and only overwrite
					// its Id.
					vo.Institution = new InstitutionVO((Guid)value);
					break;
				case "KEY_5010":
					vo.Key = (String)value;
					break;
				case "NAME_5010":
					vo.Name = (String)value;
					break;
				case "ID_5010_PARENT":
					if (vo.Parent == null) {
						vo.Parent = new DistributorVO();
					}
					vo.Parent.Id = (Guid)value;
					break;
				case "VALIDFROM_5010":
					vo.ValidFrom = (DateTime)value;
					break;
				case "VALIDTO_5010":
					vo.ValidTo = (DateTime)value;
					break;
				case "SD_VALIDFROM_5010":
					vo.SDValidFrom = (DateTime)value;
					break;
				case "SD_VALIDTO_5010":
					vo.SDValidTo = (DateTime)value;
					break;
				case "TENDER_VALIDFROM_5010":
					vo.TenderValidFrom = (DateTime)value;
					break;
				case "TENDER_VALIDTO_5010":
					vo.TenderValidTo = (DateTime)value;
					break;
				case "ID_0023_DISTRIBUTORTYPE":
					if (vo.DistributorType == null) {
						vo.DistributorType = new DistributorTypeVO();
					}
					vo.DistributorType.Id = (Guid)value;
					break;
				case "IDNO1_5010":
					vo.Idno1 = (String)value;
					break;
			}
		}

		protected override List<SqlParameter> PrepareSaveParameters(DistributorVO values)
		{
			List<SqlParameter> paramzList = new List<SqlParameter>();
			return paramzList;
		}

		#endregion

		public List<DistributorVO> ListForDistributor(Guid institutionId)
		{
			return null;
		}
	}
}
