/*
 * Takes the current latitude and longitude as decimals and returns distance results for listed
 * items; it can be cancelled by token.
 */
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Dalnetix.Common.Service.Contract;

public interface ISearchDistanceService
{
    List<SearchDistanceResultDto> GetDistances(decimal currentLatitude, decimal currentLongitude, List<SearchDistanceItemDto> items, CancellationToken ct);
}

