/*
 * Value object for one button attached to a message: the owning HPmessageVO, a Key and a Text
 * label. Each is held in a plain backing field with pass-through accessors and no checks, so null
 * or repeated keys are stored exactly as given.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class HPMsgButtonVO : BaseVO
    {
        public HPMsgButtonVO()
        {
        }

        /// <summary>
        /// Sets only Id; Message, Key and Text stay null until they are assigned.
        /// </summary>
        public HPMsgButtonVO(Guid id)
        {
            Id = id;
        }

        #region Properties

        private HPmessageVO message;
        /// <summary>
        /// Zpráva s tlačítkem
        /// </summary>
        public HPmessageVO Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
            }
        }

        private string key;
        /// <summary>
        /// Klíč tlačítka pro identifikaci tlačítka v applikaci
        /// </summary>
        public string Key
        {
            get
            {
                return this.key;
            }
            set
            {
                this.key = value;
            }
        }

        private string text;
        /// <summary>
        /// Popisek k tlačítku. Zobrazuje se v nápovědě
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

        #endregion
    }
}
