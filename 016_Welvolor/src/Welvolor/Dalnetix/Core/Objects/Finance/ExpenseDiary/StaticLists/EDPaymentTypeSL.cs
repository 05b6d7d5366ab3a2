/*
 * Holds the list of payment types in one process-wide Instance, filled from EDPaymentTypeBO when
 * the instance is created and refilled by reload. Lookups scan the list in order by id or type key
 * and return null when nothing matches. MoneyTransfer and Cash are fixed-key shortcuts for
 * getItemByKey.
 */
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using System;
using System.Collections;
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.StaticLists
{
    public class EDPaymentTypeSL
    {
        #region Constructors

        public static readonly EDPaymentTypeSL Instance = new EDPaymentTypeSL();

        private EDPaymentTypeSL()
        {
            // Loaded eagerly, so _list is filled before any getter can run.
            reload();
        }

        #endregion

        #region Properties

        private List<EDPaymentTypeVO> _list;

        #endregion

        #region Methods

        public EDPaymentTypeVO getItemById(Guid pId)
        {
            foreach (EDPaymentTypeVO oItem in _list)
            {
                if (oItem.Id.Equals(pId))
                {
                    return oItem;
                }
            }
            return null;
        }

        public List<EDPaymentTypeVO> list()
        {
            // Returns the cached list itself, not a copy.
            return _list;
        }

        public void reload()
        {
            ArrayList lList = new EDPaymentTypeBO().getList();
            // A new list object is assigned, so a list obtained earlier from list() keeps the old
            // items.
            _list = new List<EDPaymentTypeVO>();
            // Each ArrayList element is cast to EDPaymentTypeVO, so an element of another type
            // throws InvalidCastException.
            foreach (EDPaymentTypeVO oItem in lList)
            {
                _list.Add(oItem);
            }
        }

        #endregion

        #region Special Paymnet Type getters

        /// <summary>
        /// Gives the same result as getItemByKey("PT_MONEY_TRANSFER"): the first match, or null.
        /// </summary>
        public EDPaymentTypeVO MoneyTransfer
        {
            get
            {
                foreach (EDPaymentTypeVO oItem in _list)
                {
                    if (oItem.TypeKey.Equals("PT_MONEY_TRANSFER"))
                    {
                        return oItem;
                    }
                }

                return null;
            }

        }
        public EDPaymentTypeVO Cash
        {
            get
            {
                foreach (EDPaymentTypeVO oItem in _list)
                {
                    if (oItem.TypeKey.Equals("PT_CASH"))
                    {
                        return oItem;
                    }
                }

                return null;
            }
        }

        public EDPaymentTypeVO getItemByKey(string pTypeKey)
        {
            foreach (EDPaymentTypeVO oItem in _list)
            {
                // string.Equals here is ordinal and case-sensitive. An item whose TypeKey is null
                // throws instead of being skipped.
                if (oItem.TypeKey.Equals(pTypeKey))
                {
                    return oItem;
                }
            }

            return null;
        }

        #endregion
    }
}
