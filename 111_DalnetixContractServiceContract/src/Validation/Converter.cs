/*
 * Reads a contract's id, parent id and custom-field values from an IContractBO or from any object
 * with matching property names, found by reflection. Each method tries the IContractBO path first.
 * On the reflection path it returns Guid.Empty or null when a property is missing or holds another
 * type. obj must not be null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Contract.Service.Contract.Validation;

namespace Dalnetix.Contract.Service.Contract.Validation;

public static class Converter
{
    public static Guid GetId(object obj)
    {
        if (obj is IContractBO contractBO) return contractBO.Values.Id;

        var values = GetValues(obj);

        if (values == null) return Guid.Empty;

        // Id is read from the runtime type of the Values object, not from obj itself.
        var idVal = values.GetType().GetProperty("Id")?.GetValue(values);

        if (idVal is Guid idGuid)
            return idGuid;

        return Guid.Empty;
    }

    public static Guid GetParentId(object obj)
    {
        if (obj is IContractBO contractBO) return contractBO.Values.ParentContractId;

        var values = GetValues(obj);


        if (values == null) return Guid.Empty;

        // The parent contract's own type is used to look up its "Id", so it may differ from the
        // type of Values.
        var raw = values.GetType();

        // ParentContract.Id wins. ParentContractId is read only when ParentContract is missing,
        // null or has no Guid Id.
        var parentContractVal = raw.GetProperty("ParentContract")?.GetValue(values);

        if (parentContractVal != null)
        {
            var parentIdVal = parentContractVal.GetType().GetProperty("Id")?.GetValue(parentContractVal);

            if (parentIdVal is Guid parentGuidId)
                return parentGuidId;
        }

        var parentIdVal2 = raw.GetProperty("ParentContractId")?.GetValue(values);

        if (parentIdVal2 is Guid parentGuidId2)
            return parentGuidId2;

        return Guid.Empty;
    }


    public static string? GetValue(object obj, string fieldKey)
    {
        if (obj is IContractBO contractBo)
        {
            var contractFields = contractBo.CustomFields;

            var coFieldValueVo = contractFields.FirstOrDefault(v => v.COField.Key == fieldKey);

            return coFieldValueVo?.Value;
        }

        // Entrée : un objet CO avec une collection CustomFields
        if (obj.GetType().GetProperty("CustomFields")?.GetValue(obj) is not IEnumerable customFields) return null;

        foreach (var cv in customFields)
        {
            var cfType = cv.GetType();

            var cofieldVal = cfType.GetProperty("COField")?.GetValue(cv);

            if (cofieldVal == null) continue;

            var keyVal = cofieldVal.GetType().GetProperty("Key")?.GetValue(cofieldVal);

            // fieldKey.Equals(object) is true only when keyVal is a string with exactly the same
            // characters, so the match is case-sensitive.
            if (fieldKey.Equals(keyVal))
                return cfType.GetProperty("Value")?.GetValue(cv) as string;
        }

        return null;
    }


    /// <summary>
    /// Null when obj's type has no public Values property.
    /// </summary>
    private static object? GetValues(object obj) => obj.GetType().GetProperty("Values")?.GetValue(obj);
}
