using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// Attachment of a note, pointing to stored binary content by BinaryDataId.
    /// </summary>
    [Serializable]
    public class NoteAttachmentVO : BaseVO
    {
        /// <summary>
        /// Identifikator synchronizace, tento text slouzi pri tvorbe umele databaze ke vzniku tabulky
        /// </summary>
        /// <remarks>
        /// Nazev nikdy nesmi obsahovat TEXT TABULKY - "_" a JAZYKOVE ZAVISLE ZNAKY
        /// </remarks>
        public override string SyncName
        {
            // Used as a synchronisation table name, so no underscore or language-dependent
            // characters.
            get { return "NoteAttachment"; }
        }

        #region Constructor

        public NoteAttachmentVO() : base()
        {
        }

        public NoteAttachmentVO(Guid pId)
            : base(pId)
        {
        }

        #endregion

        #region Properties

        public NoteVO Note { get; set; }

        public Guid BinaryDataId { get; set; }

        public string Name { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Unlike the institution variant, this row leaves questionnaire result and user ids unset.
        /// </summary>
        public AttachmentRow ToAttachmentRow()
        {
            return new AttachmentRow()
                       {
                           BinaryDataId = BinaryDataId,
                           AttachmentId = Id, FilePath = Name,
                           ChangeDate = ChangedDate,
                           IsNew = IsNew
                       };
        }

        #endregion 
    }
}
