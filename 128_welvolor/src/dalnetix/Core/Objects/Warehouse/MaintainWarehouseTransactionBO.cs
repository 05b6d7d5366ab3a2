/*
 * Builds, validates and saves warehouse transactions: transfers between warehouses, stock-outs to
 * other targets, stock-ins and inventories. Every creation path goes through
 * CreateTransferTransaction. It makes a Finished header with CreateTransactionEntry, turns product
 * batches into items and negates the amounts for stock-ins. It then runs the ValidationManager
 * and, for stock-outs only, takes a transaction number and per-item numbers from the shared
 * numbering provider. SaveTransfer writes header and items inside an NHibernateTransactionScope;
 * MakeTransfer chains preparing and saving, and MakeMultiTransfer wraps several transfers in an
 * outer scope. UpdateTransfer rebuilds the item list of an existing transaction and validates it
 * again without saving.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.ServiceLocator;
using dalnetix.Core.Values.Warehouse;
using dalnetix.Validation;
using Seltevan.Common.Utils;
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalnetix.Core.Objects.Warehouse
{
    /// <summary>
    /// Maintains a WarehouseTransaction with items.
    /// </summary>
    public static class MaintainWarehouseTransactionBO
    {
        /// <summary>The transaction-number provider.</summary>
        private static readonly welvolor.dalnetix.Core.Objects.Warehouse.Numbering.ITransactionNumbering
            numberingProvider = new welvolor.dalnetix.Core.Objects.Warehouse.Numbering.PolishNumbering();

        /// <summary>
        /// Make several transfers based on a list of {warehouses, products}. If one fails, all fails.
        /// </summary>
        ///
        public static bool
            MakeMultiTransfer(WarehouseVO pWarehouse, IEnumerable<WarehouseBO> pItems,
                              UserVO pChangeUser, string description, bool finishStockoutImmediately, out List<string> validationErrors)
        {
            // valid starts true, so an empty pItems sequence leaves it true and the outer scope is
            // completed with nothing saved.
            bool valid = true;
            validationErrors = new List<string>();

            // The outer scope spans every MakeTransfer call, and each SaveTransfer opens its own
            // scope inside it. It is completed only when every batch succeeded; a failed save
            // throws InvalidOperationException from SaveTransfer, which leaves this scope without
            // Complete.
            using (NHibernateTransactionScope transaction = new NHibernateTransactionScope())
            {
                foreach (WarehouseBO whBatch in pItems) {
                    var batchItems = whBatch.ProductBatches;
                    // A batch with no product batches is recorded as an error, but the loop goes
                    // on, so errors from all batches are gathered in one pass.
                    if (batchItems == null || batchItems.Count == 0)
                    {
                        valid = false;
                        validationErrors.Add(SharedStringsHelper.Text("whmbNothing"));
                    }
                    else
                    {
                        IEnumerable<string> transferErrors;
                        // The change user is passed as both data owner and audit user, so it also
                        // drives the numbering of any stock-out.
                        var trn = MakeTransfer(pWarehouse, whBatch.Values, batchItems, pChangeUser, pChangeUser,
                                               out transferErrors, null, description, finishStockoutImmediately);
                        // A null result means validation failed and this batch was not saved; its
                        // messages, when present, are appended.
                        if (trn == null) {
                            valid = false;
                            if (transferErrors != null) {
                                validationErrors.AddRange(transferErrors);
                            }
                        }
                    }
                }
                if (valid) {
                    transaction.Complete();
                }
                return valid;
            }
        }


        /// <summary>
        /// Create a transfer. Destination is a warehouse or a distributor (TargetVO).
        /// dataOwner drives transaction/item number assignment; pChangeUser is the audit user.
        /// </summary>
        public static WarehouseTransactionBO
            MakeTransfer(WarehouseVO source, IValueObject pDst, IEnumerable<ProductBatchVO> pItems, UserVO dataOwner, UserVO pChangeUser,
                         out IEnumerable<string> validationErrors, DateTime? transferDate = null, string description = null, bool finishImmediately = false)
        {
            // isStockIn is fixed to false here, so MakeTransfer yields only Transfer or StockOut
            // operations, chosen by the destination type.
            var prepared = PrepareTransfer(source, pDst, pItems, dataOwner, pChangeUser, out validationErrors, transferDate, description, false);
            if (prepared != null)
            {
                // Only a validated transaction is saved; otherwise the caller gets null and reads
                // validationErrors.
                SaveTransfer(prepared, pChangeUser, finishImmediately);
            }
            return prepared;
        }

        /// <summary>
        /// Builds (and validates) a transfer without persisting it.
        /// </summary>
        public static WarehouseTransactionBO
            PrepareTransfer(WarehouseVO source, IValueObject pDst, IEnumerable<ProductBatchVO> pItems, UserVO dataOwner, UserVO pChangeUser,
                         out IEnumerable<string> validationErrors, DateTime? transferDate = null, string description = null, bool isStockIn = false)
        {
            // The stock-in flag wins over the destination check. Otherwise a WarehouseVO
            // destination means Transfer, and any other value, null included, means StockOut.
            var optType = isStockIn
                ? OperationType.StockIn
                : ((pDst is WarehouseVO warehouse)
                    ? OperationType.Transfer
                    : OperationType.StockOut);
            return CreateTransferTransaction(optType, source, pDst, pItems, dataOwner, out validationErrors, pChangeUser, description, transferDate);
        }

        /// <summary>
        /// Persists a previously prepared transfer (creates header/items, optionally
        /// finishes the stockout immediately) within one database transaction.
        /// </summary>
        public static void SaveTransfer(WarehouseTransactionBO transaction, UserVO changeUser, bool finishImmediately)
        {
            using (NHibernateTransactionScope dbTransaction = new NHibernateTransactionScope())
            {
                // The header's Save result seeds success, and for a new transaction the SaveItems
                // result is ANDed in, so either one failing makes the whole save fail.
                bool success = transaction.Save(changeUser);
                if (transaction.Values.IsNew)
                {
                    success &= transaction.SaveItems(changeUser);
                }
                else
                {
                    // A transaction that already exists has its items modified instead of created.
                    transaction.ModifyItems(changeUser);
                }
                // This runs before the success check, so any immediate processing belongs to the
                // same scope, which is completed only on success.
                transaction.TryProcessImmediatelly(changeUser, finishImmediately);
                if (success)
                {
                    dbTransaction.Complete();
                }
                else
                {
                    // Throwing ends the scope without Complete and also leaves an enclosing
                    // MakeMultiTransfer scope without Complete.
                    throw new InvalidOperationException("The warehouse transaction could not be saved.");
                }
            }
        }

        public static void
            MakeInventory(WarehouseVO source, IEnumerable<ProductBatchVO> pItems, UserVO pChangeUser, string description, bool finishImmediately,
                          out IEnumerable<string> validationErrors)
        {
            // An inventory has no destination and uses the change user as data owner; it is not a
            // StockOut, so no transaction or item numbers are assigned.
            var transaction = CreateTransferTransaction(OperationType.Inventory, source, null, pItems, pChangeUser, out validationErrors, pChangeUser, description);
            if (transaction == null)
            {
                // On validation failure nothing is saved, and the caller learns of it only through
                // validationErrors.
                return;
            }

            // Header and items are saved within one transaction scope, and a failed save is reported.
            SaveTransfer(transaction, pChangeUser, finishImmediately);
        }

        internal static WarehouseTransactionBO
            CreateTransferTransaction(OperationType type, WarehouseVO source, IValueObject pDst, IEnumerable<ProductBatchVO> pItems, UserVO dataOwnerUser,
                                      out IEnumerable<string> validationErrors, UserVO pChangeUser = null, string description = null, DateTime? transferDate = null)
        {
            var transaction = CreateTransactionEntry(GetOperation(type), source, pDst, description);
            // Without a date the transfer is dated DateTime.Today, which is midnight of the
            // current local day.
            transaction.Values.TransferDate = transferDate ?? DateTime.Today;

            // Items are put into a list so that the negation below and the later numbering act on
            // the same instances.
            transaction.Values.Items = transaction.CreateTransactionItems(pItems).ToList();
            if (type == OperationType.StockIn)
            {
                foreach (WarehouseTransactionItemVO t in transaction.Values.Items)
                {
                    // Stock-in items carry negated amounts; for example, a batch of 5 becomes -5.
                    t.Amount = -t.Amount;
                }
            }

            // Validation runs after the negation, so validators see the signed amounts; on failure
            // null is returned before any numbering.
            if (!Locator.Get<ValidationManager>().Validate(transaction, out validationErrors, null))
            {
                return null;
            }

            if (type == OperationType.StockOut)
            {
                // Numbers are assigned only to stock-outs and only after validation passed. The
                // data owner is used for the transaction number, and the change user is used only
                // when the data owner is null.
                transaction.Values.TrnNo = numberingProvider.GetTransactionNumber(transaction.Values, dataOwnerUser ?? pChangeUser);
                ApplyProductNumbers(transaction.Values, dataOwnerUser);
            }

            return transaction;
        }

        private static WarehouseTransactionBO CreateTransactionEntry(WarehouseOperationVO pOperation, WarehouseVO source, IValueObject pDst, string description)
        {
            var transaction = new WarehouseTransactionBO();
            // New entries are created directly in Finished status.
            transaction.Values.Status = TransactionStatus.Finished;
            transaction.Values.SourceWarehouse = source;
            transaction.Values.Operation = pOperation;
            // CreateDate and StatusDate come from two separate DateTime.Now reads, so they can
            // differ slightly.
            transaction.Values.CreateDate = DateTime.Now;
            transaction.Values.StatusDate = DateTime.Now;
            // The destination is set on the business object, not on Values.
            transaction.Destination = pDst;
            transaction.Values.Description = description;
            return transaction;
        }


        private static WarehouseOperationVO GetOperation(OperationType type)
        {
            // Resolves the operation value object for the given type from the static
            // warehouse-operation list.
            return StaticLists.WarehouseOperationTypeSL.Instance.GetItemByType(type);
        }


        public static WarehouseTransactionBO UpdateTransfer(WarehouseTransactionVO transaction, IValueObject target,
            IEnumerable<ProductBatchVO> selectedItems, UserVO dataOwner, DateTime transferDate, out IEnumerable<string> validationErrors)
        {
            // The passed value object is changed in place before validation, so a failed update
            // still leaves the new date, target and items on it.
            transaction.TransferDate = transferDate;
            transaction.Target.Target = target;

            // Each selected batch reuses the item whose ProductBatch equals it, or gets a new item
            // from bo. The item's Amount is then overwritten with the batch amount. Items whose
            // batch is not selected drop out, and the new list follows the order of selectedItems.
            var bo = new WarehouseTransactionBO(transaction);

            // existing items are reused; new ones are created.
            transaction.Items = selectedItems
                .Select(batch => new {batch, item = transaction.Items.FirstOrDefault(i => i.ProductBatch.Equals(batch)) ?? bo.CreateTransactionItem(batch)})
                .Select(a => new { a, Amount = a.item.Amount = a.batch.Amount})
                .Select(a => a.a.item)
                .ToList();

            // The amounts were just reset to the batch values, so stock-in items are negated
            // again.
            if (transaction.Operation.Type == OperationType.StockIn)
            {
                foreach (var t in transaction.Items)
                {
                    t.Amount = -t.Amount;
                }
            }

            // Unlike creation, numbering is applied here for every operation type and before
            // validation, using the TrnNo already on the transaction.
            ApplyProductNumbers(transaction, dataOwner);

            // Validation checks a fresh business object wrapping the updated value object; on
            // failure null is returned, while the changes stay on transaction.
            if (!Locator.Get<ValidationManager>().Validate(new WarehouseTransactionBO(transaction), out validationErrors, null))
            {
                return null;
            }

            return bo;
        }


        /// <summary>
        /// Assigns a sequential item number, derived from the transaction number,
        /// to each transaction item.
        /// </summary>
        private static void ApplyProductNumbers(WarehouseTransactionVO transaction, UserVO dataOwner)
        {
            // A null transaction is ignored.
            if (transaction == null)
            {
                return;
            }

            // Positions start at 1 through the pre-increment and follow list order; for example,
            // three items get positions 1, 2 and 3 with the same TrnNo.
            int position = 0;
            foreach (var item in transaction.Items)
            {
                item.TransactionItemNumber = numberingProvider.GetTransactionItemNumber(transaction.TrnNo, ++position, dataOwner);
            }
        }

    }
}
