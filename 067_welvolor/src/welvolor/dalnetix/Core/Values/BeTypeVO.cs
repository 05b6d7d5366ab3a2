/*
 * Plain class holding an int Id, a Key, a Name, an optional SyncFromClientOrder and a list of int
 * DependentEntities, which stays null until assigned; it does not derive from BaseVO.
 */
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Values
{
    public class BeTypeVO
    {
        public int Id { get; set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public int? SyncFromClientOrder { get; set; }
        public List<int> DependentEntities { get; set; }
    }
}
