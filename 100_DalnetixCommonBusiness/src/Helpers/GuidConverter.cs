/*
 * Converts a Guid to a 22-character base64 string with '=' padding trimmed and '/' swapped for
 * '-', and back again.
 */
using System;

namespace Dalnetix.Common.Business.Helpers
{
    public static class GuidConverter
    {
        public static Guid ToGuid(string base64)
        {
            base64 = base64.Replace('-', '/') + "==";
            return new Guid(Convert.FromBase64String(base64));
        }

        public static string ToBase64(Guid id)
        {
            return System.Convert.ToBase64String(id.ToByteArray()).TrimEnd('=').Replace('/', '-');
        }
    }
}
