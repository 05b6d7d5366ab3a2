/*
 * Wraps one warehouse transaction item value object and passes every persistence and query call to
 * the shared WarehouseTransactionItemDO instance. Instance methods work on the held Values:
 * find(Guid) replaces Values with a new object that carries only the id and then loads it, while
 * save and delete pass Values along with the user making the change. The static helpers forward
 * sync saves, uniqueness checks, annual amount totals and filtered listings, so they need no
 * instance.
 */
using System;
using System.Collections.Generic;
using dalnetix.Core.Values.Warehouse;
using dalnetix.Data.Sql.Warehouse;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using System.Data;

namespace dalnetix.Core.Objects.Warehouse
{
    public class WarehouseTransactionItemBO : IBusinessObject
    {
        public WarehouseTransactionItemBO()
        {
            this.Values = new WarehouseTransactionItemVO();
        }

        public WarehouseTransactionItemBO(WarehouseTransactionItemVO pVO)
        {
            // A null argument becomes an empty value object, so Values is never null after
            // construction.
            this.Values = pVO ?? new WarehouseTransactionItemVO();
        }

        #region IBusinessObject Members

        public WarehouseTransactionItemVO Values { get; set; }

        public IValueObject ValuesVO
        {
            get { return Values; }
        }

        #endregion

        public bool find(Guid pId)
        {
            // Any values held before are discarded, and only the id goes into the lookup.
            Values = new WarehouseTransactionItemVO(pId);
            return find();
        }

        public bool find()
        {
            return WarehouseTransactionItemDO.Instance.find(Values);
        }

        public bool save(UserVO pChangeUser)
        {
            return WarehouseTransactionItemDO.Instance.save(Values, pChangeUser);
        }

        public static bool SyncSave(WarehouseTransactionItemVO pVO)
        {
            return WarehouseTransactionItemDO.Instance.syncSave(pVO);
        }

        /// <summary>
        /// This overload takes a raw DataRow instead of a value object, and both overloads forward
        /// to the DO's syncSave.
        /// </summary>
        public static bool SyncSave(DataRow pData)
        {
            return WarehouseTransactionItemDO.Instance.syncSave(pData);
        }

        public bool delete(UserVO pChangeUser)
        {
            return WarehouseTransactionItemDO.Instance.delete(Values, pChangeUser);
        }

        public static bool IsTransferItemIDunique(string id)
        {
            return WarehouseTransactionItemDO.Instance.IsTransferItemIDunique(id);
        }

        public static int GetAnnualProductAmountForRefBe(IValueObject refBe, ProductVO product, int transferYear, WarehouseTransactionVO currentTransaction)
        {
            return WarehouseTransactionItemDO.Instance.GetAnnualProductAmountForRefBe(refBe, product,transferYear,currentTransaction);
        }

        public static List<WarehouseTransactionItemVO> ListFiltered(string pTransactionString, string pBatch, Guid pProductId, DateTime? pDateFrom, DateTime? pDateTo)
        {
            return WarehouseTransactionItemDO.Instance.ListFiltered(pTransactionString, pBatch, pProductId, pDateFrom, pDateTo);
        }
    }
}
