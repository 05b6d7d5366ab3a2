/*
 * Lists entity kinds for the relation map; Unknwon is 0, the default.
 */
namespace welvolor.dalnetix.Core.Values.RelationMap
{
    public enum EntityType
    {
        Unknwon = 0,
        Activity,
        Contract,
        ExpenseEntry,
        WarehouserTransaction,
        TransferOrder
    }
}
