/*
 * Describes a unit of an institution with its own name and Address and a link to the owning
 * Institution. Create fills a unit from a DataRow by column name, and NewUnit starts a blank one
 * with fresh ids. Clone copies it with a cloned address and institution, and Validate checks name
 * and institution before appending the address's messages.
 */
using System;
using System.Data;
using System.Text;
using Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService.Resources;
using static TelsaVio.Core.Values.DynFldItemVO;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
    public class InstitutionUnit : BaseObject
    {
        public InstitutionUnit()
        {
        }
        #region Properties
        public string Name { get; set; }
        public Institution Institution { get; set; }
        /// <summary>
        /// Plain auto-property without notification; Validate dereferences it.
        /// </summary>
        public Address Address { get; set; }
        #endregion

        /// <summary>
        /// Address and Institution go through their own Clone methods, so the institution copy
        /// keeps only its Address, Id, Name, Type and VDL.
        /// </summary>
        public InstitutionUnit Clone()
        {
            return new InstitutionUnit
                   {
                       Address = Address == null ? null : Address.Clone(),
                       Id = Id,
                       Institution = Institution == null ? null : Institution.Clone(),
                       Name = Name
                   };
                       
        }
        #region Static

        public static InstitutionUnit Create(DataRow row)
        {
            // The Institution is created empty and gets only its Name from NAME_0012; Address and
            // its District exist up front for the nested cases.
            InstitutionUnit result = new InstitutionUnit {Institution = new Institution(), Address = new Address {District = new District()}};
            foreach (DataColumn col in row.Table.Columns)
            {
                object val = row[col];
                // DBNull columns keep defaults and unknown names are ignored, as in
                // Institution.Create.
                if (val is DBNull)
                    continue;

                switch (col.ColumnName)
                {
                    case "ID_0014":
                        result.Id = (Guid)val;
                        break;
                    case "NAME_0014":
                        result.Name = (string)val;
                        break;
                    case "ID_0011_ADDRESS":
                        result.Address.Id = (Guid)val;
                        break;
                    case "ADDLINE1_0011":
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
                    case "NAME_0012":
                        result.Institution.Name = (string) val;
                        break;
                    case "ID_0110_GEOUNIT":
                        result.Address.District.Id = (Guid) val;
                        break;
                    case "NAME_0110":
                        result.Address.District.Name = (string) val;
                        break;
                    case "ACTIVE_0011":
                        result.Address.Active = (bool)val;
                        break;
                    // Column order matters here. After ADDLINE1_0011 "Main Street", a house number
                    // "7" rebuilds Line as "Main Street 7". Before any line it yields " 7". If
                    // ADDLINE1_0011 comes later, setting Line clears this number and the line's
                    // own trailing number, if any, wins.
                    case "HOUSE_NO_0011":
                        result.Address.HouseNo = (string)val;
                        break;
                    case "ID_0115_STREET":
                        // Only the street's Guid is available in the row; it is passed to the
                        // Street constructor.
                        result.Address.Street = new Street((Guid)val);
                        break;
                    case "LOCATION_0011_LAT":
                        // Keeps the other coordinate from the current Location, so both columns
                        // combine in either order.
                        result.Address.Location = new Institutions.GpsPoint((double)val, result.Address.Location.Longitude);
                        break;
                    case "LOCATION_0011_LONG":
                        result.Address.Location = new Institutions.GpsPoint(result.Address.Location.Latitude, (double)val);
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Fresh Guids and an active address; Name and Institution stay null, so Validate fails
        /// until both are set.
        /// </summary>
        public static InstitutionUnit NewUnit()
        {
            return new InstitutionUnit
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
        /// Validate Institution Unit.
        /// </summary>
        /// <returns>True if the object is valid.</returns>
        public bool Validate(out string message)
        {
            StringBuilder ret = new StringBuilder();
            if (string.IsNullOrEmpty(Name))
                ret.AppendFormat(ObjectStrings.RequiredProperty, ObjectStrings.InstitutionUnitName).AppendLine();
            if (Institution == null)
                ret.AppendFormat(ObjectStrings.RequiredProperty, ObjectStrings.Institution).AppendLine();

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
        #endregion
    }
}
