/*
 * Maps Address rows of dbo table T0011_ADDRESS. Address lines, city, zip, house number, phone, fax
 * and e-mail fields, three Idno values, and print and sort names are plain columns. A geo unit, a
 * country and an address type are mapped by reference, and the location is spatial.
 */
using System;
using System.Linq.Expressions;
using Dalnetix.Common.Domain;
using FluentNHibernate.Conventions.Helpers;
using FluentNHibernate.Mapping;
using NHibernate.Spatial.Type;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class AddressMapping : BaseMap<Address>
    {
        public AddressMapping()
            : base(11)
        {
            Table("`T0011_ADDRESS`");
            Schema("dbo");
            Map(x => x.Line1, "ADDLINE1_0011");
            Map(x => x.Line2, "ADDLINE2_0011");
            Map(x => x.Line3, "ADDLINE3_0011");
            Map(x => x.City, "CITY_0011");
            Map(x => x.EmailHome, "EMAILHOME_0011");
            Map(x => x.EmailWork, "EMAILWORK_0011");
            Map(x => x.FaxWork, "FAXWORK_0011");
            Map(x => x.Idno1, "IDNO1_0011");
            Map(x => x.Idno2, "IDNO2_0011");
            Map(x => x.Idno3, "IDNO3_0011");
            Map(x => x.Parish, "PARISH_0011");
            Map(x => x.PhoneCell, "PHONECELL_0011");
            Map(x => x.PhoneHome, "PHONEHOME_0011");
            Map(x => x.PhoneWork1, "PHONEWORK1_0011");
            Map(x => x.PhoneWork2, "PHONEWORK2_0011");
            Map(x => x.PhoneWork3, "PHONEWORK3_0011");
            Map(x => x.PrintName, "PRINTNAME_0011");
            Map(x => x.SortName, "SORTNAME_0011");
            Map(x => x.Zip, "ZIP_0011");
            Map(x => x.HouseNo, "HOUSE_NO_0011");
            // GeoUnit and Country both point at GeoUnit through the separate columns
            // ID_0110_GEOUNIT and ID_0110_COUNTRY, each loaded by its own select.
            References<GeoUnit>(x => x.GeoUnit, "ID_0110_GEOUNIT").Class(typeof(GeoUnit)).Fetch.Select();
            References<GeoUnit>(x => x.Country, "ID_0110_COUNTRY").Class(typeof(GeoUnit)).Fetch.Select();
            // AddressType is the only reference here marked not-null, so every saved address needs
            // one.
            References<DramerexType>(x => x.AddressType).Class(typeof(DramerexType)).Not.Nullable().Column("ID_0023_ADDRESSTYPE").Fetch.Select();
            Map(x => x.IsActive, "ACTIVE_0011");
            Map(x => x.Location, "LOCATION_0011").CustomType<GeometryType>();
            // The nullable enum type lets the column hold null when no manual resolve status is
            // set.
            Map(x => x.ManualLocationResolve, "LOCATION_MANUAL_0011").CustomType<ManualLocationResolveStatus?>();
        }
    }
}
