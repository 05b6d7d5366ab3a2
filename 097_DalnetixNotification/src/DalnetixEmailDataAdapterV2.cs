namespace Dalnetix.Notification
{
    /// <summary>
    /// Inherits all behaviour from DalnetixEmailDataAdapter; it only provides a separate type name
    /// for configuration.
    /// </summary>
    public class DalnetixEmailDataAdapterV2 : DalnetixEmailDataAdapter
    {
    }
}
