/*
 * Exposes the admin tool's home-page messages through a lazily created singleton that mostly
 * forwards to DAL.HomePageATDO. Two methods add logic. Detail loading swaps the receiver entries
 * for full user and group records fetched through UserBO and GroupBO. Saving stores the message
 * and then rewrites its receiver relations.
 */
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.HomePageAT;
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.BLL.HomePageAT
{
    public class HomePageATBO : BaseBO
    {
        #region Singleton
        private static HomePageATBO instance;

        public static HomePageATBO Instance
        {
            get
            {
                if (instance == null) { instance = new HomePageATBO(); }
                return instance;
            }
        }
        #endregion

        #region Private Constructors
        private HomePageATBO() { }
        #endregion

        #region Public Methods
        public MessageATVO GetHompageForUser(int userId)
        {
            var homePage = DAL.HomePageATDO.Instance.GetHomePageForUser(userId);
            // A user with no home page gets an empty MessageATVO, so callers never see null from
            // this method.
            return homePage ?? new MessageATVO();
        }

        public List<MessageATVO> ListMandatoryMessageForUser(UserVO user)
        {
            return DAL.HomePageATDO.Instance.GetMandatoryMessagesForUser(user);
        }

        public List<MessageATVO> ListMessages()
        {
            return DAL.HomePageATDO.Instance.ListMessages();
        }

        public MessageATVO GetMessageForDetail(Guid id)
        {
            var message = DAL.HomePageATDO.Instance.GetMessageForDetail(id);

            var users = new List<UserVO>();
            var groups = new List<GroupVO>();
            // Only the Id of each stored receiver is used; the full record is looked up one at a
            // time, keeping the original order.
            foreach (var user in message.UserRecivers) {
                users.Add(Welvolor.Dalnetix.AdminTool.BLL.UserBO.Instance.FindById(user.Id));
            }
            foreach (var group in message.GroupReceivers) {
                groups.Add(Welvolor.Dalnetix.AdminTool.BLL.GroupBO.Instance.FindById(group.Id));
            }

            message.UserRecivers = users;
            message.GroupReceivers = groups;

            return message;
        }

        /// <summary>
        /// The message returned by SaveMessage replaces the argument, so its Id is the one used for
        /// the relation rows. Deleting all relations before re-adding them makes the stored
        /// receivers match the current lists exactly, including removals.
        /// </summary>
        public void SaveMessage(MessageATVO message)
        {
            //1. Save the message
            message = DAL.HomePageATDO.Instance.SaveMessage(message);

            //2. Delete all receivers' relations with this message
            DAL.HomePageATDO.Instance.DeleteReceiverRelationsByMessageId(message.Id);

            //3. Save reciever's relation with this message 
            foreach (var user in message.UserRecivers) {
                DAL.HomePageATDO.Instance.SaveRelation(message, user);
            }

            foreach (var group in message.GroupReceivers) {
                DAL.HomePageATDO.Instance.SaveRelation(message, group);
            }

        }

        public void MandatoryMessageRead(MessageATVO pMessage, int userId)
        {
            DAL.HomePageATDO.Instance.MandatoryMessageRead(pMessage, userId);
        }

        public void Delete(Guid id)
        {
            DAL.HomePageATDO.Instance.Delete(id);
        }
        #endregion
    }
}
