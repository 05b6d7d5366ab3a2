/*
 * Holds geographic units keyed by Idno1 and offers a placeholder for "no unit" selections.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class GeoUnits : ObjectWithIdEnumerationTable<GeoUnits, GeoUnitDto>
    {
        protected override string GetMemberKey(GeoUnitDto member)
        {
            return member.Idno1;
        }

        /// <summary>
        /// EmptyValue is one shared instance with Id Guid.Empty and Name SR.EmptyValue, so any
        /// change to it is seen by every user.
        /// </summary>
        public static GeoUnitDto EmptyValue = new GeoUnitDto
                                                  {
                                                      Id = System.Guid.Empty,
                                                      Name = SR.EmptyValue
                                                  };
    }
}
