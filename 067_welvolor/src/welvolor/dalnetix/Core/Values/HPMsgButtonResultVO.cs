using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// Records which button of a homepage message a user pressed, keeping the button and message
    /// text as shown at that moment.
    /// </summary>
    public class HPMsgButtonResultVO : BaseVO
    {
        public HPMsgButtonResultVO()
            : base()
        {
        }

        public HPMsgButtonResultVO(Guid id)
        {
            Id = id;
        }

        public HPmessageVO Message { get; set; }
        public UserVO User { get; set; }
        public string ButtonText { get; set; }
        public string MessageText { get; set; }
        public string ButtonKey { get; set; }
        public Guid InstitutionId { get; set; }
        public Guid PersonId { get; set; }

        /// <summary>
        /// Identifikator synchronizace, tento text slouzi pri tvorbe umele databaze ke vzniku tabulky
        /// </summary>
        /// <remarks>
        /// Nazev nikdy nesmi obsahovat TEXT TABULKY - "_" a JAZYKOVE ZAVISLE ZNAKY
        /// </remarks>
        public override string SyncName
        {
            // This name becomes a table name in the synchronisation database, so it must not
            // contain an underscore or language-dependent characters.
            get { return "HPMsgButtonResult"; }
        }
    }
}
