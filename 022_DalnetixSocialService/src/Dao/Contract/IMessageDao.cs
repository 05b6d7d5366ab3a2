/*
 * Declares the message data-access contract on top of the generic IDao<Message>, adding queries
 * that filter messages by user, user type, business units, application, institution or person and
 * a validity date. Implementations supply both blocking and Task-returning forms of the main
 * search.
 */
using Dalnetix.Core.Dao;
using Dalnetix.Social.Service.Domain;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dalnetix.Social.Service.Dao.Contract
{
    /// <summary>
    /// ALL ABOUT Message --> DAO CONTRACT
    /// </summary>
    public interface IMessageDao : IDao<Message>
    {
       
        /// <summary>
        /// The trailing parameters default to null, so callers may leave the list filters and
        /// messageId unset.
        /// </summary>
        IList<Message> SearchBy(Guid userid,Guid? usertype,IList<Guid> bu,Guid? application, Guid? institutionid, Guid? personid,Guid allapps, DateTime validity,string readedflag = null, List<Guid> institutionListIds = null, List<Guid> personListIds = null, Guid? messageId = null);

        // ── Helper: Search messages for an institution or person ──
        Task<IList<Message>> SearchMessagesForInstitutionOrPersonAsync(Guid? institutionid, Guid? personid, DateTime from, DateTime to);

        // ── Helper: Search messages for a customer type ──
        IList<Message> SearchByUserCustomers(DateTime validity, List<Guid> geounits, bool filterByTag, string customerType = "institution");

        /// <summary>
        /// Task-returning counterpart of SearchBy with no messageId parameter, so narrowing to one
        /// message needs the blocking SearchBy.
        /// </summary>
        Task<IList<Message>> SearchByAsync(Guid userid, Guid? usertype, IList<Guid> bu, Guid? application, Guid? institutionid, Guid? personid, Guid allapps, DateTime validity, string readedflag = null, List<Guid> institutionListIds = null, List<Guid> personListIds = null);
    }
}
