/*
 * Remembers DTOs already seen, in cached lists keyed by a type prefix plus the DTO's hash, with
 * each list kept 24 hours. CheckIfExists tests membership with Eq, and Add appends a DTO only if
 * no equal one is listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Core.Dto;
using Dalnetix.DirectSales.Contract.Dto;

namespace WebClient.Mobile.Helper;

public class SyncHelper
{
    public virtual ICacheService CacheService { get; set; }

    public bool CheckIfExists(ObjectWithIdDto dto)
    {
        return GetFromCache(dto).Any(item => dto.Eq(item));
    }

    public void Add(ObjectWithIdDto dto)
    {
        var cached = GetFromCache(dto);

        if (cached.Any(item => item.Eq(dto)))
        {
            return;
        }

        cached.Add(dto);
    }

    private List<ObjectWithIdDto> GetFromCache(ObjectWithIdDto dto)
    {
        // DTOs whose hashes collide share one list, and Eq tells them apart inside it.
        var key = $"{GetDtoPrefix(dto)}{dto.Hash()}";
        var list = CacheService.Get<List<ObjectWithIdDto>>(key);
        if (list == null)
        {
            list = [];
            // The empty list is stored at once, so CheckIfExists also creates entries.
            CacheService.Add(list, key, DateTimeOffset.Now.AddHours(24));
        }

        return list;
    }

    private string GetDtoPrefix(ObjectWithIdDto dto)
    {
        string res;

        if (dto is DSTransactionDto)
        {
            res = "ds-tran_";
        }
        else
        {
            // Only DSTransactionDto has a prefix; for any other type both public methods throw.
            throw new Exception("Missing prefix conversion!");
        }

        return res;
    }
}
