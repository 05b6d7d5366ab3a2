/*
 * A business entity that carries nothing but an Id. The constructors either draw a new Guid or
 * take one, and Clone returns a new instance holding the same Id.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Id")]
    public class QuestionItemVO : BEVO
    {
        #region Constructor
        public QuestionItemVO()
        {
            Id = Guid.NewGuid();
        }
        public QuestionItemVO(Guid id)
        {
            Id = id;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The object initializer replaces the Guid drawn by the parameterless constructor with
        /// this instance's Id.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            return new QuestionItemVO()
            {
                Id = this.Id,
            };
        }
        #endregion
    }
}
