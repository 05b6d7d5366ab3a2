/*
 * Wraps a standard questionnaire result value object and coordinates its persistence with related
 * records through the StdQnrResultDO data object and its neighbours. Saving a result also updates
 * the owning activity's report status, writes audit entries, maintains a contact-report note and
 * links the result's attachments to the people and institutions involved in the activity. Answers
 * to questions tied to dynamic fields are copied into those fields, and existing field values can
 * be loaded back as question defaults. Most lookups and loads read or replace the single value
 * object held in `_vo`, which every other member shares.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Data.Sql;

namespace TelsaVio.Core.Objects
{
    public class StdQnrResultBO : IBusinessObject
    {
        #region Fields

        /// <summary>
        /// Never null after construction, because both constructors guarantee a value object; the
        /// setter of Values can replace it.
        /// </summary>
        private StdQnrResultVO _vo = new StdQnrResultVO();

        #endregion

        #region Constructors

        public StdQnrResultBO()
        { }

        public StdQnrResultBO(StdQnrResultVO pVO)
        {
            // A null argument yields an empty value object, so later members can dereference `_vo`
            // without checks.
            _vo = pVO == null ? new StdQnrResultVO() : pVO;
        }

        #endregion

        #region Properties
        public StdQnrResultVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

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
        /// Any non-empty text counts as entered, including whitespace only, whereas save trims
        /// before deciding whether to delete the note.
        /// </summary>
        public bool IsNoteEntered
        {
            get { return !_vo.NoteText.Equals(""); }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns false for an unsaved result without touching storage, true if already loaded,
        /// and otherwise the outcome of a lookup by the current value object.
        /// </summary>
        public bool ensureLoaded()
        {
            if (_vo.IsNew)
                return false;

            return _vo.IsLoaded ? true : find();
        }

        public bool save(UserVO pChangeUser, bool pChangeLog)
        {
            // Both flags are read before the data object saves, so they describe the state as it
            // was when save was called.
            var isNew = this.Values.IsNew;
            var wasCompleted = this.Values.IsCompleted;
            bool result = StdQnrResultDO.Instance.save(_vo, pChangeUser, pChangeLog);

            var activity = new ActivityBO(_vo.Owner);
            // Status is set to in progress and then raised to completed if the result is
            // completed; nothing changes on the activity when the save failed.
            if (result)
            {
                activity.Values.ReportStatus = ActivityVO.ActivityReportStatus.StandardQuestionnaireInProgress;
                if (_vo.IsCompleted)
                    activity.Values.ReportStatus = ActivityVO.ActivityReportStatus.StandardQuestionnaireCompleted;
                
                activity.updateContactReportStatus(pChangeUser, pChangeLog);
            }

            // Audit entries are written whether or not the save itself succeeded.
            if (isNew)
            {
                AuditCallReportAction(_vo.Id, welvolor.dalnetix.Core.Values.ActionType.ELU00152_CHANGES, pChangeUser);
            }

            if (wasCompleted)
            {
                AuditCallReportAction(_vo.Id, welvolor.dalnetix.Core.Values.ActionType.ELU00143_COMPLETE, pChangeUser);
            }

            // The owner activity is loaded first, so that ReferencedObject, Targets and DateFrom
            // are populated before the note is saved and the people and institutions are collected.
            if (!this.Values.Owner.IsLoaded)
            {
                ActivityDO.Instance.find(this.Values.Owner);
            }

            // The note is only maintained for a completed result that saved. Blank or
            // whitespace-only text deletes an existing note, and an unsaved note is simply
            // dropped.
            if (_vo.IsCompleted && result)
            {
                var note = GetNote();
                if (_vo.NoteText.Trim().Equals("")) {
                    if(!note.Values.IsNew)
                        note.delete(pChangeUser, pChangeLog); 
                } else {
                    // The caption uses the activity start date with day, full month name and year.
                    note.Values.Caption = "Activity Report from " + _vo.Owner.DateFrom.ToString("dd MMMM, yyyy");
                    note.Values.TextPlain = _vo.NoteText;
                    note.Values.TextRTF = _vo.NoteRtf;
                    note.save(pChangeUser, pChangeLog);
                }
            }

            // People come from the activity's referenced object when it is a person, plus every
            // target that has a person.
            var personsList = new List<PersonVO>();
            var currentOwnerPerson = this.Values.Owner.ReferencedObject as PersonVO;
            if (currentOwnerPerson != null)
            {
                personsList.Add(currentOwnerPerson);
            }
            

            var institutionsList = new List<InstitutionVO>();
            var currentOwnerInstitution = this.Values.Owner.ReferencedObject as InstitutionVO;
            if (currentOwnerInstitution != null)
            {
                institutionsList.Add(currentOwnerInstitution);
            }

            if (this.Values.Owner.Targets != null)
            {
                personsList.AddRange(this.Values.Owner.Targets.Where(a => a.Person != null).Select(a => a.Person));
                institutionsList.AddRange(this.Values.Owner.Targets.Where(a => a.Institution != null).Select(a => a.Institution));
            }

            // A new result, or an empty list of people, cannot have stored links, so the query is
            // skipped and nothing will be deleted for that side.
            List<PersonAttachmentVO> personExistingAttachments = isNew ||  personsList.Count == 0
                ? new List<PersonAttachmentVO>() : PersonAttachmentDO.Instance.ListForQnrResult(this.Values.Id).ToList();

            List<InstitutionAttachmentVO> institutionExistingAttachments = isNew ||  institutionsList.Count == 0
                ? new List<InstitutionAttachmentVO>() : InstitutionAttachmentDO.Instance.ListForQnrResult(this.Values.Id).ToList();

            // After this loop the two existing lists hold only links whose binary data is no
            // longer among the result's attachments. Example: stored links for files A and B,
            // current attachments A and C: A is removed from the lists, C gets new rows, B remains
            // for deletion.
            if (this.Values.Attachments != null)
                foreach (var att in this.Values.Attachments)
                {
                    // An attachment already linked to either a person or an institution is treated
                    // as kept: RemoveAll takes it off the stale lists, and the non-short-circuit &
                    // means both the person and the institution lists are always searched.
                    // Only attachments linked to nobody get new link rows.
                    if (personExistingAttachments.RemoveAll(a => a.BinaryDataId == att.Id) <= 0
                        & institutionExistingAttachments.RemoveAll(a => a.BinaryDataId == att.Id) <= 0)
                    {
                        // Each unlinked attachment gets one row per person and one per
                        // institution; with two people and one institution that is three rows for
                        // the attachment.
                        foreach (var employee in personsList)
                        {
                            var personAtt = new PersonAttachmentVO
                            {
                                BinaryDataId = att.Id,
                                Name = att.Name,
                                Person = employee,
                                StdQnrResultId = this.Values.Id,
                                UserId = this.Values.Owner.Owner.Id
                            };
                            PersonAttachmentDO.Instance.Save(personAtt, pChangeUser);
                        }

                        foreach (var employee in institutionsList)
                        {
                            var personAtt = new InstitutionAttachmentVO
                            {
                                BinaryDataId = att.Id,
                                Name = att.Name,
                                Institution = employee,
                                StdQnrResultId = this.Values.Id,
                                UserId = this.Values.Owner.Owner.Id
                            };
                            InstitutionAttachmentDO.Instance.Save(personAtt, pChangeUser);
                        }
                    }
                }

            // When Attachments is null the stored links are left untouched rather than all being
            // deleted.
            if (this.Values.Attachments != null)
                foreach (PersonAttachmentVO att in personExistingAttachments)
                    PersonAttachmentDO.Instance.Delete(att, pChangeUser);

            if (this.Values.Attachments != null)
                foreach (InstitutionAttachmentVO att in institutionExistingAttachments)
                    InstitutionAttachmentDO.Instance.Delete(att, pChangeUser);
                
            return result;
        }

        /// <summary>
        /// Looks for the first note on the activity's referenced object tied to this result and the
        /// activity owner; if none exists, an unsaved contact-report note with those links is
        /// prepared.
        /// </summary>
        private NoteBO GetNote() {
            NoteVO note = NoteBO.FindForReObject(_vo.Owner.ReferencedObject, _vo, null, _vo.Owner.Owner).FirstOrDefault();

            if(note == null) {
                note = new NoteVO();
                note.Owner = _vo.Owner.Owner;
                note.ReferencedObject = _vo.Owner.ReferencedObject;
                note.ReferencedRelatedObject1 = _vo;
                note.Type = NoteTypeSL.GetContactReport();
            }

            return new NoteBO(note);
        }

        /// <summary>
        /// Builds a value object from a synchronisation row and saves it; on failure the row is
        /// attached to the exception data under "Params" and the original exception is rethrown
        /// with its stack trace.
        /// </summary>
        public static bool SyncSave(DataRow pData)
        {
            try
            {
                StdQnrResultVO vo = new StdQnrResultVO();
                StdQnrResultDO.Instance.populateVO(vo, pData, true);
                return StdQnrResultDO.Instance.SyncSave(vo, true);
            }
            catch (Exception ex)
            {
                ex.Data.Add("Params", new[] { pData });                   
                throw;
            }
        }

        public bool find()
        {
            return StdQnrResultDO.Instance.find(_vo);
        }

        public bool find(Guid pId)
        {
            // Replaces the held value object, so any unsaved changes on the previous one are
            // discarded from this instance.
            _vo = new StdQnrResultVO(pId);
            return find();
        }

        public bool findByOwner(ActivityVO pOwnerVO)
        {
            // Starts from a blank value object that the data object fills from the owner's record.
            _vo = new StdQnrResultVO();
            return StdQnrResultDO.Instance.findByOwner(_vo, pOwnerVO, null);
        }

        public static ArrayList findAllForOwner(ActivityVO pOwnerVO)
        {
            return StdQnrResultDO.Instance.findAllForOwner(pOwnerVO);
        }

        /// <summary>
        /// Copies each answered question that has a related dynamic field into up to three field
        /// items, as user values for assessment-style activities or as values on the activity's
        /// referenced object otherwise, plus values for each target of a group assessment.
        /// </summary>
        public void saveLinkedDynFieldsValues(StdQuestionaireBO pQuestionaire, UserVO pChangeUser, bool pChangeLog)
        {
            var questionaire = pQuestionaire;
            foreach (StdQuestionBO question in questionaire.Questions)
            {
                if (!question.IsAnswered || !question.HasRelatedDynField)
                    continue;

                object answerValue;
                switch (question.Values.Type)
                {
                    case StdQuestionVO.StdQuestionType.List:
                    case StdQuestionVO.StdQuestionType.MenuList:
                        // List-type answers store the selected answer's text rather than its
                        // value.
                        answerValue = question.SelectedAnswer.Values.Text;
                        break;
                    case StdQuestionVO.StdQuestionType.PicklistMultiAnswer:
                        // Multiple selections are joined with a pipe, for example answers "Red"
                        // and "Blue" become "Red|Blue"; the ordered variant sorts by Sorder first.
                        answerValue = string.Join("|",
                            question.SelectedAnswers.Cast<StdAnswerVO>().Select(
                                a => a.Text));
                        break;
                    case StdQuestionVO.StdQuestionType.OrderedPicklistMultiAnswer:
                        answerValue = string.Join("|",
                            question.SelectedAnswers.Cast<StdAnswerVO>().OrderBy(x => x.Sorder).Select(
                                a => a.Text));
                        break;
                    case StdQuestionVO.StdQuestionType.Date:
                        // A stored DateTime is used directly; otherwise the value's text is
                        // parsed, and either way the result is formatted as year-month-day.
                        answerValue = (question.SelectedAnswer.Values.Value as DateTime? ??
                                          DateTime.Parse(question.SelectedAnswer.Values.Value.ToString())).ToString("yyyy-MM-dd");
                        break;
                    default:
                        answerValue = question.SelectedAnswer.Values.Value;
                        break;
                }

                if (answerValue == null) continue;

                // Empty slots among the three related field items are dropped, so a question may
                // update one, two or three fields.
                var relatedDynFldItems =
                    new[]
                    {
                        question.Values.RelatedDynFldItem, question.Values.RelatedDynFldItem1,
                        question.Values.RelatedDynFldItem2
                    }.Where(p => p != null)
                        .Select(p => new DynFldItemBO(p)).ToList();

                if (!relatedDynFldItems.Any()) continue;

                // For double visits and the assessment detail types, the answer is saved as a user
                // value owned by ReferencedRelatedObject2 instead of as a plain field value.
                if (this.Values.Owner.Type.IsDoubleVisitSummary || this.Values.Owner.Type.IsDoubleVisitWithAssessment || this.Values.Owner.Type.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.CallWithAssessment || this.Values.Owner.Type.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.OutreachWithAssessment || this.Values.Owner.Type.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.OutreachWithTargetAssessment)
                {
                    foreach (var p in relatedDynFldItems)
                    {
                        p.Values.OwnerVO = this.Values.Owner.ReferencedRelatedObject2;
                        // A previously saved user value id on the answer is reused so the existing
                        // user value is targeted; an empty id starts a new user value.
                        p.Values.UserValue = question.SelectedAnswer.Values.SavedDynFldUserItemValueId.Equals(Guid.Empty) ? new DynFldItemVO.UserItemValue() : new DynFldItemVO.UserItemValue(question.SelectedAnswer.Values.SavedDynFldUserItemValueId);
                        p.Values.UserValue.Activity = this.Values.Owner;
                        p.Values.UserValue.User = (UserVO)this.Values.Owner.Owner;
                        p.Values.UserValue.Owner = (UserVO)this.Values.Owner.Owner;
                        p.Values.UserValue.DynFldItem = p.Values;
                        p.Values.UserValue.Value = answerValue;
                        p.SaveUserValue(pChangeUser, pChangeLog);
                        // The first related field item receives the user value id; with several
                        // items, it ends with the id from the last one saved.
                        question.Values.RelatedDynFldItem.UserValueId = p.Values.UserValueId;
                    }
                }
                else if (this.Values.Owner.ReferencedObject != null)
                    foreach (DynFldItemBO p in relatedDynFldItems)
                    {
                        SaveDfValue(p, this.Values.Owner.ReferencedObject, answerValue, pChangeUser, pChangeLog);
                    }

                // This check uses the questionnaire's ResultOwner, not this result's owner, and
                // runs in addition to the branches above.
                if (questionaire.Values.ResultOwner?.Targets != null &&
                    questionaire.Values.ResultOwner.Type.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.GroupWithAssessment)
                {
                    foreach (var target in questionaire.Values.ResultOwner.Targets)
                    {
                        // A target without a person, or with an unsaved person, has its values
                        // stored on its institution instead.
                        BaseVO valuesOwner = target.Person == null || target.Person.IsNew
                            ? target.Institution
                            : target.Person;
                        foreach (DynFldItemBO p in relatedDynFldItems)
                        {
                            SaveDfValue(p, valuesOwner, answerValue, pChangeUser, pChangeLog);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the answer in an item value bound to the given owner and field item, then persists
        /// it through the field item.
        /// </summary>
        private static void SaveDfValue(DynFldItemBO bo, IValueObject owner, object value, UserVO changeUser, bool changeLog)
        {
            bo.Values.Value = new DynFldItemVO.ItemValue(owner, bo.Values, value);
            bo.SaveValue(changeUser, changeLog);

        }

        /// <summary>
        /// Fills question defaults from values already stored for the given owner; does nothing
        /// when either argument is null.
        /// </summary>
        public void loadDefaultLinkedDynFieldValues(StdQuestionaireBO pQuestionaire, IValueObject pDynFldValuesOwner)
        {
            if (pDynFldValuesOwner == null || pQuestionaire == null)
                return;

            foreach (StdQuestionBO question in pQuestionaire.Questions)
            {
                if (!question.HasRelatedDynField) continue;

                // Only the first related field item is consulted for a default, even when a
                // question links more than one.
                DynFldItemVO.ItemValue itemValue = DynFldItemBO.findValue(question.Values.RelatedDynFldItem.Id, pDynFldValuesOwner.Id);

                // Questions with no stored value keep whatever default they already had.
                if (itemValue == null) continue;

                question.Values.DefaultDynFldItemValue = itemValue.Value;
            }
        }


        public bool setClosed(UserVO pChangeUser, bool pChangeLog) {
            // Already closed results return false without calling storage; otherwise the data
            // object's close result is returned.
            if (_vo.IsClosed) return false;

            return StdQnrResultDO.Instance.close(_vo, pChangeUser, pChangeLog);
        }

        /// <summary>
        /// Changes only the in-memory value object; a later save is needed to persist it. An
        /// already completed result keeps its original completion date and returns false.
        /// </summary>
        public bool setCompleted() {
            if (_vo.IsCompleted)
                return false;
            _vo.IsCompleted = true;
            _vo.DateCompleted = DateTime.Now;

            return true;
        }

        public bool delete(UserVO pChangeUser, bool pChangeLog)
        {
            // The owning activity is reset to not completed with the standard report status
            // regardless of whether the delete succeeded.
            var result = StdQnrResultDO.Instance.delete(_vo, pChangeUser);
            if(_vo.Owner != null)
                new ActivityBO(_vo.Owner) {
                    Values = {
                        Completed = false,
                        ReportStatus = ActivityVO.ActivityReportStatus.Standard
                    }
                }.updateContactReportStatus(pChangeUser, pChangeLog);

            return result;
        }

        /// <summary>
        /// Passes straight through to the data object, which applies the reference object, cut-off
        /// date, user and row limit.
        /// </summary>
        public static IEnumerable<StdQnrResultVO> FindPreviousQuestionaires(Guid refObjId, DateTime dateTo, Guid userId, int numberOfRows)
        {
            return StdQnrResultDO.Instance.FindPreviousQuestionaires(refObjId, dateTo, userId, numberOfRows);
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Records a completed audit entry in the call report section for the desktop client,
        /// identifying the result by its id.
        /// </summary>
        private void AuditCallReportAction(Guid qnrResultId, welvolor.dalnetix.Core.Values.ActionType action, UserVO changeUser)
        {
            var j = new AuditBO(new AuditVO
            {
                Application = welvolor.dalnetix.Core.Values.ApplicationType.WinClient,
                Section = welvolor.dalnetix.Core.Values.SectionType.ELU0053_CALLREPORT,
                Action = action,
                Date = DateTime.Now,
                Status = welvolor.dalnetix.Core.Values.AuditStatusType.Completed,
                User = changeUser,
                Items = new Dictionary<string, string>
                {
                    { "ID_0301", qnrResultId.ToString() }
                }
            });

            j.Save(true, changeUser);

        }

        #endregion
    }
}
