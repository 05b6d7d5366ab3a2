/*
 * Payment due date option with Name, Key, SapAccount and Sorder values. The three strings start as
 * empty strings rather than null, although a setter can still store null; Sorder defaults to 0.
 */
using dalnetix.Core.Values;
using TelsaVio.Core.Values;
using System;

namespace welvolor.dalnetix.Core.Values.Finance.ExpenseDiary
{
    public class PaymentDueDateVO : BaseVO
    {
        private string _name = "";
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _key = "";
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        private string _sapAccount = "";
        public string SapAccount
        {
            get { return _sapAccount; }
            set { _sapAccount = value; }
        }
        private int _sorder;
        public int Sorder
        {
            get { return _sorder; }
            set { _sorder = value; }
        }


        public PaymentDueDateVO()
        {
        }

        public PaymentDueDateVO(Guid pId)
        {
            Id = pId;
        }
    }
}
