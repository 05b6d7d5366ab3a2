/*
 * Defines six string constants naming workplace DAO parameters. The values differ in casing:
 * FilterByTags and UserTags are Pascal case and the rest are lowercase.
 */
namespace Dalnetix.Common.Dao.Contract
{
    public class WorkplaceDaoParams
    {
        public const string Period = "periodid";

        public const string LastVisitDateFrom = "lastvisitdatefrom";
        public const string LastVisitDateTo = "lastvisitdateto";

        public const string ProfileFilterExpression = "pfexpr";

        public const string FilterByTags = "FilterByTags";

        public const string UserTags = "UserTags";
    }
}
