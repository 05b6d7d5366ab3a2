/*
 * Serializable value object tying a stored binary blob to an institution under a file name, with
 * optional StdQnrResultId and UserId links. ToAttachmentRow flattens it into an AttachmentRow.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    [Serializable]
    public class InstitutionAttachmentVO : BaseVO
    {
        /// <summary>
        /// Identifikator synchronizace, tento text slouzi pri tvorbe umele databaze ke vzniku tabulky
        /// </summary>
        /// <remarks>
        /// Nazev nikdy nesmi obsahovat TEXT TABULKY - "_" a JAZYKOVE ZAVISLE ZNAKY
        /// </remarks>
        public override string SyncName
        {
            get { return "InstitutionAttachment"; }
        }

        #region Constructor

        public InstitutionAttachmentVO() : base()
        {
        }

        /// <summary>
        /// Passes the id to the BaseVO constructor instead of assigning Id afterwards.
        /// </summary>
        public InstitutionAttachmentVO(Guid pId)
            : base(pId)
        {
        }

        #endregion

        #region Properties

        public InstitutionVO Institution { get; set; }

        public Guid BinaryDataId { get; set; }

        public string Name { get; set; }

        public Guid? StdQnrResultId { get; set; }

        public Guid? UserId { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Copies Id into AttachmentId and Name into FilePath. Unset nullable ids become
        /// Guid.Empty, so the resulting row cannot tell a missing link from an empty Guid.
        /// </summary>
        public AttachmentRow ToAttachmentRow()
        {
            return new AttachmentRow
                       {
                           BinaryDataId = BinaryDataId,
                           AttachmentId = Id, FilePath = Name,
                           ChangeDate = ChangedDate,
                           IsNew = IsNew,
                           StdQnrResultId = StdQnrResultId ?? Guid.Empty,
                           UserId = UserId ?? Guid.Empty
                       };
        }

        #endregion
    }
}
