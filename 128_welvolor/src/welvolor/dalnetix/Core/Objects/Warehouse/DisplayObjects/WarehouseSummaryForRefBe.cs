/*
 * Flat row for one warehouse summary line. It holds org unit, user, transfer date, product
 * details, amount, price, batch, expiry and description under localized column names with display
 * formats.
 */
using welvolor.Common.Utils;
using System;
using System.ComponentModel.DataAnnotations;

namespace welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects
{
	public class WarehouseSummaryForRefBe
	{
		[DisplayNameLoc("txtOrgUnit")]
		public string OrgunitName { get; set; }

		[DisplayNameLoc("UserVO")]
		public string UserSortname { get; set; }

		[DisplayNameLoc("txtTransferDate")]
		[DisplayFormat(DataFormatString = "d")]
		public DateTime TransferDate { get; set; }

		[DisplayNameLoc("whgrdProductName")]
		public string ProductName { get; set; }

		[DisplayNameLoc("whgrdBrandName")]
		public string BrandName { get; set; }

		[DisplayNameLoc("whgrdProductTypeName")]
		public string ProductTypeName { get; set; }

		[DisplayNameLoc("whAmount")]
		[DisplayFormat(DataFormatString = "n0")]
		public int Amount { get; set; }

		[DisplayNameLoc("txtPrice")]
		[DisplayFormat(DataFormatString = "n2")]
		public decimal Price { get; set; }

		[DisplayNameLoc("whgrdBatchNo")]
		public string Batch { get; set; }

		[DisplayNameLoc("whgrdExpDate")]
		[DisplayFormat(DataFormatString = "d")]
		public DateTime? ExpirationDate { get; set; }

		[DisplayNameLoc("txtDescription")]
		public string Description { get; set; }
	}
}
