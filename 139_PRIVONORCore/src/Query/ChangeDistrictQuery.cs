using System;

namespace PRIVONOR.Core.Query;

/// <summary>
/// The body of the REST call that moves a supplier's address to the district (geographic unit)
/// of the given name.
/// </summary>
public class ChangeDistrictQuery
{
    /// <summary>The person or institution whose address is moved.</summary>
    public Guid SupplierId { get; set; }

    /// <summary>Name of the geographic unit the address is moved to.</summary>
    public string NewGeoUnitName { get; set; }
}
