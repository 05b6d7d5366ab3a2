/*
 * Maps PersonHistory to dbo.T1010_PERSON_HISTORY; its name columns carry the 0010 suffix rather
 * than the table's 1010.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class PersonHistoryMapping : BaseMap<PersonHistory>
    {
        /// <summary>
        /// It passes VersionId_2 to BaseMap, where most mappings here pass VersionId_1.
        /// </summary>
        public PersonHistoryMapping() : base(1010, Cluster.VersionId_2, true, true)
        {
            Table("`T1010_PERSON_HISTORY`");
            Schema("dbo");
            Map(x => x.FirstName, "FNAME_0010");
            Map(x => x.LastName, "LNAME_0010");
            Map(x => x.PrintName, "PRINTNAME_0010");
            Map(x => x.SortName, "SORTNAME_0010");
            Map(x => x.Title1, "TITLE1_0010");
        }
    }
}
