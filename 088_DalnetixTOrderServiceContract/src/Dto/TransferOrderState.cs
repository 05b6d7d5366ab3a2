/*
 * Pairs a string key with a name for a transfer order state.
 */
namespace Dalnetix.TOrder.Service.Contract.Dto;

public class TransferOrderState
{
    public string Key { get; set; }
    public string Name { get; set; }
}
