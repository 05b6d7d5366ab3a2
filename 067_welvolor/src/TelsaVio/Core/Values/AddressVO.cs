/*
 * Holds one address with its contact data for an owner: address lines, city, zip, phones, emails,
 * street, country and a NetTopologySuite geometry. The owner is kept either as a loaded object or
 * as a bare Guid, and OwnerId reads and writes whichever one is present. Print and sort names are
 * derived from AddressLine1 and City on every read instead of being stored. Clone copies the
 * address field by field, and CreateGeographyPoint builds a WGS84 point from longitude and
 * latitude.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using welvolor.dalnetix.Core.Values;
using Dalnetix.Common.Service.Contract;
using NetTopologySuite.Geometries;

namespace TelsaVio.Core.Values
{
    /// <summary>
    /// Because of [DataContract], the only data members this class declares are AddressLine1, City,
    /// Parish, Zip and PhoneWork1.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AddressVO : BaseVO {
        private IValueObject _ownerVO;
        private AddressTypeVO _type;
        private int _sortOrder;
        private bool _isPrimary;
        private GeoUnitVO _geoUnit;
        /// <summary>
        /// Used only while _ownerVO is null; once an owner object is set, that object's own Id is
        /// the value read and written.
        /// </summary>
        private Guid _ownerId = Guid.Empty;
        private string _idNo1 = "";
        private string _idNo2 = "";
        private string _idNo3 = "";
        private string _addLine1 = "";
        private string _addLine2 = "";
        private string _addLine3 = "";
        private string _city = "";
        private string _parish = "";
        private string _zip = "";
        private string _phoneWork1 = "";
        private string _phoneWork2 = "";
        private string _phoneWork3 = "";
        private string _phoneHome = "";
        private string _phoneCell = "";
        private string _faxWork = "";
        private string _emailWork = "";
        private string _emailHome = "";

        /// <summary>
        /// New addresses start Active and flagged dirty. This IsDirty is the class's own
        /// auto-property and hides BaseVO.IsDirty, so code that reads IsDirty through a BaseVO
        /// reference sees BaseVO's flag instead.
        /// </summary>
        public AddressVO()
            : base() {
            Active = true;
            IsDirty = true;
        }

        public AddressVO(Guid pId)
            : base(pId) {
            Active = true;
            IsDirty = true;
        }

        public override string DisplayName => PrintName;

        /// <summary>
        /// With an owner object present, the getter returns that object's Id, and the setter writes
        /// the new Id into it and sets its IsLoaded to false; otherwise the Guid is kept in
        /// _ownerId.
        /// </summary>
        public Guid OwnerId {
            get {
                return (_ownerVO == null ? _ownerId : _ownerVO.Id);
            }
            set {
                if (_ownerVO == null) {
                    _ownerId = value;
                } else {
                    _ownerVO.Id = value;
                    _ownerVO.IsLoaded = false;
                }
            }
        }

        [XmlIgnore]
        public IValueObject OwnerVO {
            get {
                return _ownerVO;
            }
            set {
                _ownerVO = value;
            }
        }

        [IncludeInVOCompare]
        public GeoUnitVO GeoUnit {
            get {
                return _geoUnit;
            }
            set {
                _geoUnit = value;
            }
        }

        /// <summary>
        /// Computed on each read from City and AddressLine1. The setter discards its value, so
        /// assigning it, as Clone does, changes nothing.
        /// </summary>
        [IncludeInVOCompare]
	    public string SortName {
            get {
                return getAutoSortName();
            }
            set { }
	    }

        /// <summary>
        /// Same pattern as SortName, with AddressLine1 first.
        /// </summary>
        [IncludeInVOCompare]
        public string PrintName { 
            get {
                return getAutoPrintName();
            }
            set { }
        }

        public string IdNo1 {
            get {
                return _idNo1;
            }
            set {
                _idNo1 = value;
            }
        }

        public string IdNo2 {
            get {
                return _idNo2;
            }
            set {
                _idNo2 = value;
            }
        }

        public string IdNo3 {
            get {
                return _idNo3;
            }
            set {
                _idNo3 = value;
            }
        }

        [IncludeInVOCompare]
        public AddressTypeVO Type {
            get {
                return _type;
            }
            set {
                _type = value;
            }
        }

        [IncludeInVOCompare]
        [DataMember]
        public string AddressLine1 {
            get {
                return _addLine1;
            }
            set {
                _addLine1 = value;
            }
        }

        [IncludeInVOCompare]
        public string AddressLine2 {
            get {
                return _addLine2;
            }
            set {
                _addLine2 = value;
            }
        }

        [IncludeInVOCompare]
        public string AddressLine3 {
            get {
                return _addLine3;
            }
            set {
                _addLine3 = value;
            }
        }

        [IncludeInVOCompare]
        [DataMember]
        public string City {
            get {
                return _city;
            }
            set {
                _city = value;
            }
        }

        [IncludeInVOCompare]
        [DataMember]
        public string Parish {
            get {
                return _parish;
            }
            set {
                _parish = value;
            }
        }

        [IncludeInVOCompare]
        [DataMember]
        public string Zip {
            get {
                return _zip;
            }
            set {
                _zip = value;
            }
        }

        [IncludeInVOCompare]
        [DataMember]
        public string PhoneWork1 {
            get {
                return _phoneWork1;
            }
            set {
                _phoneWork1 = value;
            }
        }

        [IncludeInVOCompare]
        public string PhoneWork2 {
            get {
                return _phoneWork2;
            }
            set {
                _phoneWork2 = value;
            }
        }

        [IncludeInVOCompare]
        public string PhoneWork3 {
            get {
                return _phoneWork3;
            }
            set {
                _phoneWork3 = value;
            }
        }

        [IncludeInVOCompare]
        public string PhoneHome {
            get {
                return _phoneHome;
            }
            set {
                _phoneHome = value;
            }
        }

        [IncludeInVOCompare]
        public string PhoneCell {
            get {
                return _phoneCell;
            }
            set {
                _phoneCell = value;
            }
        }

        [IncludeInVOCompare]
        public string FaxWork {
            get {
                return _faxWork;
            }
            set {
                _faxWork = value;
            }
        }

        [IncludeInVOCompare]
        public string EmailWork {
            get {
                return _emailWork;
            }
            set {
                _emailWork = value;
            }
        }

        [IncludeInVOCompare]
        public string EmailHome {
            get {
                return _emailHome;
            }
            set {
                _emailHome = value;
            }
        }

        public int SortOrder {
            get {
                return _sortOrder;
            }
            set {
                _sortOrder = value;
            }
        }

        public bool IsPrimary {
            get {
                return _isPrimary;
            }
            set {
                _isPrimary = value;
            }
        }

        /// <summary>
        /// Always 11. The setter ignores its input, so BaseVO.Clone copying a BeTypeNumber onto an
        /// AddressVO leaves it at 11.
        /// </summary>
        public override int BeTypeNumber {
            get {
                return 11;
            }
            set { }
        }

        public bool Active { get; set; }

        public bool IsDirty { get; set; }

        /// <summary>
        /// Checks the three work numbers in order, then the cell number, then the home number. It
        /// returns the first non-empty one, or "" when all are null or empty.
        /// </summary>
        public string FirstFilledPhoneNumber {
            get {
                if (!string.IsNullOrEmpty(PhoneWork1)) return PhoneWork1;
                if (!string.IsNullOrEmpty(PhoneWork2)) return PhoneWork2;
                if (!string.IsNullOrEmpty(PhoneWork3)) return PhoneWork3;
                if (!string.IsNullOrEmpty(PhoneCell)) return PhoneCell;
                return !string.IsNullOrEmpty(PhoneHome) ? PhoneHome : "";
            }
         }

        public string HouseNo { get; set; }

        public StreetVO Street { get; set; }

        public bool CitySelectedFromList { get; set; }

        public bool StreetSelectedFromList { get; set; }

        public bool ZipSelectedFromList { get; set; }

        public GeoUnitVO Country { get; set; }

        public Geometry Location { get; set; }

        public ManualLocationResolveStatus? ManualLocationResolveStatus { get; set; }

        /// <summary>
        /// Trim removes only outer whitespace: City "Oslo" and AddressLine1 "Main St 5" give "Oslo,
        /// Main St 5", and with both empty the result is a lone ",".
        /// </summary>
        public string getAutoSortName() {
            return (City + ", " + AddressLine1).Trim();
        }

        /// <summary>
        /// Reverse order of getAutoSortName, so the same values give "Main St 5, Oslo".
        /// </summary>
        public string getAutoPrintName() {
            return (AddressLine1 + ", " + City).Trim();
        }

        /// <summary>
        /// Shallow copy: GeoUnit, OwnerVO, Type, Street, Country and Location are shared with the
        /// original. Id goes through BaseVO's setter, so a non-empty Id marks the clone as not new.
        /// BaseVO fields such as CreatedDate, Flag and Origin are not copied and keep a new
        /// object's defaults. OwnerId is assigned before OwnerVO, so it is stored in _ownerId while
        /// the clone's owner object is still null.
        /// </summary>
        public AddressVO Clone() {
            return new AddressVO {
                Id = Id,
                GeoUnit = GeoUnit,
                IsPrimary = IsPrimary,
                OwnerId = OwnerId,
                OwnerVO = OwnerVO,
                PrintName = PrintName,
                SortName = SortName,
                SortOrder = SortOrder,
                IdNo1 = IdNo1,
                IdNo2 = IdNo2,
                IdNo3 = IdNo3,
                AddressLine1 = AddressLine1,
                AddressLine2 = AddressLine2,
                AddressLine3 = AddressLine3,
                City = City,
                Parish = Parish,
                Zip = Zip,
                PhoneWork1 = PhoneWork1,
                PhoneWork2 = PhoneWork2,
                PhoneWork3 = PhoneWork3,
                PhoneHome = PhoneHome,
                PhoneCell = PhoneCell,
                FaxWork = FaxWork,
                EmailWork = EmailWork,
                EmailHome = EmailHome,
                Type = Type,
                Street = Street,
                StreetSelectedFromList = StreetSelectedFromList,
                CitySelectedFromList = CitySelectedFromList,
                ZipSelectedFromList = ZipSelectedFromList,
                Location = Location,
                IsDirty = IsDirty,
                Country = Country,
                HouseNo = HouseNo,
                Active = Active,
                ManualLocationResolveStatus = ManualLocationResolveStatus
            };
        }

        /// <summary>
        /// NetTopologySuite's Point takes X then Y, so longitude goes first; passing latitude first
        /// would swap the coordinates.
        /// </summary>
        public static Point CreateGeographyPoint( double longitude, double latitude )
        {
            var point = new Point( longitude, latitude )
            {
                SRID = 4326 // SRID for WGS84 Coordinate System.
            };
            return point;
        }
    }
}
