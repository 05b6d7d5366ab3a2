/*
 * Flat description of a related entity, with a helper that turns an integer code into an
 * EntityType.
 */
using System;

namespace welvolor.dalnetix.Core.Values.RelationMap
{
    public class GeneralEntityDto
    {
        public Guid Id { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
        public EntityType EntityType { get; set; }

        public DateTime LogDate { get; set; }

        public static EntityType GetEntityType(int beType)
        {
            // Only the five listed codes map to a named type; any other value, such as 999, gives
            // EntityType.Unknwon instead of throwing.
            switch (beType)
            {
                case 200: return EntityType.Activity;
                case 3100: return EntityType.Contract;
                case 3002: return EntityType.ExpenseEntry;
                case 3710: return EntityType.WarehouserTransaction;
                case 651: return EntityType.TransferOrder;
                default: return EntityType.Unknwon;                
            }
        }
    }
}
