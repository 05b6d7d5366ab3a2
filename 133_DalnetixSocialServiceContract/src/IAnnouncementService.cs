using System;
using System.Collections.Generic;
using Dalnetix.Social.Service.Contract.Dto;
using System.Threading.Tasks;

namespace Dalnetix.Social.Service.Contract
{
    public interface IAnnouncementService
    {
        /// <summary>
        /// GetMessagesAsync takes the same filter.
        /// </summary>
        IList<MessageDto> GetMessages(MessageSearchFilterDto msf);

        /// <summary>
        /// Falls Guid leer, Button Text und Guid die des virtuellen Buttons übergeben
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="user"></param>
        /// <param name="key"></param>
        /// <param name="desc"></param>
        /// <param name="msgText"></param>
        /// <param name="instId"></param>
        /// <param name="personId"></param>
        /// <returns></returns>
        bool UpdateResult(Guid msg, Guid? user, string key, string desc, string msgText,
            Guid? instId = null, Guid? personId = null);

        /// <summary>
        /// type defaults to "institution". validityDate is checked against each message's display
        /// window.
        /// </summary>
        IList<MessageDto> GetCustomerMessages(Guid userPersonId, DateTime validityDate, bool filterByTag,
            string type = "institution");

        Task<IList<MessageDto>> GetMessagesForInstitutionOrPersonAsync(Guid? institutionid, Guid? personid, DateTime from, DateTime to);

        MessageDto Find(Guid msgId);
        Task<IList<MessageDto>> GetMessagesAsync(MessageSearchFilterDto msf);

        /// <summary>
        /// Maps an id to a message count, using the same filter type as GetMessages.
        /// </summary>
        Dictionary<Guid, int> GetCountsForCustomers(MessageSearchFilterDto msf);
    }
}
