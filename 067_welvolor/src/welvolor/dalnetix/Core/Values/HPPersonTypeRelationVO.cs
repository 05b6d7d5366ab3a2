/*
 * Links an object identified by HPObjectId to a person type, storing the type's Guid and its text
 * PersonType together.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class HPPersonTypeRelationVO : BaseVO
    {
        public HPPersonTypeRelationVO()
        {
        }

        public HPPersonTypeRelationVO(Guid pId)
        {
            Id = pId;
        }

        public Guid HPObjectId { get; set; }

        public Guid PersonTypeId { get; set; }

        public string PersonType { get; set; }
    }
}
