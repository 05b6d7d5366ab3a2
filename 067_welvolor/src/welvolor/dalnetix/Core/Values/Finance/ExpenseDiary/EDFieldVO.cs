/*
 * One typed field with a string value and an integer position. Value is null and Order is 0 until
 * set. Order is a plain int, so ties and negative values are kept as given.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Finance.ExpenseDiary
{
    public class EDFieldVO : BaseVO
    {
        private EDFieldTypeVO _type;
        public EDFieldTypeVO Type
        {
            get { return _type; }
            set { _type = value; }
        }
        private string _value;
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
        private int _order;
        public int Order
        {
            get { return _order; }
            set { _order = value; }
        }

        public EDFieldVO()
        {
        }

        public EDFieldVO(Guid pId)
        {
            Id = pId;
        }
    }
}
