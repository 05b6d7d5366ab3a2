/*
 * Holds one question-and-answer report row: the questionnaire, the question and its note, a
 * profile link, the answer and its note, and a mandatory marker. It derives from ReportItemVO and
 * is one of the types ReportVO.ReportItems declares for XML serialization, with every value kept
 * as a string.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.ReportGenerator
{
    public class QuestionAnswerReportItemVO : ReportItemVO
    {
        #region Instance Variables

        /// <summary>
        /// The Questionaire spelling carries into the property and therefore into the XML element
        /// name.
        /// </summary>
        private string questionaire;
        private string question;
        private string questionNote;
        /// <summary>
        /// ProfileLink is plain text, and nothing here resolves or validates it.
        /// </summary>
        private string profileLink;
        private string answer;
        private string answerNote;
        /// <summary>
        /// Mandatory is a string rather than a bool, so code that branches on it must compare
        /// against the text the producer wrote.
        /// </summary>
        private string mandatory;
        #endregion

        #region Properties

        public string Questionaire
        {
            get
            {
                return questionaire;
            }
            set
            {
                questionaire = value;
            }
        }

        public string Question
        {
            get
            {
                return question;
            }
            set
            {
                question = value;
            }
        }

        public string Mandatory
        {
            get
            {
                return mandatory;
            }
            set
            {
                mandatory = value;
            }
        }

        public string ProfileLink
        {
            get
            {
                return profileLink;
            }
            set
            {
                profileLink = value;
            }
        }

        public string QuestionNote
        {
            get
            {
                return questionNote;
            }
            set
            {
                questionNote = value;
            }
        }

        public string Answer
        {
            get
            {
                return answer;
            }
            set
            {
                answer = value;
            }
        }

        public string AnswerNote
        {
            get
            {
                return answerNote;
            }
            set
            {
                answerNote = value;
            }
        }

        #endregion

    }
}
