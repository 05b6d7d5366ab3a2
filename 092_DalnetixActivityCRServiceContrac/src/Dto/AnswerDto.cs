namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    using System;
    using Dalnetix.Common.Service.Contract.Dto.DF;
    using Dalnetix.Core.Dto;

    /// <summary>
    /// One answer option to a question. Its Text getter prefers Value over the stored text.
    /// </summary>
    public class AnswerDto : ObjectWithIdDto
    {
        /// <summary>
        /// Backing field for Text. Setting Text writes only here and never clears Value.
        /// </summary>
        protected string m_text;

        /// <summary>
        /// The id of the saved dynamic field item value
        /// </summary>
        public virtual Guid? SavedDynFldItemValueId { get; set; }

        /// <summary>
        /// Sits next to SavedDynFldItemValueId as a second, nullable saved-value reference. Both
        /// may be null at once.
        /// </summary>
        public virtual Guid? SavedDynFldUserItemValueId { get; set; }

        /// <summary>
        /// The description
        /// </summary>
        public virtual string Description { get; set; }
        /// <summary>
        /// The text
        /// </summary>
        public virtual string Text
        {
            get
            {
                // A non-null Value masks m_text, even when Value is an empty string. With Value =
                // "" and m_text = "Yes", Text returns "".
                if (this.Value != null)
                {
                    return this.Value;
                }

                // Only reached when Value is null, so a Text that was set is hidden again as soon
                // as Value is assigned.
                return this.m_text;
            }

            set
            {
                this.m_text = value;
            }
        }

        /// <summary>
        /// The sequence number
        /// </summary>
        public virtual int No { get; set; }

        /// <summary>
        /// The next question of the answer
        /// </summary>
        public virtual Guid? NextQuestionId { get; set; }

        /// <summary>
        /// Value of the answer
        /// </summary>
        public virtual string Value { get; set; }

        /// <summary>
        /// The minimum value
        /// </summary>
        public virtual int? MinValue { get; set; }

        /// <summary>
        /// The maximum value
        /// </summary>
        public virtual int? MaxValue { get; set; }

        /// <summary>
        /// The minimum character count
        /// </summary>
        public virtual int? MinCharCount { get; set; }

        /// <summary>
        /// The maximum character count
        /// </summary>
        public virtual int? MaxCharCount { get; set; }

        /// <summary>
        /// The questionid the answer belongs to
        /// </summary>
        public virtual Guid QuestionId { get; set; }

        /// <summary>
        /// Some extra text to display for the answer
        /// </summary>
        public virtual string NoteText { get; set; }

        /// <summary>
        /// If this is the final question then it is possible to check of deselect triggers, etc. before saving the questionaire
        /// </summary>
        public virtual bool IsFinalQuestion { get; set; }

        /// <summary>
        /// used when an answer needs to have some kind of a relationship to another answer
        /// </summary>
        public virtual Guid? UniqueGroupId { get; set; }

        /// <summary>
        /// Specify the status of the answer
        /// </summary>
        public virtual bool IsSelected { get; set; }

        /// <summary>
        /// Related dynamic field values
        /// </summary>
        public virtual DFValueDto RelatedDFValue { get; set; }

        /// <summary>
        /// Brand ID value
        /// </summary>
        public Guid? BrandId { get; set; }

        /// <summary>
        /// Sorder value
        /// </summary>
        public int? Sorder { get; set; }


    }
}
