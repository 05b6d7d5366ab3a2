/*
 * Type value for StdQuestionaire types. It reports the StdQuestionaireType group and has a
 * constructor that presets Id from a Guid.
 */
using System;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class StdQuestionaireTypeVO : TypeVO
    {
        public StdQuestionaireTypeVO()
        {

        }

        public StdQuestionaireTypeVO(Guid pId)
        {
            Id = pId;
        }

        public override TelsaVio.Core.Values.TypeVO.TypeGroup Group
        {
            get
            {
                return TelsaVio.Core.Values.TypeVO.TypeGroup.StdQuestionaireType;
            }
        }
    }
}
