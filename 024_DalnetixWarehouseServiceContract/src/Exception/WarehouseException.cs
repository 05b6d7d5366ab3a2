/*
 * A general warehouse exception with three constructors: none, a message, or a message with an
 * inner exception.
 */
namespace Dalnetix.Warehouse.Service.Contract.Exception
{
    public class WarehouseException : System.Exception
    {
        public WarehouseException()
        {
        }

        public WarehouseException(string msg) : base(msg)
        {
        }

        public WarehouseException(string msg, System.Exception ex) : base(msg, ex)
        {
        }
    }
}
