using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    /// <summary>
    /// Trial period record; each new instance gets its own unique Id.
    /// </summary>
    public class TrialPeriodVO : BaseVO
    {
        public TrialPeriodVO()
        {
            Id = Guid.NewGuid();
        }
        /// <summary>
        /// Keeps the given Id so a stored period keeps its identity.
        /// </summary>
        public TrialPeriodVO(Guid pId)
        {
            Id = pId;
        }
    }
}
