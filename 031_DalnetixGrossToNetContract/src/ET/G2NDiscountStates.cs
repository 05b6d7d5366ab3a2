/*
 * Closes the generic DramerexTypeEnumerationTable over itself, so all of its behaviour comes from
 * that base class.
 */
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.GrossToNet.Contract.ET
{
    public class G2NDiscountStates : DramerexTypeEnumerationTable<G2NDiscountStates> { }
}
