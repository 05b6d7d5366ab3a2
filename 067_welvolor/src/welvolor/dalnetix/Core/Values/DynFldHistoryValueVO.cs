/*
 * Stores one string value for a DynFldItemVO together with its owner, user, change date, change
 * user and a flag, plus optional person and institution links. Owner is excluded from XML, so the
 * owner is carried through OwnerId instead. Reading OwnerId gives Owner.Id or Guid.Empty. Writing
 * it creates an UnknownVO owner when none exists.
 */
using System;
using TelsaVio.Core.Values;
using System.Xml.Serialization;

namespace welvolor.dalnetix.Core.Values
{
    public class DynFldHistoryValueVO : BaseVO
    {
        public override string SyncName => "DynFldHistoryValue";

        private string _value;
        private DynFldItemVO _item;
        private IValueObject _owner;
        private UserVO _user;
        /// <summary>
        /// Defaults: change date DateTime.MinValue, change user an empty string, and ValueFlag "A".
        /// </summary>
        private DateTime _valueDateChanged = DateTime.MinValue;
        private string _valueUserChanged = "";
        private string _valueFlag = "A";

        public DynFldHistoryValueVO()
        {
        }

        public DynFldHistoryValueVO(Guid pId)
        {
            Id = pId;
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public DynFldItemVO DynFldItem
        {
            get { return _item; }
            set { _item = value; }
        }

        [XmlIgnore]
        public IValueObject Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public Guid OwnerId
        {
            get
            {
                if (Owner != null)
                {
                    return Owner.Id;
                }
                return Guid.Empty;
            }
            // Setting OwnerId on an existing owner changes that owner object's Id rather than
            // replacing the owner, so anything else holding the same owner object sees the new Id.
            set
            {
                if (Owner == null)
                {
                    Owner = new UnknownVO();
                }
                Owner.Id = value;
            }
        }

        public UserVO User
        {
            get { return _user; }
            set { _user = value; }
        }

        public DateTime ValueChangedDate
        {
            get { return _valueDateChanged; }
            set { _valueDateChanged = value; }
        }

        public string ValueChangedUser
        {
            get { return _valueUserChanged; }
            set { _valueUserChanged = value; }
        }

        public string ValueFlag
        {
            get { return _valueFlag; }
            set { _valueFlag = value; }
        }

        public PersonVO Person { get; set; }
        public InstitutionVO Institution { get; set; }
    }
}
