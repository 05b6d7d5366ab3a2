/*
 * Holds a message with title, content, a homepage flag, mandatory button text and lists of user
 * and group receivers, with a validity period exposed as From and To over inherited members. Both
 * constructors set the two receiver lists to empty lists and IsHomepage to true.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.HomePageAT
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Id")]
    [EntityLocalizableKey("AT Message")]
    public class MessageATVO : BEVO
    {
        #region Ctors

        public MessageATVO()
        {
            this.Id = Guid.NewGuid();
            this.UserRecivers = new List<UserVO>();
            this.GroupReceivers = new List<GroupVO>();
            this.IsHomepage = true;
        }

        public MessageATVO(Guid id)
        {
            this.Id = id;
            this.UserRecivers = new List<UserVO>();
            this.GroupReceivers = new List<GroupVO>();
            this.IsHomepage = true;
        }

        #endregion Ctors

        #region Properties

        public string Title { get; set; }

        public string Content { get; set; }

        public bool IsHomepage { get; set; }

        public string MandatoryButtonText { get; set; }

        /// <summary>
        /// This read-only alias returns the inherited ChangeUser.
        /// </summary>
        public string ChangedBy
        {
            get { return this.ChangeUser; }
        }

        /// <summary>
        /// Reads and writes the inherited validFrom member; To does the same with validTo.
        /// </summary>
        public DateTime? From
        {
            get { return this.validFrom; }
            set { this.validFrom = value; }
        }

        public DateTime? To
        {
            get { return this.validTo; }
            set { this.validTo = value; }
        }

        public List<UserVO> UserRecivers { get; set; }

        public List<GroupVO> GroupReceivers { get; set; }

        #endregion Properties

        /// <summary>
        /// Tests the From to To period against pFrom to pTo with the inherited
        /// AreDateRangesIntersecting.
        /// </summary>
        public bool IsValid(DateTime pFrom, DateTime pTo)
        {
            return AreDateRangesIntersecting(this.From, this.To, pFrom, pTo);
        }

        public override AtVO Clone(bool pCloneId)
        {
            MessageATVO message = new MessageATVO();

            if (pCloneId)
            {
                message.Id = this.Id;
            }

            message.Title = this.Title;
            message.Content = this.Content;
            // The clone shares these two lists with the source rather than copying them, so adding
            // a receiver to one shows up on the other.
            message.UserRecivers = this.UserRecivers;
            message.GroupReceivers = this.GroupReceivers;
            message.IsHomepage = this.IsHomepage;
            message.MandatoryButtonText = this.MandatoryButtonText;
            message.ValidFrom = this.validFrom;
            message.ValidTo = this.ValidTo;

            return message;
        }
    }
}
