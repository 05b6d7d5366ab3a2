using System;

namespace PRIVONOR.Core.Query;

/// <summary>
/// The body of a REST call that names one object by its id.
/// </summary>
public class IdQuery
{
    public IdQuery()
    {
    }

    public IdQuery(Guid id)
    {
        Id = id;
    }

    public Guid Id { get; set; }
}
