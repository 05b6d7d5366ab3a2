/*
 * Stores one translated text as a Key, Value and Language string triple. The Guid constructor only
 * presets Id.
 */
using System;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class TranslationVO : BaseVO
    {
        public String Key { get; set; }
        public String Value { get; set; }
        public String Language { get; set; }

        public TranslationVO()
        {

        }

        public TranslationVO(Guid pId)
        {
            Id = pId;
        }
    }
}
