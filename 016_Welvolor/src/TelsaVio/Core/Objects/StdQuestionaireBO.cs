/*
 * Holds one questionnaire definition that is parsed from its XML data, and drives the answering of
 * it. Questions are kept in the order their nodes appear in the XML, but they are walked as a
 * chain through each question's NextQuestionId, starting at the first stored one. The definition
 * is persisted through StdQuestionaireDO. Answers go through a StdQnrResultBO: GenerateXML writes
 * them as call-report XML, and loadAnswersFromResult reads them back when Result is assigned. The
 * definition must be found or loaded before navigating, answering or generating XML, because these
 * read the question and list collections that load fills. Selection changes and answer changes
 * raise events, and a move past the last question raises its own event instead of moving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using Welvolor.Common.Utils;
using Welvolor.Dalnetix.Common;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;


namespace TelsaVio.Core.Objects
{
  public class StdQuestionaireBO : IBusinessObject
  {

    #region Field variables
    /// <summary>
    /// Definition values. find and load read its XmlData, and find(Guid) puts in a new instance,
    /// which drops the earlier values.
    /// </summary>
    StdQuestionaireVO _vo = new StdQuestionaireVO();
    /// <summary>
    /// Questions in the order of their XML nodes. The first entry starts every chain walk, and
    /// getPreviousQuestion looks only at entries stored before the given question.
    /// </summary>
    ArrayList _questions;
    /// <summary>
    /// Current question for stepping. load sets it to the first stored question.
    /// </summary>
    StdQuestionBO _selQuestion;
    /// <summary>
    /// Result from which this definition is filled, and into which its answers and attachments are
    /// saved.
    /// </summary>
    StdQnrResultBO _result = new StdQnrResultBO();
    /// <summary>
    /// Groups of list items. It stays null until a load finds a lists node, and a load with no
    /// lists node leaves it as it was.
    /// </summary>
    ArrayList _lists;
    #endregion

    #region Event messages
    public class CurrentQuestionChangedEventArgs : EventArgs
    {
      public CurrentQuestionChangedEventArgs() { }
    }
    public delegate void CurrentQuestionChangedEventHandler(object sender, CurrentQuestionChangedEventArgs e);
    public event StdQuestionaireBO.CurrentQuestionChangedEventHandler OnCurrentQuestionChangedMessageHandler;
    /// <summary>
    /// Raised by the SelectedQuestion setter only when the selection changes to a different
    /// reference.
    /// </summary>
    protected void OnCurrentQuestionChanged(StdQuestionaireBO.CurrentQuestionChangedEventArgs e)
    {
      if (this.OnCurrentQuestionChangedMessageHandler != null)
        this.OnCurrentQuestionChangedMessageHandler(this, e);
    }

    public class CurrentQuestionAnswerChangedEventArgs : EventArgs
    {
      public CurrentQuestionAnswerChangedEventArgs() { }
    }
    public delegate void CurrentQuestionAnswerChangedEventHandler(object sender, CurrentQuestionAnswerChangedEventArgs e);
    public event StdQuestionaireBO.CurrentQuestionAnswerChangedEventHandler OnCurrentQuestionAnswerChangedMessageHandler;
    /// <summary>
    /// Raised by the answer-setting methods only when the question reports that its answer changed.
    /// </summary>
    protected void OnCurrentQuestionAnswerChanged(StdQuestionaireBO.CurrentQuestionAnswerChangedEventArgs e)
    {
      if (this.OnCurrentQuestionAnswerChangedMessageHandler != null)
        this.OnCurrentQuestionAnswerChangedMessageHandler(this, e);
    }

    public class MoveOverLastRequestedEventArgs : EventArgs
    {
      public MoveOverLastRequestedEventArgs()
      {
      }
    }
    public delegate void MoveOverLastRequestedEventHandler(object sender, MoveOverLastRequestedEventArgs e);
    public event StdQuestionaireBO.MoveOverLastRequestedEventHandler OnMoveOverLastRequestedMessageHandler;
    /// <summary>
    /// Raised by moveToNextQuestion instead of moving when the selected question has no next
    /// question, so a listener can react to stepping past the end.
    /// </summary>
    protected void OnMoveOverLastRequested(StdQuestionaireBO.MoveOverLastRequestedEventArgs e)
    {
      if (this.OnMoveOverLastRequestedMessageHandler != null)
        this.OnMoveOverLastRequestedMessageHandler(this, e);
    }

    public class ClmFinishedEventArgs : EventArgs
    {
      public ClmFinishedEventArgs()
      {
        
      }
    }
    public delegate void ClmFinishedEventHandler(object sender, ClmFinishedEventArgs e);
    public event ClmFinishedEventHandler OnClmFinishedMessageHandler;
    /// <summary>
    /// Unlike the other raisers, this one is public, so code outside the class can raise the event.
    /// </summary>
    public void OnClmFinishedChanged(ClmFinishedEventArgs e)
    {
      if (this.OnClmFinishedMessageHandler != null)
      {
        this.OnClmFinishedMessageHandler(this, e);
      }
    }
    #endregion

    #region Enums
    /// <summary>
    /// Flag values are Undefined 0, None 2, NotCompletelyAnswered 4 and AlreadyClosed 64.
    /// getCantCloseReasons ORs them, and it sets None only when no other flag is set.
    /// </summary>
    [Flags]
    public enum CantBeClosedReasons : byte
    {
      Undefined = 0,
      None = (1 << 1),
      NotCompletelyAnswered = (1 << 2),
      AlreadyClosed = (1 << 6),
    }

    /// <summary>
    /// getSuggestedNextAction picks one of these from the state of the result and how complete the
    /// questionnaire is.
    /// </summary>
    public enum SuggestedNextAction : byte
    {
      Undefined,
      None,
      AnswerQuestions,
      EnterAdditionalInfo,
      EnterComments,
      PlanNextActivity,
      Close,
      CopyInto,
    }

    /// <summary>
    /// HasSpecialKey matches these against a question's SpecKey text of the same name. None matches
    /// nothing.
    /// </summary>
    public enum ListSpecKey : byte
    {
      None = 0,
      PersonsForInstitution = 1,
      RepsForManager = 2,
      DepartmentsForInstitution = 3,
    };
    #endregion

    #region Constructors
    public StdQuestionaireBO()
    {
    }

    /// <summary>
    /// A null value object is replaced by an empty one, so Values is not null right after
    /// construction.
    /// </summary>
    public StdQuestionaireBO(StdQuestionaireVO pVO)
    {
      _vo = pVO ?? new StdQuestionaireVO();
    }
    #endregion

    #region Public interface

    #region Properties

    /// <summary>
    /// Setting this replaces the definition without reloading questions or lists.
    /// </summary>
    public StdQuestionaireVO Values
    {
      get { return _vo; }
      set { _vo = value; }
    }

    public IValueObject ValuesVO
    {
      get { return _vo; }
    }

    public ArrayList Questions
    {
      get { return _questions; }
      set { _questions = value; }
    }

    /// <summary>
    /// Setting a different question raises CurrentQuestionChanged. Setting the same reference again
    /// does nothing.
    /// </summary>
    public StdQuestionBO SelectedQuestion
    {
      get { return _selQuestion; }
      set
      {
        if (_selQuestion != value)
        {
          _selQuestion = value;
          OnCurrentQuestionChanged(new CurrentQuestionChangedEventArgs());
        }
      }
    }

    public ArrayList Lists
    {
      get { return _lists; }
      set { _lists = value; }
    }

    /// <summary>
    /// Assigning a result at once loads it and the definition, then copies its answers, list values
    /// and attachments onto this questionnaire through loadAnswersFromResult.
    /// </summary>
    public StdQnrResultBO Result
    {
      get { return _result; }
      set
      {
        _result = value;
        loadAnswersFromResult();
      }
    }

    /// <summary>
    /// Walks the chain from the first stored question and returns false at the first required
    /// question that is unanswered. Optional unanswered questions are passed over.
    /// </summary>
    public bool AreQuestionsAnswered
    {
      get
      {
        StdQuestionBO q = (StdQuestionBO)_questions[0];
        while (q != null)
        {
          if ((!q.IsAnswered) && q.Values.IsAnswerRequired)
            return false;
          q = getNextQuestion(q);
        }
        return true;
      }
    }

    /// <summary>
    /// True when no earlier stored question points to the selected one, as getPreviousQuestion
    /// decides. False when nothing is selected.
    /// </summary>
    public bool IsOnFirstQuestion
    {
      get
      {
        if (_selQuestion == null) return false;
        return (getPreviousQuestion() == null);
      }
    }

    /// <summary>
    /// Uses the selected question's own HasNextQuestion flag rather than looking up its next id.
    /// </summary>
    public bool IsOnLastQuestion
    {
      get
      {
        if (_selQuestion == null) return false;
        return (_selQuestion.HasNextQuestion == false);
      }
    }

    /// <summary>
    /// Blocks the move only when non-answered questions are not allowed, the selected question is
    /// required and it is unanswered. AllowNonAnsweredQuestions comes from the
    /// overrideanswerrequired attribute that load reads.
    /// </summary>
    public bool CanMoveToNextQuestion
    {
      get
      {
        if (SelectedQuestion == null) return false;
        if (!_vo.AllowNonAnsweredQuestions && SelectedQuestion.Values.IsAnswerRequired && !SelectedQuestion.IsAnswered) return false;
        return true;
      }
    }

    /// <summary>
    /// True once at least one group has an item with a value.
    /// </summary>
    public bool AreListsEntered
    {
      get
      {
        return (getGroupsWithValues().Count > 0);
      }
    }

    /// <summary>
    /// Compares the whole flag value with None, which getCantCloseReasons returns only when no
    /// blocking flag is set.
    /// </summary>
    public bool CanBeClosed
    {
      get
      {
        return (getCantCloseReasons().Equals(CantBeClosedReasons.None));
      }
    }

    public bool IsResultClosed
    {
      get { return _result.Values.IsClosed; }
    }
    #endregion

    #region Operations
    public bool ensureLoaded()
    {
      return ensureLoaded(false);
    }

    /// <summary>
    /// Returns false for a new definition without touching storage, and true at once for one that
    /// is already loaded. Otherwise find reads and parses it, and pLoadResult also loads the
    /// result. The result is not loaded when the definition was already loaded.
    /// </summary>
    public bool ensureLoaded(bool pLoadResult)
    {
      if (_vo.IsNew)
        return false;
      if (!_vo.IsLoaded)
      {
        if (find())
        {
          if (pLoadResult)
            Result.ensureLoaded();
          return true;
        }
        else
          return false;
      }
      return true;
    }

    /// <summary>
    /// Fills _vo from storage and parses it with load(false), so no question gets a default answer.
    /// </summary>
    public bool find()
    {
      if (StdQuestionaireDO.Instance.find(_vo))
      {
        load(false);
        return true;
      }
      return false;
    }

    public bool find(Guid pId)
    {
      _vo = new StdQuestionaireVO(pId);
      return this.find();
    }

    /// <summary>
    /// Reads the stored values but skips load, so Questions and Lists keep whatever they held
    /// before.
    /// </summary>
    public bool findWithoutLoad(Guid pId)
    {
      _vo = new StdQuestionaireVO(pId);
      return StdQuestionaireDO.Instance.find(_vo);
    }

    /// <summary>
    /// Passes _vo as it stands. Edits to questions and lists reach _vo.XmlData only through
    /// save2Xml.
    /// </summary>
    public bool save(UserVO pChangeUser)
    {
      return StdQuestionaireDO.Instance.save(_vo, pChangeUser);
    }

    /// <summary>
    /// Order matters: the answer check runs before the last-question check. So a required,
    /// unanswered last question returns false without raising MoveOverLastRequested.
    /// </summary>
    public bool moveToNextQuestion()
    {
      if (!CanMoveToNextQuestion)
        return false;
      if (IsOnLastQuestion)
      {
        OnMoveOverLastRequested(new MoveOverLastRequestedEventArgs());
        return false;
      }
      SelectedQuestion = getNextQuestion();
      return true;
    }

    /// <summary>
    /// With nothing selected, this returns true and leaves the selection null, because
    /// getPreviousQuestion(null) gives null.
    /// </summary>
    public bool moveToPreviousQuestion()
    {
      if (IsOnFirstQuestion) return false;
      SelectedQuestion = getPreviousQuestion();
      return true;
    }

    /// <summary>
    /// Linear search by id in storage order. The first match wins.
    /// </summary>
    public StdQuestionBO getQuestion(Guid pId)
    {
      if (_questions == null)
        return null;
      for (int i = 0; i < _questions.Count; i++)
      {
        if (((StdQuestionBO)_questions[i]).Values.Id.Equals(pId))
          return (StdQuestionBO)_questions[i];
      }
      return null;
    }

    public StdQuestionBO getPreviousQuestion()
    {
      return getPreviousQuestion(_selQuestion);
    }

    /// <summary>
    /// Scans storage order for a question whose NextQuestionId is the given id, and stops with null
    /// on reaching the given question, so only earlier stored questions count. With storage A, B, C
    /// and B pointing to C, the call for C returns B. The call for A returns null because A itself
    /// is reached first.
    /// </summary>
    public StdQuestionBO getPreviousQuestion(StdQuestionBO pQuestion)
    {

      if ((pQuestion == null) || (_questions == null) || (_questions.Count == 0))
        return null;
      for (int i = 0; i < _questions.Count; i++)
      {
        if (((StdQuestionBO)_questions[i]).NextQuestionId.Equals(pQuestion.Values.Id))
          return (StdQuestionBO)_questions[i];
        if (_questions[i] == pQuestion)
          return null;
      }
      return null;
    }

    public StdQuestionBO getNextQuestion()
    {
      return getNextQuestion(_selQuestion);
    }

    /// <summary>
    /// An empty next id ends the chain. A next id with no matching question also gives null,
    /// through getQuestion.
    /// </summary>
    public StdQuestionBO getNextQuestion(StdQuestionBO pQuestion)
    {

      if ((pQuestion == null) || (pQuestion.NextQuestionId == Guid.Empty) || (_questions == null) || (_questions.Count == 0))
        return null;
      return getQuestion(pQuestion.NextQuestionId);
    }

    /// <summary>
    /// Follows the chain, stops at the first required unanswered question and keeps the last
    /// answered one before it. Take answered Q1, optional unanswered Q2, answered Q3, required
    /// unanswered Q4 and answered Q5: the result is Q3. With no answered question it is null.
    /// </summary>
    public StdQuestionBO getLastAnsweredQuestion()
    {
      ArrayList l = getQuestionsSequence();
      StdQuestionBO lastAns = null;
      foreach (StdQuestionBO question in l)
      {
        if (!question.IsAnswered && question.Values.IsAnswerRequired)
          break;
        if (question.IsAnswered)
          lastAns = question;
      }
      return lastAns;
    }

    /// <summary>
    /// Selects the first stored question, which the chain walks treat as the start.
    /// </summary>
    public bool moveToFirstQuestion()
    {
      if (_questions == null || _questions.Count == 0) return false;
      SelectedQuestion = (StdQuestionBO)_questions[0];
      return true;
    }

    /// <summary>
    /// Starts at the first stored question and adds each next question by id until one has no next
    /// question. A definition that cannot be loaded gives an empty list.
    /// </summary>
    public ArrayList getQuestionsSequence()
    {
      ArrayList l = new ArrayList();
      if (!ensureLoaded())
        return l;
      StdQuestionBO q = (StdQuestionBO)_questions[0];
      l.Add(q);
      while (q.HasNextQuestion)
      {
        q = getQuestion(q.NextQuestionId);
        l.Add(q);
      }
      return l;
    }

    public ArrayList getPreceedingQuestions(StdQuestionBO pQuestion)
    {
      return getPreceedingQuestions(pQuestion, false);
    }

    /// <summary>
    /// Collects the chain from the first question up to the given one, which is matched by id,
    /// leaving that one out. For chain A, B, C and question C the list is A, B, or A, B, C with
    /// pIncludePassedQuestion. For A it is empty, or just A. A question that is not on the chain
    /// yields the whole chain.
    /// </summary>
    public ArrayList getPreceedingQuestions(StdQuestionBO pQuestion, bool pIncludePassedQuestion)
    {
      ArrayList l = new ArrayList();

      if ((pQuestion == null) || !ensureLoaded())
        return l;

      StdQuestionBO q = (StdQuestionBO)_questions[0];

      if (!q.Values.Id.Equals(pQuestion.Values.Id))
      {
        l.Add(q);
        while (q.HasNextQuestion && !(q.NextQuestionId.Equals(pQuestion.Values.Id)))
        {
          q = getQuestion(q.NextQuestionId);
          l.Add(q);
        }
      }
      if (pIncludePassedQuestion)
        l.Add(pQuestion);
      return l;
    }

    /// <summary>
    /// Builds a two-table copy of the lists for editing, with the tables related by grpId.
    /// updateListsFromDataSet reads the edited Items table back.
    /// </summary>
    public DataSet getListsDataSet()
    {
      DataSet ds = new DataSet("Lists");

      DataTable dtGroups = new DataTable("Groups");
      dtGroups.Columns.Add("grpId", typeof(Guid));
      dtGroups.Columns.Add("grpName", typeof(string));

      DataTable dtItems = new DataTable("Items");
      dtItems.Columns.Add("itemId", typeof(Guid));
      dtItems.Columns.Add("grpId", typeof(Guid));
      dtItems.Columns.Add("itemName", typeof(string));
      dtItems.Columns.Add("itemQty", typeof(int));

      ds.Tables.Add(dtGroups);
      ds.Tables.Add(dtItems);

      // With default constraints, the relation makes grpId unique in Groups. A second group with
      // the same id makes its Rows.Add throw, and every item row must name an existing group.
      DataRelation rel = new DataRelation("GroupItem", dtGroups.Columns["grpId"], dtItems.Columns["grpId"]);
      ds.Relations.Add(rel);

      DataRow dr;
      foreach (StdGroupBO grp in _lists)
      {
        dr = dtGroups.NewRow();
        dr["grpId"] = grp.Values.Id;
        dr["grpName"] = grp.Values.Text;
        dtGroups.Rows.Add(dr);
        foreach (StdItemVO i in grp.Values.Items)
        {
          dr = dtItems.NewRow();
          dr["itemId"] = i.Id;
          dr["grpId"] = grp.Values.Id;
          dr["itemName"] = i.Text;
          // A null item value becomes DBNull, since a DataRow cell cannot hold null.
          // updateListsFromDataSet maps it back to null.
          dr["itemQty"] = i.Value != null ? i.Value : DBNull.Value;
          dtItems.Rows.Add(dr);
        }
      }
      return ds;
    }

    /// <summary>
    /// Reads only the Items table. Rows whose group or item id is not found are skipped, and the
    /// result is always true. A grpId or itemId cell that is not a Guid makes the cast throw.
    /// </summary>
    public bool updateListsFromDataSet(DataSet pListsDataSet)
    {
      foreach (DataRow dr in pListsDataSet.Tables["Items"].Rows)
      {
        StdGroupBO grp = getGroup((Guid)dr["grpId"]);
        if (grp != null)
        {
          StdItemBO itm = grp.getItem((Guid)dr["itemId"]);
          if (itm != null)
            itm.Values.Value = dr["itemQty"] == DBNull.Value ? null : dr["itemQty"];
        }
      }
      return true;
    }

    public bool setCurrentQuestionAnswer(StdAnswerBO pAnswer)
    {
      return setQuestionAnswer(_selQuestion, pAnswer);
    }

    /// <summary>
    /// Returns true for any non-null question, even when setAnswer reports no change. The change
    /// event fires only when setAnswer does report a change.
    /// </summary>
    public bool setQuestionAnswer(StdQuestionBO pQuestion, StdAnswerBO pAnswer)
    {
      if (pQuestion == null)
        return false;
      if (pQuestion.setAnswer(pAnswer))
        OnCurrentQuestionAnswerChanged(new CurrentQuestionAnswerChangedEventArgs());
      return true;
    }

    public bool setCurrentQuestionAnswerValue(StdAnswerBO pAnswer, object pValue)
    {
      return setQuestionAnswerValue(_selQuestion, pAnswer, pValue);
    }

    /// <summary>
    /// Works like setQuestionAnswer, but also returns false for a null answer and passes the value
    /// on with the answer.
    /// </summary>
    public bool setQuestionAnswerValue(StdQuestionBO pQuestion, StdAnswerBO pAnswer, object pValue)
    {
      if (pQuestion == null || pAnswer == null)
        return false;
      if (pQuestion.setAnswer(pAnswer, pValue))
        OnCurrentQuestionAnswerChanged(new CurrentQuestionAnswerChangedEventArgs());
      return true;
    }

    public void Load()
    {
      load(true);
    }

    /// <summary>
    /// Parses _vo.XmlData. The culture is cut to its first two letters, so a culture code beginning
    /// with de passes de to each question and group. Each flag is set to true only by the exact
    /// attribute value yes, and stays unchanged when its attribute is missing.
    /// </summary>
    private void load(bool pLoadAnswersAsSelected)
    {
      string appCulture = AppCultureProvider.AppCulture.Substring(0, 2);
      XmlDocument xml = new XmlDocument();

      xml.LoadXml(_vo.XmlData);
      XmlNode xmlNode = xml.SelectSingleNode("/call-report/detail/questionaire");
      if (xmlNode.Attributes["overrideanswerrequired"] != null)
        _vo.AllowNonAnsweredQuestions = xmlNode.Attributes["overrideanswerrequired"].Value.Equals("yes");
      if (xmlNode.Attributes["allow-adding-attachments"] != null)
        _vo.AllowAddingAttachments = xmlNode.Attributes["allow-adding-attachments"].Value.Equals("yes");

      // Questions are rebuilt from scratch. Child nodes with other names are ignored.
      _questions = new ArrayList();
      for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
      {
        XmlNode node = xmlNode.ChildNodes[i];
        if (node.Name.Equals("question"))
        {
          var question = new StdQuestionBO();
          question.Values.Owner = this.Values;
          question.loadFromXml(node, appCulture, true);
          _questions.Add(question);
          // With the flag set, the first answer listed for the question becomes its answer. Load
          // passes true and find passes false.
          if (pLoadAnswersAsSelected && (question.Values.Answers.Count > 0))
            question.setAnswer(new StdAnswerBO((StdAnswerVO)question.Values.Answers[0]));
        }
      }

      // Lists are replaced only when a lists node exists.
      xmlNode = xml.SelectSingleNode("/call-report/detail/lists");
      if (xmlNode != null)
      {
        _lists = new ArrayList();
        for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
        {
          XmlNode node = xmlNode.ChildNodes[i];
          if (node.Name.Equals("list"))
          {
            var l = new StdGroupBO();
            l.loadFromXml(node, appCulture, true);
            _lists.Add(l);
          }
        }
      }

      // File entries are appended to the attachments Result already holds. Each file node needs id
      // and name attributes, and the id must parse as a Guid.
      xmlNode = xml.SelectSingleNode("/call-report/detail/attachments");
      if (xmlNode != null)
      {
        for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
        {
          XmlNode node = xmlNode.ChildNodes[i];
          if (node.Name.Equals("file"))
          {
            Result.Values.Attachments.Add(new BinaryDataVO(new Guid(node.Attributes["id"].Value)) { Name = node.Attributes["name"].Value });
          }
        }
      }

      //update potential backward navigation
      moveToFirstQuestion();
    }

    /// <summary>
    /// Writes the current definition back into _vo.XmlData, including only groups with values. Any
    /// failure is rethrown wrapped with the message Error on save to XML.
    /// </summary>
    public bool save2Xml()
    {
      try
      {
        ArrayList questions = _questions;

        XmlDocument xml = new XmlDocument();
        XmlNode n, n1;
        n = xml.CreateNode(XmlNodeType.Element, "call-report", "");
        xml.AppendChild(n);
        n1 = xml.CreateNode(XmlNodeType.Element, "detail", "");
        n.AppendChild(n1);
        {
          XmlNode niq;
          niq = xml.CreateNode(XmlNodeType.Element, "questionaire", "");
          n1.AppendChild(niq);
          var noa = xml.CreateAttribute("overrideanswerrequired");
          noa.Value = _vo.AllowNonAnsweredQuestions ? "yes" : "no";
          niq.Attributes.Append(noa);
          var nia = xml.CreateAttribute("allow-adding-attachments");
          nia.Value = _vo.AllowAddingAttachments ? "yes" : "no";
          niq.Attributes.Append(nia);

          foreach (StdQuestionBO question in questions)
          {
            XmlNode ni = xml.CreateNode(XmlNodeType.Element, "question", "");
            question.Values.Owner = this.Values;
            // This writes every answer through saveToXmlWithAllAnswers and keeps the storage order
            // of _questions. GenerateXML instead writes only chain order through saveToXml. This
            // output has no attachments.
            question.saveToXmlWithAllAnswers(ni);
            niq.AppendChild(ni);
          }
        }
        XmlNode nl;
        nl = xml.CreateNode(XmlNodeType.Element, "lists", "");
        n1.AppendChild(nl);
        foreach (StdGroupBO grp in getGroupsWithValues())
        {
          XmlNode nlg1 = xml.CreateNode(XmlNodeType.Element, "list", "");
          grp.saveToXml(nlg1, true);
          nl.AppendChild(nlg1);
        }

        _vo.XmlData = xml.OuterXml;

        return true;
      }
      catch (Exception ex)
      {
        throw new Exception("Error on save to XML", ex);
      }
    }

    /// <summary>
    /// Order of steps: the result is tied to this definition and owner, then GenerateXML fills its
    /// XML, which also rebuilds the result note. The result is saved and linked to Values only when
    /// pSaveResult is set.
    /// </summary>
    public bool saveToResult(bool pSaveResult, ActivityVO pResultOwner, UserVO pChangeUser, out bool linkedDynFieldsValuesSavedCorrectly, bool pChangeLog, bool saveLinkdDynFields = true)
    {
      Values.ResultOwner = pResultOwner;
      _result.Values.StdQuestionaire = _vo;
      _result.Values.Owner = pResultOwner;
      _result.Values.XmlData = GenerateXML().OuterXml;
      linkedDynFieldsValuesSavedCorrectly = false;//default value;
      if (pSaveResult)
      {
        _result.save(pChangeUser, pChangeLog);
        Values.Result = _result.Values;
      }
      
      linkedDynFieldsValuesSavedCorrectly = false;
      try
      {
        // Linked dynamic field values are saved only when the result was saved and
        // saveLinkdDynFields is set. The out flag turns true only after that step succeeds, and
        // stays false when the step is skipped.
        if (pSaveResult & saveLinkdDynFields)
        {
          _result.saveLinkedDynFieldsValues(this, pChangeUser, pChangeLog);
          linkedDynFieldsValuesSavedCorrectly = true;
        }
      }
      catch (Exception ex)
      {


        // Any failure in that step is rethrown, wrapped with the questionnaire id and name.
        throw new Exception("Error on saving linked dynamic fields values." +
                 "Some question from Questionare [ID:" + _vo.Id.ToString() + ",Name:" + _vo.Name + "] WRONG profile ID, or lost profile ID", ex);
      }

      // Returns true whenever no exception is thrown, even when nothing was saved.
      return true;
    }

    /// <summary>
    /// Builds the call-report XML stored in a result: questions in chain order, groups with values,
    /// and the attachments of Result. It calls updateNote before returning, so generating XML also
    /// rewrites the result note.
    /// </summary>
    public XmlDocument GenerateXML()
    {
      ArrayList questions = getQuestionsSequence();
      XmlAttribute att;

      XmlDocument xml = new XmlDocument();
      XmlNode n, n1;
      n = xml.CreateNode(XmlNodeType.Element, "call-report", "");
      xml.AppendChild(n);
      n1 = xml.CreateNode(XmlNodeType.Element, "detail", "");
      n.AppendChild(n1);
      {
        XmlNode niq;
        niq = xml.CreateNode(XmlNodeType.Element, "questionaire", "");
        n1.AppendChild(niq);
        att = xml.CreateAttribute("overrideanswerrequired");
        att.Value = _vo.AllowNonAnsweredQuestions ? "yes" : "no";
        niq.Attributes.Append(att);
        att = xml.CreateAttribute("allow-adding-attachments");
        att.Value = _vo.AllowAddingAttachments ? "yes" : "no";
        niq.Attributes.Append(att);
        foreach (StdQuestionBO question in questions)
        {
          XmlNode ni = xml.CreateNode(XmlNodeType.Element, "question", "");
          question.Values.Owner = this.Values;
          question.saveToXml(ni, true);
          niq.AppendChild(ni);
        }
      }
      XmlNode nl;
      nl = xml.CreateNode(XmlNodeType.Element, "lists", "");
      n1.AppendChild(nl);
      foreach (StdGroupBO grp in getGroupsWithValues())
      {
        XmlNode nlg1 = xml.CreateNode(XmlNodeType.Element, "list", "");
        grp.saveToXml(nlg1, true);
        nl.AppendChild(nlg1);
      }

      XmlNode na;
      na = xml.CreateNode(XmlNodeType.Element, "attachments", "");
      n1.AppendChild(na);
      if (Result != null)
        foreach (BinaryDataVO bd in Result.Values.Attachments)
        {
          XmlNode ni;
          ni = xml.CreateNode(XmlNodeType.Element, "file", "");
          att = xml.CreateAttribute("id");
          att.Value = bd.Id.ToString();
          ni.Attributes.Append(att);
          att = xml.CreateAttribute("name");
          att.Value = bd.Name;
          ni.Attributes.Append(att);
          na.AppendChild(ni);
        }
      updateNote();
      return xml;
    }

    /// <summary>
    /// Linear search of the groups by id. Returns null when no group matches.
    /// </summary>
    public StdGroupBO getGroup(Guid pGroupId)
    {
      foreach (StdGroupBO grp in _lists)
        if (grp.Values.Id.Equals(pGroupId))
          return grp;
      return null;
    }

    /// <summary>
    /// Returns a new StdItemBO around the first item with the given id across all groups, or null.
    /// </summary>
    public StdItemBO getItem(Guid pItemId)
    {
      foreach (StdGroupBO grp in _lists)
        foreach (StdItemVO i in grp.Values.Items)
        {
          Guid iid = i.Id;
          if (iid.Equals(pItemId))
            return new StdItemBO(i);
        }
      return null;
    }

    /// <summary>
    /// Keeps only groups whose HasItemWithValue is true, in their stored order.
    /// </summary>
    public ArrayList getGroupsWithValues()
    {
      var retValue = new ArrayList();
      foreach (StdGroupBO grp in _lists)
      {
        if (grp.HasItemWithValue)
          retValue.Add(grp);
      }
      return retValue;
    }

    /// <summary>
    /// Looks through all stored questions. ListSpecKey.None matches no SpecKey text, so it returns
    /// false.
    /// </summary>
    public bool HasSpecialKey(ListSpecKey pKey)
    {
      foreach (StdQuestionBO q in _questions)
      {
        if (q.HasSpecKey)
        {
          if (pKey.Equals(ListSpecKey.PersonsForInstitution))
            if (q.Values.SpecKey.Equals("PersonsForInstitution"))
              return true;
          if (pKey.Equals(ListSpecKey.DepartmentsForInstitution))
            if (q.Values.SpecKey.Equals("DepartmentsForInstitution"))
              return true;
          if (pKey.Equals(ListSpecKey.RepsForManager))
            if (q.Values.SpecKey.Equals("RepsForManager"))
              return true;
        }
      }
      return false;
    }

    public ArrayList listAvailable(DateTime pActiveDate, string pOrgUnitId, Guid pSpecializationId, Guid pActivityTypeId, Guid pUserPersonTypeId)
    {
      return StdQuestionaireDO.Instance.listAvailable(pActiveDate, pOrgUnitId, pSpecializationId, pActivityTypeId, pUserPersonTypeId);
    }

    /// <summary>
    /// Copies a stored result onto this definition. The result XML is parsed into a separate
    /// questionnaire with load(true), so each of its questions gets its first listed answer as its
    /// answer. Those questions are then matched to this questionnaire's questions by id. Questions
    /// that are missing from the result, or unanswered there, are left as they are.
    /// </summary>
    private void loadAnswersFromResult()
    {
      if ((_result == null) || (_result.IsNew)) return;
      _result.ensureLoaded();
      //load questionaire, if not already loaded
      ensureLoaded();
      //load answers
      var qnr = new StdQuestionaireBO();
      qnr.Values.XmlData = _result.Values.XmlData;
      qnr.load(true);
      foreach (StdQuestionBO q in Questions)
      {
        StdQuestionBO qr = qnr.getQuestion(q.Values.Id);
        if (qr != null)
        {
          if (qr.IsAnswered)
          {
            // Each selected answer is copied onto the answer with the same id. When this question
            // lacks that answer, it is created and added first.
            if (qr.Values.Type == StdQuestionVO.StdQuestionType.MultipleChoice)
            {
              foreach (StdAnswerVO ans in qr.SelectedAnswers)
              {
                StdAnswerVO qa = q.getAnswer(ans.Id);
                if (qa == null)
                {
                  qa = new StdAnswerVO(ans.Id, q.Values);
                  q.Values.Answers.Add(qa);
                }
                new StdAnswerBO(ans).CloneValues(qa, true);
              }
            }

            // This is an else-if, so the branches below do not run after the MultipleChoice
            // branch.
            else if (qr.Values.Type == StdQuestionVO.StdQuestionType.RankedMultipleChoice)
            {
              foreach (StdAnswerVO ans in qr.SelectedAnswers)
              {
                StdAnswerVO qa = q.getAnswer(ans.Id);
                if (qa == null)
                {
                  qa = new StdAnswerVO(ans.Id, q.Values);
                  q.Values.Answers.Add(qa);
                }
                new StdAnswerBO(ans).CloneValues(qa, true);
              }
              // After copying, the answers are reordered by Sorder, so the stored ranking decides
              // their order.
              q.Values.Answers = new ArrayList((q.Values.Answers.Cast<StdAnswerVO>().OrderBy((x) => { return x.Sorder; }).ToList()));
            }

            else if (qr.Values.Type == StdQuestionVO.StdQuestionType.List)
            {
              // The matching answer is copied and selected. When this question has no answer with
              // that id, one is added only if the question has a special key, since
              // loadSpecialQuestions fills such answer lists at run time.
              StdAnswerVO qa = q.getAnswer(qr.SelectedAnswer.Values.Id);
              if (qa != null)
              {
                qr.SelectedAnswer.CloneValues(qa, true);
                q.setAnswer(new StdAnswerBO(qa));
              }
              else if (qr.SelectedAnswer != null && q.HasSpecKey)
              {
                // add custom answer
                qa = new StdAnswerVO(qr.SelectedAnswer.Values.Id, q.Values);
                q.Values.Answers.Add(qa);
                qr.SelectedAnswer.CloneValues(qa, true);
                q.setAnswer(new StdAnswerBO(qa));
              }
            }
            else
            {
              // Other types copy only onto an answer that already exists. An answer id unknown to
              // this question is dropped.
              StdAnswerVO qa = q.getAnswer(qr.SelectedAnswer.Values.Id);
              if (qa != null)
              {
                qr.SelectedAnswer.CloneValues(qa, true);
                q.setAnswer(new StdAnswerBO(qa));
              }
            }
          }
        }
      }
      //load items
      foreach (StdGroupBO grp in _lists)
      {
        // List item values are copied by item id. Items absent from the result keep their value.
        foreach (StdItemVO i in grp.Values.Items)
        {
          StdItemBO ri = qnr.getItem(i.Id);
          if (ri != null)
            i.Value = ri.Values.Value;
        }
      }
      // The attachment list is replaced by the one parsed from the result XML, not merged with it.
      Result.Values.Attachments = qnr.Result.Values.Attachments;
    }

    /// <summary>
    /// An open result with every required question answered gives Undefined, which becomes None. A
    /// closed result with a required question unanswered gives AlreadyClosed plus
    /// NotCompletelyAnswered, which is 64 + 4 = 68.
    /// </summary>
    public CantBeClosedReasons getCantCloseReasons()
    {
      CantBeClosedReasons retReason = CantBeClosedReasons.Undefined;
      if (_result.Values.IsClosed)
        retReason |= CantBeClosedReasons.AlreadyClosed;
      if (!AreQuestionsAnswered)
        retReason |= CantBeClosedReasons.NotCompletelyAnswered;
      if (retReason.Equals(CantBeClosedReasons.Undefined))
        retReason |= CantBeClosedReasons.None;
      return retReason;
    }

    /// <summary>
    /// Checks run in a fixed order and the first that applies wins. A completed or closed result
    /// suggests CopyInto. Then come unanswered questions, missing list values and a missing note.
    /// With all of these met, Close is suggested when CanBeClosed holds.
    /// </summary>
    public SuggestedNextAction getSuggestedNextAction()
    {
      if (_result.Values.IsCompleted || _result.Values.IsClosed)
        return SuggestedNextAction.CopyInto;
      if (!AreQuestionsAnswered)
        return SuggestedNextAction.AnswerQuestions;
      if (!AreListsEntered)
        return SuggestedNextAction.EnterAdditionalInfo;
      if (!_result.IsNoteEntered)
        return SuggestedNextAction.EnterComments;
      else if (CanBeClosed)
        return SuggestedNextAction.Close;
      return SuggestedNextAction.None;
    }

    public void updateNote()
    {
      if (_result == null) return;
      string txt = "", rtfTxt = "";
      int i = 0;
      foreach (StdQuestionBO que in getQuestionsSequence())
      {
        if (que.IsAnswered && !que.getSelectedAnswerNoteText().Equals(""))
        {
          i++;
          txt = txt + "\n" + i.ToString() + ". " + que.Values.Text + " - " + que.getSelectedAnswerNoteText();
          rtfTxt = rtfTxt + "\\par \n" + i.ToString() + ". \\ul " + que.Values.Text + "\\ulnone - " + que.getSelectedAnswerNoteText();
        }
      }
      if (!txt.Equals(""))
      {
        txt = "Question notes: " + txt;
        rtfTxt = "\\b Question notes: \\b0 " + rtfTxt;
      }
      // When both the note text and the question notes are empty, Note is left untouched.
      if (!txt.Equals("") || !_result.Values.NoteText.Equals(""))
      {
        _result.Values.Note.TextPlain = _result.Values.NoteText;
        _result.Values.Note.TextRTF = _result.Values.NoteRtf;
        if (!txt.Equals(""))
        {
          _result.Values.Note.TextPlain = _result.Values.Note.TextPlain + (_result.Values.NoteText.Equals("") ? "" : "\n") + txt;
          if (!_result.Values.Note.TextRTF.Equals(""))
          {
            // The RTF block is inserted one character before the last closing brace, so that
            // character stays after the inserted text.
            _result.Values.Note.TextRTF = _result.Values.Note.TextRTF.Insert(_result.Values.Note.TextRTF.LastIndexOf("}") - 1, rtfTxt);
          }
          else
          {
            // With no existing RTF, the block is wrapped in a minimal RTF document with one font.
            _result.Values.Note.TextRTF = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fnil\fcharset0 Verdana;}} \viewkind4\uc1\pard\f0\fs17 " + rtfTxt + "}";
          }
        }
      }
    }

    /// <summary>
    /// For each question with a matching key, adds an answer for each person, department or
    /// subordinate of member. Ids already present are skipped, so repeated calls do not duplicate
    /// answers. member must be an InstitutionVO for the institution keys and a PersonVO for
    /// RepsForManager, or the cast throws.
    /// </summary>
    public void loadSpecialQuestions(IValueObject member)
    {
      foreach (StdQuestionBO q in _questions)
      {
        if (q.HasSpecKey)
        {
          if (q.Values.SpecKey.Equals("PersonsForInstitution"))
          {
            var i = new InstitutionBO((InstitutionVO)member);
            DataSet ds = i.getPersonsListDS();

            // Rows come from the first table of the persons list. Each must carry Pers_Id as a
            // Guid, and Pers_SortName.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
              var id = (Guid)dr["Pers_Id"];
              var text = dr["Pers_SortName"].ToString();
              StdAnswerVO a = q.getAnswer(id);
              if (a == null)
              {
                a = new StdAnswerVO(id, q.Values);
                a.Text = text;
                q.Values.Answers.Add(a);
              }
            }
          }
          if (q.Values.SpecKey.Equals("DepartmentsForInstitution"))
          {
            foreach (InstitutionUnitVO d in InstitutionUnitBO.list((InstitutionVO)member))
            {
              StdAnswerVO a = q.getAnswer(d.Id);
              if (a == null)
              {
                a = new StdAnswerVO(d.Id, q.Values);
                a.Text = d.InstUnitName;
                q.Values.Answers.Add(a);
              }
            }
          }
          if (q.Values.SpecKey.Equals("RepsForManager"))
          {
            var m = new PersonBO((PersonVO)member);
            foreach (PersonVO p in m.listSubordinates())
            {
              StdAnswerVO a = q.getAnswer(p.Id);
              if (a == null)
              {
                a = new StdAnswerVO(p.Id, q.Values);
                a.Text = p.DisplayName;
                q.Values.Answers.Add(a);
              }
            }
          }

        }
      }
    }
    #endregion

    #region Class operations
    public static List<StdQuestionaireVO> listAll()
    {
      return StdQuestionaireDO.Instance.listAll();
    }

    public static List<StdQuestionaireVO> listByDate(Guid pBU, DateTime pDateFrom, DateTime pDateTo)
    {
      return StdQuestionaireDO.Instance.listByDate(pBU, pDateFrom, pDateTo);
    }

    /// <summary>
    /// The change user is a UserVO with only LoginName set.
    /// </summary>
    public static bool SaveCallReport(StdQuestionaireVO callRep, string changeUser)
    {
      return StdQuestionaireDO.Instance.save(callRep, new UserVO() { LoginName = changeUser });
    }

    /// <summary>
    /// Starts from the activity's replacement dictionary and adds placeholders for each question,
    /// keyed by its No. For example, No 3 gives [QUESTION3], [ANSWER3] and [NOTE3], and a missing
    /// answer or note gives an empty string. Two questions with the same No, or a key the activity
    /// already added, make Dictionary.Add throw.
    /// </summary>
    public static Dictionary<string, object> BuildDictionaryForReplacements(StdQuestionaireBO cVO, ActivityBO pAct)
    {
      Dictionary<string, object> dict = pAct.BuildDictionaryForReplacements();

      foreach (StdQuestionBO q in cVO.Questions)
      {
        dict.Add(string.Format("[QUESTION{0}]", q.Values.No.ToString()), q.Values.Text);
        dict.Add(string.Format("[ANSWER{0}]", q.Values.No.ToString()), q.Values.SelectedAnswer != null ? q.Values.SelectedAnswer.Text : "");
        dict.Add(string.Format("[NOTE{0}]", q.Values.No.ToString()), q.Values.SelectedAnswer?.NoteText != null ? q.Values.SelectedAnswer?.NoteText : "");
        if (q.HasSpecKey && q.Values.SpecKey.Equals("RepsForManager") && q.SelectedAnswer != null)
        {
          // Only the last question with this key that has an answer sets [REP_ORGUNIT]; a second
          // such question makes dict.Add throw because the key already exists. An unanswered
          // question of this kind is skipped.
          var eMan = new PersonBO(q.SelectedAnswer.Values.Id);
          eMan.loadOrgUnits();
          dict.Add("[REP_ORGUNIT]", eMan.Values.OrgUnits_DisplayName);
        }
      }
      // The result's note text is added last, as [ACTREP_NOTE].
      dict.Add("[ACTREP_NOTE]", cVO.Result.Values.NoteText);
      return dict;
    }
    #endregion

    #endregion

  }
}
