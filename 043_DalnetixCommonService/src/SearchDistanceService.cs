/*
 * Computes the distance from a current position to each requested person or institution, returning
 * one result per input item in input order. GetDistances first batch-loads workplaces, then
 * persons, then institutions, so the per-item loop only does in-memory lookups. ResolveDistance
 * uses stored coordinates when an address has them. Otherwise it geocodes the address text on
 * demand, up to OnDemandResolveLimit times per call, and saves the outcome through
 * ManageContactDetailService. A null distance means no address, no usable coordinates, or an
 * exhausted or failed geocoding attempt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Serilog;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Common.Service
{
    public class SearchDistanceService : ISearchDistanceService
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<SearchDistanceService>();

        public IPersonSearchService PersonSearch { get; set; }
        public IInstitutionSearchService InstitutionSearch { get; set; }
        public IManageContactDetailService ManageContactDetailService { get; set; }
        public IGeocodingService GeocodingService { get; set; }
        /// <summary>
        /// Caps the on-demand geocoding attempts in a single GetDistances call. With the default
        /// 15, the sixteenth address lacking coordinates gets a null distance without any
        /// geocoding.
        /// </summary>
        public int OnDemandResolveLimit { get; set; } = 15;

        [Transaction]
        public List<SearchDistanceResultDto> GetDistances(decimal currentLatitude, decimal currentLongitude, List<SearchDistanceItemDto> items, CancellationToken ct)
        {
            var results = new List<SearchDistanceResultDto>();
            // Passed by ref into ResolveDistance, so the geocoding limit counts across all items
            // of this request rather than per item.
            int resolvedCount = 0;

            var personItems = items.Where(i => i.Type == "person").ToList();
            // For person items, Id is matched against WorkplaceId, so workplaces are loaded first
            // in one batch.
            var workplaceIds = personItems.Select(i => i.Id).Distinct().ToList();
            var workplaces = workplaceIds.Any()
                ? PersonSearch.ListByWorkplaceIds(workplaceIds)
                : new List<PersonSimpleDto>();

            // Person records are fetched only for items whose Id matched no workplace and that
            // carry a PersonId. An item with Id 7 and PersonId 3 loads person 3 only when no
            // workplace has WorkplaceId 7.
            var personIds = personItems
                .Where(i => i.PersonId.HasValue && !workplaces.Any(w => w.WorkplaceId == i.Id))
                .Select(i => i.PersonId.Value)
                .Distinct()
                .ToList();
            var persons = personIds.Any()
                ? PersonSearch.List(personIds)
                : new List<PersonSimpleDto>();

            var instIds = items.Where(i => i.Type == "institution").Select(i => i.Id).Distinct().ToList();
            var institutions = instIds.Any() ? InstitutionSearch.List(instIds) : new List<InstitutionDto>();

            // Each input item yields exactly one result, duplicates included.
            foreach (var item in items)
            {
                ct.ThrowIfCancellationRequested();

                // Any type other than "person" is looked up among institutions. An unmatched id
                // gives a null address and therefore a null distance.
                AddressDto address = item.Type == "person"
                    ? ResolvePersonAddress(workplaces, persons, item)
                    : institutions.FirstOrDefault(i => i.Id == item.Id)?.Address;

                var resultItem = new SearchDistanceResultDto
                {
                    Type = item.Type,
                    Id = item.Id,
                    DistanceMeters = ResolveDistance(address, currentLatitude, currentLongitude, ref resolvedCount)
                };
                results.Add(resultItem);
            }

            return results;
        }

        private static AddressDto ResolvePersonAddress(IList<PersonSimpleDto> workplaces, IList<PersonSimpleDto> persons, SearchDistanceItemDto item)
        {
            // A workplace match takes precedence over the person's own address.
            var workplace = workplaces.FirstOrDefault(w => w.WorkplaceId == item.Id);
            if (workplace != null)
                return workplace.Address;
            return persons.FirstOrDefault(p => p.Id == item.PersonId)?.Address;
        }

        private double? ResolveDistance(AddressDto address, decimal currentLatitude, decimal currentLongitude, ref int resolvedCount)
        {
            if (address == null)
                return null;

            // Stored coordinates are used directly and do not count toward the geocoding limit.
            if (address.Latitude.HasValue && address.Longitude.HasValue)
                return GeoDistanceCalculator.HaversineMeters(
                    (double)currentLatitude,
                    (double)currentLongitude,
                    (double)address.Latitude.Value,
                    (double)address.Longitude.Value);

            if (resolvedCount >= OnDemandResolveLimit || string.IsNullOrEmpty(address.PrintName))
                return null;

            // Incremented before the call, so attempts that throw or fail still use up the budget.
            resolvedCount++;

            GeocodeResolution resolution;
            try
            {
                // Blocks on the asynchronous geocoder and waits for its result.
                resolution = GeocodingService.ResolveAsync(address.PrintName, false).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                // A geocoder exception is logged and yields a null distance instead of failing the
                // whole request.
                Log.Warning(ex, "On-demand geocoding failed for address {AddressId}", address.Id);
                return null;
            }

            // On a transient error nothing is saved and the distance is null.
            if (resolution.TransientError)
                return null;

            if (!resolution.Success)
            {
                // An unsuccessful resolution that carries a status saves zero coordinates together
                // with that status.
                if (resolution.PersistStatus.HasValue)
                    ManageContactDetailService.SaveAddressLocation(address.Id, 0d, 0d, resolution.PersistStatus.Value);
                return null;
            }

            // The resolved location is saved only when PersistStatus is absent or Skip. For other
            // statuses the distance is still returned but nothing is saved.
            if (resolution.PersistStatus.GetValueOrDefault(ManualLocationResolveStatus.Skip) == ManualLocationResolveStatus.Skip)
                ManageContactDetailService.SaveAddressLocation(address.Id, resolution.Longitude.Value, resolution.Latitude.Value, ManualLocationResolveStatus.Skip);

            return GeoDistanceCalculator.HaversineMeters(
                (double)currentLatitude,
                (double)currentLongitude,
                resolution.Latitude.Value,
                resolution.Longitude.Value);
        }
    }
}
