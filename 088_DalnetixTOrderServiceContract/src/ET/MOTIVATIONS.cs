/*
 * Enumeration table of motivation types, adding nothing to its generic base.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.TOrder.Service.Contract.ET
{

    public class Motivations : DramerexTypeEnumerationTable<Motivations> { }

}
