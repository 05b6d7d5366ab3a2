/*
 * TypeVO subclass fixed to the DosageFormType group; the Guid constructor sets Id after the
 * implicit base constructor runs.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class DosageFormTypeVO : TypeVO
    {
        public DosageFormTypeVO()
        {
        }

        public DosageFormTypeVO(Guid pId)
        {
            this.Id = pId;
        }

        public override TypeGroup Group
        {
            get { return TypeVO.TypeGroup.DosageFormType; }
        }
    }


}
