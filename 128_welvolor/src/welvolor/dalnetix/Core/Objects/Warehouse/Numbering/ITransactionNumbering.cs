/*
 * Contract for building a transaction's number for a data owner and deriving each item's number
 * from it.
 */
using dalnetix.Core.Values.Warehouse;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects.Warehouse.Numbering
{
	public interface ITransactionNumbering
	{
		string GetTransactionNumber(WarehouseTransactionVO transaction, UserVO dataOwner);
		string GetTransactionItemNumber(string transactionNo, int sequentialProductId, UserVO dataOwner);
	}
}
