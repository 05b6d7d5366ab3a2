/*
 * Declares one processing step on string content and two folder-targeted sends.
 */
namespace Dalnetix.TOrder.Export.Custom.Provider.ES
{
    public interface IDimoni
    {
        void Process(string content);
        void SendClients(string outputFolder);
        void SendOrders(string outputFolder);
    }
}
