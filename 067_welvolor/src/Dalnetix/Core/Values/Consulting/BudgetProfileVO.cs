/*
 * Serializable value object that stores one integer value under an item key and a groups hierarchy
 * string, tied to an owner given by a type string and an id.
 */
using System;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;

namespace Dalnetix.Core.Values.Consulting
{
    /// <summary>
    /// Windows Client
    /// </summary>
    [Serializable]
    public class BudgetProfileVO : BaseVO
	{

		public BudgetProfileVO()
		{
		}

        
        public string OwnerType { get; set; }
        
		public Guid OwnerId { get; set; }
		
		public string GroupsHierarchy { get; set; }
		
		public string ItemKey { get; set; }
		
		public int ItemValue { get; set; }
	}
}
