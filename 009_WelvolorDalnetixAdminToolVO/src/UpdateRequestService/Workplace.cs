/*
 * Describes a person's place of work: an institution and institution unit, an address, five
 * position slots, three specialization slots and a primary flag. Each setter raises a
 * property-change notification, except Idno1, which is a plain auto-property. Person.Create fills
 * the institution, address, Position, the specializations and IsPrimary from row columns.
 * Person.CopyValues clones every reference member. Person.Validate requires Address, and also
 * Position, Specialization1 and Institution, each with a name.
 */
using Welvolor.Dalnetix.AdminTool.VO.Institutions;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
    public class Workplace : BaseObject
    {
        public Workplace()
        { }

        private Institution _institution;
        public Institution Institution
        {
            get { return _institution; }
            set
            {
                _institution = value;
                RaisePropertyChanged("Institution");
            }
        }

        /// <summary>
        /// Person.Validate reports a null Address as missing; otherwise it appends the address's
        /// own validation message.
        /// </summary>
        private Address _address;
        public Address Address
        {
            get { return _address; }
            set
            {
                _address = value;
                RaisePropertyChanged("Address");
            }
        }

        /// <summary>
        /// Of the five position slots, Position is the only one that Person.Validate requires and
        /// that Person.Create fills.
        /// </summary>
        private DramerexType _position;
        public DramerexType Position
        {
            get { return _position; }
            set
            {
                _position = value;
                RaisePropertyChanged("Position");
            }
        }

        private DramerexType _position2;
        public DramerexType Position2
        {
            get { return _position2; }
            set
            {
                _position2 = value;
                RaisePropertyChanged("Position2");
            }
        }

        private DramerexType _position3;
        public DramerexType Position3
        {
            get { return _position3; }
            set
            {
                _position3 = value;
                RaisePropertyChanged("Position3");
            }
        }

        private DramerexType _position4;
        public DramerexType Position4
        {
            get { return _position4; }
            set
            {
                _position4 = value;
                RaisePropertyChanged("Position4");
            }
        }

        private DramerexType _position5;
        public DramerexType Position5
        {
            get { return _position5; }
            set
            {
                _position5 = value;
                RaisePropertyChanged("Position5");
            }
        }

        /// <summary>
        /// Specialization1 is required by Person.Validate. Slots 2 and 3 are optional, and
        /// Person.Create fills them only when their columns have values.
        /// </summary>
        private DramerexType _specialization1;
        public DramerexType Specialization1
        {
            get { return _specialization1; }
            set
            {
                _specialization1 = value;
                RaisePropertyChanged("Specialization1");
            }
        }

        private DramerexType _specialization2;
        public DramerexType Specialization2
        {
            get { return _specialization2; }
            set
            {
                _specialization2 = value;
                RaisePropertyChanged("Specialization2");
            }
        }

        private DramerexType _specialization3;
        public DramerexType Specialization3
        {
            get { return _specialization3; }
            set
            {
                _specialization3 = value;
                RaisePropertyChanged("Specialization3");
            }
        }

        /// <summary>
        /// Person.CopyValues clones this slot, but Person.Create never fills it.
        /// </summary>
        private InstitutionUnit _institutionUnit;
        public InstitutionUnit InstitutionUnit
        {
            get { return _institutionUnit; }
            set
            {
                _institutionUnit = value;
                RaisePropertyChanged("InstitutionUnit");
            }
        }

        /// <summary>
        /// Person.Create sets this from the IsPrimary column, while CopyValues leaves it false on
        /// the copy.
        /// </summary>
        private bool _isPrimary;
        public bool IsPrimary
        {
            get { return _isPrimary; }
            set
            {
                _isPrimary = value;
                RaisePropertyChanged("IsPrimary");
            }
        }

        /// <summary>
        /// Auto-property with no change notification; Person.CopyValues copies it unchanged.
        /// </summary>
        public string Idno1 {
            get;
            set;
        }
    }
}
