/*
 * Defines a serializable rating type. Its Group override always returns TypeGroup.Persons, so
 * every instance belongs to that group whatever else is set.
 */
using System;
using welvolor.dalnetix.Core.Values.SearchObjects;

namespace TelsaVio.Core.Values.Report
{
    [Serializable]
    public class RatingTypeVO : TypeVO
    {
        public RatingTypeVO() : base() { }
        public RatingTypeVO(Guid pId) { this.Id = pId; }

        public override TypeGroup Group
        {
            get
            {
                return TypeGroup.Persons;
            }
        }
    }
}
