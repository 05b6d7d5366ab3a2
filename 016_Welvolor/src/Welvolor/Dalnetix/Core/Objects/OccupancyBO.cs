/*
 * Business object for occupancies that adds nothing to the base CRUD behavior.
 */
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
    public class OccupancyBO : BaseBO<OccupancyVO, OccupancyDO>
    {
        public OccupancyBO() : base() { }

        public OccupancyBO(OccupancyVO pVO) : base(pVO) { }

    }
}
