/*
 * Ties a translation to an activity detail and forwards the translation's id, value and language
 * code as flat properties. While Translation is null these forwarders read as Guid.Empty or an
 * empty string, and writes to them are dropped. Cloning also copies the nested translation.
 */
using System.Diagnostics.CodeAnalysis;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Activities
{
    [SynchronizationId("Id")]
    [Serializable]
    public class ActivityTranslationAssignmentVO : BEVO
    {
        public ActivityTranslationAssignmentVO()
        {
            this.Id = Guid.NewGuid();
        }

        public ActivityTranslationAssignmentVO(Guid pId)
        {
            this.Id = pId;
        }

        [Synchronization]
        public Guid ActivityDetailId { get; set; }

        [Synchronization]
        public Guid TranslationId => this.Translation != null ? this.Translation.Id : Guid.Empty;

        public string TranslationValue
        {
            get => this.Translation is not null ? this.Translation.Value : string.Empty;
            // Ignored while Translation is null, so assign Translation before setting this.
            set
            {
                if (this.Translation is not null)
                {
                    this.Translation.Value = value;
                }
            }
        }

        public string TranslationLanguageCode
        {
            get => this.Translation is not null ? this.Translation.LanguageCode : string.Empty;
            set
            {
                if (this.Translation is not null)
                {
                    this.Translation.LanguageCode = value;
                }
            }
        }

        [ChildSynchronization]
        public ActivityTranslationVO Translation { get; set; }

        /// <summary>
        /// Requires Translation to be non-null, because its Clone is called directly. The copy gets
        /// its own translation object, cloned with the same pCloneId choice.
        /// </summary>
        public ActivityTranslationAssignmentVO Clone(bool pCloneId, Guid pActivityDetailId)
        {
            var c = new ActivityTranslationAssignmentVO();

            if (pCloneId)
            {
                c.Id = this.Id;
            }

            // activity detail id is may not be cloned
            c.ActivityDetailId = pActivityDetailId;
            c.Translation = (ActivityTranslationVO)this.Translation.Clone(pCloneId);

            return c;
        }

        /// <summary>
        /// Keeps the current ActivityDetailId.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            // deep clone is used as default 
            return this.Clone(pCloneId, this.ActivityDetailId);
        }
    }
}
