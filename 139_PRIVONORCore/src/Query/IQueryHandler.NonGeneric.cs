namespace PRIVONOR.Core.Query;

/// <summary>
/// Common base of the async and sync query handlers, so either can be held as one type.
/// </summary>
public interface IQueryHandler
{
}
