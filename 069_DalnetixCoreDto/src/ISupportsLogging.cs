namespace Dalnetix.Core.Dto
{
    /// <summary>
    /// Marks a request model whose values may be written to the request log.
    /// </summary>
    public interface ISupportsLogging
    {
    }
}
