/*
 * Saves a questionnaire answer for an activity and lists the activity types the current user may
 * create. UpdateResult loads the activity and questionnaire, then reuses the activity's active
 * result or builds a new one, and validates it before writing anything. It then pushes changed
 * profile answers into dynamic values, stores attachments, merges the submitted answers into the
 * full questionnaire and sets the completion state on both result and activity. Finally it stores
 * the compressed result, writes state-log entries and queues bus messages for when the transaction
 * completes. GetAvailableActivity clones the activity type list and marks each entry with the
 * user's role validity and default flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spring.Transaction.Interceptor;
using Spring.Util;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Core;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Core.Domain;
using Dalnetix.EnumerationTables;
using Dalnetix.Resources;
using Serilog;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;
using Dalnetix.Validation.Service.Contract.Exception;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.ActivityCR.Service.Contract.Bus;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.ActivityCR.Service.Dto.Helper;
using Dalnetix.ActivityCR.Service.Helpers;
using Welvolor.Helper.Compression;
using Welvolor.Templates;
using NHibernate;
using Spring.Data.NHibernate.Generic;
using Dalnetix.Core.Localization;
using Dalnetix.Contract;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Common.Service;
using PRIVONOR.Core.Messaging;
using PRIVONOR.Core;

namespace Dalnetix.ActivityCR.Service {
    public partial class ManageActivityService : IManageActivityService {

        [Spring.Transaction.Interceptor.TransactionAttribute]
        public OperationResultDto UpdateResult(Guid actid, System.Guid qnrid, IList<QuestionDto> res, IList<AttachmentDto> attach, GeoAuditInfoDto auditinfo, string note = "", bool complete = false, string lng = "") {
            QuestionaireDto qnr = null;
            StdQnrResult result = null;
            DateTime now = DateTime.Now.ToUtcKind();
            UserDto currentuser = SecurityService.CurrentUser;
            bool neww = true;
            Activity activity = ActivityDao.Find(actid);
            StdQuestionaire questionaire = QuestionaireDao.Find(qnrid);
            // When logging device time or GPS, the caller must send audit info. Otherwise a
            // missing one is replaced with the server time, so auditinfo is never null where the
            // state log reads it further down.
            if(GeneralSettingsProvider.Settings.UseActivityStateLog) {
                if(GeneralSettingsProvider.Settings.LogDeviceTime || GeneralSettingsProvider.Settings.LogGPSCoordinates) {
                    AssertUtils.ArgumentNotNull(auditinfo, "AuditInfo");
                }
                if(!GeneralSettingsProvider.Settings.LogDeviceTime) {
                    auditinfo = auditinfo ?? new GeoAuditInfoDto() { Date = now };
                }
            }
            if(questionaire == null) {
                throw new ApplicationException(SR.ExNoQuestionaire);
            }
            if(activity == null) {
                throw new ApplicationException(SR.ExActivityNotFound);
            }

            // Only the first active result is reused. Clearing neww here stops the CRCreated log
            // entry from being written again for an existing result.
            if(activity.Results.Count > 0 && activity.Results.Any(x => x.Flag == ObjectState.Active)) {
                result = activity.Results.First(x => x.Flag == ObjectState.Active);
                neww = false;
            } else {
                result = new StdQnrResult();
                result.Owner = activity;
                result.StdQuestionaire = questionaire;
                result.Adddate = now;
                result.Adduser = currentuser.Login;
                result.Completed = 0;
                result.Closed = 0;
                result.DateCreated = now;
            }

            result.Changedate = now;
            result.Changeuser = currentuser.Login;

            // The DTO takes its questions from the questionnaire definition deserialized in the
            // active language, not from the client. Client answers are merged into these questions
            // later.
            qnr = (questionaire).CreateDto();

			var deserializedQuestionnaire = QnrSerializationHelper.DeserializeQuestionaire(questionaire.Data, TranslationHelper.ActiveLanguage, CRQuestionDefaultValues);
			qnr.Questions = deserializedQuestionnaire.Questions;

            ValidationResultsDto vres;
            OperationResultDto operationResult = new OperationResultDto();
            // A missing validator is logged and treated as a pass. A failed validation returns
            // before any CLM, dynamic value, file or result write happens.
            try {
                if(ValidationService.IsValidationDefined("UpdateResult")) {
                    vres = ValidationService.Validate(result, "UpdateResult");
                } else {
                    vres = new ValidationResultsDto(ValidationResult.OK);
                }
            } catch(NoValidatorFoundException e) {
                Log.Error(e, e.Message);
                vres = new ValidationResultsDto(ValidationResult.OK);
            }
            if(vres.Result == ValidationResult.Fail) {
                operationResult.ErrorMessages = vres.GetResolvedMessages();
                operationResult.Result = OperationResultDto.OpResult.Fail;
                return operationResult;
            }

            foreach(var q in res.Where(x => x.Presentation != null)) {
                if(q.Presentation.CLMData?.Any() == true) {
                    CLMService.Store(activity.Id, q.Presentation);
                }
            }

            Result.LoadProfileValues(activity, qnr);
            Result.LoadSpecialQuestionsValues(activity, qnr);

            // A question linked to a dynamic field writes back only when it is answered and its
            // value differs from the loaded profile value. The same value goes to every subject of
            // the activity and to up to two more linked items. For example, two subjects and both
            // extra items give six SaveValue calls. The dfv object is reused, so only ItemId and
            // its profile change between the saves.
            foreach(var q in qnr.Questions) {
                if(q.RelatedDFValue != null) {
                    if(res.Contains(q) && QnrHelper.IsQuestionAnswered(res.First(x => x.Id == q.Id))) {
                        // this question is answered
                        string originalDFValue = q.RelatedDFValue.Value;
                        string answerDFValue = QnrHelper.GetProfileValue(res.First(x => x.Id == q.Id));
                        if(!string.IsNullOrEmpty(answerDFValue) && !string.Equals(originalDFValue, answerDFValue)) {
                            foreach(Guid relobjid in activity.GetSubjectId()) {
                                DFValueDto dfv = new DFValueDto();
                                dfv.ItemId = q.RelatedDFValue.ItemId;
                                dfv.RelatedObject = relobjid;
                                dfv.ActivityId = activity.Id;
                                dfv.Value = answerDFValue;
                                QnrHelper.SetProflieForDV(dfv, activity);
                                MaintainDynamicValuesService.SaveValue(dfv, false, false);

                                QnrHelper.SetAnswerProfileId(q, dfv);
                                if(q.RelatedDFValue1 != null) {
                                    dfv.ItemId = q.RelatedDFValue1.ItemId;
                                    QnrHelper.SetProflieForDV(dfv, activity);
                                    MaintainDynamicValuesService.SaveValue(dfv, false, false);
                                }
                                if(q.RelatedDFValue2 != null) {
                                    dfv.ItemId = q.RelatedDFValue2.ItemId;
                                    QnrHelper.SetProflieForDV(dfv, activity);
                                    MaintainDynamicValuesService.SaveValue(dfv, false, false);
                                }
                            }
                        } // else it is the same value
                    } // else it is not answered, or question was not sent from tablet
                }
            }
            // handling attachments
            if(attach == null || attach.Count == 0) {
                // no attachments at all
                if(result != null && (!string.IsNullOrEmpty(result.Data) || result.BinaryData != null)) {
                    var acurQnr = Result.DeserializeResult(result);
                    qnr.Attachments = acurQnr.Attachments;
                }
            } else {
                // one or more attachments provided
                foreach(AttachmentDto att in attach) {
                    FileInfoDto inf = new FileInfoDto();
                    inf.RelatedId = activity.Id;
                    inf.Filename = att.Name;
                    // A newly stored file's Id is written back onto the attachment. Attachments
                    // with any other status cause no file call.
                    if(att.Status == AttachmentStatus.New) {
                        FileDto ne = FileManagerService.Store(null, att.Name, att.Data, inf);
                        att.Id = ne.Id;
                    } else if(att.Status == AttachmentStatus.Updated) {
                        FileManagerService.Store(att.Id, att.Name, att.Data, inf);
                    } else if(att.Status == AttachmentStatus.Deleted) {
                        FileManagerService.DeleteFile(att.Id, inf);
                    }
                }
            }

            // Every submitted question must exist in the questionnaire, or First throws. Only
            // answers that pass IsAnswered are kept, and their value, selection and order are
            // copied onto the matching stored answer. A question sent with a null or empty answer
            // list ends with no answers. Questions not sent keep whatever was loaded above.
            foreach(var q in res) {
                var qreal = qnr.Questions.First(x => x.Id == q.Id);
                qreal.IsInAnswer = q.IsInAnswer;
                if(q.Answers == null) {
                    q.Answers = new List<AnswerDto>();
                }
                var answeredAnswers = q.Answers.Where(x => QnrHelper.IsAnswered(x)).ToList();
                qreal.Answers = qreal.Answers.Where(x => answeredAnswers.Contains(x)).ToList();
                foreach(var a in answeredAnswers) {
                    var acc = qreal.Answers.First(x => x.Id == a.Id);
                    acc.Value = a.Value;
                    acc.IsSelected = a.IsSelected;
                    acc.Sorder = a.Sorder;
                }
            }
            // Completion is recomputed on every call. A later submission with a gap therefore
            // resets a completed result and activity to not completed and clears DateCompleted.
            if(!QnrHelper.HasNonAnsweredQuestion(qnr.Questions, true)) {
                result.Completed = 1;
                result.DateCompleted = now;
                activity.Completed = 1;
                activity.ActivityRepStatus = ActivityRepStatus.Completed;
            } else {
                result.Completed = 0;
                result.DateCompleted = null;
                activity.Completed = 0;
                activity.ActivityRepStatus = ActivityRepStatus.NotCompleted;
            }

            // Questions are filtered only after the completeness check, so unanswered ones still
            // count against completion but are left out of the stored result.
            qnr.Questions = qnr.Questions.Where(QnrHelper.IsQuestionAnsweredOrViewed).ToList();
            // upload result
            string resultdata = Result.SerializeResult(qnr, "");
            result.BinaryData = ZipHelper.CompressString(resultdata);
            result.NoteText = note;
            QnrResultDao.Save(result);


            activity = ActivityDao.Save(activity);
            if(activity.ActivityRepStatus == ActivityRepStatus.Completed) {
                // The result note is updated only when the activity ended up completed.
                UpdateResultNote(note, activity, result);
            }
            if(GeneralSettingsProvider.Settings.UseActivityStateLog) {
                // A new result and a completed state can both be logged in one call. The Completed
                // entry is written on every save while the activity stays complete.
                if(neww) {
                    ActivityLogHelper.CreateLogEntry(activity, null, ActivityStateLogTypes.CRCreated.Id, auditinfo.Date, auditinfo.Latitude, auditinfo.Longitude, auditinfo.Accuracy);
                }

                if(activity.Completed > 0) {
                    ActivityLogHelper.CreateLogEntry(activity, null, ActivityStateLogTypes.Completed.Id, auditinfo.Date, auditinfo.Latitude, auditinfo.Longitude, auditinfo.Accuracy);

                }

            }

            // This runs after QnrResultDao.Save, so it receives the Id the result has after
            // saving.
            SaveMetadataAsync(result.Id, resultdata);

            operationResult.Id = result.Id;
            operationResult.Result = OperationResultDto.OpResult.OK;
            if(activity != null && activity.Id != Guid.Empty) {
                // Publishing is deferred until the transaction completes rather than sent now.
                MessageBusManager.Bus.PublishWhenTransactionCompletes(new ActivityChangedMessage(activity.Owner.Id, activity.Id, activity.DateFrom, activity.DateTo));
            }
            if(result != null && result.Id != Guid.Empty) {
                // The result-changed message is queued only for completed results. Incomplete
                // saves publish just the activity change.
                if(result.Completed > 0) {
                    StdQnrResultChangedMessage m = new StdQnrResultChangedMessage(new List<ResultWithActivityId>() { new ResultWithActivityId(result.Id, activity.Id) });
                    Log.Information("StdQnrResultChangedMessage published: {parameters}, createdate='{createdate}'", String.Join(",", m.ResultWithActivityIds.Select(x => $"ResultId:'{x.ResultId}' ActivityId:'{x.ActivityId}'")), m.DateCreated);

                    MessageBusManager.Bus.PublishWhenTransactionCompletes(m);
                }
            }

            return operationResult;
        }

        [Spring.Transaction.Interceptor.TransactionAttribute(ReadOnly = true)]
        public IList<ActivityTypeDetailDto> GetAvailableActivity(DateTime? now) {
            if(!now.HasValue) {
                now = DateTime.Now;
            }

            // Starts from the current user's activity type roles and drops those whose
            // ValidFrom/ValidTo window IsValid rejects. An expired role therefore leaves its type
            // marked not allowed.
            var roles = ActivityTypeRoles.ET[SecurityService.CurrentUser.Id];
            roles = roles.Where(x => ObjectWithIdDto.IsValid(x.ValidFrom, x.ValidTo)).ToList();
            var filteredRolesIds = roles.Select(x => x.Id).ToList();

            // The flags below are set on the Clone results rather than on the ET entries
            // themselves.
            var res = ActivityTypeDetails.ET.Select(y => { return (y.Clone() as ActivityTypeDetailDto); }).ToList();

            foreach(var r in res) {
                if(filteredRolesIds.Contains(r.Id)) {
                    r.AllowedForUser = true;
                } else {
                    r.AllowedForUser = false;
                }
            }

            var def = DefaultUserActivityTypes.ET[SecurityService.CurrentUser.Id];
            // At most one person-visit type and one institution-visit type become default. The
            // break stops at the first case-insensitive Key match in list order.
            foreach(var r in res.Where(x => x.IsPersonVisit)) {
                if(def.PersonDefaultActivityType.Equals(r.Key, StringComparison.InvariantCultureIgnoreCase)) {
                    r.IsDefault = true;
                    break;
                }
            }
            foreach(var r in res.Where(x => x.IsInstitutionVisit)) {
                if(def.InstitutionDefaultActivityType.Equals(r.Key, StringComparison.InvariantCultureIgnoreCase)) {
                    r.IsDefault = true;
                    break;
                }
            }

            foreach(var r in res) {
                if(r.AllowedForUser) {
                    // First cannot fail here: AllowedForUser is true only when the Id came from
                    // the filtered roles. Types that are not allowed get their validity window
                    // cleared.
                    var ar = roles.First(x => x.Id == r.Id);
                    r.ValidFrom = ar.ValidFrom;
                    r.ValidTo = ar.ValidTo;
                } else {
                    r.ValidFrom = null;
                    r.ValidTo = null;
                }
            }



            return res;
        }
    }
}
