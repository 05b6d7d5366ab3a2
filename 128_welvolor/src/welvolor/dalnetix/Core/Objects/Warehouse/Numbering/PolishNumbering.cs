/*
 * Builds transaction numbers from an org-unit prefix, the owner's personal number, the current
 * year and the next sequence value. An item number appends the sequential product id to its
 * transaction number.
 */
using System;
using System.Linq;
using dalnetix.Core.Values.Warehouse;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects.Warehouse.Numbering
{
	public class PolishNumbering : ITransactionNumbering
	{
		public string GetTransactionNumber(WarehouseTransactionVO transaction, UserVO dataOwner)
		{
			var userBO = new UserBO(dataOwner);

			// Loads org units and details only when they are absent, before they are read below.
			if (dataOwner.Person.OrgUnits.Count == 0)
				userBO.loadOrgUnits();

			if (dataOwner.Details == null)
				userBO.LoadDetails();

			var orgUnitName = (dataOwner.Person.OrgUnits.Cast<BEOrgUnitVO>().Select(o => o.OrgUnit.OrgUnitName)).FirstOrDefault();

			// Keeps the first three characters, so "Central" becomes "Cen". A null name stays null
			// and formats as empty.
			if (orgUnitName != null && orgUnitName.Length > 3)
				orgUnitName = orgUnitName.Substring(0, 3);

			var sequenceNumber = SequenceBO.GetNextSequentialNumber(_vo, dataOwner, dataOwner);

			// A prefix of "ABC", personal number "12", year Y and sequence 7 give "ABC-12-Y-7".
			return string.Format("{0}-{1}-{2}-{3}", orgUnitName, dataOwner != null && dataOwner.Details != null ? dataOwner.Details.PersonalNo : "", DateTime.Today.Year, sequenceNumber);
		}

		public string GetTransactionItemNumber(string transactionNo, int sequentialProductId, UserVO dataOwner)
		{
			// With transaction "ABC-12-Y-7" and product id 3, the result is "ABC-12-Y-7-3".
			return string.Format("{0}-{1}", transactionNo, sequentialProductId);
		}
		
		private static readonly WarehouseTransactionVO _vo = new WarehouseTransactionVO();

	}
}
