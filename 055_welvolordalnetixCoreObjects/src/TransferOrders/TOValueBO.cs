/*
 * Wraps a TOValueVO and offers static helpers that hand reads, saves and deletes of transfer order
 * values to the TOValueDO singleton. Product item queries re-link each returned value to the
 * cached product from ProductSL and to the calling template instance. SaveListWithWHtransactions
 * holds the only real logic. In warehouse mode it creates or updates the template instance's
 * warehouse transaction to mirror the values, stores that transaction on the instance and saves
 * the instance. It then saves each dirty value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Core.Values.TransferOrders;
using welvolor.dalnetix.Data.Sql.TransferOrder;
using welvolor.dalnetix.Data.Sql.TransferOrders;
using dalnetix.Core.Objects.Warehouse;
using dalnetix.Core.Values.Warehouse;
using dalnetix.Data.Sql.Warehouse;
using Dalnetix.TransferOrder.Common;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects.TransferOrders;

public class TOValueBO : IBusinessObject
{
    /// <summary>
    /// Starts as an empty value so that Values is non-null for a default-constructed object. The
    /// other constructor keeps this true by replacing a null argument.
    /// </summary>
    private TOValueVO _vo = new();

    public TOValueBO()
    {
    }

    public TOValueBO(TOValueVO pVO)
    {
        _vo = pVO ?? new TOValueVO();
    }

    public TOValueVO Values
    {
        get => _vo;
        set => _vo = value;
    }

    public IValueObject ValuesVO => _vo;

    /// <summary>
    /// Works on the value passed in, not on Values.
    /// </summary>
    public bool SyncSave(TOValueVO pTOValue)
    {
        return TOValueDO.Instance.SyncSave(pTOValue);
    }

    public static bool SyncSave(DataRow pRow)
    {
        return TOValueDO.Instance.SyncSave(pRow);
    }

    public bool Save(UserVO changeUser)
    {
        return Save(Values, changeUser);
    }

    public static bool Save(TOValueVO pTOValue, UserVO pChangeUser)
    {
        return TOValueDO.Instance.SaveValue(pTOValue, pChangeUser);
    }

    public static bool Delete(Guid pTOValueId, UserVO pChangeUser)
    {
        return TOValueDO.Instance.Delete(pTOValueId, pChangeUser);
    }

    public TOValueVO Find(TOValueVO pTOValue)
    {
        return TOValueDO.Instance.Find(pTOValue);
    }

    public static List<TOValueVO> ListForInstance(Guid pInstanceId)
    {
        return TOValueDO.Instance.ListForInstance(pInstanceId);
    }

    public static List<TOValueVO> GetProductItemsWithValuesForTOinstance(TOtemplateInstanceVO pTOtempInst,
        DateTime pDate)
    {
        // Shortcut with no top-product highlighting, no institution, no history and no
        // distributor.
        return GetProductItemsWithValuesForTOinstance(pTOtempInst, pDate, false, 0, null, 0, null, null, null);
    }

    public static List<TOValueVO> GetProductItemsWithValuesForTOinstance(TOtemplateInstanceVO pTOtempInst,
        DateTime pDate, bool pHighlightTopProducts, int pHighlightTopProductsCount, InstitutionVO pInstitution)
    {
        return GetProductItemsWithValuesForTOinstance(pTOtempInst, pDate, pHighlightTopProducts,
            pHighlightTopProductsCount, pInstitution, 0, null, null, null);
    }

    public static List<TOValueVO> GetProductItemsWithValuesForTOinstance(TOtemplateInstanceVO pTOtempInst,
        DateTime pDate, bool pHighlightTopProducts, int pHighlightTopProductsCount, InstitutionVO pInstitution,
        int pLoadHistoricalTOSaleFromLastNTO, List<TOtemplateInstanceStateTypeVO> pLoadPiecesForLastNTOStates,
        string pProfileValue, DistributorVO pDistributor, int? pPromotionalPackageId = null,
        DateTime? loadLastOrdersFromDate = null,
        bool loadAllTables = true)
    {
        // Queries items of key PRODUCT. Every optional argument is passed to the data layer as
        // given.
        var rValueList = TOValueDO.Instance.GetItemsWithValuesForTOinstanceByKey(
            pTOtempInst, "PRODUCT",
            pDate, pHighlightTopProducts, pHighlightTopProductsCount, pInstitution,
            pLoadHistoricalTOSaleFromLastNTO, pLoadPiecesForLastNTOStates, pProfileValue,
            pDistributor, pPromotionalPackageId, loadLastOrdersFromDate, loadAllTables);
        foreach (var vValue in rValueList)
        {
            // Replaces each loaded product with the cached product that has the same id, and
            // points TOitem at that same object, so both references share one instance.
            vValue.Product = ProductSL.Instance.getItemById(vValue.Product.Id);
            vValue.TOitem.Product = vValue.Product;
            // Links each value back to the caller's template instance.
            vValue.TOtemplateInstance = pTOtempInst;
        }

        return rValueList;
    }

    /// <summary>
    ///     This method gets the items from warehouse transaction
    /// </summary>
    /// <param name="pTOtempInst">The template instance how defines, which transaction items must be selected</param>
    /// <param name="pWarehouse"></param>
    /// <param name="pUseWarehouse"></param>
    /// <param name="pDate">This date defines the period during which the sales are counted</param>
    /// <returns><c>List</c> of warehouse transaction items in the <c>TOValueVO</c> structure</returns>
    public static List<TOValueVO> GetPresentItemsWithValuesForTOinstance(TOtemplateInstanceVO pTOtempInst,
        WarehouseVO pWarehouse, bool pUseWarehouse, DateTime pDate)
    {
        return
            TOValueDO.Instance.GetPresentItemsWithValuesForTOinstance(pTOtempInst, pWarehouse, pUseWarehouse, pDate);
    }

    public static List<TOValueVO> GetDiscountItemsWithValuesForTOinstance(TOtemplateInstanceVO pTOtempInst,
        DateTime pDate)
    {
        // Same query as the PRODUCT overloads, but with key DISCOUNT and every option off or null.
        // Unlike them, the results come back without products or the template instance being
        // re-linked.
        return TOValueDO.Instance.GetItemsWithValuesForTOinstanceByKey(pTOtempInst, "DISCOUNT", pDate,
            false, 0, null, 0, null, null, null, null, null);
    }

    /// <summary>
    /// Save TOValues togheter with necessary WH transactions (Create or modify)
    /// </summary>
    /// <param name="pTemplateInstance">TOTemplate instance</param>
    /// <param name="pDirtyValueList">List of TOValues</param>
    /// <param name="pUseWH">Whether to use Warehouse or use T-Order logic</param>
    /// <param name="pWarehouse">In case <code>pUseWH == true</code> - WH Transaction to be created on this WH</param>
    /// <param name="pChangeUser">User/Admin</param>
    /// <param name="validationErrors">WH Validation errors</param>
    public static bool SaveListWithWHtransactions(TOtemplateInstanceVO pTemplateInstance,
        List<TOValueVO> pDirtyValueList, bool pUseWH, WarehouseVO pWarehouse, UserVO pChangeUser,
        out IEnumerable<string> validationErrors)
    {
        // validationErrors stays null on every path except the new-transfer branch, where
        // MakeTransfer sets it.
        validationErrors = null;
        // A null or empty list saves nothing and counts as success.
        if (pDirtyValueList == null || pDirtyValueList.Count == 0)
            return true;

        WarehouseTransactionBO vTransBO;
        if (pUseWH)
        {
            // Batches come from the warehouse's current product list. Their Amount is overwritten
            // below to carry the ordered quantity.
            var batches = new WarehouseBO(pWarehouse).GetProductList();

            // An existing transaction with a non-empty Id is updated in place; otherwise a new
            // transfer is made.
            if (pTemplateInstance.WHTransaction != null && !pTemplateInstance.WHTransaction.Id.Equals(Guid.Empty))
            {
                // Update Warehouse Transaction

                vTransBO = new WarehouseTransactionBO();
                vTransBO.find(pTemplateInstance.WHTransaction.Id);
                var vPendingDeletes = new List<Action>();

                foreach (var pValue in pDirtyValueList)
                {
                    var productId = pValue.TOitem.Product.Id;
                    var vWHItem =
                        vTransBO.Values.Items.Find(i => i.ProductBatch.Product.Id == productId);
                    if (vWHItem == null)
                    {
                        // A product not yet in the transaction gets a new item built from its
                        // warehouse batch, with the value as its amount. A product missing from
                        // the warehouse throws before any delete or save in this method has run.
                        var vBatch = batches.Find(b => b.Product.Id == productId);
                        if (vBatch == null)
                            throw new ArgumentOutOfRangeException("product", pValue.TOitem.Product,
                                "Selected product doesn't exist in the warehouse");
                        vBatch.Amount = pValue.Value;
                        vWHItem = vTransBO.CreateTransactionItem(vBatch);
                        vTransBO.Values.Items.Add(vWHItem);
                    }
                    else
                    {
                        // A zero value removes the item from the transaction and clears the
                        // value's link to it.
                        if (pValue.Value == 0)
                        {
                            vTransBO.Values.Items.Remove(vWHItem);
                            // The lambda captures this copy rather than vWHItem. vWHItem is set to
                            // null next, so capturing it would make the deferred delete act on
                            // null.
                            var vDeletedItem = vWHItem;
                            vPendingDeletes.Add(() => new WarehouseTransactionItemBO(vDeletedItem).delete(pChangeUser));
                            vWHItem = null;
                        }
                        else
                            vWHItem.Amount = pValue.Value;
                    }

                    pValue.WHTransactionItem = vWHItem;
                }

                // Deletes run only after every value has been processed. The transaction header is
                // then saved, followed by its items.
                vPendingDeletes.ForEach(d => d());

                vTransBO.Save(pChangeUser);
                vTransBO.SaveItems(pChangeUser);
            }
            else
            {
                // Create new Warehouse Transaction

                var batchesToTransfer = new List<ProductBatchVO>();
                foreach (var pValue in pDirtyValueList)
                {
                    var productId = pValue.TOitem.Product.Id;
                    var vBatch = batches.Find(b => b.Product.Id == productId);
                    if (vBatch == null)
                        throw new ArgumentOutOfRangeException("product", pValue.TOitem.Product,
                            "Selected product doesn't exist in the warehouse");
                    vBatch.Amount = pValue.Value;
                    batchesToTransfer.Add(vBatch);
                }

                // MakeTransfer receives the warehouse, the instance's institution and the
                // collected batches. A null result returns false, with its validation errors,
                // before any value or the instance is saved.
                vTransBO = MaintainWarehouseTransactionBO.MakeTransfer(pWarehouse, pTemplateInstance.Institution,
                    batchesToTransfer,
                    pChangeUser, pChangeUser, out validationErrors);
                if (vTransBO == null)
                    return false;

                foreach (var pValue in pDirtyValueList)
                {
                    var productId = pValue.TOitem.Product.Id;
                    // Each value is linked to the first created item with its product id. The link
                    // is null if no item matches.
                    pValue.WHTransactionItem = vTransBO.Values.Items.Find(i =>
                        i.ProductBatch.Product.Id == productId);
                }
            }

            // Both branches end here: the instance records the transaction and is saved before the
            // values are.
            pTemplateInstance.WHTransaction = vTransBO.Values;
            TOtemplateInstanceDO.Instance.SaveValue(pTemplateInstance, pChangeUser);
        }

        // Only dirty values are saved. The non-short-circuit & keeps calling Save after a failure:
        // with three dirty values where the second fails, all three Save calls run and the result
        // is false. No dirty values gives true.
        return pDirtyValueList.Where(val => val.IsDirty).Aggregate(true, (current, val) => current & Save(val, pChangeUser));
    }


    /// <summary>
    /// Returns handout statistics for the institution
    /// </summary>
    /// <param name="institution">Institution</param>
    public static List<TOValueHistoricalSalesVO> GetHandoutStatistics(InstitutionVO institution, List<TOtemplateInstanceStateTypeVO> consideredStates, DateTime? dateFrom, Guid? excludedOrder)
    {
        return TOValueDO.Instance.GetHandoutStatistics(institution, consideredStates, dateFrom, excludedOrder);
    }
}
