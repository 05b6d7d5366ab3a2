/*
 * Base for all update requests, holding the applicant, action, status, times, note and the
 * accept-button state. It also exposes events that views can subscribe to. The XmlInclude list
 * names the derived types, so XmlSerializer can write and read them through an UpdateRequest
 * reference. Create returns a copy of the shared fields, which derived types override and extend.
 */
using System;
using System.Xml.Serialization;
using Welvolor.Dalnetix.AdminTool.VO.UpdateRequest;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
    [XmlInclude(typeof(InstitutionUpdateRequest))]
    [XmlInclude(typeof(InstitutionUnitRequest))]
    [XmlInclude(typeof(PersonUpdateRequest))]
    [XmlInclude(typeof(MissingSalesUpdateRequest))]
    [XmlInclude(typeof(UnknownUpdateRequest))]
    public abstract class UpdateRequest : BaseObject
    {
        /// <summary>
        /// The match is case-sensitive: "M" gives Male, "F" gives Female, and anything else,
        /// including null, gives Unknown.
        /// </summary>
        public static PersonGender MapGender(string gender)
        {
            switch (gender)
            {
                case "M":
                    return PersonGender.Male;
                case "F":
                    return PersonGender.Female;
                default:
                    return PersonGender.Unknown;
            }
        }
        public User Applicant { get; set; }
        public UpdateRequestAction Action { get; set; }
        public UpdateRequestStatus Status { get; set; }
        public DateTime ServerTime { get; set; }
        public DateTime CreateDate { get; set; }

        public bool IsEnableButtonAccept { get; set; }

        public string Note { get; set; }
        public string Description { get; set; }

        public event EventHandler NoteAdded;
        public event EventHandler RequestedObjectModified;
        public event EventHandler IsEnableButtonAcceptEvent;

        /// <summary>
        /// Raises the Note change notification before NoteAdded; the event fires only when it has
        /// subscribers.
        /// </summary>
        public void RaiseNoteAdded()
        {
            RaisePropertyChanged("Note");
            if (NoteAdded != null)
                NoteAdded(this, EventArgs.Empty);
        }
        /// <summary>
        /// Does not change IsEnableButtonAccept; it only announces its current value through the
        /// notification and the event.
        /// </summary>
        public void EnableButtonAccept()
        {
            RaisePropertyChanged("IsEnableButtonAccept");
            if (IsEnableButtonAcceptEvent != null)
                IsEnableButtonAcceptEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises only the event, with no property-change notification.
        /// </summary>
        public void RaiseRequestedObjectModified()
        {

            if (RequestedObjectModified != null)
                RequestedObjectModified(this, EventArgs.Empty);
        }

        /// <summary>
        /// A request can still be worked on while its status is neither Accepted nor Rejected.
        /// </summary>
        public bool IsEnabled
        {
            get { return Status != UpdateRequestStatus.Accepted && Status != UpdateRequestStatus.Rejected; }
        }

        public int TotalCountRecord { get; set; }

        /// <summary>
        /// Copies the shared fields into an UnknownUpdateRequest. IsEnableButtonAccept,
        /// TotalCountRecord and event subscribers are not carried over.
        /// </summary>
        public virtual UpdateRequest Create()
        {
            return new UnknownUpdateRequest()
            {
                Action = Action,
                Applicant = Applicant,
                Id = Id,
                Note = Note,
                ServerTime = ServerTime,
                CreateDate = CreateDate,
                Status = Status,
                Description = Description
            };
        }

    }
}
