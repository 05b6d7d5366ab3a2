/*
 * Returns the customer code from the first folder path whose last segment is resources_ plus a
 * code in customers, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalnetix.Client.Presentation.Shared;

public static class ResourceFolders
{
    // Matches the "resources_<CustomerCode>" convention.
    private const string Prefix = "resources_";

    public static string FirstCustomer(this IEnumerable<string> folders, ISet<string> customers)
    {
        foreach (var path in folders ?? Array.Empty<string>())
        {
            // Trailing slashes are dropped, so "x/resources_ABC/" still ends in resources_ABC.
            var name = path?.Trim().TrimEnd('\\', '/');
            if (string.IsNullOrEmpty(name)) continue;

            // With no separator LastIndexOfAny returns -1, so +1 keeps the whole name.
            name = name[(name.LastIndexOfAny(['\\', '/']) + 1)..];
            if (!name.StartsWith(Prefix, StringComparison.OrdinalIgnoreCase)) continue;

            var customer = name[Prefix.Length..];
            if (customers.Contains(customer)) return customer;
        }
        return null;
    }
}
