/*
 * Converts a call-report questionnaire between QuestionaireDto objects and an XML string shaped as
 * call-report/detail/questionaire, with optional attachments and links elements next to
 * questionaire under detail. DeserializeQuestionaire parses the string and passes each question
 * element to LoadQuestionFromXml, which passes each answer element to LoadAnswerFromXml. Both fall
 * back to GetDefautl when minvalue or maxvalue is missing. SerializeQuestionaire builds the same
 * tree by calling SaveQuestionToXml for each question, which calls SaveAnswerToXml for each
 * answer. Flags travel as "yes"/"no" strings, and a missing or "end" nextquestion marks a final
 * question.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Server;
using Dalnetix.Common.Service.Contract.Dto.DF;

namespace Dalnetix.ActivityCR.Service.Helpers
{
    public class QnrSerializationHelper
    {
        /// <summary>
        /// Parses doc and reads question texts for language lng. defaults supplies fallback
        /// minvalue/maxvalue strings and may be null. call-report, detail and questionaire must
        /// each appear exactly once or Single throws. attachments and links are optional; when
        /// either is absent, its list is not assigned here.
        /// </summary>
        public static QuestionaireDto DeserializeQuestionaire(string doc, string lng, Dictionary<string, string> defaults)
        {
            using (StringReader sr = new StringReader(doc))
            {
                QuestionaireDto result = new QuestionaireDto();

                // XDocument.Load throws XmlException on malformed text. Single over the root's
                // only element throws unless that root is named call-report.
                XElement crNode = (from x in XDocument.Load(sr).Elements() where x.Name == "call-report" select x).Single();
                XElement detailNode = (from x in crNode.Elements() where x.Name == "detail" select x).Single();

                XElement questionaireNode = (from x in detailNode.Elements() where x.Name == "questionaire" select x).Single();
                
                // When the attribute is missing, the flag keeps the DTO's initial value. When it
                // is present, only the exact string "yes" gives true, so "Yes" or "true" read as
                // false.
                if ((from x in questionaireNode.Attributes() where x.Name == "overrideanswerrequired" select x).Any())
                {
                    result.AllowNonAnsweredQuestions = (from x in questionaireNode.Attributes() where x.Name == "overrideanswerrequired" select x).Single().Value.Equals("yes");
                }

                if ((from x in questionaireNode.Attributes() where x.Name == "allow-adding-attachments" select x).Any())
                {
                    result.AllowAttachments = (from x in questionaireNode.Attributes() where x.Name == "allow-adding-attachments" select x).Single().Value.Equals("yes");
                }
                
                // The list is created even when there are no question elements, so callers get an
                // empty list rather than null. Questions are added in document order, not sorted
                // by their no attribute.
                result.Questions = new List<QuestionDto>();
                foreach (XElement qstNode in
                    (from x in questionaireNode.Elements() where x.Name == "question" select x))
                {
                    result.Questions.Add(
                        LoadQuestionFromXml(qstNode, lng, true, defaults));
                }

                // SingleOrDefault gives null when the element is missing but throws if detail
                // holds two attachments elements. The same holds for links below.
                XElement attachmentsNode = (from x in detailNode.Elements() where x.Name == "attachments" select x).SingleOrDefault();
                if (attachmentsNode != null)
                {
                    result.Attachments = new List<AttachmentDto>();
                    foreach (XElement qstNode in
                        (from x in attachmentsNode.Elements() where x.Name == "file" select x))
                    {
                        AttachmentDto att = new AttachmentDto();
                        // Both id and name must be present. Attribute returns null for a missing
                        // one, and the Value access then throws. id must also parse as a Guid.
                        att.Id = new Guid(qstNode.Attribute("id").Value);
                        att.Name = qstNode.Attribute("name").Value;
                        // The type is derived from the file name's extension; for example,
                        // "plan.pdf" passes ".pdf" to GetAttachmentType.
                        att.Type = AttachmentDto.GetAttachmentType(Path.GetExtension(qstNode.Attribute("name").Value));
                        result.Attachments.Add(att);
                    }
                }
                //////////LOAD links///////
                XElement linksNode = (from x in detailNode.Elements() where x.Name == "links" select x).SingleOrDefault();
                if (linksNode != null)
                {
                    result.Links = new List<ResultLinkDto>();
                    foreach (XElement linkNode in (from x in linksNode.Elements() where x.Name == "link" select x))
                    {
                        ResultLinkDto link = new ResultLinkDto();

                        link.Id = linkNode.Attribute("id").Value;
                        link.Name = linkNode.Attribute("name").Value;
                        // Url is the element's text content, which SerializeQuestionaire writes as
                        // CDATA.
                        link.Url = linkNode.Value;
                        result.Links.Add(link);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Builds one QuestionDto from a question element. The text is chosen in three steps: the
        /// text whose lang equals pTextLanguage, else the one marked default="yes", else the first
        /// text element. pLoadAnswers decides whether answer children are read, but the Answers
        /// list is created either way.
        /// </summary>
        private static QuestionDto LoadQuestionFromXml(XElement pQuestionNode, string pTextLanguage, bool pLoadAnswers, Dictionary<string, string> defaults)
        {
            XElement questionNode = pQuestionNode;
            QuestionDto result = new QuestionDto();
            // id and no are required. Single throws when either is absent, and bad text makes the
            // Guid constructor or int.Parse throw FormatException.
            result.Id = new Guid(questionNode.Attributes().Single(x => x.Name == "id").Value);
            result.No = int.Parse(questionNode.Attributes().Single(x => x.Name == "no").Value);

            // The result is materialized to a list, so the lookups below and the index fallback
            // reuse one enumeration.
            var textNodes = (questionNode.Elements().Where(x => x.Name == "text")).ToList();
            // SingleOrDefault throws if two text elements carry the same lang, so each language
            // may appear at most once per question. Example: with texts lang="en" and lang="de"
            // default="yes" and an lng of "fr", this lookup finds nothing and the next one picks
            // the German text.
            var textNode = textNodes
                .SingleOrDefault(x => x.Attributes().SingleOrDefault(y => y.Name == "lang" && y.Value == pTextLanguage) != null);
            if (textNode == null)
            {
                textNode = textNodes
                    .SingleOrDefault(x => x.Attributes().SingleOrDefault(y => y.Name == "default" && y.Value == "yes") != null);
            }
            if (textNode == null)
            {
                // The last resort is the first text element. A question with no text element at
                // all throws ArgumentOutOfRangeException here, so at least one is required.
                textNode = textNodes[0];
            }
            if (textNode != null)
            {
                result.Text = textNode.Value;
            }

            // reqanswer and type are required attributes. type is lower-cased before matching,
            // which mirrors SaveQuestionToXml writing the lower-cased description.
            result.IsAnswerRequired = questionNode.Attributes().Single(x => x.Name == "reqanswer").Value.Equals("yes");
            result.Type = DescribedEnumHelper<QuestionDto.QuestionType>.From(questionNode.Attributes().Single(x => x.Name == "type").Value.ToLower());

            // A missing nextquestion and the literal "end" both make the question final with no
            // successor. Any other value must parse as a Guid. SaveQuestionToXml writes "end" for
            // a null NextQuestionId, so that case round-trips.
            if (questionNode.Attributes().SingleOrDefault(x => x.Name == "nextquestion") != null)
            {
                if (questionNode.Attributes().Single(x => x.Name == "nextquestion").Value.Equals("end"))
                {
                    result.IsFinalQuestion = true;
                    result.NextQuestionId = null;
                }
                else
                {
                    result.NextQuestionId = new Guid(
                        questionNode.Attributes().Single(x => x.Name == "nextquestion").Value);
                }
            }
            else
            {
                result.IsFinalQuestion = true;
                result.NextQuestionId = null;
            }
            if (questionNode.Attributes().SingleOrDefault(x => x.Name == "speckey") != null)
            {
                result.SpecKey = questionNode.Attributes().Single(x => x.Name == "speckey").Value;

            }
            // When maxvalue is absent, the defaults dictionary supplies it. For example, defaults
            // {"maxvalue":"10"} gives MaxValue 10, while no entry or a null dictionary gives null.
            // minvalue is handled the same way.
            if (questionNode.Attributes().SingleOrDefault(x => x.Name == "maxvalue") != null)
            {
                result.MaxValue = int.Parse(
                    questionNode.Attributes().Single(x => x.Name == "maxvalue").Value);
            }
            else
            {
                result.MaxValue = GetDefautl<int?>("maxvalue", defaults);
            }
            if (questionNode.Attributes().SingleOrDefault(x => x.Name == "minvalue") != null)
            {
                result.MinValue = int.Parse(
                    questionNode.Attributes().Single(x => x.Name == "minvalue").Value);
            }
            else
            {
                result.MinValue = GetDefautl<int?>("minvalue", defaults);
            }
            // Character-count limits have no default fallback, unlike minvalue and maxvalue. They
            // stay unset when absent.
            if (questionNode.Attributes().SingleOrDefault(x => x.Name == "maxcharscnt") != null)
            {
                result.MaxCharCount = int.Parse(
                    questionNode.Attributes().Single(x => x.Name == "maxcharscnt").Value);
            }
            if (questionNode.Attributes().SingleOrDefault(x => x.Name == "mincharscnt") != null)
            {
                result.MinCharCount = int.Parse(
                    questionNode.Attributes().Single(x => x.Name == "mincharscnt").Value);
            }
            if (questionNode.Attributes().SingleOrDefault(x => x.Name == "shownote") != null)
            {
                result.ShowNote = questionNode.Attributes().Single(x => x.Name == "shownote").Value.Equals("yes");
            }
            if (questionNode.Attributes().SingleOrDefault(x => x.Name == "clmid") != null)
            {
                result.CLMId = new Guid(questionNode.Attributes().Single(x => x.Name == "clmid").Value);
            }
            if (questionNode.Attributes().SingleOrDefault(x => x.Name == "clmquestionid") != null)
            {
                result.CLMQuestionId = questionNode.Attributes().Single(x => x.Name == "clmquestionid").Value;
            }
            if (questionNode.Attributes().SingleOrDefault(x => x.Name == "templatekey") != null)
            {
                result.TemplateKey = questionNode.Attributes().Single(x => x.Name == "templatekey").Value;
            }
            // The null-conditional read gives null when the attribute is absent. Only a present
            // value creates a DFValueDto, and that object holds just the parsed ItemId.
            string val = questionNode.Attributes().SingleOrDefault(x => x.Name == "sourcedynflditemid")?.Value;
            if (val != null)
            {
                result.SourceDFValue = new DFValueDto();
                result.SourceDFValue.ItemId = new Guid(val);
            }
            val = questionNode.Attributes().SingleOrDefault(x => x.Name == "reldynflditemid")?.Value;
            if (val != null)
            {
                result.RelatedDFValue = new DFValueDto();
                result.RelatedDFValue.ItemId = new Guid(val);
            }
            result.Answers = new List<AnswerDto>();
            // Each answer is parsed with the shared defaults and stamped with this question's Id,
            // which links it back to its parent.
            if (pLoadAnswers)
            {
                foreach (XElement atn 
                    in (from x in questionNode.Elements() where x.Name == "answer" && x.NodeType == System.Xml.XmlNodeType.Element select x))
                {
                    // Passing an empty language means the lang lookup only matches an empty lang
                    // attribute. Answer text therefore normally falls through to the
                    // default-marked text or the first text element.
                    AnswerDto item = LoadAnswerFromXml(atn, "", defaults);
                    item.QuestionId = result.Id;
                    result.Answers.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// Looks up key p in defaults and converts the string to T with the TypeDescriptor
        /// converter for T. For int? this is a nullable converter, so "25" becomes 25. A null
        /// dictionary or a missing key returns default(T), which is null for int?. A value the
        /// converter cannot parse throws instead of falling back.
        /// </summary>
        private static T GetDefautl<T>(string p, Dictionary<string, string> defaults)
        {
            string value;
            if (defaults == null || !defaults.TryGetValue(p, out value))
            {
                return default(T);
            }
            return (T)System.ComponentModel.TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(value);
        }

        /// <summary>
        /// Mirrors LoadQuestionFromXml for one answer element, with the same three-step text choice
        /// and minvalue/maxvalue defaults. It also reads answer-only data: the value, note and
        /// description children, the saved dynamic-field value ids, the sort order, the selection
        /// flag, the unique group and the brand.
        /// </summary>
        private static AnswerDto LoadAnswerFromXml(XElement pAnswerNode, string pTextLanguage, Dictionary<string, string> defaults)
        {
            XElement answerNode = pAnswerNode;
            AnswerDto result = new AnswerDto();
            // As for questions, a missing id or no makes Single throw, and unparsable text throws
            // FormatException.
            result.Id = new Guid(answerNode.Attributes().Single(x => x.Name == "id").Value);
            result.No = int.Parse(answerNode.Attributes().Single(x => x.Name == "no").Value);

            var textNodes = (answerNode.Elements().Where(x => x.Name == "text")).ToList();
            var textNode = textNodes
                .SingleOrDefault(x => x.Attributes().SingleOrDefault(y => y.Name == "lang" && y.Value == pTextLanguage) != null);
            if (textNode == null)
            {
                textNode = textNodes
                    .SingleOrDefault(x => x.Attributes().SingleOrDefault(y => y.Name == "default" && y.Value == "yes") != null);
            }
            if (textNode == null)
            {
                // As on the question path, an answer without any text element throws here.
                textNode = textNodes[0];
            }
            result.Text = textNode.Value;

            // Unlike questions, a missing nextquestion leaves the answer non-final with a null
            // NextQuestionId. "end" sets IsFinalQuestion without touching NextQuestionId.
            if (answerNode.Attributes().SingleOrDefault(x => x.Name == "nextquestion") != null)
            {
                if (answerNode.Attributes().Single(x => x.Name == "nextquestion").Value.Equals("end"))
                {
                    result.IsFinalQuestion = true;
                }
                else
                {
                    result.NextQuestionId = new Guid(
                        answerNode.Attributes().Single(x => x.Name == "nextquestion").Value);
                }
            }

            if (answerNode.Attributes().Any(x => x.Name == "maxvalue"))
            {
                result.MaxValue = int.Parse(
                    answerNode.Attributes().Single(x => x.Name == "maxvalue").Value);
            }
            else
            {
                result.MaxValue = GetDefautl<int?>("maxvalue", defaults);
            }
            if (answerNode.Attributes().Any(x => x.Name == "minvalue"))
            {
                result.MinValue = int.Parse(
                    answerNode.Attributes().Single(x => x.Name == "minvalue").Value);
            }
            else
            {
                result.MinValue = GetDefautl<int?>("minvalue", defaults);
            }
            if (answerNode.Attributes().Any(x => x.Name == "maxcharscnt"))
            {
                result.MaxCharCount = int.Parse(
                    answerNode.Attributes().Single(x => x.Name == "maxcharscnt").Value);
            }
            if (answerNode.Attributes().Any(x => x.Name == "mincharscnt"))
            {
                result.MinCharCount = int.Parse(
                    answerNode.Attributes().Single(x => x.Name == "mincharscnt").Value);
            }

            // The value, note and description children are optional, and each property keeps its
            // initial value when its element is missing. SaveAnswerToXml always writes
            // description, so an empty description element reads back as an empty string.
            var valueNode = answerNode.Elements().SingleOrDefault(x => x.Name == "value");
            if (valueNode != null)
            {
                result.Value = valueNode.Value;
            }

            // Both saved value ids are assigned in both branches and are null when the attribute
            // is absent.
            if (answerNode.Attributes().Any(x => x.Name == "dynflditemvalueid"))
            {
                result.SavedDynFldItemValueId = new Guid(
                    answerNode.Attributes().Single(x => x.Name == "dynflditemvalueid").Value);
            }
            else
            {
                result.SavedDynFldItemValueId = null;
            }

            if (answerNode.Attributes().Any(x => x.Name == "dynflduseritemvalueid"))
            {
                result.SavedDynFldUserItemValueId = new Guid(
                    answerNode.Attributes().Single(x => x.Name == "dynflduseritemvalueid").Value);
            }
            else
            {
                result.SavedDynFldUserItemValueId = null;
            }

            if (answerNode.Attributes().Any(x => x.Name == "sorder"))
            {
                result.Sorder = int.Parse(
                    answerNode.Attributes().Single(x => x.Name == "sorder").Value);
            }
            // The answer counts as selected only when the attribute equals "yes". A missing
            // attribute or "no" gives false.
            result.IsSelected = answerNode.Attributes().Any(x => x.Name == "selected" && x.Value == "yes");

            var noteNode = answerNode.Elements().SingleOrDefault(x => x.Name == "note");
            if (noteNode != null)
            {
                result.NoteText = noteNode.Value;
            }
            if (answerNode.Attributes().Any(x => x.Name == "uniquegroupid"))
            {
                result.UniqueGroupId = new Guid(
                    answerNode.Attributes().Single(x => x.Name == "uniquegroupid").Value);
            }

            var descrNode = answerNode.Elements().SingleOrDefault(x => x.Name == "description");
            if (descrNode != null)
            {
                result.Description = descrNode.Value;
            }

            string val = answerNode.Attributes().SingleOrDefault(x => x.Name == "reldynflditemid")?.Value;
            if (val != null)
            {
                result.RelatedDFValue = new DFValueDto();
                result.RelatedDFValue.ItemId = new Guid(val);
            }
            val = answerNode.Attributes().SingleOrDefault(x => x.Name == "brandid")?.Value;
            if (val != null)
            {
                result.BrandId = new Guid(val);
            }

            return result;
        }

        /// <summary>
        /// Builds the call-report tree from qst and writes it through an XmlWriter into a
        /// StringWriter. qst.Questions is enumerated without a check, so it must be non-null. Null
        /// or empty Attachments and Links lists just leave their elements out.
        /// </summary>
        public static string SerializeQuestionaire(QuestionaireDto qst, string lng)
        {
            using (StringWriter sw = new StringWriter())
            {
                // The XmlWriter is disposed before sw.ToString runs, and that disposal flushes its
                // buffered output into the StringWriter. With default settings the output begins
                // with an XML declaration carrying the StringWriter's UTF-16 encoding.
                using (XmlWriter writer = XmlWriter.Create(sw))
                {
                    XElement crNode = new XElement("call-report");
                    XElement detailNode = new XElement("detail");
                    XElement questionaireNode = new XElement("questionaire");

                    // Both flags are always written as "yes" or "no", which
                    // DeserializeQuestionaire compares exactly against "yes".
                    questionaireNode.Add(new XAttribute("overrideanswerrequired", qst.AllowNonAnsweredQuestions ? "yes" : "no"));
                    questionaireNode.Add(new XAttribute("allow-adding-attachments", qst.AllowAttachments ? "yes" : "no"));

                    // The tree is linked by reference, so questions and other elements added to
                    // questionaire and detail later still end up in the output.
                    crNode.Add(detailNode);
                    detailNode.Add(questionaireNode);
                    foreach (QuestionDto questionDto in qst.Questions)
                    {
                        XElement questionNode = SaveQuestionToXml(questionDto);
                        questionaireNode.Add(questionNode);
                    }

                    // Only id and name are stored for each file. The attachment type is not
                    // written; on read it is recomputed from the name's extension.
                    if (qst.Attachments != null && qst.Attachments.Count > 0)
                    {
                        XElement attachmentsNode = new XElement("attachments");
                        foreach (AttachmentDto attach in qst.Attachments)
                        {
                            XElement attachNode = new XElement("file");
                            attachNode.Add(new XAttribute("id", attach.Id));
                            attachNode.Add(new XAttribute("name", attach.Name));
                            attachmentsNode.Add(attachNode);
                        }
                        detailNode.Add(attachmentsNode);
                    }
                    if (qst.Links != null && qst.Links.Count > 0)
                    {
                        XElement linksNode = new XElement("links");
                        foreach (ResultLinkDto link in qst.Links)
                        {
                            XElement linkNode = new XElement("link");
                            linkNode.Add(new XAttribute("id", link.Id));
                            linkNode.Add(new XAttribute("name", link.Name));
                            // The URL goes into CDATA, so characters such as & or < need no
                            // escaping. Url must be non-null because XCData rejects null.
                            linkNode.Add(new XCData(link.Url));

                            linksNode.Add(linkNode);
                        }
                        detailNode.Add(linksNode);
                    }

                    XDocument doc = new XDocument(crNode);
                    doc.WriteTo(writer);
                }
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes id, no, reqanswer, type, nextquestion and shownote on every question, and the
        /// other attributes only when they hold a value. Answers become child elements after the
        /// text. Each is written through SaveAnswerToXml, with this question passed in for the
        /// nextquestion fallback.
        /// </summary>
        public static XElement SaveQuestionToXml(QuestionDto qst)
        {
            XElement qstNode = new XElement("question");

            qstNode.Add(new XAttribute("id", qst.Id));
            qstNode.Add(new XAttribute("no", qst.No));
            qstNode.Add(new XAttribute("reqanswer", qst.IsAnswerRequired ? "yes" : "no"));
            string questionTypeStr = DescribedEnumHelper<QuestionDto.QuestionType>.GetDescriptionOf(qst.Type).ToLower();
            qstNode.Add(new XAttribute("type", questionTypeStr));
            // A null successor is written as "end", which LoadQuestionFromXml turns back into
            // IsFinalQuestion. IsFinalQuestion itself is not written.
            qstNode.Add(new XAttribute("nextquestion", qst.NextQuestionId == null ? "end" : qst.NextQuestionId.ToString()));
            if (!string.IsNullOrEmpty(qst.SpecKey))
            {
                qstNode.Add(new XAttribute("speckey", qst.SpecKey));
            }
            // An empty Guid is treated like no value and left out.
            if (qst.CLMId.HasValue && qst.CLMId.Value != Guid.Empty)
            {
                qstNode.Add(new XAttribute("clmid", qst.CLMId.Value));
            }
            if (!string.IsNullOrEmpty(qst.CLMQuestionId))
            {
                qstNode.Add(new XAttribute("clmquestionid", qst.CLMQuestionId));
            }
            if (!string.IsNullOrEmpty(qst.TemplateKey))
            {
                qstNode.Add(new XAttribute("templatekey", qst.TemplateKey));
            }
            if (qst.MinValue != null)
            {
                qstNode.Add(new XAttribute("minvalue", qst.MinValue));
            }
            if (qst.MaxValue != null)
            {
                qstNode.Add(new XAttribute("maxvalue", qst.MaxValue));
            }
            if (qst.MinCharCount.HasValue)
            {
                qstNode.Add(new XAttribute("mincharscnt", qst.MinCharCount));
            }
            if (qst.MaxCharCount.HasValue)
            {
                qstNode.Add(new XAttribute("maxcharscnt", qst.MaxCharCount));
            }
            qstNode.Add(new XAttribute("shownote", qst.ShowNote ? "yes" : "no"));
            if (qst.SourceDFValue != null)
            {
                qstNode.Add(new XAttribute("sourcedynflditemid", qst.SourceDFValue.ItemId));
            }
            if (qst.RelatedDFValue != null)
            {
                qstNode.Add(new XAttribute("reldynflditemid", qst.RelatedDFValue.ItemId));
            }
            if (qst.RelatedDFValue1 != null)
            {
                qstNode.Add(new XAttribute("reldynflditemid1", qst.RelatedDFValue1.ItemId));
            }
            if (qst.RelatedDFValue2 != null)
            {
                qstNode.Add(new XAttribute("reldynflditemid2", qst.RelatedDFValue2.ItemId));
            }
            XElement qstText = new XElement("text");
            // Only one text element is written per question. On read it is picked either by a lang
            // match or by the first-element fallback.
            if (!string.IsNullOrEmpty(qst.Lang))
            {
                qstText.Add(new XAttribute("lang", qst.Lang));
            }
            // Text must be non-null because XCData rejects null.
            qstText.Add(new XCData(qst.Text));
            qstNode.Add(qstText);

            foreach (AnswerDto answerDto in qst.Answers)
            {
                XElement ansNode = SaveAnswerToXml(answerDto, qst);
                qstNode.Add(ansNode);
            }
            return qstNode;
        }

        /// <summary>
        /// Builds an answer element, with qst supplying the fallback successor. Absent limits, ids
        /// and brand are left out rather than written empty.
        /// </summary>
        public static XElement SaveAnswerToXml(AnswerDto ans, QuestionDto qst)
        {
            XElement ansNode = new XElement("answer");
            ansNode.Add(new XAttribute("id", ans.Id));
            ansNode.Add(new XAttribute("no", ans.No));
            if (ans.UniqueGroupId.HasValue)
            {
                ansNode.Add(new XAttribute("uniquegroupid", ans.UniqueGroupId));
            }
            // The successor is the answer's own NextQuestionId, else the question's, else "end".
            // Example: an answer with a null NextQuestionId under a question pointing at Guid G
            // gets G; if both are null it gets "end".
            ansNode.Add(new XAttribute("nextquestion", ans.NextQuestionId == null ? (qst.NextQuestionId == null ? "end" : qst.NextQuestionId.ToString()) : ans.NextQuestionId.ToString()));
            if (ans.MinValue != null)
            {
                ansNode.Add(new XAttribute("minvalue", ans.MinValue));
            }
            if (ans.MaxValue != null)
            {
                ansNode.Add(new XAttribute("maxvalue", ans.MaxValue));
            }
            if (ans.MinCharCount != null)
            {
                ansNode.Add(new XAttribute("mincharscnt", ans.MinCharCount));
            }
            if (ans.MaxCharCount != null)
            {
                ansNode.Add(new XAttribute("maxcharscnt", ans.MaxCharCount));
            }
            if (ans.Sorder.HasValue)
            {
                ansNode.Add(new XAttribute("sorder", ans.Sorder));
            }
            if (ans.SavedDynFldItemValueId != null)
            {
                ansNode.Add(new XAttribute("dynflditemvalueid", ans.SavedDynFldItemValueId));
            }
            if (ans.SavedDynFldUserItemValueId != null)
            {
                ansNode.Add(new XAttribute("dynflduseritemvalueid", ans.SavedDynFldUserItemValueId));
            }
            if (ans.RelatedDFValue != null)
            {
                ansNode.Add(new XAttribute("reldynflditemid", ans.RelatedDFValue.ItemId));
            }
            if (ans.BrandId != null)
            {
                ansNode.Add(new XAttribute("brandid", ans.BrandId));
            }

            XElement ansText = new XElement("text");
            // ans.Text must be non-null because XCData rejects null.
            ansText.Add(new XCData(ans.Text));
            ansNode.Add(ansText);

            // description is written even when empty, so every answer carries that element. note
            // and value appear only when their text is non-empty.
            XElement descrNode = new XElement("description");
            if (!string.IsNullOrEmpty(ans.Description))
            {
                descrNode.Add(new XCData(ans.Description));
            }
            ansNode.Add(descrNode);

            if (!string.IsNullOrEmpty(ans.NoteText))
            {
                XElement ansNotetext = new XElement("note");
                ansNotetext.Add(new XCData(ans.NoteText));
                ansNode.Add(ansNotetext);
            }

            if (!string.IsNullOrEmpty(ans.Value))
            {
                XElement ansValuetext = new XElement("value");
                ansValuetext.Add(new XCData(ans.Value));
                ansNode.Add(ansValuetext);
            }

            // selected is always written as "yes" or "no". LoadAnswerFromXml treats anything other
            // than "yes" as unselected.
            ansNode.Add(new XAttribute("selected", ans.IsSelected ? "yes" : "no"));

            return ansNode;
        }
    }
}
