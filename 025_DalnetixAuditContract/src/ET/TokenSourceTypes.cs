/*
 * Token source lookup table with no members beyond its base's.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;


namespace Dalnetix.Audit.Contract.ET;

public class TokenSourceTypes : DramerexTypeEnumerationTable<TokenSourceTypes>
{
}
