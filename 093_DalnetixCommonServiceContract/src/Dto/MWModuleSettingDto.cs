/*
 * Display switches for a module, plus a list of order-state ids for each person-type key. The
 * constructor creates the dictionary empty, so a new instance starts with an empty dictionary
 * rather than null.
 */
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class MWModuleSettingDto
    {
        public MWModuleSettingDto()
        {
            PersonTypeOrderStates = new System.Collections.Generic.Dictionary<System.String,System.Collections.Generic.IList<System.Guid>>();
        }
        public bool ShowMyActivity { get; set; }
        public bool ShowOrders { get; set; }
        public bool ShowTransactions { get; set; }
        public bool ShowDirectSales { get; set; }
        public Dictionary<string, IList<System.Guid>> PersonTypeOrderStates { get; set; }
    }
}
