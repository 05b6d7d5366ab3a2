/*
 * Wraps a string-to-string dictionary, preallocated for 50 entries. GetSafeString returns an empty
 * string instead of throwing when the key is absent.
 */
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers
{
    [Serializable]

    public class GenericDto
    {

        public Dictionary<string, string> Data { get; set; }
        public GenericDto()
        {
            Data = new Dictionary<string, string>(50);
        }

        public string GetSafeString(string key)
        {
            if (Data.TryGetValue(key, out string value))
            {
                return value;
            }
            return string.Empty;
        }
    }
}
