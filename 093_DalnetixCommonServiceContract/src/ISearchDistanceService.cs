using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Dalnetix.Common.Service.Contract;

/// <summary>
/// Distance lookup from a current position to a list of items.
/// </summary>
public interface ISearchDistanceService
{
    /// <summary>
    /// Coordinates are decimal; cancellation through ct lets long lookups be aborted.
    /// </summary>
    List<SearchDistanceResultDto> GetDistances(decimal currentLatitude, decimal currentLongitude, List<SearchDistanceItemDto> items, CancellationToken ct);
}


/// <summary>
/// Input item for distance lookup; GpsX and GpsY hold the item's coordinates.
/// </summary>
public class SearchDistanceItemDto
{
    public Guid Id { get; set; }
    public decimal GpsX { get; set; }
    public decimal GpsY { get; set; }
}

/// <summary>
/// One distance result; Id ties it back to the SearchDistanceItemDto it was computed for.
/// </summary>
public class SearchDistanceResultDto
{
    // "id"
    public Guid Id { get; set; }

    // "text" (distance text)
    public string Text { get; set; }

    // "value" (distance)
    public long Value { get; set; }


    // type, district id
    public Guid? refId { get; set; }
}
