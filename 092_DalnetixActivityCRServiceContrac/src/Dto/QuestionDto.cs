namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using Dalnetix.Common.Service.Contract.Dto.DF;
    using Dalnetix.Core.Dto;

    /// <summary>
    /// One question, typed by QuestionType, with its answers and branching.
    /// </summary>
    public class QuestionDto : ObjectWithIdDto
    {
        /// <summary>
        /// Stored as a byte. New members must go at the end, or stored values will map to the wrong
        /// type.
        /// </summary>
        public enum QuestionType : byte
        {
            /// <summary>
            /// Description holds the text key for each member, so keep these strings unchanged when
            /// renaming members.
            /// </summary>
            [Description("wholenumber")]
            WholeNumber,
            [Description("decimalnumber")]
            DecimalNumber,
            [Description("text")]
            Text,
            [Description("list")]
            List,
            [Description("listview")]
            ListView,
            [Description("checklist")]
            CheckList,
            /// <summary>
            /// The "|" lets both "date" and "datetime" keys map to Date.
            /// </summary>
            [Description("date|datetime")]
            Date,
            /// <summary>
            /// A CLM question uses CLMId, CLMQuestionId, ClmSummary and Presentation.
            /// </summary>
            [Description("clm")]
            CLM,
            [Description("sortinglist")]
            SortingList
        }

        /// <summary>
        /// The question text
        /// </summary>
        public virtual string Text { get; set; }

        /// <summary>
        /// The Sequence number
        /// </summary>
        public virtual int No { get; set; }

        /// <summary>
        /// Note to present on the bottom of questions
        /// </summary>
        public virtual string Note { get; set; }

        /// <summary>
        /// The Lang
        /// </summary>
        public virtual string Lang { get; set; }

        /// <summary>
        /// The activity the question belongs to
        /// </summary>
        public virtual Guid ActivityId { get; set; }

        /// <summary>
        /// The description of the question
        /// </summary>
        public virtual string Description { get; set; }

        /// <summary>
        /// The source dynamic field value of the question.
        /// </summary>
        public DFValueDto SourceDFValue { get; set; }

        /// <summary>
        /// The spec key of the question
        /// </summary>
        public virtual string SpecKey { get; set; }

        /// <summary>
        /// If set to True the question must not be empty
        /// </summary>
        public virtual bool IsAnswerRequired { get; set; }

        /// <summary>
        /// The next question to branch to.
        /// </summary>
        public virtual Guid? NextQuestionId { get; set; }

        /// <summary>
        /// Gets or sets the type of the question.
        /// </summary>
        /// <value>
        /// The type of the question.
        /// </value>
        public QuestionType Type { get; set; }

        /// <summary>
        /// All answers to the question
        /// </summary>
        public IList<AnswerDto> Answers { get; set; }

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
        /// Should the note be visible
        /// </summary>
        public virtual bool ShowNote { get; set; }

        /// <summary>
        /// The related dynamic field value linked to this question.
        /// </summary>
        public DFValueDto RelatedDFValue { get; set; }

        /// <summary>
        /// Another attachment linked to this question.
        /// </summary>
        public DFValueDto RelatedDFValue1 { get; set; }

        /// <summary>
        /// Another attachment linked to this question.
        /// </summary>
        public DFValueDto RelatedDFValue2 { get; set; }

        /// <summary>
        /// If true this question have the right to deselect trigger linked to other questions in the form.
        /// </summary>
        public virtual bool IsFinalQuestion { get; set; }

        /// <summary>
        /// Gets or sets the default dyn FLD item value.
        /// </summary>
        /// <value>
        /// The default dyn FLD item value.
        /// </value>
        public string DefaultDynFldItemValue {
            get;
            set;
                }

        /// <summary>
        /// Gets or sets the clmid.
        /// </summary>
        /// <value>
        /// The clmid.
        /// </value>
        public Guid? CLMId { get; set; }
        /// <summary>
        /// Gets or sets the clmQuestionId
        /// </summary>
        /// <value>
        /// The ClmQuestionId.
        /// </value>
        public string CLMQuestionId { get; set; }

        /// <summary>
        /// Gets or sets the ClmSummary.
        /// </summary>
        /// <value>
        /// The ClmSummary.
        /// </value>
        public IList<ClmTopicSummaryDto> ClmSummary { get; set; }

        /// <summary>
        /// Gets or sets the template key.
        /// </summary>
        public virtual string TemplateKey { get; set; }

        /// <summary>
        /// Gets or sets the Presentation.
        /// </summary>
        /// <value>
        /// The Presentation.
        /// </value>
        public PresentationDto Presentation { get; set; }

        /// <summary>
        /// Flag indicating whether the question is part of an answer on a form page.
        /// </summary>
        public bool IsInAnswer { get; set; }

    }
}
