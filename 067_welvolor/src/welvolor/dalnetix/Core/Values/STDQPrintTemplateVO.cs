/*
 * Holds print template bytes for one StdQuestionaireVO. The Guid constructor only presets Id.
 */
using System;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class STDQPrintTemplateVO : BaseVO
    {
        /// <summary>
        /// Raw byte content with no compression flag or name. Both fields start null.
        /// </summary>
        private Byte[] _data;
        private StdQuestionaireVO _stdQuestionaire;

        public STDQPrintTemplateVO()
        {

        }

        public STDQPrintTemplateVO(Guid pId)
        {
            Id = pId;
        }

        public Byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public StdQuestionaireVO StdQuestionaire
        {
            get { return _stdQuestionaire; }
            set { _stdQuestionaire = value; }
        }
    }
}
