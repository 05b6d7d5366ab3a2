/*
 * An exception type that takes no arguments and carries no message or inner exception of its own.
 */
namespace Dalnetix.Warehouse.Service.Contract.Exception
{
    public class TransactionNotFoundException : System.Exception
    {
        public TransactionNotFoundException()
        {
        }
    }
}
