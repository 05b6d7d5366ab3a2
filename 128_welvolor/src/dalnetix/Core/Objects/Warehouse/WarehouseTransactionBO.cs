/*
 * Loads, saves, deletes and changes the status of a warehouse transaction, together with its
 * target record and its item lines, and offers static queries over transactions. Reads go through
 * the data objects and then replace operation types, warehouse types, activity types and products
 * with entries from the in-memory static lists, and item lists are sorted by product name. The
 * NextState overloads write the new status into Values. The public MoveToNextState, Accept and
 * Reject methods save only when that status differs from the one before, so they depend on the old
 * status being read before NextState runs. Items are persisted separately from the transaction
 * row, through SaveItems or ModifyItems.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalnetix.Core.ServiceLocator;
using dalnetix.Core.Objects.Warehouse.StaticLists;
using dalnetix.Core.Values.Warehouse;
using dalnetix.Data.Sql.Warehouse;
using dalnetix.Validation;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using Serilog;

namespace dalnetix.Core.Objects.Warehouse
{
    /// <summary>
    /// Wraps a WarehouseTransactionVO held in Values; Values.Target is a separate record holding
    /// the destination object and a back-reference to the transaction.
    /// </summary>
    public class WarehouseTransactionBO : BaseBO<WarehouseTransactionVO, WarehouseTransactionDO>
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<WarehouseTransactionBO>();



        public WarehouseTransactionBO() { }
        public WarehouseTransactionBO(WarehouseTransactionVO pVO) : base(pVO) { }

        /// <summary>
        /// Both accessors go through Values.Target, so Target must be set or a
        /// NullReferenceException is thrown.
        /// </summary>
        public IValueObject Destination
        {
            get => Values.Target.Target;
            set => Values.Target.Target = value;
        }

        /// <summary>
        /// The base lookup must succeed before anything else is touched. After that the target
        /// record is fetched and the items are reloaded, whether or not a target row was found.
        /// </summary>
        public override bool find()
        {
            if (!base.find())
            {
                return false;
            }

            if (WhTransactionTargetDO.Instance.Find(Values.Target))
                Values.Target.Transaction = Values;
            LoadItems();

            return true;
        }


        /// <summary>
        /// Saves the transaction row first, then the target record, but only when a destination
        /// object is set. The results are combined with &amp;=, so the target save still runs after
        /// a failed base save and either failure returns false. Items are not saved here.
        /// </summary>
        public override bool Save(UserVO pChangeUser)
        {
            Log.Debug("Saving");
            bool result = base.Save(pChangeUser);
            Log.Debug("Saving result: {0}", result);

            if (Values.Target?.Target != null)
            {
                Log.Debug("Saving target");
                result &= WhTransactionTargetDO.Instance.Save(Values.Target, pChangeUser);
                Log.Debug("Saving target result: {0}", result);
            }
            
            Values.Id = Values.Id;
            return result;
        }

        /// <summary>
        /// A null or empty item list counts as success. Because &amp;= does not short-circuit,
        /// every item is saved even after an earlier one fails, and the result is false if any save
        /// failed.
        /// </summary>
        public bool SaveItems(UserVO pChangeUser)
        {
            if (Values.Items == null || Values.Items.Count == 0)
            {
                return true;
            }

            bool result = true;

            foreach (var vo in Values.Items)
            {
                result &= WarehouseTransactionItemDO.Instance.save(vo, pChangeUser);
            }

            return result;
        }

        public bool UpdateTransactionDocument(UserVO pChangeUser)
        {
            return WarehouseTransactionDO.Instance.UpdateTransactionItem(Values,pChangeUser);
        }

        /// <summary>
        /// Loads the items only when they have never been loaded, then deletes each item, then the
        /// target record, and the transaction row last. Every step runs even after a failure, and
        /// the returned flag is false if any step failed.
        /// </summary>
        public override bool Delete(UserVO pChangeUser)
        {
            if (Values.Items == null)
                LoadItems();

            bool success = true;
            if (Values.Items != null)
            {
                foreach (WarehouseTransactionItemVO vo in Values.Items)
                {
                    success &= new WarehouseTransactionItemBO(vo).delete(pChangeUser);
                }
            }

            if (Values.Target != null)
            success &= WhTransactionTargetDO.Instance.Delete(Values.Target, pChangeUser);
            success &= base.Delete(pChangeUser);
            return success;
        }

        /// <summary>
        /// The new modifier hides a base member of the same name; callers reach this version only
        /// through this type.
        /// </summary>
        new public static DataSet GetCountsForRefObj(Guid pRefObjId, DateTime pFrom, DateTime pTo)
        {
            return WarehouseTransactionDO.Instance.GetCountsForRefObj(pRefObjId, pFrom, pTo);
        }

        /// <summary>
        /// Each item's product is replaced by the static-list entry so that ProductName is filled
        /// in before sorting. The sort uses string.CompareTo, so a null ProductName on the left
        /// side throws.
        /// </summary>
        public static List<WarehouseTransactionItemVO> GetTransactionItems(WarehouseTransactionVO vo)
        {
            List<WarehouseTransactionItemVO> items =
                WarehouseTransactionItemDO.Instance.findByTransaction(vo);
            foreach (WarehouseTransactionItemVO item in items)
            {
                item.ProductBatch.Product = ProductSL.Instance.getItemByObjRef(item.ProductBatch.Product);
            }
            items.Sort((a, b) => (a.ProductBatch.Product.ProductName.CompareTo(b.ProductBatch.Product.ProductName)));
            return items;
        }

        /// <summary>
        /// Expects the data layer to return each transaction with Items already filled, because
        /// Items is iterated without a null check. An activity target takes precedence over a
        /// warehouse target when the types are resolved.
        /// </summary>
        public static List<WarehouseTransactionVO> FindByWarehouse(WarehouseVO warehouse)
        {
            List<WarehouseTransactionVO> list = WarehouseTransactionDO.Instance.FindByWarehouse(warehouse);
            foreach( WarehouseTransactionVO vo in list)
            {
                vo.Operation = WarehouseOperationTypeSL.Instance.GetItemById(vo.Operation.Id);
                vo.SourceWarehouse.Type =
                    WarehouseTypeSL.Instance.GetItemById(vo.SourceWarehouse.Type.Id);
                if (vo.Target.Activity != null)
                {
                    vo.Target.Activity.Type =
                        ActivityTypeSL.Instance.GetItemById(vo.Target.Activity.Type.Id);
                }else if (vo.Target.Warehouse != null)
                {
                    vo.Target.Warehouse.Type =
                        WarehouseTypeSL.Instance.GetItemById(vo.Target.Warehouse.Type.Id);

                }
                foreach (WarehouseTransactionItemVO item in vo.Items)
                {
                    // Sets each item's back-reference to its parent transaction before the product
                    // is replaced and the list is sorted.
                    item.WarehouseTransaction = vo;
                    item.ProductBatch.Product = ProductSL.Instance.getItemByObjRef(item.ProductBatch.Product);
                }
                vo.Items.Sort((a, b) => (a.ProductBatch.Product.ProductName.CompareTo(b.ProductBatch.Product.ProductName)));
            }
            return list;
        }

        
        /// <summary>
        /// Replaces Values.Items outright, so any unsaved in-memory changes to the items are
        /// discarded.
        /// </summary>
        public void LoadItems()
        {
            Values.Items = GetTransactionItems(Values);
        }

        /// <summary>
        /// Loads only the references not yet flagged IsLoaded. SourceWarehouse, Target and
        /// Operation must be non-null, while QnrResult and the destination may be null.
        /// </summary>
        private static void linkStaticReferencedObjects(WarehouseTransactionVO transaction)
        {
            if (!transaction.SourceWarehouse.IsLoaded)
            {
                loadLinkedObject(transaction.SourceWarehouse);
            }
            if (transaction.Target.Target != null && !transaction.Target.Target.IsLoaded)
            {
                loadLinkedObject(transaction.Target.Target);
            }

            if (transaction.QnrResult != null && !transaction.QnrResult.IsLoaded)
            {
                StdQnrResultDO.Instance.find(transaction.QnrResult);
                // The questionnaire result is flagged by hand after find, so later calls skip
                // fetching it again.
                transaction.QnrResult.IsLoaded = true;
            }

            if (!transaction.Operation.IsLoaded) 
                transaction.Operation = WarehouseOperationTypeSL.Instance.GetItemById(transaction.Operation.Id);
        }

        public void linkStaticReferencedObjects()
        {
            linkStaticReferencedObjects(Values);
        }

        /// <summary>
        /// Does nothing when there is no destination, but Values.Target itself must be non-null.
        /// </summary>
        public void LoadTarget()
        {
            if (Values.Target.Target == null)
                return;
            loadLinkedObject(Values.Target.Target);
        }

        /// <summary>
        /// Chooses the loader by runtime type. Warehouses also get their own static references
        /// linked, and activities are loaded through ActivityBO.ensureLoaded.
        /// </summary>
        private static void loadLinkedObject(IValueObject obj)
        {
            if (obj.IsLoaded)
            {
                return;
            }
            if (obj is PersonVO)
            {
                PersonDO.Instance.find(obj as PersonVO);
            }
            else if(obj is InstitutionVO)
            {
                InstitutionDO.Instance.find(obj as InstitutionVO);
            }else if(obj is WarehouseVO)
            {
                WarehouseDO.Instance.find(obj as WarehouseVO);
                WarehouseBO.linkStaticReferencedObjects(obj as WarehouseVO);
            }else if (obj is ActivityVO)
            {
                new ActivityBO(obj as ActivityVO).ensureLoaded();
            }

            // Any other type is not fetched, yet it is still flagged as loaded, so later calls
            // never retry it.
            obj.IsLoaded = true;
        }

        /// <summary>
        /// Moves a New transaction straight to Finished when its operation allows immediate
        /// processing, and keeps Finished as Finished. Any other status, including New without
        /// immediate processing and Rejected, becomes WaitingForConfirmation.
        /// </summary>
        private TransactionStatus NextState()
        {
            var result = TransactionStatus.WaitingForConfirmation;
            // Resolves the operation from the static list so that ImmediateProcessing is filled in
            // before it is tested.
            if (!Values.Operation.IsLoaded) 
                Values.Operation = WarehouseOperationTypeSL.Instance.GetItemById(Values.Operation.Id);
            if (Values.Status == TransactionStatus.New && Values.Operation.ImmediateProcessing)
            {
                result = TransactionStatus.Finished;
            }
            else if (Values.Status == TransactionStatus.Finished)
            {
                result = TransactionStatus.Finished;
            }

            Log.Debug("Changing status from {0} to {1}", Values.Status, result);
            Values.Status = result;

            return result;

        }

        /// <summary>
        /// Transitions for an explicit decision. WaitingForConfirmation goes to Finished when accept is true
        /// and to Rejected when it is false. New with immediate processing goes to Finished,
        /// Finished stays Finished, and anything else becomes WaitingForConfirmation.
        /// </summary>
        private TransactionStatus NextState(bool accept)
        {
            var result = TransactionStatus.WaitingForConfirmation;
            // Unlike the parameterless overload, this one does not resolve Operation, so
            // ImmediateProcessing is read from whatever Operation currently holds.
            if (Values.Status == TransactionStatus.New && Values.Operation.ImmediateProcessing)
            {
                result = TransactionStatus.Finished;
            }
            else if(Values.Status == TransactionStatus.WaitingForConfirmation & accept)
            {
                result = TransactionStatus.Finished;
            }
            else if (Values.Status == TransactionStatus.Finished)
            {
                result = TransactionStatus.Finished;
            }
            else if(Values.Status == TransactionStatus.WaitingForConfirmation && !accept)
            {
                result = TransactionStatus.Rejected;
            }
            Log.Debug("Changing status from {0} to {1}", Values.Status, result);
            Values.Status = result;

            return result;
        }

        /// <summary>
        /// The comparison reads the old status first, because C# evaluates operands left to right,
        /// and only then calls NextState, which overwrites it. Example: a New transaction whose
        /// operation allows immediate processing is read as New, NextState returns Finished, they
        /// differ, and Save runs. An already Finished one returns Finished and is not saved.
        /// </summary>
        public void MoveToNextState(UserVO pChangeUser)
        {
            Log.Debug("Moving to next state");
            if(Values.Status!= NextState())
                Save(pChangeUser);
        }

        /// <summary>
        /// Example: WaitingForConfirmation is read, NextState(true) returns Finished, and the
        /// transaction is saved.
        /// </summary>
        public void Accept(UserVO pChangeUser)
        {
            Log.Debug("Accepting");
            if (Values.Status!= NextState(true))
                Save(pChangeUser);
        }

        /// <summary>
        /// Example: WaitingForConfirmation is read, NextState(false) returns Rejected, and the
        /// transaction is saved.
        /// </summary>
        public void Reject(UserVO pChangeUser)
        {
            Log.Debug("Rejecting");
            if (Values.Status!= NextState(false))
                Save(pChangeUser);
        }

        /// <summary>
        /// Compares the in-memory items with the persisted ones, matching them by
        /// ProductBatch.Equals. Example: the database holds A(5) and B(2) and memory holds A(5) and
        /// C(1). C is saved as new, A is left alone because its amount is unchanged, and B is
        /// deleted.
        /// </summary>
        public void ModifyItems(UserVO changeUser)
        {
            // Get persisted items
            WarehouseTransactionBO dbTransaction =
                new WarehouseTransactionBO(new WarehouseTransactionVO(Values.Id));
            // Loads a separate copy from the database by Id, so the in-memory Values.Items stay
            // untouched as the desired state.
            dbTransaction.LoadItems();

            foreach (WarehouseTransactionItemVO item in Values.Items)
            {
                // find corresponding item in db Transactions
                ProductBatchVO batch = item.ProductBatch;

                WarehouseTransactionItemVO sourceItem =
                    dbTransaction.Values.Items.Find(i => i.ProductBatch.Equals(batch));
                if (sourceItem == null)
                {
                    new WarehouseTransactionItemBO(item).save(changeUser);
                }
                else
                {
                    // Removing each matched row leaves only the rows absent from memory, and the
                    // loop below deletes those. A second in-memory item with the same batch finds
                    // no match and is saved as new.
                    dbTransaction.Values.Items.Remove(sourceItem);
                    if (sourceItem.Amount != item.Amount)
                    {
                        new WarehouseTransactionItemBO(item).save(changeUser);    
                    }
                }
            }

            foreach (WarehouseTransactionItemVO remainingItem in dbTransaction.Values.Items)
            {
                new WarehouseTransactionItemBO(remainingItem).delete(changeUser);    
            }
        }

        /// <summary>
        /// Select is lazy, so each enumeration of the result builds new item objects, and none of
        /// them are added to Values.Items or saved.
        /// </summary>
        public IEnumerable<WarehouseTransactionItemVO> CreateTransactionItems(IEnumerable<ProductBatchVO> products)
        {
            return products.Select(CreateTransactionItem);
        }

        /// <summary>
        /// Copies the amount, expiry, price and SAP number from the batch and links the item to
        /// this transaction, without saving it.
        /// </summary>
        public WarehouseTransactionItemVO CreateTransactionItem(ProductBatchVO product)
        {
            return new WarehouseTransactionItemVO
            {
                Amount = product.Amount,
                ExpirationDate = product.ExpirationDate,
                ProductBatch = product,
                Price = product.Price,
                WarehouseTransaction = Values,
                SAPNumber = product.SAPNumber
            };
        }

        /// <summary>
        /// Returns null when nothing matches; otherwise a temporary BO wrapping the result is used
        /// only to load its items.
        /// </summary>
        public static WarehouseTransactionVO FindForTargetAndDate(WarehouseVO sourceWarehouse, IValueObject target, DateTime transferDate)
        {
            WarehouseTransactionVO result =
                WarehouseTransactionDO.Instance.FindForTargetAndDate(sourceWarehouse, target, transferDate);
            if (result != null)
                new WarehouseTransactionBO(result).LoadItems();
            return result;
        }

        public static List<WarehouseTransactionVO> FindOpenedForOwnerAndDate(UserVO warehouseOwner, DateTime transferDate)
        {
            var openedTransactions =
                WarehouseTransactionDO.Instance.FindOpenedForOwnerAndDate(warehouseOwner, transferDate);
            foreach (var transaction in openedTransactions)
            {
                new WarehouseTransactionBO(transaction).LoadItems();
            }
            return openedTransactions;
        }

        /// <summary>
        /// Returns the transactions that failed validation; an empty list means every opened
        /// transaction passed. The Select is lazy, so each BO is created as the loop reaches it.
        /// </summary>
        public static List<WarehouseTransactionVO> CloseTransactionsForOwner(UserVO warehouseOwner, DateTime transferDate,
            UserVO changeUser)
        {
            List<WarehouseTransactionVO> invalidList = new List<WarehouseTransactionVO>();
            var transactions = WarehouseTransactionDO.Instance.FindOpenedForOwnerAndDate(warehouseOwner, transferDate)
                .Select(tr => new WarehouseTransactionBO(tr));
            foreach (var transaction in transactions)
            {
                transaction.LoadItems();
                transaction.LoadTarget();
                // The operation is reloaded from the static list unconditionally, so validation
                // and NextState see a fully filled operation.
                transaction.Values.Operation = WarehouseOperationTypeSL.Instance.GetItemById(transaction.Values.Operation.Id);
                // A transaction that passes validation is advanced with MoveToNextState, which
                // saves it only when its status actually changes.
                if (Locator.Get<ValidationManager>().Validate(transaction))
                    transaction.MoveToNextState(changeUser);
                else
                    invalidList.Add(transaction.Values);
            }

            return invalidList;
        }

        public static List<WarehousePrintTemplateVO> ListTemplates()
        {
            return WarehouseTransactionDO.Instance.ListTemplates();
        }

        public static List<WarehousePrintTemplateRightVO> ListTemplateAssignments()
        {
            return WarehouseTransactionDO.Instance.ListTemplateAssignments();
        }

        public static List<WarehousePrintTemplateVO> GetTemplatesForUserRightsAndTransactions(
            List<RoleVO> roles, IEnumerable<WarehouseTransactionVO> transactions)
        {
            return WarehouseTransactionDO.Instance.GetTemplatesForUserRightsAndTransactions(roles, transactions);
        }

        /// <summary>
        /// Wraps this transaction in a one-element array and uses the multi-transaction query.
        /// </summary>
        public List<WarehousePrintTemplateVO> GetTemplatesForUserRightsAndTransaction(
            List<RoleVO> roles)
        {
            return GetTemplatesForUserRightsAndTransactions(roles, new[] {Values});
        }

        /// <summary>
        /// A null DataSet or one without tables yields an empty list. Rows are mapped lazily, so a
        /// cast failure, for example a null TransferDate, appears only when the result is
        /// enumerated.
        /// </summary>
        public static IEnumerable<WarehouseSummaryForRefBe> SummaryForRefBe(IValueObject refBe)
        {
            DataSet dataSet = WarehouseTransactionDO.Instance.SummaryForRefBe(refBe);
            if (dataSet == null || dataSet.Tables.Count == 0)
            {
                return new List<WarehouseSummaryForRefBe>();
            }

            return dataSet.Tables[0].Rows.Cast<DataRow>().Select(row => new WarehouseSummaryForRefBe
            {
                OrgunitName = row["NAME_0100"].ToString(),
                UserSortname = row["SORTNAME_0010"].ToString(),
                TransferDate = (DateTime) row["TransferDate"],
                ProductName = row["NAME_0600"].ToString(),
                BrandName = row["NAME_0601"].ToString(),
                ProductTypeName = row["NAME_0023"].ToString(),
                Amount = Convert.ToInt32(row["AMOUNT_3711"]),
                Price = (row["PRICE_3711"] == DBNull.Value) ? 0m : (Decimal) row["PRICE_3711"],
                Batch = row["BATCH_3711"].ToString(),
                Description = row["DESC_3710"].ToString(),
                ExpirationDate = (row["EXPIRATIONDATE_3711"] != DBNull.Value)
                    ? (DateTime?) row["EXPIRATIONDATE_3711"]
                    : null
            });
        }

        public static List<WarehouseTransactionVO> ListByTargetDateAndOwner(IValueObject target, DateTime pTransferDate,
            UserVO pWarehouseOwner)
        {
            var list =WarehouseTransactionDO.Instance.ListByTargetDateAndOwner(target, pTransferDate, pWarehouseOwner);
            foreach (var warehouseTransactionVO in list)
            {
                // Each transaction gets its static references linked and its items loaded before
                // the list is copied with ToList.
                linkStaticReferencedObjects(warehouseTransactionVO);
                warehouseTransactionVO.Items = GetTransactionItems(warehouseTransactionVO);
            }

            return list.ToList();
        }

        public static List<WarehouseTransactionVO> ListByDateRangeAndOwner(DateTime pFromDate, DateTime pToDate, Guid pUserId)
        {
            return WarehouseTransactionDO.Instance.ListByDateRangeAndOwner(pFromDate, pToDate, pUserId);
        }

        /// <summary>
        /// Advances the transaction when the source owner's first open schedule day lies after
        /// TransferDate, or when finishImmediately is true. Example: the open day is the 10th and
        /// the transfer date is the 8th, so CompareTo is positive and the transaction advances. The
        /// schedule is looked up even when finishImmediately is true.
        /// </summary>
        public void TryProcessImmediatelly(UserVO pChangeUser, bool finishImmediately)
        {
            /*check the source warehouse owner's schedule*/
            ScheduleDayVO day = new
                TelsaVio.Core.Objects.ScheduleDayBO().findFirstOpenForUser(Values.SourceWarehouse.Owner);
            if ((day != null && day.Date.CompareTo(Values.TransferDate) > 0) | finishImmediately)
            {
                MoveToNextState(pChangeUser);
            }
        }

        /// <summary>
        /// Passes the destination's Id and this transaction's own Id to the data layer, so a
        /// destination must be set.
        /// </summary>
        public int TargetProductCount(Guid productId, DateTime since, DateTime to)
        {
            return WarehouseTransactionDO.Instance.TargetProductCount(Values.Target.Target.Id, productId, since, to, Values.Id);
        }

        /// <summary>
        /// Sums Amount per product Id, optionally keeping only one product type. Example: P1 with
        /// 3, P1 with 2 and P2 with 1 give {P1: 5, P2: 1}.
        /// </summary>
        public Dictionary<Guid, int> ProductCount(Guid? filterProductTypeId)
        {
            IEnumerable<WarehouseTransactionItemVO> actualItems = Values.Items;
            if (filterProductTypeId != null)
                actualItems = actualItems.Where(i => i.ProductBatch.Product.Type.Id == filterProductTypeId.Value);

            return actualItems
                .GroupBy(i => i.ProductBatch.Product.Id)
                .ToDictionary(g => g.Key, g => g.Sum(i => i.Amount));
        }

        /// <summary>
        /// Starts from the per-type totals returned by the data layer and adds this transaction's
        /// in-memory items. Each item adds the first regular price valid on TransferDate times its
        /// amount; for example, 4 units at 2.50 add 10.00.
        /// </summary>
        public Dictionary<string, decimal> ProductTypePrice(DateTime since)
        {
            if (Values.Target == null)
                throw new ArgumentNullException("transaction.Target", "Transaction has to have target specified");
            if (Values.TransferDate == null)
                throw new ArgumentNullException("transaction.TransferDate",
                    "Transaction has to have transfer date specified");

            Dictionary<string, decimal> result = DataInstance.ProductTypePrice(Values, Values.Target.Target,
                since);

            foreach (WarehouseTransactionItemVO item in Values.Items)
            {
                // The type key is added with 0 even when no valid price is found, so every item's
                // type appears in the result.
                if (!result.ContainsKey(item.ProductBatch.Product.Type.TypeKey))
                {
                    result.Add(item.ProductBatch.Product.Type.TypeKey, 0m);
                }

                ProductPriceVO productPrice = ProductPriceSL.Instance.GetPricesForProductAndType(item.ProductBatch.Product,
                        ProductPriceTypeVO.Types.Regular)
                    .FirstOrDefault(pp => pp.IsValidInclusive((DateTime) Values.TransferDate));
                if (productPrice != null)
                {
                    result[item.ProductBatch.Product.Type.TypeKey] += productPrice.Price * item.Amount;
                }
            }

            return result;
        }

        /// <summary>
        /// Like TargetProductCount, this needs a destination and passes this transaction's own Id
        /// along with the brand Id.
        /// </summary>
        public int TargetBrandCount(ProductBrandVO brand, DateTime since)
        {
            return WarehouseTransactionDO.Instance.TargetBrandCount(Values.Target.Target.Id, brand.Id, since, Values.Id);
        }
    }
}
