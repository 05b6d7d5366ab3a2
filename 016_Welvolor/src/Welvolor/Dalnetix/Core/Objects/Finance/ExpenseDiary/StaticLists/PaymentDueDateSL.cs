/*
 * Holds the list of payment due dates in one process-wide Instance, loaded from
 * PaymentDueDateBO.list when the instance is created and rebuilt by reload. getItemById scans the
 * list and returns the first item with a matching id, or null. list() returns the cached list
 * itself. reload assigns a new list, so lists returned earlier keep their old items.
 */
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using System;
using System.Collections;
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.StaticLists
{
    public class PaymentDueDateSL
    {
        #region Constructors
        public static readonly PaymentDueDateSL Instance = new PaymentDueDateSL();

        private PaymentDueDateSL()
        {
            reload();
        }
        #endregion

        #region Properties

        private List<PaymentDueDateVO> _list;

        #endregion

        #region Methods

        public PaymentDueDateVO getItemById(Guid pId)
        {
            foreach (PaymentDueDateVO oItem in _list)
            {
                if (oItem.Id.Equals(pId))
                {
                    return oItem;
                }
            }
            return null;
        }

        public List<PaymentDueDateVO> list()
        {
            return _list;
        }

        public void reload()
        {
            ArrayList lList = PaymentDueDateBO.list();
            _list = new List<PaymentDueDateVO>();
            // Each ArrayList element is cast to PaymentDueDateVO, so an element of another type
            // throws InvalidCastException.
            foreach (PaymentDueDateVO oItem in lList)
            {
                _list.Add(oItem);
            }
        }
        #endregion
    }
}
