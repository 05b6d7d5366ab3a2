/*
 * Persistent domain classes for a message, its buttons, its relations and the results recorded
 * against it. Each child class holds a back reference to its Message, and the message holds a list
 * of each kind of child. Every constructor stamps its own fixed BeTypeNumber on the base object.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.Social.Service.Domain
{
    /// <summary>
    /// Members are virtual, which NHibernate needs to create proxies and lazy-load these entities.
    /// </summary>
    public class Message : BaseObject
    {
        public Message()
        {
            // Type number for messages; buttons, relations and results set 906, 901 and 907 in
            // their own constructors.
            BeTypeNumber = 900;
        }

        public virtual string Title { get; set; }

        public virtual string Description { get; set; }

        public virtual string Content { get; set; }

        public virtual string Author { get; set; }

        public virtual string Submitter { get; set; }

        public virtual bool Published { get; set; }

        public virtual int Delay { get; set; }

        public virtual int Priority { get; set; }

        public virtual DramerexType Location { get; set; }

        public virtual DramerexType Application { get; set; }

        /// <summary>
        /// MessageDtoExt.PopulateButtons copies only buttons whose Flag is 0, so other buttons stay
        /// stored but are left out of the DTO.
        /// </summary>
        public virtual IList<MessageButton> Buttons { get; set; }

        public virtual IList<MessageRelation> Relations { get; set; }

        public virtual IList<MessageResult> Results { get; set; }
    }

    public class MessageButton : BaseObject
    {
        public MessageButton()
        {
            BeTypeNumber = 906;
        }

        public virtual Message Message { get; set; }

        public virtual string Key { get; set; }

        public virtual string Text { get; set; }
    }

    /// <summary>
    /// Unlike MessageResult, every id on a relation is a non-nullable Guid.
    /// </summary>
    public class MessageRelation : BaseObject
    {
        public MessageRelation()
        {
            BeTypeNumber = 901;
        }

        public virtual Message Message { get; set; }

        public virtual Guid RelationId { get; set; }

        public virtual int RelationType { get; set; }

        public virtual Guid OrgUnit { get; set; }

        public virtual Guid Type { get; set; }

        public virtual Guid User { get; set; }

        public virtual Guid Institution { get; set; }

        public virtual Guid Person { get; set; }
    }

    /// <summary>
    /// Holds a user's response to a message; InstitutionId and PersonId are optional, and
    /// MessageDtoExt copies all three ids to the DTO unchanged.
    /// </summary>
    public class MessageResult : BaseObject
    {
        public MessageResult()
        {
            BeTypeNumber = 907;
        }

        public virtual Message Message { get; set; }

        public virtual Guid UserId { get; set; }

        public virtual Guid? InstitutionId { get; set; }

        public virtual Guid? PersonId { get; set; }

        public virtual string Key { get; set; }

        public virtual string Description { get; set; }

        public virtual string Text { get; set; }
    }
}
