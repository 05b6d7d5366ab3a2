/*
 * Maps workplace specializations, positions and contact hours to DTOs through extension methods,
 * with the specialization list reusing the single-specialization mapping for each slot.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Dto.Helper;

public static class WorkplaceExt
{
    public static OrderedKeyNameWithExtIdDto CreateDto(this Specialization obj) =>
        new()
        {
            Id = obj.Id, 
            Idno1 = obj.Idno1, 
            Idno2 = obj.Idno2, 
            Idno3 = obj.Idno3, 
            Key = obj.Key,
            Name = obj.Name, 
            Sorder = obj.Sorder,
        };

    public static OrderedKeyNameDto CreateDto(this Position obj) =>
        new()
        {
            Id = obj.Id,
            Key = obj.Key,
            Name = obj.Name,
            Sorder = obj.Sorder,
        };

    public static List<OrderedKeyNameWithExtIdDto> CreateSpecializationList(this Workplace wks)
    {
        List<OrderedKeyNameWithExtIdDto> res = new();

        // Slots are added in order and null ones are skipped, so the list holds zero to three
        // items; with only Spec2 and Spec3 set, Spec2 lands at index 0.
        if (wks.Spec1 != null)
            res.Add(wks.Spec1.CreateDto());

        if (wks.Spec2 != null)
            res.Add(wks.Spec2.CreateDto());

        if (wks.Spec3 != null)
            res.Add(wks.Spec3.CreateDto());

        return res;
    }

    /// <summary>
    /// Missing From or To becomes a fixed 1 January 1900 time (midnight or 22:00), while the
    /// nullable fields keep the real nulls; a null IsPrimary becomes false.
    /// </summary>
    public static ContactHoursDto CreateDto(this ContactHour ch) =>
        new()
        {
            Id = ch.Id,
            Day = ch.Day,

            // compatibility
            From = ch.From ?? new DateTime(1900, 01, 01),
            To = ch.To ?? new DateTime(1900, 01, 01, 22, 00,00 ),

            FromNullable = ch.From,
            ToNullable = ch.To,

            IsPrimary = ch.IsPrimary ?? false,

            Order = ch.Seq,
        };
}
