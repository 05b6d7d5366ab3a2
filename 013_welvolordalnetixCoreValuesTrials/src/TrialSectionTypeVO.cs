/*
 * A section type; overriding Group files it under TrialSectionType.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public class TrialSectionTypeVO : TypeVO
    {
        /// <summary>
        /// Assigns no Id itself, unlike most constructors here.
        /// </summary>
        public TrialSectionTypeVO()
        {
        }
        public TrialSectionTypeVO(Guid pId)
        {
            Id = pId;
        }
        public override TypeGroup Group => TypeGroup.TrialSectionType;
    }
}
