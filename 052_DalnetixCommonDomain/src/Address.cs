using System;
using System.Collections.Generic;
using NetTopologySuite.Geometries;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Address class
    /// </summary>
	[Serializable]
    public class Address : BusinessEntity, IChangeLogObject
    {
		/// <summary>
		/// Defauly constructor
		/// </summary>
        public Address()
        {
            // The three reverse-link lists start empty, so code can add to them without null
            // checks on a new address.
            Institutions = new List<Institution>();
            InstitutionUnits = new List<InstitutionUnit>();
            Workplaces = new List<Workplace>();
            this.BeTypeNumber = (int)BeTypes.Address;
        }

		/// <summary>
		/// $(OBSOLETED)Address line 1
		/// </summary>
        public virtual string Line1 { get; set; }

		/// <summary>
		/// $(OBSOLETED)Address line 2
		/// </summary>
        public virtual string Line2 { get; set; }

		/// <summary>
		/// $(OBSOLETED)Address line 3
		/// </summary>
        public virtual string Line3 { get; set; }

		/// <summary>
		/// City of the address
		/// </summary>
        public virtual string City { get; set; }

		/// <summary>
		/// Home email address
		/// </summary>
        public virtual string EmailHome { get; set; }

		/// <summary>
		/// Work email address
		/// </summary>
        public virtual string EmailWork { get; set; }

		/// <summary>
		/// Work phone number fax
		/// </summary>
        public virtual string FaxWork { get; set; }

		/// <summary>
		/// Geounit of the address
		/// </summary>
        public virtual GeoUnit GeoUnit { get; set; }

		/// <summary>
		/// Country of the address
		/// </summary>
        public virtual GeoUnit Country { get; set; }

		/// <summary>
		/// Idno1
		/// </summary>
        public virtual string Idno1 { get; set; }

		/// <summary>
		/// Idno2
		/// </summary>
        public virtual string Idno2 { get; set; }

		/// <summary>
		/// Idno3
		/// </summary>
        public virtual string Idno3 { get; set; }

		/// <summary>
		/// The name of the neighbourhood pharmacy
		/// </summary>
        public virtual string Parish { get; set; }

		/// <summary>
		/// The cell phone number
		/// </summary>
        public virtual string PhoneCell { get; set; }

		/// <summary>
		/// The home phone number
		/// </summary>
        public virtual string PhoneHome { get; set; }

		/// <summary>
		/// Work phone number 1
		/// </summary>
        public virtual string PhoneWork1 { get; set; }

		/// <summary>
		/// Work phone number 2
		/// </summary>
        public virtual string PhoneWork2 { get; set; }

		/// <summary>
		/// Work phone number 3
		/// </summary>
        public virtual string PhoneWork3 { get; set; }

		/// <summary>
		/// $(OBSOLETED)NAME OF KEY
		/// </summary>
        public virtual string PrintName { get; set; }

		/// <summary>
		/// Sort name for search in address list
		/// </summary>
        public virtual string SortName { get; set; }

		/// <summary>
		/// Zip code of the address
		/// </summary>
        public virtual string Zip { get; set; }

		/// <summary>
		/// The type of the address
		/// </summary>
        public virtual DramerexType AddressType { get; set; }

		/// <summary>
		/// HouseNo
		/// </summary>
        public virtual string HouseNo { get; set; }

		/// <summary>
		/// $(CUSTOM)Institutions with this address
		/// </summary>
        public virtual IList<Institution> Institutions { get; set; }

		/// <summary>
		/// $(CUSTOM)Internstitution units with this address
		/// </summary>
        public virtual IList<InstitutionUnit> InstitutionUnits { get; set; }

		/// <summary>
		/// $(CUSTOM)Workplace with this address
		/// </summary>
        public virtual IList<Workplace> Workplaces { get; set; }

		/// <summary>
		/// Is the address active
		/// </summary>
        public virtual bool IsActive { get; set; }

		/// <summary>
		/// Is mail address
		/// </summary>
		public virtual bool IsMailAddress
		{
			// True only for addresses whose type key is POST_PLACE, compared case-insensitively
			// through ToUpper.
			get
			{
                // Null AddressType yields false; a type whose Key is null throws here.
                return AddressType != null && AddressType.Key.ToUpper().Equals("POST_PLACE");
			}
		}

		/// <summary>
		///DB GPS location
		/// </summary>
		public virtual Geometry Location { get; set; }

        /// <summary>
        /// Flag for manual approval of the GPS location. Indicates that the user has approved or declined the GPS location. (Not in use 10.05.2016).
        /// </summary>
        public virtual ManualLocationResolveStatus? ManualLocationResolve { get; set; }

        /// <summary>
        /// Get change log elements of the address object
        /// </summary>
        /// <returns></returns>
        public virtual List<ChangeLogElement> GetChangeLogs()
        {
            // Tracked columns for the change log, in the order listed: line 1, city, zip, parish,
            // active flag, work phone 1, cell phone, both emails and country. Country is logged by
            // its Id so a missing country logs null. Other fields are not tracked.
            return new List<ChangeLogElement>() { 
                new ChangeLogElement(){ColumnName = "ADDLINE1_0011", PropertyName="Line1", NewValue= Line1},
                new ChangeLogElement(){ColumnName = "CITY_0011", PropertyName="City", NewValue= this.City},
                new ChangeLogElement(){ColumnName = "ZIP_0011", PropertyName="Zip", NewValue= Zip},
                new ChangeLogElement(){ColumnName = "PARISH_0011", PropertyName="Parish", NewValue= Parish},
                new ChangeLogElement(){ColumnName = "ISACTIVE_0011", PropertyName="IsActive", NewValue= IsActive},
                new ChangeLogElement(){ColumnName = "PHONEWORK1_0011", PropertyName="PhoneWork1", NewValue= PhoneWork1},
                new ChangeLogElement(){ColumnName = "PHONECELL_0011", PropertyName="PhoneCell", NewValue= PhoneCell},
                new ChangeLogElement(){ColumnName = "EMAILWORK_0011", PropertyName="EmailWork", NewValue= EmailWork},
                new ChangeLogElement(){ColumnName = "EMAILHOME_0011", PropertyName="EmailHome", NewValue= EmailHome},
                new ChangeLogElement(){ColumnName = "ID_0110_COUNTRY", PropertyName="Country", NewValue= Country?.Id},
            };
        }

        /// <summary>
        /// Returns null if changelog is skipped.
        /// </summary>
        /// <returns></returns>
        public virtual List<ChangeLogElement> GetInsertLogs()
        {
            // Null skips change logging for inserts.
            return null;
        }

        /// <summary>
        /// Returns null if changelog is skipped.
        /// </summary>
        /// <returns></returns>
        public virtual List<ChangeLogElement> GetDeleteLogs()
        {
            // Null skips change logging for deletes.
            return null;
        }
    }

}
