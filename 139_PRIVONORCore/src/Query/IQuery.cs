namespace PRIVONOR.Core.Query;

/// <summary>
/// A query whose handler returns TResult; the type argument ties a query to its result type.
/// </summary>
public interface IQuery<TResult>
{
}
