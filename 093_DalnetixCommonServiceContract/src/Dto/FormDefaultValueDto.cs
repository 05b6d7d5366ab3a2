/*
 * Default values for one form, identified by a string key. The values are an ordered list of
 * string pairs, so unlike a dictionary a key may repeat.
 */
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class FormDefaultValueDto
    {
        /// <summary>
        /// Key
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// values
        /// </summary>
        public IList<KeyValuePair<string, string>> Values { get; set; }
    }
}
