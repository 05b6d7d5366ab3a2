using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    /// <summary>
    /// Trial record; the parameterless constructor always assigns a new Guid.
    /// </summary>
    public class TrialVO : BaseVO
    {
        public TrialVO()
        {
            Id = Guid.NewGuid();
        }
        /// <summary>
        /// Reuses the given Id so a stored trial keeps its identity.
        /// </summary>
        public TrialVO(Guid pId)
        {
            Id = pId;
        }
    }
}
