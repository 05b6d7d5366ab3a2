/*
 * Holds a postal address with contact numbers, district, location and an active flag, raising
 * property-changed notifications through BaseObject from its setters. The first address line is
 * the stored form of street and house number. Setting Line marks it dirty and drops the house
 * number, reading HouseNo or StreetName splits the line lazily, and setting either part rebuilds
 * Line as street, space and house number. Clone gives a copy with its own District object, and
 * Validate reports each required field that is empty.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Welvolor.Dalnetix.AdminTool.VO.Institutions;
using Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService.Resources;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
    public class Address : BaseObject
    {

        /// <summary>
        /// True while _line has not been split since it last changed. It starts true so the first
        /// read of HouseNo or StreetName parses any line present, and only ParseAddressLine clears
        /// it.
        /// </summary>
        private bool _lineDirty = true;

        #region Properties

        private string _line;
        private string _houseNo;
        private string _streetName;
        /// <summary>
        /// Set independently of Line; nothing here keeps it in step with the parsed street name.
        /// </summary>
        private Street _street;
        private string _city;
        private string _zipCode;
        private string _phoneWork1;
        private string _phoneWork2;
        private string _phoneHome;
        private string _phoneCell;
        private string _fax;
        private string _emailWork;
        private District _district;
        private bool _active;
        private GpsPoint _location;

        public string Line
        {
            get { return _line; }
            set
            {
                if (_line == value)
                    return;

                _line = value;
                // The old number is dropped because ParseAddressLine fills _houseNo only when it
                // is empty; if it were kept, it would outlive the line that held it.
                _houseNo = null;
                _lineDirty = true;
                // Both parts derive from Line and are re-parsed on their next read.
                RaisePropertyChanged("Line");
                RaisePropertyChanged("HouseNo");
                RaisePropertyChanged("StreetName");
            }
        }

        private string _line2;
        public string Line2
        {
            get { return _line2; }
            set
            {
                if (_line2 == value)
                    return;

                _line2 = value;
                RaisePropertyChanged("Line2");
            }
        }

        private string _line3;
        public string Line3
        {
            get { return _line3; }
            set
            {
                if (_line3 == value)
                    return;

                _line3 = value;
                RaisePropertyChanged("Line3");
            }
        }

        public string HouseNo
        {
            get
            {
                if (_lineDirty)
                    ParseAddressLine();
                return _houseNo;
            }
            set
            {
                // There is no equality check, so each assignment notifies and rebuilds Line.
                // Example: with Line "Main Street 12", setting "7" stores it, then
                // UpdateAddressLine reads StreetName. That parse gives "Main Street" and keeps "7"
                // because _houseNo is no longer empty, so Line becomes "Main Street 7".
                _houseNo = value;
                RaisePropertyChanged("HouseNo");
                UpdateAddressLine();
                RaisePropertyChanged("Line");
            }
        }

        /// <summary>
        /// XmlSerializer skips it; the street name travels inside Line and is recovered by parsing.
        /// </summary>
        [XmlIgnore]
        public string StreetName
        {
            get
            {
                if (_lineDirty)
                    ParseAddressLine();
                return _streetName;
            }
            set
            {
                if (StreetName == value)
                    return;

                // UpdateAddressLine reads HouseNo; a dirty Line has already been parsed by the
                // check above.
                _streetName = value;
                RaisePropertyChanged("StreetName");
                UpdateAddressLine();
                RaisePropertyChanged("Line");
            }
        }

        public Street Street
        {
            get { return _street; }
            set
            {
                _street = value;
                RaisePropertyChanged("Street");
            }
        }


        public string City
        {
            get { return _city; }
            set
            {
                _city = value;
                RaisePropertyChanged("City");
            }
        }

        public string ZipCode
        {
            get { return _zipCode; }
            set
            {
                _zipCode = value;
                RaisePropertyChanged("ZipCode");
            }
        }
        public string PhoneWork1
        {
            get { return _phoneWork1; }
            set
            {
                _phoneWork1 = value;
                RaisePropertyChanged("PhoneWork1");
            }
        }

        public string PhoneWork2
        {
            get { return _phoneWork2; }
            set
            {
                _phoneWork2 = value;
                RaisePropertyChanged("PhoneWork2");
            }
        }
        public string PhoneHome
        {
            get { return _phoneHome; }
            set
            {
                _phoneHome = value;
                RaisePropertyChanged("PhoneHome");
            }
        }
        public string PhoneCell
        {
            get { return _phoneCell; }
            set
            {
                _phoneCell = value;
                RaisePropertyChanged("PhoneCell");
            }
        }

        public string Fax
        {
            get { return _fax; }
            set
            {
                _fax = value;
                RaisePropertyChanged("Fax");
            }
        }
        public string EmailWork
        {
            get { return _emailWork; }
            set
            {
                _emailWork = value;
                RaisePropertyChanged("EmailWork");
            }
        }

        public District District
        {
            get { return _district; }
            set
            {
                _district = value;
                RaisePropertyChanged("District");
            }
        }

        public bool Active
        {
            get { return _active; }
            set
            {
                if (_active == value)
                    return;

                _active = value;
                RaisePropertyChanged("Active");
            }
        }

        /// <summary>
        /// XmlSerializer skips it, so the location is not restored from XML.
        /// </summary>
        [XmlIgnore]
        public GpsPoint Location
        {
            get { return _location; }
            set
            {
                if (_location == value)
                    return;

                _location = value;
                RaisePropertyChanged("Location");
            }
        }

        #endregion

        /// <summary>
        /// Line is set before HouseNo, so the copy's HouseNo setter rebuilds its Line from the
        /// street parsed out of the copied line plus the source's house number; "Main Street 12"
        /// round-trips unchanged. District becomes a new object with the same Id, Key and Name. Id
        /// is kept, which is what BaseObject.Equals and GetHashCode compare.
        /// </summary>
        public Address Clone()
        {
            Address address = new Address
                              {
                                  City = City,
                                  District = District == null ? null : new District { Id = District.Id, Key = District.Key, Name = District.Name },
                                  EmailWork = EmailWork,
                                  Fax = Fax,
                                  Id = Id,
                                  PhoneCell = PhoneCell,
                                  PhoneHome = PhoneHome,
                                  PhoneWork1 = PhoneWork1,
                                  PhoneWork2 = PhoneWork2,
                                  Line = Line,
                                  Line2 = Line2,
                                  Line3 = Line3,
                                  Street = (Street)Street?.Clone(), 
                                  HouseNo=HouseNo,
                                  ZipCode=ZipCode,
                                  Active=Active,
                                  Location=Location,
                                  Idno1 = Idno1
                              };
            
            return address;
        }


        /// <summary>
        /// Validate Address.
        /// </summary>
        /// <returns>True if the object is valid.</returns>
        public bool Validate(out string message)
        {
            // Appends one line per failed rule in fixed order (street line, city, district) and
            // returns false with that text; on success message is null. A District with an empty
            // Name counts as missing.
            StringBuilder ret = new StringBuilder();
            if (string.IsNullOrEmpty(Line))
                ret.AppendFormat(ObjectStrings.RequiredProperty, ObjectStrings.Street).AppendLine();
            if (string.IsNullOrEmpty(City))
                ret.AppendFormat(ObjectStrings.RequiredProperty, ObjectStrings.City).AppendLine();
            if (District == null || string.IsNullOrEmpty(District.Name))
                ret.AppendFormat(ObjectStrings.RequiredProperty, ObjectStrings.District).AppendLine();

            if (ret.Length > 0)
            {
                message = ret.ToString();
                return false;
            }

            message = null;
            return true;
        }


        /// <summary>
        /// On an empty line the street name becomes null but _houseNo is left as is, so a number
        /// set through HouseNo survives. Otherwise the street always comes from the parse, and the
        /// number only when none is set yet.
        /// </summary>
        private void ParseAddressLine()
        {
            if (string.IsNullOrEmpty(_line))
            {
                _lineDirty = false;
                _streetName = null;
                return;
            }

            AddressLine address = AddressLine.Parse(_line);
            _streetName = address.Street;
            if (string.IsNullOrEmpty(_houseNo))
                _houseNo = address.HouseNo;
            _lineDirty = false;
        }

        private void UpdateAddressLine()
        {
            // The getters parse a dirty line first and leave _lineDirty false. The space appears
            // only with a house number: "Main Street" and "7" give "Main Street 7", "Main Street"
            // and "" give "Main Street", and a null street with "7" gives " 7".
            _line = string.Format("{0}{2}{1}", StreetName, HouseNo, string.IsNullOrEmpty(HouseNo) ? string.Empty : " ");
        }

        /// <summary>
        /// Result of one split of an address line; both fields are fixed at construction.
        /// </summary>
        private class AddressLine
        {
            public readonly string Street;
            public readonly string HouseNo;
            private AddressLine(string street, string houseNo)
            {
                Street = street;
                HouseNo = houseNo;
            }

            /// <summary>
            /// Looks only at the last space-separated word and takes it as the house number when it
            /// holds a digit anywhere. "Main Street 12a" gives "Main Street" and "12a"; "12" gives
            /// "" and "12". "Main 12 " ends in an empty word, so the whole line is the street and
            /// the number is "".
            /// </summary>
            public static AddressLine Parse(string addressLine)
            {
                if (string.IsNullOrEmpty(addressLine))
                    return new AddressLine(string.Empty, string.Empty);

                string street = addressLine;
                string houseNo = string.Empty;

                var words = street.Split(' ');
                if (words.Length > 0)
                {
                    const string HOUSENO_RE = ".*([\\d]+).*";
                    if (Regex.Match(words[words.Length - 1], HOUSENO_RE).Success)
                    {
                        // Only the trailing word is cut off the line.
                        street = street.Substring(0, street.Length - words[words.Length - 1].Length).TrimEnd(' ');
                        houseNo = words[words.Length - 1];
                    }
                }

                return new AddressLine(street, houseNo);
            }
        }



        public Address()
        {
        }

        #region Idno1
        private string _idno1;
        public string Idno1
        {
            get => _idno1;
            set
            {
                if (_idno1 == value)
                    return;

                _idno1 = value;
                RaisePropertyChanged("Idno1");
            }
        }

        #endregion
    }

}
