/*
 * Lookup table of application instance kinds, exposing Live, Test and Other as public static
 * fields rather than keyed lookups.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Audit.Contract.ET;

public class ApplicationInstanceTypes : DramerexTypeEnumerationTable<ApplicationInstanceTypes>
{
    public static DramerexTypeDto Live;
    public static DramerexTypeDto Test;
    public static DramerexTypeDto Other;
}
