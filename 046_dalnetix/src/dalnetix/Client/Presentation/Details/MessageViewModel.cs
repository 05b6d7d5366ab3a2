/*
 * Wraps a MessageDto as a bindable view model: Populate copies the DTO's fields once, and a few
 * read-only values are derived from them. UnRead, AvailableButtons and the three last-result
 * fields summarise the Buttons and Results lists. The IEditableObject methods are empty, so edits
 * through a grid take effect at once and cannot be rolled back.
 */
using System;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Social.Service.Contract.Dto;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace dalnetix.Client.Presentation.Details
{
    public class MessageViewModel : BaseViewModel, IEditableObject
    {
        /// <summary>
        /// With this constructor Buttons and Results stay null, so UnRead is true and
        /// AvailableButtons is null.
        /// </summary>
        public MessageViewModel() { }

        public MessageViewModel(MessageDto vo)
        {
            Populate(vo);
        }

        public Guid Id { get; set; }
        public virtual string Title { get; set; }
        public virtual string Description { get; set; }
        public virtual string Content { get; set; }
        public virtual string Author { get; set; }
        public virtual string Submitter { get; set; }
        public virtual bool Published { get; set; }
        public virtual int Priority { get; set; }
        public virtual int Delay { get; set; }
        public virtual DateTime Date { get; set; }
        public virtual DateTime? ValidFrom { get; set; }
        public virtual DateTime? ValidTo { get; set; }
        public virtual IList<MessageButtonDto> Buttons { get; set; }
        public virtual bool Confirmed { get; set; }
        public virtual IList<MessageResultDto> Results { get; set; }
        public virtual bool MustNotify { get; set; }
        /// <summary>
        /// True when Results is null or empty. Any result at all, whatever its button, counts as
        /// read.
        /// </summary>
        public virtual bool UnRead => Results?.Any() != true;
        public virtual DateTime? LastResultDate { get; set; }
        public virtual string LastResultButton { get; set; }
        public virtual string LastResultUser { get; set; }
        public virtual string LocationKey { get; set; }

        /// <summary>
        /// Joins the button texts without spaces; for buttons "Yes" and "No" this gives "Yes,No".
        /// </summary>
        public virtual string AvailableButtons => Buttons == null ? null : string.Join(",", Buttons.Select(x => x.Text));

        /// <summary>
        /// Buttons and Results are assigned by reference, so the view model shares the DTO's lists.
        /// The last-result fields are computed only here and are not refreshed if Results changes
        /// later.
        /// </summary>
        private void Populate(MessageDto msg)
        {
            Id = msg.Id;
            Author = msg.Author;
            Content = msg.Content;
            Description = msg.Description;
            Priority = msg.Priority;
            Delay = msg.Delay;
            Published = msg.Published;
            Submitter = msg.Submitter;
            Title = msg.Title;
            Date = msg.Date;
            ValidFrom = msg.ValidFrom;
            ValidTo = msg.ValidTo;
            Buttons = msg.Buttons;
            MustNotify = msg.MustNotify;
            LocationKey = msg.LocationKey;
            Results = msg.Results;
            // When there are no results, the date is null and the button and user are empty
            // strings. Otherwise the entry with the latest ChangeDate wins. OrderByDescending is
            // stable, so on a tie the earlier entry in the list is used.
            LastResultDate = Results == null || Results.Count == 0
                             ? null
                             : Results.Max(x => x.ChangeDate);
            LastResultButton = Results == null || Results.Count == 0
                             ? string.Empty
                             : Results.OrderByDescending(x => x.ChangeDate).First().Text;
            LastResultUser = Results == null || Results.Count == 0
                             ? string.Empty
                             : Results.OrderByDescending(x => x.ChangeDate).First().UserName;
        }

        #region IEditableObject Members

        /// <summary>
        /// CancelEdit does not restore earlier values, because no snapshot is taken in BeginEdit.
        /// </summary>
        void IEditableObject.BeginEdit() { }

        void IEditableObject.CancelEdit() { }

        void IEditableObject.EndEdit() { }

        #endregion
    }
}
