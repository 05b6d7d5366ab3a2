/*
 * Converts a questionnaire between its XML text and its value objects, in both directions.
 * parseQuestionaire loads XmlData into the shared static xmlDoc, reads the questions and their
 * answers under the questionaire element and the lists and items under the lists element, and
 * stores them on the same VO. serializeQuestionaire builds a fresh call-report/detail document
 * with questionaire and lists children and writes its OuterXml back into XmlData. Type names are
 * translated between XML and editor vocabulary, and yes/no attributes are mapped to bools. Every
 * node-creating helper writes into xmlDoc, so it only works after serializeQuestionaire has
 * replaced that field.
 */
using Welvolor.Dalnetix.AdminTool.VO.ProfilesEditor;
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator;
using System.Xml;
using Welvolor.Dalnetix.AdminTool.VO;
using System.Linq;
using System.IO;

namespace Welvolor.Dalnetix.AdminTool.BLHelper
{
    public class QuestionaireCreatorHelper
    {
        /// <summary>
        /// Maps editor type names to their XML names; the pairs match the first two cases of the
        /// switch in serializeQuestion.
        /// </summary>
        public static readonly Dictionary<string, string> XmlQuestionTypes = new Dictionary<string, string>() { { "DropDown", "List" }, { "MultiValue", "CheckList" } };

        #region XML Attributes and element names

        /// <summary>
        /// Element and attribute names shared by the parse and serialize paths, so both sides read
        /// and write the same XML vocabulary.
        /// </summary>
        private const string CallReport = "call-report";
        private const string Detail = "detail";
        private const string Lists = "lists";
        private const string Questions = "questionaire";
        private const string AllowAttachments = "allow-adding-attachments";
        private const string Id = "id";
        /// <summary>
        /// Used both as the attribute holding an element's 1-based position and as the literal "no"
        /// in the yes/no mapping.
        /// </summary>
        private const string No = "no";
        private const string Text = "text";
        private const string Lang = "lang";
        private const string Value = "value";
        private const string Description = "description";
        private const string Note = "note";
        private const string Required = "reqanswer";
        private const string Type = "type";
        private const string NextQuestion = "nextquestion";
        private const string End = "end";
        private const string SpecKey = "speckey";
        private const string ShowNote = "shownote";
        private const string Price = "price";
        /// <summary>
        /// A question or answer carries at most three profile item targets in XML, one per
        /// attribute slot.
        /// </summary>
        private const string ProfileItem1Id = "reldynflditemid";
        private const string ProfileItem2Id = "reldynflditemid1";
        private const string ProfileItem3Id = "reldynflditemid2";
        private const string UniqueGroupId = "uniquegroupid";
        private const string ProductId = "productid";
        private const string ProfileGroupId = "reldynfldgroupid";
        private const string ClmId = "clmid";
        private const string ClmQuestionId = "clmquestionid";
        private const string Selected = "selected";
        private const string MinValue = "minvalue";
        private const string MaxValue = "maxvalue";
        private const string BrandId = "brandid";
        private const string TemplateKey = "templatekey";

        #endregion

        /// <summary>
        /// Document shared by all static methods and all calls; parsing and serializing each assign
        /// a new instance before using it.
        /// </summary>
        static XmlDocument xmlDoc;

        #region Parse to VO


        /// <summary>
        /// Fills and returns the same pVo instance rather than a copy. "//" finds the questionaire
        /// and lists elements at any depth. A document without a questionaire element throws a
        /// NullReferenceException at the attribute check, and one without a lists element throws
        /// inside parseLists.
        /// </summary>
        public static QuestionaireVO parseQuestionaire(QuestionaireVO pVo)
        {
            xmlDoc = new XmlDocument();
            // With no resolver, DTDs and external entities referenced by the XML are not fetched
            // while loading.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(new StringReader(pVo.XmlData));
            XmlNode allQuestionsNode = xmlDoc.SelectSingleNode("//" + Questions);
            // When the attribute is absent, AllowAttachments keeps whatever value the VO already
            // had.
            if (allQuestionsNode.Attributes[AllowAttachments] != null)
                pVo.AllowAttachments = mapYesNoToBool(allQuestionsNode.Attributes[AllowAttachments]);

            pVo.Questions = parseQuestions(allQuestionsNode);

            XmlNode listsNode = xmlDoc.SelectSingleNode("//" + Lists);
            pVo.Lists = parseLists(listsNode);
            return pVo;
        }

        #region Questions

        private static List<QuestionVO> parseQuestions(XmlNode pNode)
        {
            List<QuestionVO> questions = new List<QuestionVO>();
            // Only direct question children are read, in document order; the "no" attribute is
            // ignored, so list order follows element order.
            foreach (XmlNode node in pNode.SelectNodes("question"))
            {
                QuestionVO parsedQuestion = parseQuestion(node);
                questions.Add(parsedQuestion);
            }
            return questions;
        }

        private static QuestionVO parseQuestion(XmlNode pNode)
        {
            QuestionVO vo = new QuestionVO(Guid.Empty, String.Empty);
            // The id and type attributes and the text child are required here; a missing one
            // throws a NullReferenceException.
            vo.Id = new Guid(pNode.Attributes[Id].Value);
            vo.Name = pNode.SelectSingleNode(Text).SelectSingleNode("text()").Value;
            var nodeType = pNode.Attributes[Type].Value;
            // Translates XML types to editor types. Both "List" and "ListView" become "DropDown",
            // so type="ListView" is written back as "List" by serializeQuestion. Unknown types
            // pass through unchanged.
            switch (nodeType)
            {
                case "List":
                    vo.Type = "DropDown";
                    break;
                case "ListView":
                    vo.Type = "DropDown";
                    break;
                case "CheckList":
                    vo.Type = "MultiValue";
                    break;
                case "sortinglist":
                    vo.Type = "SortingList";
                    break;
                default:
                    vo.Type = pNode.Attributes[Type].Value;
                    break;
            }
            // Unlike the attributes below, reqanswer must be present; mapYesNoToBool receives null
            // otherwise and throws.
            vo.IsMandatory = mapYesNoToBool(pNode.Attributes[Required]);
            if (pNode.Attributes[ShowNote] != null)
                vo.ShowNote = mapYesNoToBool(pNode.Attributes[ShowNote]);
            if (pNode.Attributes[SpecKey] != null)
                vo.SpecKey = pNode.Attributes[SpecKey].Value;

            // Targets are appended in slot order, so indices shift when earlier slots are missing.
            // Example: only reldynflditemid1 present gives index 0, and serializeQuestion then
            // writes it back under reldynflditemid.
            if (pNode.Attributes[ProfileItem1Id] != null)
            {
                Guid targetDynFieldId = new Guid(pNode.Attributes[ProfileItem1Id].Value);
                vo.TargetDynFields.Add(new DFItemVO(targetDynFieldId));
            }
            if (pNode.Attributes[ProfileItem2Id] != null)
            {
                Guid targetDynFieldId = new Guid(pNode.Attributes[ProfileItem2Id].Value);
                vo.TargetDynFields.Add(new DFItemVO(targetDynFieldId));
            }
            if (pNode.Attributes[ProfileItem3Id] != null)
            {
                Guid targetDynFieldId = new Guid(pNode.Attributes[ProfileItem3Id].Value);
                vo.TargetDynFields.Add(new DFItemVO(targetDynFieldId));
            }
            if (pNode.Attributes[ProfileGroupId] != null)
            {
                Guid targetDynFieldGroupId = new Guid(pNode.Attributes[ProfileGroupId].Value);
                vo.RelDFGroup = new DFGroupVO(targetDynFieldGroupId);
            }

            // "end" marks the question as final and leaves NextQuestionId untouched; any other
            // value must parse as a Guid.
            if (pNode.Attributes[NextQuestion] != null)
            {
                if (pNode.Attributes[NextQuestion].Value == End)
                {
                    vo.IsFinal = true;
                }
                else
                {
                    vo.NextQuestionId = new Guid(pNode.Attributes[NextQuestion].Value);
                    // XPath string comparison is case-sensitive, so the sibling question is looked
                    // up first with the id fully upper-cased in braces, then with Guid.ToString's
                    // lower-case form, which is what createAttribute writes. An id stored in
                    // another casing or without braces is not found.
                    string xpath = String.Format("question[@id='{0}']", "{" + vo.NextQuestionId.ToString().ToUpper() + "}"); // check in forma {ED44F3B8-C4F6-4de7-A594-AE68E78D3747}
                    XmlNode nextQuestionNode = pNode.ParentNode.SelectSingleNode(xpath);
                    if (nextQuestionNode == null)
                    {
                        xpath = String.Format("question[@id='{0}']", "{" + vo.NextQuestionId.ToString() + "}"); // check in forma {ed44f3b8-c4f6-4de7-a594-ae68e78d3747}
                        nextQuestionNode = pNode.ParentNode.SelectSingleNode(xpath);
                    }

                    // A link to a question that is not in the document is dropped by resetting the
                    // id to Guid.Empty; otherwise the target's text is cached as NextQuestionName.
                    if (nextQuestionNode == null)
                        vo.NextQuestionId = Guid.Empty;
                    else
                        vo.NextQuestionName = nextQuestionNode.SelectSingleNode(Text).SelectSingleNode("text()").Value;
                }
            }
            if (pNode.Attributes[ClmId] != null)
                vo.CLMId = new Guid(pNode.Attributes[ClmId].Value);
            if (pNode.Attributes[ClmQuestionId] != null)
                vo.CLMQuestionKey = pNode.Attributes[ClmQuestionId].Value;
            // int.Parse throws FormatException for non-integer text and OverflowException for
            // values beyond int range.
            if (pNode.Attributes[MinValue] != null)
                vo.MinValue = int.Parse(pNode.Attributes[MinValue].Value);
            if (pNode.Attributes[MaxValue] != null)
                vo.MaxValue = int.Parse(pNode.Attributes[MaxValue].Value);
            if (pNode.Attributes[TemplateKey] != null)
                vo.TemplateKey = pNode.Attributes[TemplateKey].Value;

            // Answers are read in document order and appended to the answer list of the VO.
            foreach (XmlNode node in pNode.SelectNodes("answer"))
            {
                AnswerVO parsedAnswer = parseAnswer(node);
                vo.Answers.Add(parsedAnswer);
            }
            return vo;
        }

        /// <summary>
        /// Builds one answer from an answer element; the id attribute and a text child element are
        /// required, but the text may be empty, leaving Name as String.Empty.
        /// </summary>
        private static AnswerVO parseAnswer(XmlNode pNode)
        {
            AnswerVO vo = new AnswerVO(Guid.Empty, String.Empty);
            vo.Id = new Guid(pNode.Attributes[Id].Value);
            if (pNode.SelectSingleNode(Text).SelectSingleNode("text()") != null)
            {
                vo.Name = pNode.SelectSingleNode(Text).SelectSingleNode("text()").Value;
            }
            // Optional value and description elements; when present they must contain text, or
            // .Value is read from null and throws.
            if (pNode.SelectSingleNode(Value) != null)
                vo.Value = pNode.SelectSingleNode(Value).SelectSingleNode("text()").Value;
            if (pNode.SelectSingleNode(Description) != null)
                vo.Description = pNode.SelectSingleNode(Description).SelectSingleNode("text()").Value;
            // Absent selected attribute leaves the AnswerVO default in place.
            if (pNode.Attributes[Selected] != null)
                vo.Selected = mapYesNoToBool(pNode.Attributes[Selected]);

            if (pNode.Attributes[UniqueGroupId] != null)
                vo.UniqueGroupId = new Guid(pNode.Attributes[UniqueGroupId].Value);

            if (pNode.Attributes[NextQuestion] != null)
            {
                if (pNode.Attributes[NextQuestion].Value == End)
                {
                    vo.IsFinal = true;
                }
                else
                {
                    vo.NextQuestionId = new Guid(pNode.Attributes[NextQuestion].Value);
                    string xpath = String.Format("question[@id='{0}']", "{" + vo.NextQuestionId.ToString().ToUpper() + "}"); // check in forma {ED44F3B8-C4F6-4de7-A594-AE68E78D3747}
                    // Two levels up (answer, question, questionaire) reaches the container of all
                    // questions, so the target is searched among the question's siblings with the
                    // same two casings.
                    XmlNode nextQuestionNode = pNode.ParentNode.ParentNode.SelectSingleNode(xpath);
                    if (nextQuestionNode == null)
                    {
                        xpath = String.Format("question[@id='{0}']", "{" + vo.NextQuestionId.ToString() + "}"); // check in forma {ed44f3b8-c4f6-4de7-a594-ae68e78d3747}
                        nextQuestionNode = pNode.ParentNode.ParentNode.SelectSingleNode(xpath);
                    }

                    if (nextQuestionNode == null)
                        vo.NextQuestionId = Guid.Empty;
                    else
                        vo.NextQuestionName = nextQuestionNode.SelectSingleNode(Text).SelectSingleNode("text()").Value;
                }
            }
            // brandid is optional and must parse as a Guid when present.
            if (pNode.Attributes[BrandId] != null)
            {
                var brandId = new Guid(pNode.Attributes[BrandId].Value);
                vo.BrandId = brandId;
            }
            // Same slot-order rule as for questions: targets fill indices in the order of the
            // attributes that are present.
            if (pNode.Attributes[ProfileItem1Id] != null)
            {
                Guid targetDynFieldId = new Guid(pNode.Attributes[ProfileItem1Id].Value);
                vo.TargetDynFields.Add(new DFItemVO(targetDynFieldId));
            }
            if (pNode.Attributes[ProfileItem2Id] != null)
            {
                Guid targetDynFieldId = new Guid(pNode.Attributes[ProfileItem2Id].Value);
                vo.TargetDynFields.Add(new DFItemVO(targetDynFieldId));
            }
            if (pNode.Attributes[ProfileItem3Id] != null)
            {
                Guid targetDynFieldId = new Guid(pNode.Attributes[ProfileItem3Id].Value);
                vo.TargetDynFields.Add(new DFItemVO(targetDynFieldId));
            }
            return vo;
        }

        #endregion

        #region Lists

        private static List<ATListVO> parseLists(XmlNode pNode)
        {
            List<ATListVO> lists = new List<ATListVO>();
            // Only direct list children of the lists node, in document order.
            foreach (XmlNode node in pNode.SelectNodes("list"))
            {
                ATListVO page = parseList(node);
                lists.Add(page);
            }
            return lists;
        }

        private static ATListVO parseList(XmlNode pNode)
        {
            ATListVO vo = new ATListVO();
            // id and text are required; note is optional but must contain text when present.
            vo.Id = new Guid(pNode.Attributes[Id].Value);
            vo.Name = pNode.SelectSingleNode(Text).SelectSingleNode("text()").Value;
            if (pNode.SelectSingleNode(Note) != null)
                vo.Note = pNode.SelectSingleNode(Note).SelectSingleNode("text()").Value;

            foreach (XmlNode node in pNode.SelectNodes("item"))
            {
                ATListItemVO item = parseListItem(node);
                vo.Items.Add(item);
            }
            return vo;
        }

        /// <summary>
        /// Reads one list item; price is parsed as an int, so a decimal price such as "9.5" throws
        /// FormatException.
        /// </summary>
        private static ATListItemVO parseListItem(XmlNode pNode)
        {
            ATListItemVO vo = new ATListItemVO();
            vo.Id = new Guid(pNode.Attributes[Id].Value);
            vo.Name = pNode.SelectSingleNode(Text).SelectSingleNode("text()").Value;
            if (pNode.Attributes[Price] != null)
                vo.Price = int.Parse(pNode.Attributes[Price].Value);
            if (pNode.SelectSingleNode(Note) != null)
                vo.Note = pNode.SelectSingleNode(Note).SelectSingleNode("text()").Value;
            if (pNode.Attributes[ShowNote] != null)
                vo.ShowNote = mapYesNoToBool(pNode.Attributes[ShowNote]);
            if (pNode.Attributes[ProductId] != null)
                vo.ProductID = new Guid(pNode.Attributes[ProductId].Value);

            return vo;
        }

        #endregion

        #endregion

        #region serialize to XML

        /// <summary>
        /// Replaces xmlDoc with a new document, so the helpers below write into it. Mutates pVO:
        /// dangling next-question ids are cleared and XmlData is overwritten, then the same
        /// instance is returned.
        /// </summary>
        public static QuestionaireVO serializeQuestionaire(QuestionaireVO pVO)
        {
            try
            {
                xmlDoc = new XmlDocument();
                xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null));
                XmlNode callReportNode = xmlDoc.CreateNode(XmlNodeType.Element, CallReport, null);
                XmlNode detailNode = xmlDoc.CreateNode(XmlNodeType.Element, Detail, null);
                callReportNode.AppendChild(detailNode);

                // before serializing, check if all next questions were deleted => if so, put Null into db
                foreach (QuestionVO question in pVO.Questions)
                {
                    // A link whose target id is no longer among pVO.Questions is reset. Example:
                    // question A points to B, B was removed from the list, so A.NextQuestionId
                    // becomes Guid.Empty before writing.
                    if (question.NextQuestionId != Guid.Empty && !pVO.Questions.Exists(q => q.Id == question.NextQuestionId))
                        question.NextQuestionId = Guid.Empty;
                    foreach (AnswerVO answer in question.Answers)
                    {
                        if (answer.NextQuestionId != Guid.Empty && !pVO.Questions.Exists(q => q.Id == answer.NextQuestionId))
                            answer.NextQuestionId = Guid.Empty;
                    }
                }

                XmlNode questionsNode = xmlDoc.CreateNode(XmlNodeType.Element, Questions, null);
                // allow-adding-attachments is always written, even when false.
                questionsNode.Attributes.Append(createAttribute(AllowAttachments, mapBoolToYesNo(pVO.AllowAttachments)));

                for (int i = 0; i < pVO.Questions.Count; i++)
                {
                    // Position numbers start at 1 and come from list order; they are rewritten on
                    // every save.
                    XmlNode xmlQuestion = serializeQuestion(pVO.Questions[i], i + 1 /*first is 1*/);
                    questionsNode.AppendChild(xmlQuestion);
                }
                detailNode.AppendChild(questionsNode);
                XmlNode listsNode = xmlDoc.CreateNode(XmlNodeType.Element, Lists, null);
                for (int i = 0; i < pVO.Lists.Count; i++)
                {
                    XmlNode list = serializeList(pVO.Lists[i], i + 1 /*first is 1*/);
                    listsNode.AppendChild(list);
                }
                detailNode.AppendChild(listsNode);
                // The root is attached last, after the declaration, so the declaration precedes it
                // in OuterXml.
                xmlDoc.AppendChild(callReportNode);
                pVO.XmlData = xmlDoc.OuterXml;
                return pVO;

            }
            catch (XmlException)
            {
                throw;
            }
        }

        /// <summary>
        /// Writes one question element; attributes that equal their default on the parse side are
        /// mostly omitted.
        /// </summary>
        private static XmlNode serializeQuestion(QuestionVO pVO, int pOrder)
        {
            XmlNode questionNode = xmlDoc.CreateNode(XmlNodeType.Element, "question", null);
            questionNode.Attributes.Append(createAttribute(Id, pVO.Id));
            questionNode.Attributes.Append(createAttribute(No, pOrder.ToString()));
            questionNode.AppendChild(createValueNode(Text, pVO.Name));
            string nodeType = string.Empty;
            // Reverse of the mapping in parseQuestion; types not listed are written as they are.
            switch (pVO.Type)
            {
                case "DropDown":
                    nodeType = "List";
                    break;
                case "MultiValue":
                    nodeType = "CheckList";
                    break;
                case "SortingList":
                    nodeType = "sortinglist";
                    break;
                default:
                    nodeType = pVO.Type;
                    break;
            }
            questionNode.Attributes.Append(createAttribute(Type, nodeType));
            questionNode.Attributes.Append(createAttribute(Required, mapBoolToYesNo(pVO.IsMandatory)));
            // shownote is written only when true; on parse an absent attribute leaves the VO
            // default.
            if (pVO.ShowNote)
                questionNode.Attributes.Append(createAttribute(ShowNote, mapBoolToYesNo(pVO.ShowNote)));
            // The special key "None" is not written at all, so it never reaches the XML.
            if (pVO.SpecKey != "None")
                questionNode.Attributes.Append(createAttribute(SpecKey, pVO.SpecKey));

            // Up to three targets go to the three slot attributes; any beyond the third are not
            // written.
            if (pVO.TargetDynFields.Count > 0)
                questionNode.Attributes.Append(createAttribute(ProfileItem1Id, pVO.TargetDynFields[0].Id));
            if (pVO.TargetDynFields.Count > 1)
                questionNode.Attributes.Append(createAttribute(ProfileItem2Id, pVO.TargetDynFields[1].Id));
            if (pVO.TargetDynFields.Count > 2)
                questionNode.Attributes.Append(createAttribute(ProfileItem3Id, pVO.TargetDynFields[2].Id));
            if (pVO.RelDFGroup != null && pVO.RelDFGroup.Id != Guid.Empty)
                questionNode.Attributes.Append(createAttribute(ProfileGroupId, pVO.RelDFGroup.Id));
            // Unlike answers, a question always gets nextquestion; with no successor it holds
            // Guid.Empty in braces, which parseQuestion cannot find and resets to Guid.Empty.
            if (pVO.IsFinal)
                questionNode.Attributes.Append(createAttribute(NextQuestion, End));
            else
                questionNode.Attributes.Append(createAttribute(NextQuestion, pVO.NextQuestionId));
            if (pVO.CLMId != Guid.Empty)
                questionNode.Attributes.Append(createAttribute(ClmId, pVO.CLMId));
            if (!String.IsNullOrEmpty(pVO.CLMQuestionKey))
                questionNode.Attributes.Append(createAttribute(ClmQuestionId, pVO.CLMQuestionKey));

            if (pVO.MinValue.HasValue)
                questionNode.Attributes.Append(createAttribute(MinValue, pVO.MinValue.Value.ToString()));
            if (pVO.MaxValue.HasValue)
                questionNode.Attributes.Append(createAttribute(MaxValue, pVO.MaxValue.Value.ToString()));
            if (!String.IsNullOrEmpty(pVO.TemplateKey))
                questionNode.Attributes.Append(createAttribute(TemplateKey, pVO.TemplateKey));

            // Answers are numbered from 1 in list order, independently for each question.
            for (int i = 0; i < pVO.Answers.Count; i++)
            {
                XmlNode xmlAnswer = serializeAnswer(pVO.Answers[i], i + 1 /*first is 1*/);
                questionNode.AppendChild(xmlAnswer);
            }
            return questionNode;
        }

        /// <summary>
        /// Writes one answer element; optional fields are written only when non-empty or
        /// non-default.
        /// </summary>
        private static XmlNode serializeAnswer(AnswerVO pVO, int pOrder)
        {
            XmlNode answerNode = xmlDoc.CreateNode(XmlNodeType.Element, "answer", null);
            answerNode.Attributes.Append(createAttribute(Id, pVO.Id));
            answerNode.Attributes.Append(createAttribute(No, pOrder.ToString()));
            answerNode.AppendChild(createValueNode(Text, pVO.Name));
            if (!String.IsNullOrEmpty(pVO.Value))
                answerNode.AppendChild(createValueNode(Value, pVO.Value));
            if (!String.IsNullOrEmpty(pVO.Description))
                answerNode.AppendChild(createValueNode(Description, pVO.Description));

            if (pVO.UniqueGroupId != Guid.Empty)
                answerNode.Attributes.Append(createAttribute(UniqueGroupId, pVO.UniqueGroupId));

            if (pVO.Selected)
                answerNode.Attributes.Append(createAttribute(Selected, mapBoolToYesNo(pVO.Selected)));

            // An answer with no successor and not final gets no nextquestion attribute.
            if (pVO.IsFinal)
                answerNode.Attributes.Append(createAttribute(NextQuestion, End));
            else if (pVO.NextQuestionId != Guid.Empty)
                answerNode.Attributes.Append(createAttribute(NextQuestion, pVO.NextQuestionId));
            // BrandId is nullable; only a value that is present and not Guid.Empty is written.
            if (pVO.BrandId != null)
            {
                if (pVO.BrandId != Guid.Empty)
                {
                    answerNode.Attributes.Append(createAttribute(BrandId, (Guid)pVO.BrandId));
                }
            }
            if (pVO.TargetDynFields.Count > 0)
                answerNode.Attributes.Append(createAttribute(ProfileItem1Id, pVO.TargetDynFields[0].Id));
            if (pVO.TargetDynFields.Count > 1)
                answerNode.Attributes.Append(createAttribute(ProfileItem2Id, pVO.TargetDynFields[1].Id));
            if (pVO.TargetDynFields.Count > 2)
                answerNode.Attributes.Append(createAttribute(ProfileItem3Id, pVO.TargetDynFields[2].Id));
            return answerNode;
        }

        /// <summary>
        /// Writes one list element with its items numbered from 1 in item order.
        /// </summary>
        private static XmlNode serializeList(ATListVO pVO, int pOrder)
        {
            XmlNode listNode = xmlDoc.CreateNode(XmlNodeType.Element, "list", null);
            listNode.Attributes.Append(createAttribute(Id, pVO.Id));
            listNode.Attributes.Append(createAttribute(No, pOrder.ToString()));
            listNode.AppendChild(createValueNode(Text, pVO.Name));
            if (!String.IsNullOrEmpty(pVO.Note))
                listNode.AppendChild(createValueNode(Note, pVO.Note));

            for (int i = 0; i < pVO.Items.Count; i++)
            {
                XmlNode item = serializeListItem(pVO.Items[i], i + 1);
                listNode.AppendChild(item);
            }
            return listNode;
        }

        private static XmlNode serializeListItem(ATListItemVO pVO, int pOrder)
        {
            XmlNode itemNode = xmlDoc.CreateNode(XmlNodeType.Element, "item", null);
            itemNode.Attributes.Append(createAttribute(Id, pVO.Id));
            itemNode.Attributes.Append(createAttribute(No, pOrder.ToString()));
            itemNode.AppendChild(createValueNode(Text, pVO.Name));
            // A price of 0 is omitted, and the parser leaves Price at its default when the
            // attribute is absent, so 0 round-trips.
            if (pVO.Price != 0)
                itemNode.Attributes.Append(createAttribute(Price, pVO.Price.ToString()));
            if (!String.IsNullOrEmpty(pVO.Note))
                itemNode.AppendChild(createValueNode(Note, pVO.Note));
            if (pVO.ShowNote)
                itemNode.Attributes.Append(createAttribute(ShowNote, mapBoolToYesNo(pVO.ShowNote)));
            // Items with no product keep ProductID at Guid.Empty and get no productid attribute.
            if (pVO.ProductID != Guid.Empty)
                itemNode.Attributes.Append(createAttribute(ProductId, pVO.ProductID));
            return itemNode;
        }

        /// <summary>
        /// Every text-bearing element gets lang="CS" and holds its value in a CDATA section.
        /// </summary>
        private static XmlNode createValueNode(string pNodeName, string pValue)
        {
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, pNodeName, null);
            node.Attributes.Append(createAttribute(Lang, "CS"));

            // use CDATA in case the pValue contains characters like < or & etc
            XmlNode firstChild = xmlDoc.CreateNode(XmlNodeType.CDATA, null, null);
            firstChild.Value = pValue;
            node.AppendChild(firstChild);
            return node;
        }

        /// <summary>
        /// Writes the string value as given; the XML writer escapes special characters on output.
        /// </summary>
        private static XmlAttribute createAttribute(string pName, string pValue)
        {
            XmlAttribute attribute = xmlDoc.CreateAttribute(pName);
            attribute.Value = pValue;
            return attribute;
        }

        /// <summary>
        /// Guid.ToString gives the lower-case hyphenated form, so ids are written like
        /// "{xxxxxxxx-xxxx-...}" in lower case, matching the second lookup in the parse methods.
        /// </summary>
        private static XmlAttribute createAttribute(string pName, Guid pId)
        {
            XmlAttribute attribute = xmlDoc.CreateAttribute(pName);
            attribute.Value = "{" + pId.ToString() + "}";
            return attribute;
        }
        #endregion

        #region common parsing methods
        /// <summary>
        /// Only the exact lower-case strings "yes" and "no" are accepted; "Yes" or "true" throws
        /// ArgumentException, and a null attribute throws NullReferenceException.
        /// </summary>
        private static bool mapYesNoToBool(XmlAttribute pAttr)
        {
            if (pAttr.Value.ToString() == "yes")
                return true;
            if (pAttr.Value.ToString() == No)
                return false;
            throw new ArgumentException(string.Format("Yes or no expected when parsing attribute value, attribute name = {0}, value  = {1} ", pAttr.Name, pAttr.Value));
        }

        /// <summary>
        /// Inverse of mapYesNoToBool, so written values always parse back.
        /// </summary>
        private static string mapBoolToYesNo(bool pBool)
        {
            if (pBool)
                return "yes";
            return No;
        }
        #endregion
    }
}
