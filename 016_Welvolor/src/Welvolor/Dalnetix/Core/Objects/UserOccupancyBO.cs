/*
 * BaseBO-based holder for a user occupancy record, with a static query that lists the records for
 * one occupancy id through the UserOccupancyDO singleton.
 */
using System;
using System.Collections.Generic;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
    public class UserOccupancyBO : BaseBO<UserOccupancyVO, UserOccupancyDO>
    {
        public UserOccupancyBO()
            : base()
        {
        }

        public UserOccupancyBO(UserOccupancyVO pVO)
            : base(pVO)
        {
        }

        public static List<UserOccupancyVO> ListForOccupancy(Guid occupancyId)
        {
            return UserOccupancyDO.Instance.ListForOccupancy(occupancyId);
        }
    }
}
