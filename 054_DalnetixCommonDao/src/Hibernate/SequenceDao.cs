/*
 * Gets the next value of a named database sequence by running the mapped query
 * GetNextSequenceValue, whose single result must convert to int.
 */
using Dalnetix.Common.Dao.Contract;
using NHibernate;
using Spring.Data.NHibernate.Generic.Support;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class SequenceDao : HibernateDaoSupport, ISequenceDao
    {
        public int GetNextSequenceValue(string sequenceName)
        {
            return DoGetSession(true).GetNamedQuery("GetNextSequenceValue").SetParameter("sequenceName", sequenceName).UniqueResult<int>();
        }
    }
}
