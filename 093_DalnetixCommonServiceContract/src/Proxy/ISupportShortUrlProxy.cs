namespace Dalnetix.Common.Service.Contract.Proxy;

/// <summary>
/// Creates short links for resources.
/// </summary>
public interface ISupportShortUrlProxy
{
    /// <summary>
    /// Hash accepts url-s which can contain shortUrl2 query parameter with value like '${mapurl2}'.
    /// If it is present all kinds of redirecting links are made instead of redirecting resource.
    /// </summary>
    /// <returns>Short version of url which can be used to link to resource</returns>
    HashResult Hash(HashQuery q);
}
