/*
 * Holds an editable person record used by update requests, with most setters raising a
 * property-change notification so bound views stay current. Person.Create builds one from a
 * DataRow by matching column names. NewPerson and NewWorkplace give blank records with fresh ids,
 * and CopyValues makes a duplicate with new ids for editing. Validate gathers every missing
 * required field into one message instead of stopping at the first. CopyValues and Validate both
 * read Workplace members without a null check, so Workplace must be set before either is called.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Welvolor.Dalnetix.AdminTool.VO.Institutions;
using TelsaVio.Core.Values;
using Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService.Resources;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
    public class Person : BaseObject
    {
        /// <summary>
        /// Gender starts as Unknown, and Create keeps that value when PERSON_GENDER is DBNull or
        /// absent from the row.
        /// </summary>
        public Person()
        {
            Gender = PersonGender.Unknown;
        }

        private string _titleBefore;
        public string TitleBefore
        {
            get { return _titleBefore; }
            set
            {
                _titleBefore = value;
                RaisePropertyChanged("TitleBefore");
            }
        }

        private string _firstName;
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                _firstName = value;
                RaisePropertyChanged("FirstName");
            }
        }

        private string _middleName;
        public string MiddleName
        {
            get { return _middleName; }
            set
            {
                _middleName = value;
                RaisePropertyChanged("MiddleName");
            }
        }

        private string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set
            {
                _lastName = value;
                RaisePropertyChanged("LastName");
            }
        }

        private string _titleAfter;
        public string TitleAfter
        {
            get { return _titleAfter; }
            set
            {
                _titleAfter = value;
                RaisePropertyChanged("TitleAfter");
            }
        }

        private DramerexType _type;
        public DramerexType Type
        {
            get { return _type; }
            set
            {
                _type = value;
                RaisePropertyChanged("Type");
            }
        }

        private PersonGender _gender;
        [DataMember]
        public PersonGender Gender
        {
            get { return _gender; }
            set
            {
                _gender = value;
                RaisePropertyChanged("Gender");
            }
        }

        private Workplace _workplace;
        public Workplace Workplace
        {
            get { return _workplace; }
            set
            {
                _workplace = value;
                RaisePropertyChanged("Workplace");
            }
        }

        /// <summary>
        /// Idno1 and Idno2 are plain auto-properties, so changing them raises no property-change
        /// notification, unlike the neighbouring fields.
        /// </summary>
        public string Idno1 { get; set; }
        public string Idno2 { get; set; }

        private string _tag;
        public string Tag
        {
            get { return _tag; }
            set
            {
                _tag = value;
                RaisePropertyChanged("Tag");
            }
        }

        /// <summary>
        /// CopyValues passes this same list instance to the clone, so changes to its items show up
        /// in both persons.
        /// </summary>
        private List<DynFldItemVO.ItemValue> _dynProfiles;
        public List<DynFldItemVO.ItemValue> DynProfiles
        {
            get { return _dynProfiles; }
            set
            {
                _dynProfiles = value;
                RaisePropertyChanged("DynProfiles");
            }
        }

        /// <summary>
        /// Builds a duplicate with a new Id and a new Workplace that has its own new Id. Each
        /// reference member of the workplace is replaced by its Clone() result, or stays null when
        /// the source is null. Workplace must be non-null, since its members are read directly.
        /// Tag, Profiles, WorkplaceIds and Workplace.IsPrimary are not set, so the clone holds
        /// their defaults.
        /// </summary>
        public Person CopyValues()
        {
            Person clone = new Person()
            {
                FirstName = FirstName,
                MiddleName = MiddleName,
                Gender = Gender,
                Id = Guid.NewGuid(),
                LastName = LastName,
                TitleBefore = TitleBefore,
                TitleAfter = TitleAfter,
                BirthDate = BirthDate,
                Type = Type == null ? null : Type.Clone(),
                Workplace = new Workplace
                {
                    Address = (this.Workplace.Address == null) ? null : this.Workplace.Address.Clone(),
                    Id = Guid.NewGuid(),
                    Institution =
                        this.Workplace.Institution == null ? null : this.Workplace.Institution.Clone(),
                    InstitutionUnit =
                        this.Workplace.InstitutionUnit == null ? null : this.Workplace.InstitutionUnit.Clone(),
                    Position = this.Workplace.Position == null ? null : this.Workplace.Position.Clone(),
                    Position2 = this.Workplace.Position2 == null ? null : this.Workplace.Position2.Clone(),
                    Position3 = this.Workplace.Position3 == null ? null : this.Workplace.Position3.Clone(),
                    Position4 = this.Workplace.Position4 == null ? null : this.Workplace.Position4.Clone(),
                    Position5 = this.Workplace.Position5 == null ? null : this.Workplace.Position5.Clone(),
                    Specialization1 =
                        this.Workplace.Specialization1 == null ? null : this.Workplace.Specialization1.Clone(),
                    Specialization2 =
                        this.Workplace.Specialization2 == null ? null : this.Workplace.Specialization2.Clone(),
                    Specialization3 =
                        this.Workplace.Specialization3 == null ? null : this.Workplace.Specialization3.Clone(),
                    Idno1 = this.Workplace.Idno1
                },
                Idno1 = this.Idno1,
                Idno2 = this.Idno2,
                UserId = UserId,
                UserPassword = UserPassword,
                UserLogin = UserLogin,
                DoNotSynchronize = DoNotSynchronize
            };
            // The copied address gets a fresh Id, so the source and the copy do not share an
            // address Id; this is done after the initializer because Address may be null.
            if (clone.Workplace.Address != null)
            {
                clone.Workplace.Address.Id = Guid.NewGuid();
            }
            if (DynProfiles != null)
            {
                // Assigns the same list reference, not a copy of the list.
                clone.DynProfiles = DynProfiles;
            }
            return clone;
        }

        private Guid _userId;
        public Guid UserId
        {
            get { return _userId; }
            set
            {
                _userId = value;
                RaisePropertyChanged("UserId");
                // IsExistingUser is computed from UserId, so its change notification has to be
                // raised here as well.
                RaisePropertyChanged("IsExistingUser");
            }
        }

        private string _userPassword;
        public string UserPassword
        {
            get { return _userPassword; }
            set
            {
                _userPassword = value;
                RaisePropertyChanged("UserPassword");
            }
        }

        private string _userLogin;
        public string UserLogin
        {
            get { return _userLogin; }
            set
            {
                _userLogin = value;
                RaisePropertyChanged("UserLogin");
            }
        }

        /// <summary>
        /// True once UserId is anything other than Guid.Empty; Validate uses this so that only new
        /// users need a password.
        /// </summary>
        public bool IsExistingUser
        {
            get { return UserId != Guid.Empty; }
        }

        private DateTime? _birthDate;
        public DateTime? BirthDate
        {
            get { return _birthDate; }
            set
            {
                // Unlike the other setters, this one skips the notification when nothing changes;
                // for a nullable the comparison is true when both are null or both hold the same
                // date.
                if (_birthDate == value)
                    return;
                _birthDate = value;
                RaisePropertyChanged("BirthDate");
            }
        }

        private bool _doNotSyhcronize;
        public bool DoNotSynchronize
        {
            get { return _doNotSyhcronize; }
            set
            {
                _doNotSyhcronize = value;
                RaisePropertyChanged("DoNotSynchronize");
            }
        }

        /// <summary>
        /// Appends one line in the RequiredProperty format for each missing field, and appends the
        /// address's own message when Address.Validate fails. Returns false with the joined text
        /// when anything was appended; otherwise returns true with a null message. Example: an
        /// empty FirstName and a null Type give two lines and false. Workplace must be non-null.
        /// </summary>
        public bool Validate(out string message)
        {
            var sb = new StringBuilder();
            if (String.IsNullOrEmpty(FirstName) == true)
            {
                sb.AppendFormat(ObjectStrings.RequiredProperty, ObjectStrings.FirstName).AppendLine();
            }
            if (String.IsNullOrEmpty(LastName) == true)
            {
                sb.AppendFormat(ObjectStrings.RequiredProperty, ObjectStrings.LastName).AppendLine();
            }
            if (Type == null || String.IsNullOrEmpty(Type.Name) == true)
            {
                sb.AppendFormat(ObjectStrings.RequiredProperty, ObjectStrings.PersonType).AppendLine();
            }
            if (Workplace.Address == null)
            {
                sb.AppendFormat(ObjectStrings.RequiredProperty, ObjectStrings.Address).AppendLine();
            }
            else if (!Workplace.Address.Validate(out message))
            {
                // The text from Address.Validate is appended unchanged; the out parameter is
                // assigned again at the end in both outcomes.
                sb.Append(message);
            }
            if (Workplace.Position == null || String.IsNullOrEmpty(Workplace.Position.Name) == true)
            {
                sb.AppendFormat(ObjectStrings.RequiredProperty, ObjectStrings.Position).AppendLine();
            }
            if (Workplace.Specialization1 == null || String.IsNullOrEmpty(Workplace.Specialization1.Name) == true)
            {
                sb.AppendFormat(ObjectStrings.RequiredProperty, ObjectStrings.Specialization1).AppendLine();
            }
            if (Workplace.Institution == null || String.IsNullOrEmpty(Workplace.Institution.Name) == true)
            {
                sb.AppendFormat(ObjectStrings.RequiredProperty, ObjectStrings.InstitutionName).AppendLine();
            }
            // A password is required only for a new user who has a login. Example: an empty UserId
            // with login "x" and a blank password adds an error, while the same values with a
            // non-empty UserId pass.
            if (IsExistingUser == false && !String.IsNullOrWhiteSpace(UserLogin) && String.IsNullOrWhiteSpace(UserPassword))
            {
                sb.AppendFormat(ObjectStrings.RequiredProperty, ObjectStrings.UserPassword).AppendLine();
            }
            if (sb.Length > 0)
            {
                message = sb.ToString();
                return false;
            }
            message = null;
            return true;
        }

        /// <summary>
        /// Gives a blank person ready for data entry, with new ids for the person, the workplace
        /// and the address, and the address marked Active. Type, Position, Institution and
        /// Specialization1 stay null, so Validate reports them until they are filled.
        /// </summary>
        public static Person NewPerson()
        {
            return new Person()
                {
                    Id = Guid.NewGuid(),
                    Workplace = new Workplace
                        {
                            Id = Guid.NewGuid(),
                            Address = new Address
                                {
                                    Id = Guid.NewGuid(),
                                    Active = true
                                }
                        }
                };
        }

        /// <summary>
        /// Replaces the whole Workplace, dropping any institution, positions or specializations set
        /// before.
        /// </summary>
        public void NewWorkplace()
        {
            this.Workplace = new Workplace()
            {
                Id = Guid.NewGuid(),
                Address = new Address
                {
                    Id = Guid.NewGuid(),
                    Active = true
                }
            };
        }

        /// <summary>
        /// Pre-creates Type, the Institution with its Address and District, and the workplace
        /// Address with its District, so those columns can be assigned without null checks.
        /// Position and the specializations are created only when one of their non-null columns
        /// appears. Column names must match exactly; unlisted columns are ignored. Each cast
        /// expects the stored type, so a column of another type throws InvalidCastException.
        /// </summary>
        public static Person Create(System.Data.DataRow row)
        {
            var person = new Person()
            {
                Type = new DramerexType(),
                Workplace = new Workplace()
                {
                    Institution = new Institution()
                    {
                        Address = new Address()
                        {
                            District = new District()
                        }
                    },
                    Address = new Address()
                    {
                        District = new District()
                    }
                }
            };

            foreach (System.Data.DataColumn col in row.Table.Columns)
            {
                var val = row[col];
                // Skipping DBNull keeps the defaults: Gender stays Unknown, BirthDate stays null,
                // and UserId stays Guid.Empty, so IsExistingUser is false.
                if (val is DBNull)
                    continue;
                switch (col.ColumnName)
                {
                    case "WORKPLACE_ID":
                        person.Workplace.Id = (Guid)val;
                        break;
                    case "PERSON_ID":
                        person.Id = (Guid)val;
                        break;

                    case "PERSON_TITLE1":
                        person.TitleBefore = (string)val;
                        break;
                    case "PERSON_TITLE2":
                        person.TitleAfter = (string)val;
                        break;
                    case "PERSON_FNAME":
                        person.FirstName = (string)val;
                        break;
                    case "PERSON_MNAME":
                        person.MiddleName = (string)val;
                        break;
                    case "PERSON_LNAME":
                        person.LastName = (string)val;
                        break;
                    case "PERSON_GENDER":
                        // Same mapping as UpdateRequest.MapGender. The match is exact and
                        // case-sensitive, so "M" gives Male, and "m" or "X" gives Unknown.
                        switch ((string)val)
                        {
                            case "M":
                                person.Gender = PersonGender.Male;
                                break;
                            case "F":
                                person.Gender = PersonGender.Female;
                                break;
                            default:
                                person.Gender = PersonGender.Unknown;
                                break;
                        }
                        break;
                    case "PERSON_BIRTHDATE":
                        // Unboxes the stored DateTime into the nullable property.
                        person.BirthDate = (DateTime?)val;
                        break;
                    case "PERSONTYPE_ID":
                        person.Type.Id = (Guid)val;
                        break;
                    case "PERSON_TYPENAME":
                        person.Type.Name = (string)val;
                        break;

                    // Whichever of POSITION_ID or POSITION_NAME comes first creates the object,
                    // and the other fills it in; if neither column has a value, Position stays
                    // null and Validate reports it.
                    case "POSITION_ID":
                        if (person.Workplace.Position == null)
                            person.Workplace.Position = new DramerexType();
                        person.Workplace.Position.Id = (Guid)val;
                        break;
                    case "POSITION_NAME":
                        if (person.Workplace.Position == null)
                            person.Workplace.Position = new DramerexType();
                        person.Workplace.Position.Name = (string)val;
                        break;
                    case "SPECIALIZATION1_ID":
                        if (person.Workplace.Specialization1 == null)
                            person.Workplace.Specialization1 = new DramerexType();
                        person.Workplace.Specialization1.Id = (Guid)val;
                        break;
                    case "SPECIALIZATION1_NAME":
                        if (person.Workplace.Specialization1 == null)
                            person.Workplace.Specialization1 = new DramerexType();
                        person.Workplace.Specialization1.Name = (string)val;
                        break;
                    case "SPECIALIZATION2_ID":
                        if (person.Workplace.Specialization2 == null)
                            person.Workplace.Specialization2 = new DramerexType();
                        person.Workplace.Specialization2.Id = (Guid)val;
                        break;
                    case "SPECIALIZATION2_NAME":
                        if (person.Workplace.Specialization2 == null)
                            person.Workplace.Specialization2 = new DramerexType();
                        person.Workplace.Specialization2.Name = (string)val;
                        break;
                    case "SPECIALIZATION3_ID":
                        if (person.Workplace.Specialization3 == null)
                            person.Workplace.Specialization3 = new DramerexType();
                        person.Workplace.Specialization3.Id = (Guid)val;
                        break;
                    case "SPECIALIZATION3_NAME":
                        if (person.Workplace.Specialization3 == null)
                            person.Workplace.Specialization3 = new DramerexType();
                        person.Workplace.Specialization3.Name = (string)val;
                        break;

                    case "ADDRESS_ADDLINE1":
                        person.Workplace.Address.Line = (string)val;
                        break;
                    case "ADDRESS_CITY":
                        person.Workplace.Address.City = (string)val;
                        break;
                    // District was pre-created above, so the geo-unit columns write straight into
                    // it.
                    case "GEOUNIT_ID":
                        person.Workplace.Address.District.Id = (Guid)val;
                        break;
                    case "GEOUNIT_NAME":
                        person.Workplace.Address.District.Name = (string)val;
                        break;
                    case "ADDRESS_PHONEWORK1":
                        person.Workplace.Address.PhoneWork1 = (string)val;
                        break;
                    case "ADDRESS_PHONEWORK2":
                        person.Workplace.Address.PhoneWork2 = (string)val;
                        break;
                    case "ADDRESS_PHONECELL":
                        person.Workplace.Address.PhoneCell = (string)val;
                        break;
                    case "ADDRESS_EMAILWORK":
                        person.Workplace.Address.EmailWork = (string)val;
                        break;
                    case "ADDRESS_FAXWORK":
                        person.Workplace.Address.Fax = (string)val;
                        break;
                    case "ADDRESS_ZIP":
                        person.Workplace.Address.ZipCode = (string)val;
                        break;
                    // Only the institution's Id and Name are filled; its pre-created Address and
                    // District stay empty under this mapping.
                    case "INSTITUTION_ID":
                        person.Workplace.Institution.Id = (Guid)val;
                        break;
                    case "INSTITUTION_NAME":
                        person.Workplace.Institution.Name = (string)val;
                        break;
                    case "PHONEHOME_0011":
                        person.Workplace.Address.PhoneHome = (string)val;
                        break;
                    
                    case "IsPrimary":
                        person.Workplace.IsPrimary = (bool)val;
                        break;
                    // A non-null ID_0090 makes IsExistingUser true, which turns off the password
                    // requirement in Validate.
                    case "ID_0090":
                        person.UserId = (Guid)val;
                        break;
                    case "LOGIN_0090":
                        person.UserLogin = (string)val;
                        break;
                    case "ACTIVE_0011":
                        person.Workplace.Address.Active = (bool)val;
                        break;
                    // Each coordinate column rebuilds Location from its new value and the other
                    // coordinate already held, so the two columns combine in either order.
                    case "LOCATION_0011_LAT":
                        person.Workplace.Address.Location = new GpsPoint((double)val, person.Workplace.Address.Location.Longitude);
                        break;
                    case "LOCATION_0011_LONG":
                        person.Workplace.Address.Location = new GpsPoint(person.Workplace.Address.Location.Latitude, (double)val);
                        break;
                    case "PERSON_PDAGREE":
                        // The PERSON_PDAGREE value is copied straight into DoNotSynchronize, with
                        // no inversion.
                        person.DoNotSynchronize = (bool)val;
                        break;
                }
            }
            return person;
        }

        /// <summary>
        /// True only when the base comparison holds and the workplaces are equal by Workplace's own
        /// Equals, where two null workplaces also count as equal.
        /// </summary>
        protected bool Equals(Person other)
        {
            return base.Equals(other) && Equals(_workplace, other._workplace);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means an instance of a subclass never equals a plain Person,
            // even when all values match.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((Person)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the base hash and the workplace hash by multiplying by 397 and XOR-ing,
                // with a null workplace contributing 0. Unchecked lets the multiplication wrap on
                // overflow instead of throwing. It uses the same two parts as Equals, so equal
                // persons get equal hashes.
                return (base.GetHashCode() * 397) ^ (_workplace != null ? _workplace.GetHashCode() : 0);
            }
        }

        /// <summary>
        /// Profiles and WorkplaceIds are plain auto-properties with no change notification, and
        /// CopyValues does not carry them over.
        /// </summary>
        public List<SerializableKeyValuePair<string, string>> Profiles { get; set; }
        public List<Guid> WorkplaceIds { get; set; }
    }
}
