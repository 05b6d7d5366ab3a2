/*
 * Extension methods that turn plain address strings into address-only EmailAddress instances, one
 * at a time or as a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvolor.Notification;

public static class EmailExt
{
    public static IList<EmailAddress> ToEmail(this IEnumerable<String> s)
    {
        return s.Select(EmailAddress.Create).ToList();
    }

    public static EmailAddress ToEmail(this String s)
    {
        return EmailAddress.Create(s);
    }
}
