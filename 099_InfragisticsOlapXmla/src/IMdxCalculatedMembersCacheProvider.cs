namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Provides the calculated members a query declares.
    /// </summary>
    public interface IMdxCalculatedMembersCacheProvider
    {
        /// <summary>
        /// Gets calculated members cache.
        /// </summary>
        MdxCalculatedMembersCache GetCalculatedMembersCache();
    }
}
