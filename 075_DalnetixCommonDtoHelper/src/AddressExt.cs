/*
 * Converts address and geographic domain records into transfer objects and copies an address
 * transfer object. Geographic unit references are not mapped recursively. Instead they are
 * resolved by Id through the GeoUnits.ET lookup, so each referenced Id is expected to be present
 * there. GeoUnit, Location and Country may be null and then map to null, but AddressType is
 * dereferenced directly and must be set.
 */
using System;
using System.Linq;
using NetTopologySuite.Geometries;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Domain;
using Dalnetix.EnumerationTables;
using Dalnetix.Common.Service.Contract.Dto;
using GeoUnits = Dalnetix.Common.Service.Contract.ET.GeoUnits;

namespace Dalnetix.Common.Dto.Helper
{
	public static class AddressExt
	{
		/// <summary>
		/// Coordinates come from the Location geometry's PointOnSurface, X as longitude and Y as
		/// latitude, converted from double to decimal.
		/// </summary>
		public static AddressDto CreateDto(this Dalnetix.Common.Domain.Address obj)
		{
			return new AddressDto
			{
				// ObjectWithExtIdDto
				Id = obj.Id,
				Idno1 = obj.Idno1,
				Idno2 = obj.Idno2,
				Idno3 = obj.Idno3,
				// AddressDto
				PrintName = obj.PrintName,
				SortName = obj.SortName,
				AddressTypeId = obj.AddressType.Id,
				City = obj.City,
				EmailHome = obj.EmailHome,
				EmailWork = obj.EmailWork,
				FaxWork = obj.FaxWork,
				GeoUnit = obj.GeoUnit == null ? null : GeoUnits.ET[obj.GeoUnit.Id],
				Line1 = obj.Line1,
				Line2 = obj.Line2,
				Line3 = obj.Line3,
				Parish = obj.Parish,
				PhoneCell = obj.PhoneCell,
				PhoneHome = obj.PhoneHome,
				PhoneWork1 = obj.PhoneWork1,
				PhoneWork2 = obj.PhoneWork2,
				PhoneWork3 = obj.PhoneWork3,
				Zip = obj.Zip,
				Longitude = obj.Location == null ? null : Convert.ToDecimal(obj.Location.PointOnSurface.X),
				Latitude = obj.Location == null ? null : Convert.ToDecimal(obj.Location.PointOnSurface.Y),
				IsActive = obj.IsActive,
				CountryId = obj.Country?.Id,
				AddDate = obj.Adddate,
			};
		}

		public static AddressDto Clone(this AddressDto obj)
		{
			return new AddressDto
			{
				// ObjectWithExtIdDto
				Id = obj.Id,
				Idno1 = obj.Idno1,
				Idno2 = obj.Idno2,
				Idno3 = obj.Idno3,
				// AddressDto
				PrintName = obj.PrintName,
				SortName = obj.SortName,
				AddressTypeId = obj.AddressTypeId,
				City = obj.City,
				EmailHome = obj.EmailHome,
				EmailWork = obj.EmailWork,
				FaxWork = obj.FaxWork,
				GeoUnit = obj.GeoUnit,
				Line1 = obj.Line1,
				Line2 = obj.Line2,
				Line3 = obj.Line3,
				Parish = obj.Parish,
				PhoneCell = obj.PhoneCell,
				PhoneHome = obj.PhoneHome,
				PhoneWork1 = obj.PhoneWork1,
				PhoneWork2 = obj.PhoneWork2,
				PhoneWork3 = obj.PhoneWork3,
				Zip = obj.Zip,
				Longitude = obj.Longitude,
				Latitude = obj.Latitude,
				IsActive = obj.IsActive,
				CountryId = obj.CountryId,
			};
		}

		/// <summary>
		/// A missing GeoType maps to Guid.Empty rather than null, so callers get an empty Id
		/// instead of no value.
		/// </summary>
		public static GeoUnitDto CreateDto(this Dalnetix.Common.Domain.GeoUnit obj)
		{
			return new GeoUnitDto
			{
				// ObjectWithExtIdDto
				Id = obj.Id,
				Idno1 = obj.Idno1,
				Idno2 = obj.Idno2,
				Idno3 = obj.Idno3,
				// GeoUnitDto
				Name = obj.Name,
				Sorder = obj.Sorder,
				GeoUnitType = obj.GeoType == null ? Guid.Empty : obj.GeoType.Id,
			};
		}

		/// <summary>
		/// Parent, Child and Root are each looked up by Id in GeoUnits.ET, and a null link stays
		/// null.
		/// </summary>
		public static GeoUnitTreeDto CreateDto(this Dalnetix.Common.Domain.GeoUnitTree obj)
		{
			return new GeoUnitTreeDto
			{
				// ObjectWithIdDto
				Id = obj.Id,
				// GeoUnitTreeDto
				Parent = obj.Parent == null ? null : GeoUnits.ET[obj.Parent.Id],
				Child = obj.Child == null ? null : GeoUnits.ET[obj.Child.Id],
				Root = obj.Root == null ? null : GeoUnits.ET[obj.Root.Id],
			};
		}

		/// <summary>
		/// The method group resolves to the GeoUnit overload above, so each unit is mapped flat
		/// into a new list; GeoUnits itself must not be null.
		/// </summary>
		public static GeoUnitTypeDto CreateDto(this Dalnetix.Common.Domain.GeoUnitType obj)
		{
			return new GeoUnitTypeDto
			{
				// ObjectWithIdDto
				Id = obj.Id,
				// OrderedKeyNameDto
				Key = obj.Key,
				Name = obj.Name,
				// GeoUnitTypeDto
				GeoUnits = obj.GeoUnits.Select(CreateDto).ToList(),
			};
		}
	}
}
