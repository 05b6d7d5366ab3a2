using Dalnetix.Core.Dao;
using Dalnetix.Social.Service.Domain;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dalnetix.Social.Service.Dao.Contract
{
    /// <summary>
    /// ALL ABOUT MessageResult --> DAO CONTRACT
    /// </summary>
    public interface IMessageResultDao : IDao<MessageResult>
    {
        /// <summary>
        /// Finds By
        /// </summary>
        /// <param name="userid">The userid</param>
        /// <param name="msg">the message</param>
        IList<MessageResult> FindBy(Guid userid, Guid msg, Guid? instId = null, Guid? personId = null);

        /// <summary>
        /// Async form of FindBy, returning read results for one user and message. instId and
        /// personId default to null when the caller leaves them out.
        /// </summary>
        Task<IList<MessageResult>> FindByAsync(Guid userid, Guid msg, Guid? instId = null, Guid? personId = null);
        
        // Search by message ID
        IList<MessageResult> FindByMessage(Guid msg, Guid? instId = null, Guid? personId = null);
    }
}
