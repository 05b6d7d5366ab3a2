/*
 * Maps UserDetailHistory to its own quoted dbo history table. It keeps only card number and car
 * plate columns, both named with the 0094 suffix.
 */
using FluentNHibernate.Mapping;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class UserDetailHistoryMapping : BaseMap<UserDetailHistory>
    {
        public UserDetailHistoryMapping()
            : base(94u, Cluster.VersionId_2, true, true)
        {
            Table("`T1094_USERDETAIL_HISTORY`");
            Schema("dbo");

            Map(x => x.CardNumber).Column("CARDNUMBER_0094");
            Map(x => x.CarNumberPlate).Column("CARNUMBERPLATE_0094");
        }
    }
}
