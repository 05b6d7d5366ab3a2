/*
 * Models an investment questionnaire. AnswersModel holds eleven string answers, q1 to q6 and q7a
 * to q7e, and InvestmentQuestionnaireModel wraps one AnswersModel created in its constructor. A
 * static lookup pairs question ids with the texts of their options.
 */
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace WebClient.Mobile.Models.Consulting
{
    /// <summary>
    /// Answers are raw strings, and the class does no validation of what is stored in them.
    /// </summary>
    public class AnswersModel
    {
        /// <summary>
        /// Sets every answer to an empty string, so an unanswered question reads as "" rather than
        /// null.
        /// </summary>
        public AnswersModel()
        {
            q1 = string.Empty; q2 = string.Empty; q3 = string.Empty; q4 = string.Empty; q5 = string.Empty; q6 = string.Empty;
            q7a = string.Empty; q7b = string.Empty; q7c = string.Empty; q7d = string.Empty; q7e = string.Empty;
        }
        
        public string q1 { get; set; }
        public string q2 { get; set; }
        public string q3 { get; set; }
        public string q4 { get; set; }
        public string q5 { get; set; }
        public string q6 { get; set; }
        public string q7a { get; set; }
        public string q7b { get; set; }
        public string q7c { get; set; }
        public string q7d { get; set; }
        public string q7e { get; set; }
    }

    public class InvestmentQuestionnaireModel
    {
        /// <summary>
        /// The outer keys q1 to q6 are the same strings as the AnswersModel property names. Each
        /// inner dictionary maps the option letters a, b and c to option text, so every question
        /// has exactly three options, and q1 to q4 share one text for option c. The q7 answers have
        /// no entry here. Because the field is static, one instance is built once for the type and
        /// shared by all objects.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> _map = new Dictionary<string, Dictionary<string, string>>
        {
            {
                "q1", new Dictionary<string, string>
                {
                    {"a", "Rizikovost investice s potenciálním výnosem nesouvisí, investice může nést vysoký výnos při nízkém riziku."},
                    {"b", "Vyšší potenciální výnos je spojen s vyšším rizikem, nižší riziko naopak znamená nižší potenciál výnosu."},
                    {"c", "Neznám správnou odpověď."}
                }
            },
            {
                "q2", new Dictionary<string, string>
                {
                    {"a", "Diverzifikace, likvidita a regulace chránící neprofesionální investory."},
                    {"b", "Garance výnosu investiční společností, možnost spekulovat na ceny na burze."},
                    {"c", "Neznám správnou odpověď."}
                }
            },
            {
                "q3", new Dictionary<string, string>
                {
                    {"a", "Je to cenný papír, potvrzující závazek eminenta splatit nominální hodnotu a vyplácet úroky z dluhu."},
                    {"b", "Je to cenný papír, který představuje podíl investora na majetku akciové společnosti a na jejím zisku."},
                    {"c", "Neznám správnou odpověď."}
                }
            },
            {
                "q4", new Dictionary<string, string>
                {
                    {"a", "Dluhopisy denominované v USD se splatností 10 let vydané společností s ratingem spekulativního stupně."},
                    {"b", "České státní dluhopisy denominované v CZK se splatností 5 let." },
                    {"c", "Neznám správnou odpověď."}
                }
            },
            {
                "q5", new Dictionary<string, string>
                {
                    {"a", "Ne."},
                    {"b", "Ano, vysokoškolské vzdělání se zaměřením mj. na finanční trhy a investiční nástroje."},
                    {"c", "Ano, složil/a jsem odbornou zkoušku nebo jsem prošel/la odborným kurzem se vztahem na investiční nástroje (makléřská zkouška, odborné vzdělání pro registraci investičního zprostředkovatele/vázaného zástupce apod.)" }
                }
            },
            {
                "q6", new Dictionary<string, string>
                {
                    {"a", "Ne."},
                    {"b", "Ano, zastávám nebo jsem dříve více než rok zastával/a pozici přímo spojenou s obchodováním s investičními nástroji (např. makléře, portfolio manažera, investičního poradce apod.)."},
                    {"c", "Částečně – pracuji nebo jsem dříve více než rok pracoval/a ve finančním sektoru, ale nezastávám pozici přímo spojenou s obchodováním s investičními nástroji."}
                }
            }
        };

        public InvestmentQuestionnaireModel()
        {
            // Creating the answers object here means Answers is not null on a new instance unless
            // a caller assigns null.
            Answers = new AnswersModel();
        }

        /// <summary>
        /// Replacing this object swaps every answer at once, since the questionnaire holds only
        /// this one reference.
        /// </summary>
        public AnswersModel Answers { get; set; }
    }
}
