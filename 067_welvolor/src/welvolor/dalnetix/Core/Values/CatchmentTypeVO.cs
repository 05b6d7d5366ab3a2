/*
 * TypeVO subclass fixed to the Catchment group.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class CatchmentTypeVO : TypeVO
    {
        public CatchmentTypeVO()
            : base()
        {

        }

        public CatchmentTypeVO(Guid pId)
        {
            this.Id = pId;
        }

        public override TypeGroup Group
        {
            get { return TypeVO.TypeGroup.Catchment; }
        }

        /// <summary>
        /// Exposes the "RECOMMENDED_PERSON" key through a static property so the literal is written
        /// in one place.
        /// </summary>
        public static string RecommendedPersonTypeKey
        {
            get { return "RECOMMENDED_PERSON"; }
        }
    }
}
