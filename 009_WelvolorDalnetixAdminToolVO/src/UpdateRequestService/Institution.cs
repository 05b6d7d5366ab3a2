/*
 * Describes an institution: name, type, identifiers, bank and chain-provider data, profile lists
 * and an Address, with change notifications from its explicit setters. Create maps a DataRow
 * column by column onto a new instance whose Type, Address and District exist up front.
 * NewInstitution starts a blank one with fresh ids, Clone copies a core subset, and CopyValues
 * turns that clone into a separate record with new ids. Validate checks name and type, then
 * appends the address's own messages.
 */
using Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService.Resources;
using static TelsaVio.Core.Values.DynFldItemVO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
    public class Institution : BaseObject
    {
        /// <summary>
        /// Starts true for every instance, including those from Clone, CopyValues, Create and
        /// NewInstitution, since none of them assign it.
        /// </summary>
        public bool SendToOracle { get; set; } = true;
        public Institution()
        {
        }

        #region Properties

        private string _name = null;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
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
        /// <summary>
        /// Nullable; Create leaves it null when the column is DBNull.
        /// </summary>
        private int? _vdl;
        public int? VDL
        {
            get { return _vdl; }
            set
            {
                _vdl = value;
                RaisePropertyChanged("VDL");
            }
        }

        private string _iban;
        public string IBAN
        {
            get { return _iban; }
            set
            {
                _iban = value;
                RaisePropertyChanged("IBAN");
            }
        }

        private string _ico;
        public string Ico
        {
            get { return _ico; }
            set
            {
                _ico = value;
                RaisePropertyChanged("Ico");
            }
        }
        private string _dic;
        public string Dic
        {
            get { return _dic; }
            set
            {
                _dic = value;
                RaisePropertyChanged("Dic");
            }
        }
        private Guid? _chainProviderId;
        public Guid? ChainProviderId
        {
            get { return _chainProviderId; }
            set
            {
                _chainProviderId = value;
                RaisePropertyChanged("ChainProviderId");
            }
        }
        /// <summary>
        /// ParentIdno, Idno1, Idno2, Idno3 and Tag skip the notification when the value is
        /// unchanged; the other setters always raise it.
        /// </summary>
        private string _parentIdno;
        public string ParentIdno
        {
            get { return _parentIdno; }
            set
            {
                if (_parentIdno == value)
                    return;

                _parentIdno = value;
                RaisePropertyChanged("ParentIdno");
            }
        }

        /// <summary>
        /// Display text built in Create as "name, print name" from the two provider columns.
        /// </summary>
        private string _chainProviderPrint;
        public string ChainProviderPrint
        {
            get { return _chainProviderPrint; }
            set
            {
                _chainProviderPrint = value;
                RaisePropertyChanged("ChainProviderPrint");
            }
        }

        private string _idno2;
        public string Idno2
        {
            get { return _idno2; }
            set
            {
                if (_idno2 == value)
                    return;
                    
                _idno2 = value;
                RaisePropertyChanged("Idno2");
            }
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
        
        private string _idno3;
        public string Idno3
        {
            get { return _idno3; }
            set
            {
                if (_idno3 == value)
                    return;
                    
                _idno3 = value;
                RaisePropertyChanged("Idno3");
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification; Validate and CopyValues dereference it,
        /// so it must be set before either is called.
        /// </summary>
        public Address Address { get; set; }

        public bool SkipEmailNotify { get; set; }

        private string _tag;
        public string Tag
        {
            get { return _tag; }
            set
            {
                if (_tag == value)
                    return;

                _tag = value;
                RaisePropertyChanged("Tag");
            }
        }

        public List<SerializableKeyValuePair<string, string>> Profiles { get; set; }

        /// <summary>
        /// Clone leaves this null, and CopyValues puts the source's list back on the copy.
        /// </summary>
        private List<ItemValue> _dynProfiles;
        public List<ItemValue> DynProfiles
        {
            get { return _dynProfiles; }
            set
            {
                _dynProfiles = value;
                RaisePropertyChanged("DynProfiles");
            }
        }

        #endregion


        /// <summary>
        /// Clone keeps the source's Id, so here both the institution and its address get fresh
        /// Guids and become distinct records under BaseObject.Equals. Address must be non-null,
        /// because its Id is replaced unconditionally. DynProfiles is assigned as the same list
        /// instance, so changes to its contents show through both objects.
        /// </summary>
        public Institution CopyValues()
        {
            Institution newInstitution = Clone();
            newInstitution.Id = Guid.NewGuid();
            newInstitution.Address.Id = Guid.NewGuid();
            if( this.DynProfiles != null ) {
                newInstitution.DynProfiles = DynProfiles;
            }
            return newInstitution;
        }

        /// <summary>
        /// Copies only Address and Type through their own Clone methods, plus Id, Name and VDL.
        /// Ico, Dic, IBAN, the Idno values, ParentIdno, Tag, chain-provider and profile data stay
        /// at their defaults, and SendToOracle is true.
        /// </summary>
        public Institution Clone()
        {
            return new Institution
                   {
                       Address = Address == null ? null : Address.Clone(),
                       Id = Id,
                       Name = Name,
                       Type = Type == null ? null : Type.Clone(),
                       VDL = VDL,
                   };
        }

        /// <summary>
        /// Validate institution.
        /// </summary>
        /// <returns>True if the object is valid.</returns>
        public bool Validate(out string message)
        {
            // Collects messages in order: name, type, then the address's lines as returned.
            // Address.Validate writes message first; it is overwritten below and is null on
            // success. Address must not be null.
            StringBuilder ret = new StringBuilder();
            if (string.IsNullOrEmpty(Name))
                ret.AppendFormat(ObjectStrings.RequiredProperty, ObjectStrings.InstitutionName).AppendLine();
            if (Type == null || string.IsNullOrEmpty(Type.Name))
                ret.AppendFormat(ObjectStrings.RequiredProperty, ObjectStrings.InstitutionType).AppendLine();

            if (!Address.Validate(out message))
                ret.Append(message);

            if (ret.Length > 0)
            {
                message = ret.ToString();
                return false;
            }

            message = null;
            return true;
        }



        #region Static

        /// <summary>
        /// Fresh Guids for institution and address and an active address; Type, Name and District
        /// stay null, so Validate fails until they are filled.
        /// </summary>
        public static Institution NewInstitution()
        {
            return new Institution
            {
                Id = Guid.NewGuid(),
                Address = new Address
                {
                    Id = Guid.NewGuid(),
                    Active = true
                }
            };
        }

        public static Institution Create(DataRow row)
        {
            // Type, Address and the address's District are created up front so the cases below can
            // set nested fields without null checks. A District left without a Name still fails
            // Address.Validate.
            Institution result = new Institution {Type = new DramerexType(), Address = new Address {District = new District()}};
            foreach (DataColumn col in row.Table.Columns)
            {
                object val = row[col];
                // DBNull columns are skipped, leaving the property at its default; column names
                // without a case below are ignored.
                if (val is DBNull)
                    continue;

                switch (col.ColumnName)
                {
                    case "ID_0012":
                        result.Id = (Guid)val;
                        break;
                    case "ID_0023_INSTTYPE":
                        // Only the type's Id and, through NAME_0023, its Name are filled; Key
                        // stays null.
                        result.Type.Id = (Guid)val;
                        break;
                    case "NAME_0012":
                        result.Name = (string)val;
                        break;
                    case "ID_0011_ADDRESS":
                        result.Address.Id = (Guid)val;
                        break;
                    case "VDL_0012":
                        result.VDL = (int?) val;
                        break;
                    case "ADDLINE1_0011":
                        // Setting Line clears the address's house number; HouseNo and StreetName
                        // are parsed from it when first read.
                        result.Address.Line = (string)val;
                        break;
                    case "CITY_0011":
                        result.Address.City = (string)val;
                        break;
                    case "ZIP_0011":
                        result.Address.ZipCode = (string)val;
                        break;
                    case "PHONEWORK1_0011":
                        result.Address.PhoneWork1 = (string)val;
                        break;
                    case "PHONEWORK2_0011":
                        result.Address.PhoneWork2 = (string)val;
                        break;
                    case "PHONEHOME_0011":
                        result.Address.PhoneHome = (string)val;
                        break;
                    case "PHONECELL_0011":
                        result.Address.PhoneCell = (string)val;
                        break;
                    case "FAXWORK_0011":
                        result.Address.Fax = (string)val;
                        break;
                    case "EMAILWORK_0011":
                        result.Address.EmailWork = (string)val;
                        break;
                    case "NAME_0023":
                        result.Type.Name = (string) val;
                        break;
                    case "ID_0110_GEOUNIT":
                        // District Id and Name come from separate columns and fill the District
                        // created up front.
                        result.Address.District.Id = (Guid) val;
                        break;
                    case "NAME_0110":
                        result.Address.District.Name = (string) val;
                        break;
                    case "ICO_0012":
                        result.Ico = (string) val;
                        break;
                    case "DIC_0012":
                        result.Dic = (string) val;
                        break;
                    case "IBAN_0012":
                        result.IBAN = (string) val;
                        break;
                    case "IDNO1_0012":
                        result.Idno1 = (string)val;
                        break;
                    case "IDNO2_0012":
                        result.Idno2 = (string)val;
                        break;
                    case "IDNO3_0012":
                        result.Idno3 = (string)val;
                        break;
                    case "Provider_ID_0012":
                        result.ChainProviderId = (Guid?) val;
                        break;
                    case "Provider_NAME_0012":
                        // Each provider case rebuilds the text from both columns, so the result
                        // does not depend on column order. Example: name "North" with print name
                        // "N. Ltd" gives "North, N. Ltd". A DBNull print name read with as string
                        // is null, giving "North, ".
                        string printNm = row.Table.Columns.Contains("Provider_PRINTNAME_0011")
                            ? row["Provider_PRINTNAME_0011"] as string
                            : null;
                        result.ChainProviderPrint = string.Format("{0}, {1}", val, printNm);
                        break;
                    case "Provider_PRINTNAME_0011":
                        string nm = row.Table.Columns.Contains("Provider_NAME_0012")
                            ? row["Provider_NAME_0012"] as string
                            : null;
                        // Reached only when the print name is not DBNull; with a DBNull name
                        // column nm is null, giving ", N. Ltd".
                        result.ChainProviderPrint = string.Format("{0}, {1}", nm, val);
                        break;
                    case "ACTIVE_0011":
                        result.Address.Active = (bool)val;
                        break;
                    case "LOCATION_0011_LAT":
                        // Each coordinate case keeps the other coordinate from the current
                        // Location, so after both columns the point holds both values in either
                        // order.
                        result.Address.Location = new Institutions.GpsPoint((double)val, result.Address.Location.Longitude);
                        break;
                    case "LOCATION_0011_LONG":
                        result.Address.Location = new Institutions.GpsPoint(result.Address.Location.Latitude, (double)val);
                        break;
                }
            }
            return result;
        }
        #endregion
    }
}
