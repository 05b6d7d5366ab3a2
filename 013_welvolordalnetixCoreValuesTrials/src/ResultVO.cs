using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public class ResultVO : BaseVO
    {
        /// <summary>
        /// Overrides the sync name, so results sync as "TrialResult" rather than the default.
        /// </summary>
        public override string SyncName => "TrialResult";
        public ResultVO()
        {
            Id = Guid.NewGuid();
        }
        /// <summary>
        /// Keeps the given Id for rebuilding an existing result.
        /// </summary>
        public ResultVO(Guid pId)
        {
            Id = pId;
        }
    }
}
