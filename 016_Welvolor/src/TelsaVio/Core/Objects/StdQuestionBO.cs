/*
 * Wraps a question value object and adds the question-flow behaviour around it: deciding whether
 * it is answered, choosing the next question, filtering the answers on offer, building display
 * text, and reading and writing the question as XML. loadFromXml builds a complete new value
 * object from a question element and its answer children. The two save methods write much the same
 * attribute set back; one writes every answer, the other only the chosen ones. Answers live as
 * value objects in the question's Answers list and its SelectedAnswer, and a new StdAnswerBO is
 * wrapped around one whenever answer behaviour is needed.
 */
using System;
using System.Collections;
using System.Linq;
using System.Xml;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects
{
    public class StdQuestionBO : IBusinessObject
    {
        /// <summary>
        /// Starts as an empty value object, so a parameterless instance can be read before
        /// loadFromXml or a Values assignment replaces it.
        /// </summary>
        private StdQuestionVO _vo = new StdQuestionVO();

        public StdQuestionBO()
        {
        }

        /// <summary>
        /// A null argument falls back to a fresh empty value object, so the members that
        /// dereference _vo do not meet a null from this path.
        /// </summary>
        public StdQuestionBO(StdQuestionVO pVO)
        {
            if (pVO == null)
            {
                _vo = new StdQuestionVO();
            }
            else
            {
                _vo = pVO;
            }
        }

        public StdQuestionVO Values
        {
            get { return _vo; }
            // Unlike the constructor, the setter stores whatever it is given, null included.
            set { _vo = value; }
        }

        /// <summary>
        /// Exposes the same value object through the IValueObject interface, for callers that only
        /// know that type.
        /// </summary>
        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public bool IsNew
        {
            get { return _vo.IsNew; }
        }

        public bool IsLoaded
        {
            get { return _vo.IsLoaded; }
        }

        /// <summary>
        /// The test depends on the question type. Free-entry types (whole number, decimal number,
        /// text, date) count as answered only when the selected answer carries a value whose string
        /// form is non-empty. Check lists and sorting lists need at least one answer flagged
        /// Selected. Every other type only needs a stored selected answer.
        /// </summary>
        public bool IsAnswered
        {
            get
            {
                if ((_vo.Type == StdQuestionVO.StdQuestionType.WholeNumber) ||
                    (_vo.Type == StdQuestionVO.StdQuestionType.DecimalNumber) ||
                    (_vo.Type == StdQuestionVO.StdQuestionType.Text) || (StdQuestionVO.StdQuestionType.Date == _vo.Type))
                {
                    // A value made only of spaces still counts as answered; only null or an empty
                    // string does not.
                    return ((SelectedAnswer != null) && (SelectedAnswer.Values.Value != null)
                            && !SelectedAnswer.Values.Value.ToString().Equals(""
                            ));
                }
                
                if ((_vo.Type == StdQuestionVO.StdQuestionType.CheckList)
                    || (_vo.Type == StdQuestionVO.StdQuestionType.SortingList))
                {
                    // Reads the Selected flags on Answers rather than SelectedAnswer, so
                    // resetSelectedAnswers is what makes these types unanswered again.
                    return (SelectedAnswers.Count != 0);
                }
                return (_vo.SelectedAnswer != null);
            }
        }

        /// <summary>
        /// The getter builds a new wrapper around the stored answer value object on every read. The
        /// setter keeps only the wrapped value object, so it dereferences the StdAnswerBO it is
        /// given.
        /// </summary>
        public StdAnswerBO SelectedAnswer
        {
            get { return new StdAnswerBO(_vo.SelectedAnswer); }
            set { _vo.SelectedAnswer = value.Values; }
        }

        /// <summary>
        /// Resolves in priority order. First, an answered question whose selected answer overrides
        /// routing goes to that answer's target. Otherwise a final question, or one with no target,
        /// yields Guid.Empty. Otherwise the result is the question's own target. For example, a
        /// final question whose chosen answer overrides with id X still returns X, because the
        /// answer check runs first.
        /// </summary>
        public Guid NextQuestionId
        {
            get
            {
                if (IsAnswered && SelectedAnswer.OverridesNextQuestion)
                {
                    return SelectedAnswer.NextQuestionId;
                }
                if (_vo.IsFinalQuestion || _vo.NextQuestionId.Equals(
                                               Guid.Empty
                                               ))
                {
                    return Guid.Empty;
                }
                return _vo.NextQuestionId;
            }
        }

        public bool HasNextQuestion
        {
            // Guid.Empty is the end-of-flow result of NextQuestionId, so this is false for a final
            // question unless an answer override points elsewhere.
            get { return !NextQuestionId.Equals(Guid.Empty); }
        }

        public bool HasRelatedDynField
        {
            get { return _vo.RelatedDynFldItem != null; }
        }

        public bool HasSpecKey
        {
            // An empty SpecKey means no key; both save methods use the same test to decide whether
            // to write the speckey attribute.
            get { return !_vo.SpecKey.Equals(""); }
        }

        /// <summary>
        /// Returns a new list of the answer value objects themselves, not wrappers, whose Selected
        /// flag is set, in their Answers order. Adding to or removing from the list leaves the
        /// question unchanged, but editing an item edits the question's answer.
        /// </summary>
        public ArrayList SelectedAnswers
        {
            get
            {
                var oArrayList = new ArrayList();
                foreach (StdAnswerVO oAnswer in _vo.Answers)
                {
                    if (oAnswer.Selected)
                    {
                        oArrayList.Add(oAnswer);
                    }
                }
                return oArrayList;
            }
        }

        /// <summary>
        /// Parses one question element into a new value object. The id, no, reqanswer and type
        /// attributes must be present, and every Guid or integer attribute must be well formed, or
        /// the call throws. Because _vo is replaced only after every attribute has been read, a
        /// failure leaves the previous values in place. The method returns true whenever it
        /// completes.
        /// </summary>
        public bool loadFromXml(XmlNode pQuestionNode, string pTextLanguage, bool pLoadAnswers)
        {
            XmlNode vQuestionNode = pQuestionNode;
            var vQuestionVO = new StdQuestionVO(new Guid(pQuestionNode.Attributes["id"].Value));
            vQuestionVO.No = int.Parse(vQuestionNode.Attributes["no"].Value);
            // Question text is picked by fallback: first the text element whose lang matches
            // pTextLanguage, then the one marked default='yes', then the first text element. If
            // there is none, Text is left as the new value object had it.
            XmlNode vTextNode = vQuestionNode.SelectSingleNode("text[@lang='" + pTextLanguage + "']");
            if (vTextNode == null)
            {
                vTextNode = vQuestionNode.SelectSingleNode("text[@default='yes']");
            }
            if (vTextNode == null)
            {
                vTextNode = vQuestionNode.SelectSingleNode("text");
            }
            if (vTextNode != null)
            {
                vQuestionVO.Text = vTextNode.InnerText;
            }
            // Only the exact lowercase string yes sets the flag; Yes or true read as false.
            vQuestionVO.IsAnswerRequired = vQuestionNode.Attributes["reqanswer"].Value.Equals("yes");
            vQuestionVO.Type = mapStringToType(vQuestionNode.Attributes["type"].Value.ToLower());
            if (vQuestionNode.Attributes["nextquestion"] != null)
            {
                // The literal end marks the final question in place of an id; any other value must
                // parse as a Guid.
                if (vQuestionNode.Attributes["nextquestion"].Value.ToString().Equals("end"))
                {
                    vQuestionVO.IsFinalQuestion = true;
                }
                else
                {
                    vQuestionVO.NextQuestionId = new Guid(
                        vQuestionNode.Attributes["nextquestion"].Value);
                }
            }
            if (vQuestionNode.Attributes["speckey"] != null)
            {
                vQuestionVO.SpecKey = vQuestionNode.Attributes["speckey"].Value.ToString();
            }
            // Each limit is optional, and an absent one is left untouched on the new value object.
            if (vQuestionNode.Attributes["maxvalue"] != null)
            {
                vQuestionVO.MaxValue = int.Parse(vQuestionNode.Attributes["maxvalue"].Value.ToString());
            }
            if (vQuestionNode.Attributes["minvalue"] != null)
            {
                vQuestionVO.MinValue = int.Parse(vQuestionNode.Attributes["minvalue"].Value.ToString());
            }
            if (vQuestionNode.Attributes["maxcharscnt"] != null)
            {
                vQuestionVO.MaxCharCount = int.Parse(vQuestionNode.Attributes["maxcharscnt"].Value.ToString());
            }
            if (vQuestionNode.Attributes["mincharscnt"] != null)
            {
                vQuestionVO.MinCharCount = int.Parse(vQuestionNode.Attributes["mincharscnt"].Value.ToString());
            }
            if (vQuestionNode.Attributes["shownote"] != null)
            {
                vQuestionVO.ShowNote = vQuestionNode.Attributes["shownote"].Value.Equals("yes");
            }
            // An absent id sets the reference to null explicitly; the same pattern follows for
            // each related item and the group.
            if (vQuestionNode.Attributes["sourcedynflditemid"] == null)
            {
                vQuestionVO.SourceDynFldItem = null;
            }
            else
            {
                vQuestionVO.SourceDynFldItem = new DynFldItemVO(new Guid(
                    vQuestionNode.Attributes["sourcedynflditemid"].Value));
            }
            if (vQuestionNode.Attributes["reldynflditemid"] == null)
            {
                vQuestionVO.RelatedDynFldItem = null;
            }
            else
            {
                vQuestionVO.RelatedDynFldItem = new DynFldItemVO(new Guid(
                    vQuestionNode.Attributes["reldynflditemid"].Value));
            }
                
            if (vQuestionNode.Attributes["reldynflditemid1"] == null)
            {
                vQuestionVO.RelatedDynFldItem1 = null;
            }
            else
            {
                 vQuestionVO.RelatedDynFldItem1 = new DynFldItemVO(new Guid(
                    vQuestionNode.Attributes["reldynflditemid1"].Value));
            }

            if (vQuestionNode.Attributes["reldynflditemid2"] == null)
            {
                vQuestionVO.RelatedDynFldItem2 = null;
            }
            else
            {
                vQuestionVO.RelatedDynFldItem2 = new DynFldItemVO(new Guid(
                    vQuestionNode.Attributes["reldynflditemid2"].Value));
            }

            // Each related item reference is wrapped and ensureLoaded is called on it, whether or
            // not its attribute was present. The wrappers are not kept, so any effect comes from
            // ensureLoaded itself.
            var dynFldItem = new DynFldItemBO(vQuestionVO.RelatedDynFldItem);
            dynFldItem.ensureLoaded();

            var dynFldItem1 = new DynFldItemBO(vQuestionVO.RelatedDynFldItem1);
            dynFldItem1.ensureLoaded();

            var dynFldItem2 = new DynFldItemBO(vQuestionVO.RelatedDynFldItem2);
            dynFldItem2.ensureLoaded();

            if (vQuestionNode.Attributes["reldynfldgroupid"] == null)
            {
                vQuestionVO.RelatedDynFldGroup = null;
            }
            else
            {
                vQuestionVO.RelatedDynFldGroup = new DynFldGroupVO(new Guid(
                    vQuestionNode.Attributes["reldynfldgroupid"].Value));
            }
            // ClmId is nullable, and the attribute is parsed as a Guid only when present.
            // TemplateKey is read here, but neither save method writes it back.
            vQuestionVO.ClmId = (vQuestionNode.Attributes["clmid"] == null) ? null : new Guid(vQuestionNode.Attributes["clmid"].Value);
            vQuestionVO.ClmQuestionId = (vQuestionNode.Attributes["clmquestionid"] == null) ? null : vQuestionNode.Attributes["clmquestionid"].Value;
            vQuestionVO.TemplateKey = (vQuestionNode.Attributes["templatekey"] == null) ? null : vQuestionNode.Attributes["templatekey"].Value;

            // The new value object is installed before the answers are read, so Values, handed to
            // each answer as its Question, already refers to it.
            _vo = vQuestionVO;
            if (pLoadAnswers)
            {
                // Only direct children named answer are loaded, in document order; children such
                // as text are skipped.
                foreach (XmlNode oNode in vQuestionNode.ChildNodes)
                {
                    if (oNode.Name.Equals("answer"))
                    {
                        // The answer is linked to its parent question before it parses its own
                        // node.
                        var oAnswer = new StdAnswerBO();
                        oAnswer.Values.Question = Values;
                        oAnswer.loadFromXml(oNode, pTextLanguage);
                        _vo.Answers.Add(oAnswer.Values);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Writes this question as attributes and child elements of the given element, which must
        /// belong to a document. It then appends one answer element for every entry in Answers,
        /// selected or not. It differs from saveToXml in five ways: it puts a lang attribute on the
        /// text element, writes dates as date, falls back to text for unlisted types, and writes
        /// neither note nor the clm attributes.
        /// </summary>
        public void saveToXmlWithAllAnswers(XmlNode pQuestionNode)
        {
            XmlDocument doc = pQuestionNode.OwnerDocument;
            XmlAttribute attr = doc.CreateAttribute("id");
            attr.Value = _vo.Id.ToString();
            pQuestionNode.Attributes.Append(attr);
            attr = doc.CreateAttribute("no");
            attr.Value = _vo.No.ToString();
            pQuestionNode.Attributes.Append(attr);
            attr = doc.CreateAttribute("reqanswer");
            attr.Value = _vo.IsAnswerRequired ? "yes" : "no";
            pQuestionNode.Attributes.Append(attr);
            attr = doc.CreateAttribute("type");
            // Each type name written here is one that mapStringToType reads back to the same type;
            // any other type is saved as text.
            if (_vo.Type.Equals(StdQuestionVO.StdQuestionType.List))
            {
                attr.Value = "list";
            }
            else if (_vo.Type.Equals(StdQuestionVO.StdQuestionType.CheckList))
            {
                attr.Value = "checklist";
            }
            else if (_vo.Type.Equals(StdQuestionVO.StdQuestionType.SortingList))
            {
                attr.Value = "sortinglist";
            }
            else if (_vo.Type.Equals(StdQuestionVO.StdQuestionType.WholeNumber))
            {
                attr.Value = "wholenumber";
            }
            else if (_vo.Type.Equals(StdQuestionVO.StdQuestionType.DecimalNumber))
            {
                attr.Value = "decimalnumber";
            }
            else if (_vo.Type.Equals(StdQuestionVO.StdQuestionType.ListView))
            {
                attr.Value = "listview";
            }
            else if (_vo.Type.Equals(StdQuestionVO.StdQuestionType.Text))
            {
                attr.Value = "text";
            }
            else if (_vo.Type.Equals(StdQuestionVO.StdQuestionType.Date))
            {
                attr.Value = "date";
            }
            else if (_vo.Type.Equals(StdQuestionVO.StdQuestionType.CLM))
            {
                attr.Value = "clm";
            }
            else
            {
                attr.Value = "text";
            }
            pQuestionNode.Attributes.Append(attr);
            // A final question is written as nextquestion="end" even if it also has a target id.
            // When neither applies no attribute is written, which loadFromXml reads as not final
            // and with no target.
            if (_vo.IsFinalQuestion || !_vo.NextQuestionId.Equals(Guid.Empty))
            {
                attr = doc.CreateAttribute("nextquestion");
                attr.Value = _vo.IsFinalQuestion ? "end" : _vo.NextQuestionId.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            if (!_vo.SpecKey.Equals(""))
            {
                attr = doc.CreateAttribute("speckey");
                attr.Value = _vo.SpecKey;
                pQuestionNode.Attributes.Append(attr);
            }
            // int.MinValue and int.MaxValue act as unset markers for the limits. For example, a
            // MaxValue of 100 is written as maxvalue="100", while a MaxValue of int.MaxValue
            // writes nothing.
            if (_vo.MinValue != int.MinValue)
            {
                attr = doc.CreateAttribute("minvalue");
                attr.Value = _vo.MinValue.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            if (_vo.MaxValue != int.MaxValue)
            {
                attr = doc.CreateAttribute("maxvalue");
                attr.Value = _vo.MaxValue.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            if (_vo.MinCharCount != int.MinValue)
            {
                attr = doc.CreateAttribute("mincharscnt");
                attr.Value = _vo.MinCharCount.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            if (_vo.MaxCharCount != int.MaxValue)
            {
                attr = doc.CreateAttribute("maxcharscnt");
                attr.Value = _vo.MaxCharCount.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            // shownote is always written, so a reload restores false as well as true.
            attr = doc.CreateAttribute("shownote");
            attr.Value = _vo.ShowNote ? "yes" : "no";
            pQuestionNode.Attributes.Append(attr);
            if (_vo.SourceDynFldItem != null)
            {
                attr = doc.CreateAttribute("sourcedynflditemid");
                attr.Value = _vo.SourceDynFldItem.Id.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            if (_vo.RelatedDynFldItem != null)
            {
                attr = doc.CreateAttribute("reldynflditemid");
                attr.Value = _vo.RelatedDynFldItem.Id.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            if (_vo.RelatedDynFldItem1 != null)
            {
                attr = doc.CreateAttribute("reldynflditemid1");
                attr.Value = _vo.RelatedDynFldItem1.Id.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            if (_vo.RelatedDynFldItem2 != null)
            {
                attr = doc.CreateAttribute("reldynflditemid2");
                attr.Value = _vo.RelatedDynFldItem2.Id.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            
            // The text goes in a CDATA section, so markup characters in it stay as text. The lang
            // attribute lets loadFromXml's language lookup find it again.
            XmlNode vTextNode = doc.CreateNode(XmlNodeType.Element, "text", "");
            attr = doc.CreateAttribute("lang");
            attr.Value = _vo.Lang;
            vTextNode.Attributes.Append(attr);
            XmlNode vCDataNode = doc.CreateNode(XmlNodeType.CDATA, "", "");
            vCDataNode.Value = _vo.Text;
            vTextNode.AppendChild(vCDataNode);
            pQuestionNode.AppendChild(vTextNode);
            // Each answer's Question is pointed back at this question's value object before the
            // answer is written.
            foreach (StdAnswerVO oAnswerVO in _vo.Answers)
            {
                XmlNode oAnswerNode;
                oAnswerVO.Question = Values;
                oAnswerNode = doc.CreateNode(XmlNodeType.Element, "answer", "");
                var oAnswerBO = new StdAnswerBO(oAnswerVO);
                oAnswerBO.saveToXml(oAnswerNode);
                pQuestionNode.AppendChild(oAnswerNode);
            }
        }

        /*This will saving the Selected Answer of all Question Types*/
        public void saveToXml(XmlNode pQuestionNode, bool pSaveSelectedAnswer)
        {
            // Writes the same core attributes as saveToXmlWithAllAnswers, plus note and the clm
            // ids. It writes only the chosen answers, and only when pSaveSelectedAnswer is true
            // and the question counts as answered.
            XmlDocument doc = pQuestionNode.OwnerDocument;
            XmlAttribute attr = doc.CreateAttribute("id");
            attr.Value = _vo.Id.ToString();
            pQuestionNode.Attributes.Append(attr);
            attr = doc.CreateAttribute("no");
            attr.Value = _vo.No.ToString();
            pQuestionNode.Attributes.Append(attr);
            attr = doc.CreateAttribute("reqanswer");
            attr.Value = _vo.IsAnswerRequired ? "yes" : "no";
            pQuestionNode.Attributes.Append(attr);
            attr = doc.CreateAttribute("type");
            // Dates are written as datetime here, and mapStringToType reads both date and datetime
            // as Date. There is no fallback branch, so a type outside this list is appended with
            // an empty value, which loadFromXml maps to Text.
            if (_vo.Type.Equals(StdQuestionVO.StdQuestionType.List))
            {
                attr.Value = "list";
            }
            else if (_vo.Type.Equals(StdQuestionVO.StdQuestionType.CheckList))
            {
                attr.Value = "checklist";
            }
            else if (_vo.Type.Equals(StdQuestionVO.StdQuestionType.SortingList))
            {
                attr.Value = "sortinglist";
            }
            else if (_vo.Type.Equals(StdQuestionVO.StdQuestionType.WholeNumber))
            {
                attr.Value = "wholenumber";
            }
            else if (_vo.Type.Equals(StdQuestionVO.StdQuestionType.DecimalNumber))
            {
                attr.Value = "decimalnumber";
            }
            else if (_vo.Type.Equals(StdQuestionVO.StdQuestionType.ListView))
            {
                attr.Value = "listview";
            }
            else if (_vo.Type.Equals(StdQuestionVO.StdQuestionType.Date))
            {
                attr.Value = "datetime";
            }
            else if (_vo.Type.Equals(StdQuestionVO.StdQuestionType.Text))
            {
                attr.Value = "text";
            }
            else if (_vo.Type.Equals(StdQuestionVO.StdQuestionType.CLM))
            {
                attr.Value = "clm";
            }

            pQuestionNode.Attributes.Append(attr);
            if (_vo.IsFinalQuestion || !_vo.NextQuestionId.Equals(Guid.Empty))
            {
                attr = doc.CreateAttribute("nextquestion");
                attr.Value = _vo.IsFinalQuestion ? "end" : _vo.NextQuestionId.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            if (!_vo.SpecKey.Equals(""))
            {
                attr = doc.CreateAttribute("speckey");
                attr.Value = _vo.SpecKey;
                pQuestionNode.Attributes.Append(attr);
            }
            if (_vo.MinValue != int.MinValue)
            {
                attr = doc.CreateAttribute("minvalue");
                attr.Value = _vo.MinValue.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            if (_vo.MaxValue != int.MaxValue)
            {
                attr = doc.CreateAttribute("maxvalue");
                attr.Value = _vo.MaxValue.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            if (_vo.MinCharCount != int.MinValue)
            {
                attr = doc.CreateAttribute("mincharscnt");
                attr.Value = _vo.MinCharCount.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            if (_vo.MaxCharCount != int.MaxValue)
            {
                attr = doc.CreateAttribute("maxcharscnt");
                attr.Value = _vo.MaxCharCount.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            attr = doc.CreateAttribute("shownote");
            attr.Value = _vo.ShowNote ? "yes" : "no";
            pQuestionNode.Attributes.Append(attr);
            //Applied to all questions, not only LIST type
            if (!_vo.Note.Equals(""))
            {
                attr = doc.CreateAttribute("note");
                attr.Value = _vo.Note;
                pQuestionNode.Attributes.Append(attr);
            }
            if (_vo.SourceDynFldItem != null)
            {
                attr = doc.CreateAttribute("sourcedynflditemid");
                attr.Value = _vo.SourceDynFldItem.Id.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            if (_vo.RelatedDynFldItem != null)
            {
                attr = doc.CreateAttribute("reldynflditemid");
                attr.Value = _vo.RelatedDynFldItem.Id.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            if (_vo.RelatedDynFldItem1 != null)
            {
                attr = doc.CreateAttribute("reldynflditemid1");
                attr.Value = _vo.RelatedDynFldItem1.Id.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            if (_vo.RelatedDynFldItem2 != null)
            {
                attr = doc.CreateAttribute("reldynflditemid2");
                attr.Value = _vo.RelatedDynFldItem2.Id.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            // ClmId is written only when it has a value; clmquestionid is skipped when null or
            // empty.
            if (_vo.ClmId.HasValue)
            {
                attr = doc.CreateAttribute("clmid");
                attr.Value = _vo.ClmId.Value.ToString();
                pQuestionNode.Attributes.Append(attr);
            }
            if (!string.IsNullOrEmpty(_vo.ClmQuestionId))
            {
                attr = doc.CreateAttribute("clmquestionid");
                attr.Value = _vo.ClmQuestionId;
                pQuestionNode.Attributes.Append(attr);
            }

            // This text element has no lang attribute, so on reload the language and default
            // lookups miss and loadFromXml takes the first text element.
            XmlNode vTextNode = doc.CreateNode(XmlNodeType.Element, "text", "");
            XmlNode vCDataNode = doc.CreateNode(XmlNodeType.CDATA, "", "");
            vCDataNode.Value = _vo.Text;
            vTextNode.AppendChild(vCDataNode);
            pQuestionNode.AppendChild(vTextNode);


            if ((pSaveSelectedAnswer) && IsAnswered)
            {
                XmlNode oAnswerNode;
                // Multi-choice types write every Selected entry from Answers; other types write
                // the single stored SelectedAnswer.
                if ((_vo.Type == StdQuestionVO.StdQuestionType.CheckList) || (_vo.Type == StdQuestionVO.StdQuestionType.SortingList))
                {
                    foreach (StdAnswerVO oAnswerVO in SelectedAnswers)
                    {
                        oAnswerVO.Question = Values;
                        oAnswerNode = doc.CreateNode(XmlNodeType.Element, "answer", "");
                        var oAnswerBO = new StdAnswerBO(oAnswerVO);
                        oAnswerBO.saveToXml(oAnswerNode);
                        pQuestionNode.AppendChild(oAnswerNode);
                    }
                }
                else
                {
                   
                    _vo.SelectedAnswer.Question = Values;
                    oAnswerNode = doc.CreateNode(XmlNodeType.Element, "answer", "");
                    var oAnswerBO = new StdAnswerBO(_vo.SelectedAnswer);
                    oAnswerBO.saveToXml(oAnswerNode);
                    pQuestionNode.AppendChild(oAnswerNode);
                }
            }
        }

        /// <summary>
        /// Returns the first answer whose isValueEqual test matches pValue, or null when none does.
        /// </summary>
        public StdAnswerVO getAnswerByValue(bool pValue)
        {
            foreach (StdAnswerVO oAnswer in _vo.Answers)
            {
                if (new StdAnswerBO(oAnswer).isValueEqual(pValue))
                {
                    return oAnswer;
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search by id that returns the first match, or null.
        /// </summary>
        public StdAnswerVO getAnswer(Guid pAnswerId)
        {
            foreach (StdAnswerVO oAnswer in _vo.Answers)
            {
                if (oAnswer.Id.Equals(pAnswerId))
                {
                    return oAnswer;
                }
            }
            return null;
        }

        /// <summary>
        /// Answers outside a unique group are always offered. An answer inside a unique group is
        /// dropped if any answered question in pQuestions has chosen an answer from the same group.
        /// For example, with answers A in group G and B in no group, and another question already
        /// answered with an answer in G, only B is returned. pQuestions must hold StdQuestionBO
        /// items. If it includes this question, its own choice also hides its group.
        /// </summary>
        public ArrayList getAvailableAnswers(ArrayList pQuestions)
        {
            var oArrayList = new ArrayList();
            foreach (StdAnswerVO oAnswerVO in _vo.Answers)
            {
                var oAnswerBO = new StdAnswerBO(oAnswerVO);
                if (oAnswerBO.IsInUniqueGroup)
                {
                    oArrayList.Add(oAnswerVO);
                    foreach (StdQuestionBO vQuestionVO in pQuestions)
                    {
                        if (vQuestionVO.IsAnswered && vQuestionVO.SelectedAnswer.IsInUniqueGroup)
                        {
                            var uniqGroupId = vQuestionVO.SelectedAnswer.Values.UniqueGroupId;
                            if (uniqGroupId.Equals(oAnswerVO.UniqueGroupId))
                            {
                                oArrayList.Remove(oAnswerVO);
                                // One match is enough to drop the answer, so the remaining
                                // questions are not checked.
                                break;
                            }
                        }
                    }
                }
                else
                {
                    oArrayList.Add(oAnswerVO);
                }
            }
            return oArrayList;
        }

        /// <summary>
        /// Assigns the answer and returns true, unless SelectedAnswer compares equal to pAnswer, in
        /// which case it returns false and changes nothing.
        /// </summary>
        public bool setAnswer(StdAnswerBO pAnswer)
        {
            if (SelectedAnswer != pAnswer)
            {
                SelectedAnswer = pAnswer;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The result reports only whether setValue accepted pValue for this question's type;
        /// whether the selection changed is discarded.
        /// </summary>
        public bool setAnswer(StdAnswerBO pAnswer, object pValue)
        {
            setAnswer(pAnswer);
            return pAnswer.setValue(Values.Type, pValue);
        }

        /// <summary>
        /// Clears the Selected flag on every answer, which is what the multi-choice types read as
        /// their choice. The single SelectedAnswer is left as it is.
        /// </summary>
        public void resetSelectedAnswers()
        {
            foreach (StdAnswerVO vAnswer in _vo.Answers)
            {
                vAnswer.Selected = false;
            }
        }

        /// <summary>
        /// Builds display text for the chosen answers. Multi-choice answers are joined with "; ",
        /// for example A; B; C, and sorting lists use ascending Sorder rather than list order.
        /// Dates are parsed again and shown in the current culture's short date format. Other types
        /// show the selected answer's Text. The result is an empty string when nothing applies.
        /// </summary>
        public string getSelectedAnswerText()
        {
            var str = "";
            switch (_vo.Type)
            {
                case StdQuestionVO.StdQuestionType.CheckList:
                    foreach (StdAnswerVO vAnswerVO in SelectedAnswers)
                    {
                        // The separator is added only once str is non-empty, so there is no
                        // leading "; ". A first answer with empty text also leaves out the
                        // separator before the next one.
                        str = str + (str.Equals("") ? "" : "; ") + vAnswerVO.Text;
                    }
                    break;
                case StdQuestionVO.StdQuestionType.SortingList: // added selectedAnswers ordered by SortOrder
                    foreach (StdAnswerVO vAnswerVO in SelectedAnswers.Cast<StdAnswerVO>().OrderBy(x => x.Sorder))
                    {
                        str = str + (str.Equals("") ? "" : "; ") + vAnswerVO.Text;
                    }
                    break;
                case StdQuestionVO.StdQuestionType.Date:
                    if (this.SelectedAnswer != null 
                            && this.SelectedAnswer.Values != null 
                            && this.SelectedAnswer.Values.Value != null)
                    {
                        DateTime dateHolder;                        
                        // A stored value that does not parse as a date yields an empty string
                        // rather than the raw value.
                        if (DateTime.TryParse(this.SelectedAnswer.Values.Value.ToString(), out dateHolder))
                        {
                            str = dateHolder.ToShortDateString();
                        }
                        else
                        {
                            str = "";
                        }
                    }        
                    break;
                default:
                    if (SelectedAnswer != null)
                    {
                        str = SelectedAnswer.Values.Text;
                    }
                    break;
            }
            return str;
        }

        /// <summary>
        /// Joins note texts the same way as getSelectedAnswerText, but for sorting lists the notes
        /// stay in Answers order, not Sorder.
        /// </summary>
        public string getSelectedAnswerNoteText()
        {
            var str = "";
            if ((_vo.Type == StdQuestionVO.StdQuestionType.CheckList) || (_vo.Type == StdQuestionVO.StdQuestionType.SortingList))
            {
                foreach (StdAnswerVO oAnswerVO in SelectedAnswers)
                {
                    str = str + (str.Equals("") ? "" : "; ") + oAnswerVO.NoteText;
                }
            }
            else if (SelectedAnswer != null)
            {
                str = SelectedAnswer.Values.NoteText;
            }
            return str;
        }

        /// <summary>
        /// Returns the related item's stored value for pOwner as a string. It returns an empty
        /// string when the question has no related item or no value is found. pOwner is
        /// dereferenced only when a related item exists.
        /// </summary>
        public string getDefaultAnswerValue(IValueObject pOwner)
        {
            if (!HasRelatedDynField)
            {
                return "";
            }
            DynFldItemVO.ItemValue oItemVal = DynFldItemBO.findValue(Values.RelatedDynFldItem.Id, pOwner.Id);
            if (oItemVal != null)
            {
                return oItemVal.Value.ToString();
            }
            return "";
        }

        /// <summary>
        /// Reads the type attribute without regard to case. Besides the written names it accepts
        /// yes/no as Text, numeric as WholeNumber, and both date and datetime as Date, so output
        /// from either save method reads back. Any unknown or empty string becomes Text.
        /// </summary>
        private StdQuestionVO.StdQuestionType mapStringToType(string pQuestionTypeString)
        {
            switch (pQuestionTypeString.ToLower())
            {
                case "list":
                    return StdQuestionVO.StdQuestionType.List;
                case "checklist":
                    return StdQuestionVO.StdQuestionType.CheckList;
                case "sortinglist":
                    return StdQuestionVO.StdQuestionType.SortingList;
                case "yes/no":
                    return StdQuestionVO.StdQuestionType.Text;
                case "numeric":
                    return StdQuestionVO.StdQuestionType.WholeNumber;
                case "wholenumber":
                    return StdQuestionVO.StdQuestionType.WholeNumber;
                case "decimalnumber":
                    return StdQuestionVO.StdQuestionType.DecimalNumber;
                case "text":
                    return StdQuestionVO.StdQuestionType.Text;
                case "listview":
                    return StdQuestionVO.StdQuestionType.ListView;
                case "date":
                    return StdQuestionVO.StdQuestionType.Date;
                case "datetime":
                    return StdQuestionVO.StdQuestionType.Date;
				case "clm":
                    return StdQuestionVO.StdQuestionType.CLM;
                default:
                    return StdQuestionVO.StdQuestionType.Text;
            }
        }

    }
}
