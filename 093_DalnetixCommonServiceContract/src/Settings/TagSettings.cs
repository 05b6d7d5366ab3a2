/*
 * Named tag group with an id and a list of tag strings.
 */
using System.Collections.Generic;
namespace Dalnetix.Common.Service.Contract.Settings
{
    public   class TagSettings
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public IList<string> Tags { get; set; }
    }
}
