/*
 * Binds a byte payload to an optional questionnaire Id. Clone copies both values to a new
 * instance, which keeps the source Id only when pCloneId is true.
 */
using System;

using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator
{
    [Serializable]
    [SynchronizationId("Id")]
    [EntityLocalizableKey("QuestionaireTemplate")]
    public class QuestionaireTemplateVO :BEVO
    {
        #region Attributes
        
        [Synchronization]
        public Guid? QuestionnaireId { get; set; }
        [Synchronization]
        public byte[] Data { get; set; }

        #endregion
        #region Constructor
        public QuestionaireTemplateVO()
        {
            Id = Guid.NewGuid();
        }
        public QuestionaireTemplateVO(Guid pId)
        {
            Id = pId;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Data is assigned, not copied, so the clone and the source share one byte array. A change
        /// to its bytes shows in both.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            QuestionaireTemplateVO templateNew = new QuestionaireTemplateVO();
            if (pCloneId)
            {
                templateNew.Id = Id;

            }
            templateNew.QuestionnaireId = QuestionnaireId;
            templateNew.Data = Data;
            return templateNew;
        }
        #endregion
    }
}
