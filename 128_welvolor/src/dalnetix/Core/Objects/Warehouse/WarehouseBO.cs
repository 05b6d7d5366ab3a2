/*
 * Business object holding one WarehouseVO and a list of product batches; MakeMultiTransfer reads
 * that list as the items to move. Persistence, lookups and reports go through the WarehouseDO
 * singleton. find, FindByUser, listWarehouses and GetWarehouseType run
 * linkStaticReferencedObjects, which swaps the warehouse type for the static-list instance with
 * the same Id and loads the owner when needed. CloseWarehouse moves the remaining stock through
 * MaintainWarehouseTransactionBO, rejects the transactions from GetWFC, marks the warehouse Closed
 * and can create a successor with the same owner and type. CompareWarehouses and WarehouseName
 * order and label warehouses for reports.
 */
using Dalnetix.Core.Dao.Hibernate;
using dalnetix.Core.Values;
using dalnetix.Core.Values.Warehouse;
using dalnetix.Core.Objects.Warehouse.Exceptions;
using dalnetix.Data.Sql.Warehouse;
using Seltevan.Common.Utils;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Objects.StaticLists;
using System.Data;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Objects;

namespace dalnetix.Core.Objects.Warehouse
{
    [Serializable]
    public class WarehouseBO : IBusinessObject
    {
        public List<ProductBatchVO> ProductBatches { get; set; }

        public WarehouseVO Values { get; set; }
        public IValueObject ValuesVO { get { return Values; } }

        #region CTOR

        public WarehouseBO()
        {
            this.ProductBatches = new List<ProductBatchVO>();
            this.Values = new WarehouseVO();
        }

        /// <summary>
        /// A null pVO is replaced by an empty WarehouseVO, so after either constructor Values and
        /// ProductBatches are not null.
        /// </summary>
        public WarehouseBO(WarehouseVO pVO)
        {
            this.ProductBatches = new List<ProductBatchVO>();
            this.Values = pVO ?? new WarehouseVO();
        }

        #endregion

        #region CRUD

        public bool find(Guid pId)
        {
            // The previous Values is discarded for a fresh object that carries only the id, which
            // the parameterless find then fills.
            Values = new WarehouseVO(pId);
            return find();
        }

        public bool find()
        {
            // Static references are linked only when the row was found.
            if (WarehouseDO.Instance.find(Values))
            {
                linkStaticReferencedObjects(Values);
                return true;
            }
            return false;
        }

        public bool ensureLoaded()
        {
            // A new warehouse has no stored row, so it reports false without a query. An already
            // loaded one returns true, also without a query.
            if (Values.IsNew)
                return false;
            return Values.IsLoaded || find();
        }

        public static List<WarehouseVO> FindByUser(WarehouseViewType viewType, bool pIncludeClosed, UserVO pUserVo)
        {
            List<WarehouseVO> list = WarehouseDO.Instance.FindByUser(viewType, pIncludeClosed, pUserVo);
            // A null result is passed on as null; GetAssignedWarehouses turns it into an empty
            // list.
            if (list == null)
                return null;
            foreach (WarehouseVO warehouseVO in list)
            {
                linkStaticReferencedObjects(warehouseVO);
            }
            return list;
        }

        /// <summary>
        /// List all warehouses
        /// </summary>
        public static IList<WarehouseBO> listWarehouses()
        {
            IList<WarehouseVO> pList = WarehouseDO.Instance.listWarehouses();
            if (pList == null)
                return null;

            List<WarehouseBO> bOList = new List<WarehouseBO>();

            foreach (WarehouseVO warehouseVO in pList)
            {
                WarehouseBO item = new WarehouseBO(warehouseVO);
                // Linking after wrapping still reaches the item, because the constructor stores
                // this same VO reference.
                linkStaticReferencedObjects(warehouseVO);
                bOList.Add(item);
            }
            return bOList;
        }

        /// <summary>
        /// List all warehouses
        /// </summary>
        public static List<WarehouseVO> listWarehousesAll(bool activeOnly, bool activeUsersOnly)
        {
            var list = WarehouseDO.Instance.listWarehousesAll(activeOnly, activeUsersOnly);
            // Unlike the other listing methods, this one returns the value objects without linking
            // static references; a null result stays null.
            return list?.ToList();
        }

        /// <summary>
        /// Get count of WFC transactions for the user's warehouses
        /// </summary>
        public static int GetCountOfWfcTransactions(UserVO user)
        {
            return WarehouseDO.Instance.GetCountOfWfcTransactions(user);
        }

        public static bool CheckDaysOnStock(UserVO user, int minimalDays)
        {
            return WarehouseDO.Instance.CheckDaysOnStock(user, minimalDays);
        }

        public bool save(UserVO pChangeUser)
        {
            return WarehouseDO.Instance.save(Values, pChangeUser);
        }

        public static bool SyncSave(WarehouseVO pVO)
        {
            return WarehouseDO.Instance.syncSave(pVO);
        }

        public static bool SyncSave(DataRow pData)
        {
            return WarehouseDO.Instance.syncSave(pData);
        }

        public bool Delete(UserVO pChangeUser)
        {
            return WarehouseDO.Instance.delete(Values, pChangeUser);
        }

        #endregion

        #region Link static

        public static void linkStaticReferencedObjects(IEnumerable<WarehouseVO> pWarehouseList)
        {
            if (pWarehouseList == null)
                return;

            foreach (WarehouseVO item in pWarehouseList)
            {
                linkStaticReferencedObjects(item);
            }
        }

        public static void linkStaticReferencedObjects(WarehouseVO pWarehouse)
        {
            if (pWarehouse == null)
                return;


            // Type must not be null, because its Id is read; it is replaced by the static-list
            // instance with that Id.
            pWarehouse.Type = DramerexTypeSL<WarehouseTypeVO>.Instance.GetItemById(pWarehouse.Type.Id);

            // The owner is fetched through findDeactivatedWithDetails only when it is not already
            // loaded.
            if (!pWarehouse.Owner.IsLoaded)
                UserDO.Instance.findDeactivatedWithDetails(pWarehouse.Owner);
        }

        public static DataSet listOrgUnitTree()
        {
            return WarehouseDO.Instance.listOrgUnitTree();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Helper, returns type of wharehouse. The wharehouse must be loaded or the wareouseVO must have valid id.
        /// </summary>
        public static WarehouseTypeBO GetWarehouseType(WarehouseVO vo)
        {
            if (vo == null)
                throw new ArgumentNullException();

            // An unloaded object is fetched in place and flagged as loaded; a missing row raises
            // NotFoundException.
            if (!vo.IsLoaded)
            {
                if (!WarehouseDO.Instance.find(vo))
                    throw new NotFoundException();

                vo.IsLoaded = true;
            }

            linkStaticReferencedObjects(vo);
            return new WarehouseTypeBO(vo.Type);
        }

        /// <summary>
        /// Loads, sets new state and saves warehouse. 
        /// </summary>
        public static void SetWarehouseState(WarehouseVO pVo, WarehouseStatus pStatus, UserVO pChangeUser)
        {
            if (pVo == null)
                throw new ArgumentNullException();

            // Same load-or-throw step as in GetWarehouseType, so the status is written onto a
            // fully loaded object.
            if (!pVo.IsLoaded)
            {
                if (!WarehouseDO.Instance.find(pVo))
                    throw new NotFoundException();

                pVo.IsLoaded = true;
            }

            pVo.Status = pStatus;
            // Only closing stamps ClosedDate with the current local time; other statuses leave any
            // earlier ClosedDate as it was.
            if (pStatus == WarehouseStatus.Closed)
            {
                pVo.ClosedDate = System.DateTime.Now;
            }
            WarehouseDO.Instance.save(pVo, pChangeUser);
        }

        /// <summary>
        /// Closes the warehouse.
        /// </summary>
        public void Close(UserVO pChangeUser)
        {
            SetWarehouseState(Values, WarehouseStatus.Closed, pChangeUser);
        }

        public bool IsCentral()
        {
            // The type is looked up by Id in the static list on each call, so Values.Type only
            // needs a valid Id.
            WarehouseTypeVO type = DramerexTypeSL<WarehouseTypeVO>.Instance.GetItemById(this.Values.Type.Id);
            return type.IsCentral;
        }
        #endregion

        #region FOR_REPORTS

        public static int CompareWarehouses(WarehouseBO x, WarehouseBO y)
        {
            // Nulls sort first, and two nulls compare equal.
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (y == null)
                {
                    return 1;
                }
                else
                {
                    // Central warehouses sort before non-central ones, and warehouses of the same
                    // kind sort by WarehouseName with the culture-sensitive String.CompareTo. For
                    // example, a central and a non-central warehouse give -1 whatever their names.
                    if (x.IsCentral())
                    {
                        if (y.IsCentral())
                        {
                            return x.WarehouseName.CompareTo(y.WarehouseName);
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        if (y.IsCentral())
                        {
                            return 1;
                        }
                        else
                        {
                            return x.WarehouseName.CompareTo(y.WarehouseName);
                        }
                    }
                }
            }
        }

        public DataSet SummaryByProducts(bool showDestination, WarehouseSummaryType viewType, int year, bool showBatch)
        {
            // The summary type is passed to the data layer as its enum name string.
            return WarehouseDO.Instance.SummaryByProducts(Values, showDestination, viewType.ToString(), year, showBatch);
        }

        public List<ProductBatchVO> GetProductList()
        {
            var list = WarehouseDO.Instance.GetProductList(Values);
            // Each batch's product is replaced by the static-list product with the same Id, and
            // the sort below reads its ProductName.
            foreach (var b in list)
                b.Product = ProductSL.Instance.getItemById(b.Product.Id);
            // The sort uses String.CompareTo, so the order is culture-sensitive.
            list.Sort((a, b) => a.Product.ProductName.CompareTo(b.Product.ProductName));
            return list;
        }

        #endregion

        #region Relations

        public WarehouseBO GetSuperiorWarehouse()
        {
            // A null result from the data layer still yields a WarehouseBO, wrapping an empty
            // WarehouseVO.
            return new WarehouseBO(WarehouseDO.Instance.GetSuperiorWarehouse(Values));
        }

        public List<WarehouseBO> GetInferiorWarehouses()
        {
            // Inferior warehouses are found through the owner, not through this warehouse's id,
            // and closed ones are left out by default.
            return GetAssignedWarehouses(Values.Owner, WarehouseViewType.WarehousesInferior);
        }

        public void ReturnWFC(UserVO pChangeUser)
        {
            List<WarehouseTransactionBO> list = GetWFC();
            if (list == null)
                return;

            foreach (WarehouseTransactionBO transaction in list)
            {
                // Each transaction from GetWFC is rejected in turn with the same change user.
                transaction.Reject(pChangeUser);
            }
        }

        public List<WarehouseTransactionBO> GetWFC()
        {
            var list = WarehouseTransactionDO.Instance.GetWFC(Values);
            if (list == null)
                return null;

            List<WarehouseTransactionBO> transactionList = new List<WarehouseTransactionBO>();
            foreach (WarehouseTransactionVO transactionVO in list)
            {
                WarehouseTransactionBO transaction = new WarehouseTransactionBO(transactionVO);
                // Each transaction has its static references linked and its items loaded before it
                // is added.
                transaction.linkStaticReferencedObjects();
                transaction.LoadItems();

                transactionList.Add(transaction);
            }
            return transactionList;
        }

        /// <summary>
        /// Factory method. Creates a new warehouse of the given type for the given user.
        /// </summary>
        public static WarehouseVO CreateNew(WarehouseVO pWarehouse, UserVO pChangeUser)
        {
            if (pWarehouse == null)
                throw new ArgumentNullException("pWarehouse");

            // Only the owner and type are taken from the given warehouse; the result is a separate
            // new value object.
            return CreateNew(pWarehouse.Owner, pWarehouse.Type, pChangeUser);
        }

        /// <summary>
        /// Factory method. Creates a new warehouse of the given type for the given user.
        /// </summary>
        public static WarehouseVO CreateNew(UserVO pUser, WarehouseTypeVO whType, UserVO pChangeUser)
        {
            if (pUser == null)
                throw new ArgumentNullException("pUser");

            if (whType == null)
                throw new ArgumentNullException("whType");

            // New warehouses start in Open status.
            WarehouseVO retValue = new WarehouseVO()
            {
                Owner = pUser,
                Status = WarehouseStatus.Open,
                Type = whType
            };

            WarehouseBO bo = new WarehouseBO(retValue);
            bo.save(pChangeUser);

            return retValue;
        }
        #endregion

        #region Helpers


        public string WarehouseName
        {
            get
            {
                // The owner label is the person's SortName when a person exists and the SortName
                // is not empty, otherwise the user name.
                string ownerName = (this.Values.Owner.Person != null && this.Values.Owner.Person.SortName != "") ? this.Values.Owner.Person.SortName : this.Values.Owner.UserName;
                if (Values.Status == WarehouseStatus.Closed)
                {
                    // Closed warehouses show the raw type name and the short date form of
                    // ClosedDate.
                    return $"{Values.Type.TypeName} - {ownerName} ({Values.ClosedDate.ToShortDateString()})";
                }
                // Open warehouses use the shared text keyed "WH_" plus TypeKey, with TypeName
                // passed as the second argument.
                return $"{SharedStringsHelper.Text("WH_" + Values.Type.TypeKey, Values.Type.TypeName)} - {ownerName}";
            }
        }

        public static List<WarehouseBO> GetAssignedWarehouses(UserVO owner, WarehouseViewType viewType = WarehouseViewType.SelfAndInferiors, bool pIncludeClosed = false)
        {
            List<WarehouseVO> assignedWarehouses = FindByUser(viewType, pIncludeClosed, owner);
            // Unlike FindByUser, a null lookup becomes an empty list.
            if (assignedWarehouses == null)
                return new List<WarehouseBO>();

            List<WarehouseBO> result = assignedWarehouses.Select(vo => new WarehouseBO(vo)).ToList();
            return result;
        }


        #endregion

        public void CloseWarehouse(WarehouseVO destinationWarehouse, IEnumerable<ProductBatchVO> items, bool createNew, UserVO changeUser)
        {
            // A closing transfer is created only when items were given; null or empty goes
            // straight to rejecting the pending transactions.
            if (items != null && items.Any())
            {
                IEnumerable<string> validationErrors;
                // The closing transfer uses changeUser as data owner. It is moved on with
                // MoveToNextState and its items saved directly, without going through
                // SaveTransfer.
                var transferTransaction = MaintainWarehouseTransactionBO.CreateTransferTransaction(OperationType.ClosingTransfer, this.Values, destinationWarehouse, items, changeUser, out validationErrors);
                transferTransaction.MoveToNextState(changeUser);
                transferTransaction.SaveItems(changeUser);
            }
            // Pending transactions are rejected before the warehouse is set to Closed.
            ReturnWFC(changeUser);
            Close(changeUser);
            if (createNew)
            {
                // The successor gets this warehouse's owner and type, while Values still refers to
                // the closed warehouse.
                CreateNew(Values, changeUser);
            }
        }

        public static double GetSumForTargetPeriodAndType(Guid targetId, DateTime dateFrom, DateTime dateTo, string productType)
        {
            return WarehouseDO.Instance.GetSumForTargetPeriodAndType(targetId, dateFrom, dateTo, productType);
        }
    }
}
