/*
 * Holds per-user details: personal, car licence and credit card numbers, a note, two dates and an
 * optional photo. Clone(bool) forwards to Clone(bool, Guid) with the current UserId, and that
 * overload decides which fields keep their identity. With pCloneId false, the copy gets a new Id,
 * belongs to pUserId and has no StartDate.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using System;
namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager
{
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    public class UserDetailsVO : BEVO
    {
        /// <summary>
        /// These three fields start as empty strings, so their properties return empty rather than
        /// null until a caller assigns null.
        /// </summary>
        private string persNo = "";
        private string carLicenceNo = "";
        private string creditCardNo = "";
        public UserDetailsVO()
        {
            Id = Guid.NewGuid();
        }
        public UserDetailsVO(Guid pId)
        {
            Id = pId;
        }
        [SynchronizationAttribute]
        public string PersonalNo
        {
            get { return persNo; }
            set { persNo = value; }
        }
        [SynchronizationAttribute]
        public string CarLicenceNo
        {
            get { return carLicenceNo; }
            set { carLicenceNo = value; }
        }
        [SynchronizationAttribute]
        public string CreditCardNo
        {
            get { return creditCardNo; }
            set { creditCardNo = value; }
        }
        [SynchronizationAttribute]
        public string Note { get; set; }
        public Guid UserId { get; set; }
        [SynchronizationAttribute]
        [ChildSynchronizationAttribute]
        public BinaryDataVO Photo { get; set; }
        [SynchronizationAttribute]
        public DateTime? StartDate { get; set; }
        public DateTime FirstOpenDate { get; set; }
        public UserDetailsVO Clone(bool pCloneId, Guid pUserId)
        {
            UserDetailsVO loClone = new UserDetailsVO();
            // ValidFrom and ValidTo are copied only when pCloneId is true; otherwise the new
            // object's own values stay.
            if (pCloneId)
            {
                loClone.ValidFrom = this.ValidFrom;
                loClone.ValidTo = this.ValidTo;
            }
            if (pCloneId)
            {
                // In this branch pUserId is ignored, and the copy keeps this record's UserId.
                loClone.Id = this.Id;
                loClone.UserId = this.UserId;
            }
            else
            {
                loClone.Id = Guid.NewGuid();
                loClone.UserId = pUserId;
            }
            loClone.CarLicenceNo = CarLicenceNo;
            loClone.CreditCardNo = CreditCardNo;
            loClone.PersonalNo = this.PersonalNo;
            loClone.Note = this.Note;
            if (pCloneId)
            {
                loClone.StartDate = this.StartDate;
            }
            else
            {
                loClone.StartDate = null;
            }
            loClone.FirstOpenDate = this.FirstOpenDate;
            if (this.Photo != null)
            {
                // The photo is copied through Clone(true) whatever pCloneId is, and a null photo
                // stays null.
                loClone.Photo = (BinaryDataVO)this.Photo.Clone(true);
            }
            return loClone;
        }
        public override AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, UserId);
        }
    }
}
