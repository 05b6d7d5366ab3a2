/*
 * Holds one filled-in transfer order: scalar fields for the template, institutions, distributor,
 * user, warehouse, payment and dates, plus a child list of TOValueVO entries. Every scalar
 * property declared here is marked for synchronization, and Values for child synchronization.
 * Values is created lazily on read, so the getter never returns null even after it was set to
 * null. Clone copies every property declared here and then clones each value with the clone's id
 * as its owner.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.TransferOrders
{
    [Serializable()]
    [SynchronizationId("Id")]
    [EntityLocalizableKey("TO Instance")]
    public class TOInstanceVO: BEVO
    {
        /// <summary>
        /// Backing field for Values; stays null until the getter first runs or a list is assigned.
        /// </summary>
        private List<TOValueVO> values;

        //Constructor
        public TOInstanceVO()
        {
            this.Id = Guid.NewGuid();
        }

        public TOInstanceVO(Guid pId)
        {
            this.Id = pId;
        }

        [Synchronization()]
        public string Note { get; set; }

        [Synchronization()]
        public DateTime Date { get; set; }

        [Synchronization()]
        public Guid TemplateId { get; set; }

        [Synchronization()]
        public Guid InstitutionId { get; set; }

        [Synchronization()]
        public Guid StateId { get; set; }

        [Synchronization()]
        public Guid DistributorId { get; set; }

        [Synchronization()]
        public Guid UserId { get; set; }

        [Synchronization()]
        public Guid TransactionId { get; set; }

        [Synchronization()]
        public Guid WarehouseId { get; set; }

        [Synchronization()]
        public string ToNumber { get; set; }

        /// <summary>
        /// Institution name, street, ICO and IBAN are strings kept on the order alongside
        /// InstitutionId; nothing in this class refreshes them from the institution.
        /// </summary>
        [Synchronization()]
        public string InstitutionName { get; set; }

        [Synchronization()]
        public string InstitutionStreet { get; set; }

        [Synchronization()]
        public string InstitutionICO { get; set; }

        [Synchronization()]
        public string InstitutionIBAN { get; set; }

        [Synchronization()]
        public Guid ParentId { get; set; }

        [Synchronization()]
        public Guid MotivationTypeId { get; set; }

        [Synchronization()]
        public bool IsCollected { get; set; }

        [Synchronization()]
        public Guid PaymentTypeId { get; set; }

        /// <summary>
        /// Stored as a string, not a DateTime, so its format is whatever the writer put in.
        /// </summary>
        [Synchronization()]
        public string PaymentDueDate { get; set; }

        [Synchronization()]
        public int SeqNo { get; set; }

        /// <summary>
        /// The billing institution has its own id and its own stored name, street, ICO and IBAN,
        /// separate from the ordering institution's.
        /// </summary>
        [Synchronization()]
        public Guid InstitutionToBillId { get; set; }

        [Synchronization()]
        public String InstitutionToBillName { get; set; }

        [Synchronization()]
        public String InstitutionToBillStreet { get; set; }

        [Synchronization()]
        public String InstitutionToBillICO { get; set; }

        [Synchronization()]
        public String InstitutionToBillIBAN { get; set; }

        [Synchronization()]
        public DateTime ShippingDate { get; set; }

        [Synchronization()]
        public String ExternalId { get; set; }

        [Synchronization()]
        public String Email { get; set; }

        [Synchronization()]
        public string DistributorCode { get; set; }

        [ChildSynchronization()]
        public List<TOValueVO> Values
        {
            get
            {
                // Lazy creation means callers can add to Values straight away without checking for
                // null.
                if (values == null)
                {
                    values = new List<TOValueVO>();
                }
                return values;
            }
            // Assigning null is allowed; the next read replaces it with a new empty list.
            set { values = value; }
        }

        public override AtVO Clone(bool pCloneId)
        {
            TOInstanceVO clone = new TOInstanceVO();
            // Without pCloneId the clone keeps the fresh random id from the constructor, which the
            // cloned values then receive as their owner id.
            if (pCloneId)
                clone.Id = this.Id;
            // Strings and value types are copied by plain assignment; only Values needs per-item
            // cloning.
            clone.Note = Note;
            clone.Date = Date;
            clone.TemplateId = TemplateId;
            clone.InstitutionId = InstitutionId;
            clone.StateId = StateId;
            clone.DistributorId = DistributorId;
            clone.UserId = UserId;
            clone.TransactionId = TransactionId;
            clone.WarehouseId = WarehouseId;
            clone.ToNumber = ToNumber;
            clone.InstitutionName = InstitutionName;
            clone.InstitutionStreet = InstitutionStreet;
            clone.InstitutionICO = InstitutionICO;
            clone.InstitutionIBAN = InstitutionIBAN;
            clone.ParentId = ParentId;
            clone.MotivationTypeId = MotivationTypeId;
            clone.IsCollected = IsCollected;
            clone.PaymentTypeId = PaymentTypeId;
            clone.PaymentDueDate = PaymentDueDate;
            clone.SeqNo = SeqNo;
            clone.InstitutionToBillId = InstitutionToBillId;
            clone.InstitutionToBillName = InstitutionToBillName;
            clone.InstitutionToBillStreet = InstitutionToBillStreet;
            clone.InstitutionToBillICO = InstitutionToBillICO;
            clone.InstitutionToBillIBAN = InstitutionToBillIBAN;
            clone.ShippingDate = ShippingDate;
            clone.ExternalId = ExternalId;
            clone.Email = Email;
            clone.DistributorCode = DistributorCode;
            // Runs after the Id decision so each cloned value gets the clone's final id; reading
            // this.Values also creates an empty list here if none existed.
            foreach (TOValueVO v in this.Values)
            {
                clone.Values.Add(v.Clone(pCloneId, clone.Id));
            }
            return clone;
        }
    }
}
