/*
 * Kinds of entity a push notification can relate to; Undefined is the enum's default value.
 */
namespace Dalnetix.Notification.Push.Contract
{
    public enum EntityType
    {
        Undefined,
        Tasks,
        Eforms,
        SalesData
    }
    
}
