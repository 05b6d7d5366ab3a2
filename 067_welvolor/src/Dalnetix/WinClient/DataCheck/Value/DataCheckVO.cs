/*
 * Data check definition for a section: name, script, active flag, alternative key SQL template,
 * and lists of parameters, translations and data check translation links.
 */
using TelsaVio.Core.Values;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;

namespace Dalnetix.WinClient.DataCheck.Value
{
    public class DataCheckVO : BaseVO
    {
        public override string SyncName => "DataCheck";
        public SectionType Section { get; set; }
        public string Name { get; set; }
        public string Script { get; set; }
        public bool Active { get; set; }

    
        public string AlternativeKeySqlTemplate { get; set; }

        /// <summary>
        /// These lists are not created here and stay null until assigned.
        /// </summary>
        public List<TranslationVO> Translations { get; set; }
        public List<DataCheckParameterVO> Parameters { get; set; }
        public List<DataCheckTranslationVO> DataCheckTranslations { get; set; }
    }
}
