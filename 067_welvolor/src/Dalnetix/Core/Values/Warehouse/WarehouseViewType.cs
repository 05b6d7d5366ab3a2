/*
 * Lists warehouse view modes with fixed numbers 0 to 7, so each stored integer keeps mapping to
 * the same member.
 */
namespace dalnetix.Core.Values.Warehouse
{
    public enum WarehouseViewType
    {
        Admin = 0,
        Supervisor = 1,
        User = 2,
        Unauthorized = 3,
        SupervisorReadOnly = 4,
        Detail = 5,
        SelfAndInferiors = 6,
        WarehousesInferior = 7

    }
}
