/*
 * Strategy contract that returns the next draft or major version number as text.
 */
namespace Dalnetix.Common.Service.Contract.Clm;

public interface IClmVersionNumberingStrategy
{
    string NextDraftNumber(ClmVersionNumberingContext ctx);
    string NextMajorNumber(ClmVersionNumberingContext ctx);
}
