/*
 * Links a tag to an address through TagId and AddressId, with TagName alongside. Id lives in the
 * BEVO base and is a new Guid for each instance. Clone returns the concrete type and copies the
 * two link Guids, keeping the source Id only when pCloneId is true.
 */
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
namespace Welvolor.Dalnetix.AdminTool.VO.Tag
{
    [System.Serializable()]
    [SynchronizationIdAttribute("Id")]
    public class AddressTagVO : BEVO
    {
        public AddressTagVO()
        {
            base.Id = Guid.NewGuid();
        }

        //Id 
        public Guid TagId { set; get;}

        //Id
        public Guid AddressId { set; get;}

        //Name
        public string TagName { set; get; }

        public override AddressTagVO Clone(Boolean pCloneId)
        {
            AddressTagVO c = new AddressTagVO();
            if (pCloneId)
            {
                c.Id = Id;
            }
            c.TagId = TagId;
            c.AddressId = AddressId;
            return c;
        }
    }
}
