/*
 * Contract for producing a transaction number per data owner, and an item number from a
 * transaction number, a sequential product id and a data owner.
 */
using System;

namespace Dalnetix.Warehouse.Service.Contract
{
    public interface ITransactionNumbering
    {
        string GetTransactionNumber(Guid dataOwner);
        string GetTransactionItemNumber(string transactionNo, int sequentialProductId, Guid dataOwner);
    }
}
