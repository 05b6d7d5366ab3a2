/*
 * Holds order, channel, representative, area manager and institution strings, all settable only in
 * an object initializer and fixed afterwards.
 */
namespace Dalnetix.TOrder.Export.Custom.Provider.ES;

internal class EmailNotificationModel
{
    /// <summary>
    /// No property has a default, so any property left out of the initializer stays null.
    /// </summary>
    public string OrderNumber { get; init; }
    
    public string ChannelName { get; init; }
    
    public string RepName { get; init; }
    
    public string RepEmail { get; init; }
    
    public string RepPhone { get; init; }
    
    public string AreaManName { get; init; }

    public string AreaManEmail { get; init; }

    public string InstitutionName { get; init; }
}
