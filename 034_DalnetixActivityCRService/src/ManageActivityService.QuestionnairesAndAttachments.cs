/*
 * Serves an activity's questionnaires and the attachments and links stored with its results.
 * Available questionnaires are filtered by the owner's org units at the activity start date, an
 * optional count of finished questionnaires in the owner's period, workplace specialties and
 * subject type, then returned as plain or cached full DTOs. Attachments and links inside a result
 * use a read-modify-write cycle: the active (or else first) result is deserialized, changed,
 * serialized to JSON, GZip-compressed into BinaryData, saved, and its metadata written by a
 * background task. UpdateAttachment instead works on separate attachment and binary-data records
 * linked directly to the activity.
 */
using PRIVONOR.Eforms;
using Welvolor.Helper.Compression;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Dto.Helper;
using Dalnetix.ActivityCR.Service.Helpers;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Resources;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;
using Dalnetix.Validation.Service.Contract.Exception;
using NHibernate;
using Serilog;
using Spring.Transaction.Interceptor;
using Spring.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Dalnetix.Core;
using Dalnetix.DirectSales.Contract;
using StdQuestionaire = Dalnetix.Common.Domain.StdQuestionaire;

namespace Dalnetix.ActivityCR.Service
{
    public partial class ManageActivityService : IManageActivityService
    {
        #region [ IManageActivityService implementatin methods ]

        /// <summary>
        /// Get the list of available questionaires on activity based on 
        /// ActivityType,Region,District,Place,Questionaire(PersontType)
        /// (doesn't include questionaires which activity for activity already exist and the reported date is LTE then visit frequency)
        /// </summary>
        [Transaction]
        public OperationResultDto<IList<QuestionaireDto>> GetAvailableQuestionaireList(Guid activityid, bool loadqnr = false,
            SortingInfoDto si = null)
        {
            var act = ActivityDao.Find(activityid);
            DateTime now = DateTime.Now.Date.ToUtcDate();

            var returndata = new OperationResultDto<IList<QuestionaireDto>> { Data = new List<QuestionaireDto>() };

            try
            {
                // Validation runs only when the "CreateCR" group is defined; a failed validation
                // returns its resolved messages with Fail before any questionnaire lookup happens.
                var validationResult = ValidationService.IsValidationDefined("CreateCR")
                    ? ValidationService.Validate(act.CreateDto(), "CreateCR")
                    : new ValidationResultsDto(ValidationResult.OK);
                if (validationResult.Result != ValidationResult.OK)
                {
                    returndata.ErrorMessages = validationResult.GetResolvedMessages();
                    returndata.Result = OperationResultDto.OpResult.Fail;
                    return returndata;
                }
            }
            catch (NoValidatorFoundException)
            {
                // A missing validator group is logged as a warning and not treated as an error, so
                // the lookup goes on as if validation had passed.
                Log.Warning("Validator group \"CreateCR\" doesn't exist.");
            }

            // The subject type stays Guid.Empty for activities that are neither person nor
            // institution activities. For institutions, the institution type id fills the same
            // slot.
            var personTypeId = Guid.Empty;
            if (act is PersonActivity personAct)
            {
                AssertUtils.ArgumentNotNull(personAct.Person.PersonType, "Person type id");
                personTypeId = personAct.Person.PersonType.Id;
            }
            else if (act is InstitutionActivity instAct)
            {
                AssertUtils.ArgumentNotNull(instAct.Institution.InstitutionType, "Institution type id");
                personTypeId = instAct.Institution.InstitutionType.Id;
            }

            // From here on, org units and periods are resolved as of the activity's start date,
            // not the current date.
            now = act.DateFrom;
            var userId = act.Owner.Id;
            var userCreatorOrgUnits =
                PersonOrgUnits.ET[new PersonOrgUnitKey() { Date = now, UserId = userId }]?.Select(pou => pou.OrgUnitId)
                    .Distinct().ToList() ?? [];
            // An owner with no org units on that date gets an empty Data list, without a failure
            // result or messages.
            if (userCreatorOrgUnits.Count == 0)
            {
                return returndata;
            }

            int noOfQnr;
            // When no questionnaire has a visit frequency list, the finished-questionnaire count
            // is skipped and fixed at 1.
            if (UseQuestionaireFrequencyList())
            {
                var periods = userCreatorOrgUnits.SelectMany(
                        id => OrgUnitPeriods.ET[id].IsDateValidInclusive(_ => now, p => p.DateFrom, p => p.DateTo))
                    .Distinct().ToList();
                // Several distinct periods can match across the owner's org units. They are
                // narrowed to the active period type only when one is configured, and that filter
                // may leave the list empty.
                if (periods.Count > 1)
                {
                    var dfvalue = ManageContactDetailService.GetActiveTg(null);
                    if (dfvalue != null && !string.IsNullOrEmpty(dfvalue.PeriodTypeKey))
                    {
                        periods =
                            periods.Where(x =>
                                    x.TypeKey.Equals(dfvalue.PeriodTypeKey))
                                .ToList();
                    }
                }

                var visitStart = periods.FirstOrDefault()?.DateFrom;

                // No matching period, including one removed by the type filter, leads to a warning
                // and a fixed early start date, so the count then covers almost all history.
                if (visitStart == null)
                {
                    Log.Warning(SR.ExNoPeriod);
                    visitStart = new DateTime(2000, 1, 1);
                }

                // The counting window ends today, not at the activity date, so questionnaires
                // finished after the activity date are counted too.
                var visitEnd = DateTime.Today.ToUtcDate();
                // Only the first subject id of the activity is used for counting.
                noOfQnr = ActivityDao.GetNoOfFinishedQnr(act.GetSubjectId().First(), userId, visitStart.Value, visitEnd);
            }
            else
            {
                noOfQnr = 1;
            }

            Guid? workplaceSpec1 = null;
            Guid? workplaceSpec2 = null;
            Guid? workplaceSpec3 = null;
            if (act is PersonActivity
                {
                    Workplace: { } workplace
                })
            {
                workplaceSpec1 = workplace.Spec1?.Id;
                workplaceSpec2 = workplace.Spec2?.Id;
                workplaceSpec3 = workplace.Spec3?.Id;
            }

            // Without sorting info, results are sorted by Name ascending.
            si ??= new SortingInfoDto("Name", SortDirection.Ascending);

            // The creator's person type comes from the person linked to the activity owner's user
            // account, not from the activity subject.
            var userCreatorPersonTypeId = UserDao.Find(userId).Person.PersonType.Id;
            // The count is incremented before the call. For example, 2 finished questionnaires
            // pass 3, and the non-frequency path passes 2.
            var questionaires = QuestionaireDao.FindAvailableQnr(act.ActivityType.Id, workplaceSpec1, workplaceSpec2,
                workplaceSpec3, userCreatorOrgUnits, userCreatorPersonTypeId, personTypeId, ++noOfQnr, act.DateFrom.Date,
                QnrTypes.StdQuestionaire.Id, si).ToList();

            if (loadqnr)
            {
                var returndata2 = new List<QuestionaireDto>();
                foreach (var qnr in questionaires)
                {
                    // Full DTOs are cached per questionnaire id, and a cached entry is reused as
                    // it is, so later questionnaire changes show here only once that cache entry
                    // is gone.
                    var key = $"ActSerQnrList_{qnr.Id}";
                    var qu = CacheService.Get<QuestionaireDto>(key);
                    if (qu == null)
                    {
                        qu = Result.GetResult(null, qnr, false, true);
                        CacheService.Add(qu, key);
                    }

                    returndata2.Add(qu);
                }

                returndata.Data = returndata2;
            }
            else
            {
                returndata.Data = questionaires.Select(x => x.CreateDto()).ToList();
            }

            return returndata;
        }


        private bool UseQuestionaireFrequencyList()
        {
            // The flag is cached as the string produced by bool.ToString ("True"/"False"), which
            // bool.Parse reads back. Once cached, it is not recomputed here.
            var value = CacheService.Get<string>("UseQuestionaireFrequencyList");
            if (value != null)
                return bool.Parse(value);

            // True if at least one questionnaire has a non-empty visit frequency list.
            var result = QuestionaireDao.Query().Any(q => q.VisitFrequencyList != null && q.VisitFrequencyList != "");
            CacheService.Add(result.ToString(), "UseQuestionaireFrequencyList");

            return result;
        }

        [Transaction]
        public AttachmentDto GetAttachmentFile(Guid id, Guid activityid, bool thumnail = false)
        {
            AttachmentDto data = null;

            var act = ActivityDao.Find(activityid);
            // A missing activity throws. An activity without results, or an id absent from the
            // result's attachment list, returns null instead.
            if (act == null)
            {
                throw new ApplicationException(SR.ExActivityNotFound);
            }

            if (act.Results.Count >= 1)
            {
                // The attachment list comes from the activity's results, and the id must be listed
                // there before the file store is read, so only files registered on this activity
                // are returned.
                var attchs = Result.GetResult(act, null, false, false, true, false, "", true);
                var attch = attchs.Attachments.FirstOrDefault(x => x.Id == id);
                if (attch != null)
                {
                    var info = new FileInfoDto
                    {
                        Filename = attch.Name,
                        Thumbnail = false,
                        RelatedId = act.Id
                    };

                    var f = FileManagerService.Get(id, info);

                    data = new AttachmentDto
                    {
                        Name = info.Filename,
                        Data = f.Data
                    };
                }
            }

            return data;
        }

        [Transaction]
        public QuestionaireDto LoadQuestionaireForActivity(Guid? qnr, Guid actid, string lng = "",
            bool pLoadProfiles = true)
        {
            StdQuestionaire? f = null;
            var act = ActivityDao.Find(actid);
            // The questionnaire is optional. With a null id, a null questionnaire is passed on to
            // build the DTO from the activity alone.
            if (qnr != null)
                f = QuestionaireDao.Find(qnr.Value, false);
            if (act == null)
            {
                throw new ApplicationException(SR.ExActivityNotFound);
            }

            return Result.GetResult(act, f, true, true, true, true, lng);
        }

        [Transaction]
        public OperationResultDto UpdateResultAttachment(Guid actid, AttachmentDto attch)
        {
            var act = ActivityDao.Find(actid);
            if (act == null)
            {
                throw new ApplicationException(SR.ExActivityNotFound);
            }

            if (act.Results.Count > 0)
            {
                // The active result is preferred and the first result is the fallback. Every
                // change below edits only that one result's payload.
                var result = act.Results.FirstOrDefault(x => x.Flag == Core.Domain.ObjectState.Active) ?? act.Results[0];
                var data = Result.DeserializeResult(result);
                // Older payloads may lack an attachment list, so one is created before any add.
                data.Attachments ??= new List<AttachmentDto>();
                var info = new FileInfoDto { QnrResultId = result.Id };
                // GetClass resolves the real entity type behind a possible NHibernate proxy. The
                // activity is then unproxied so its Person or Institution can be read.
                var type = NHibernateUtil.GetClass(act);
                // Files are linked to the person or institution when there is one, otherwise to
                // the activity itself.
                if (type == typeof(PersonActivity))
                {
                    var personAct = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<PersonActivity>(act);
                    info.RelatedId = personAct.Person.Id;
                }
                else if (type == typeof(InstitutionActivity))
                {
                    var instAct = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<InstitutionActivity>(act);
                    info.RelatedId = instAct.Institution.Id;
                }
                else
                {
                    info.RelatedId = act.Id;
                }

                info.Filename = attch.Name;
                // Unknown status is handled the same as New, so a newly stored file is added to
                // the payload.
                if (attch.Status == AttachmentStatus.New || attch.Status == AttachmentStatus.Unknown)
                {
                    // when uploading a new attachment,
                    // store the provided binary data in the database
                    var f = FileManagerService.Store(id: null, pname: attch.Name, data: attch.Data, info: info);

                    // the attachment id provided by the caller becomes invalid 
                    // use the id of file returned by the store function instead
                    attch.Id = f.Id;

                    // The caller's object, now carrying the stored file id, goes into the payload.
                    // That id is also what this method returns.
                    data.Attachments.Add(attch);
                }
                else if (attch.Status == AttachmentStatus.Updated)
                {
                    // when updating an attachment,
                    // update the binary data (if filled in) in the database
                    FileManagerService.Store(attch.Id, attch.Name, attch.Data, info);
                }
                else if (attch.Status == AttachmentStatus.Deleted)
                {
                    // An empty name in a delete request is taken from the stored payload entry
                    // with the same id, so the file store gets a filename.
                    if (string.IsNullOrEmpty(info.Filename))
                    {
                        var savedAttach = data.Attachments.FirstOrDefault(x => x.Id == attch.Id);
                        if (savedAttach != null)
                        {
                            info.Filename = savedAttach.Name;
                        }
                    }

                    // The file is deleted from the store before it is removed from the payload
                    // list.
                    FileManagerService.DeleteFile(attch.Id, info);
                    data.Attachments.Remove(attch);
                }
                else if (attch.Status == AttachmentStatus.Renamed)
                {
                    // Renaming changes both the stored file and the matching payload entry. An id
                    // missing from the payload changes only the stored file.
                    FileManagerService.Rename(attch.Id, attch.Name);

                    // update the attachment name in local att list
                    var savedAttach = data.Attachments.FirstOrDefault(x => x.Id == attch.Id);
                    if (savedAttach != null)
                    {
                        savedAttach.Name = attch.Name;
                    }
                }

                // The payload is rewritten for every status, including Updated, where only file
                // data changed.
                string json = Result.SerializeResult(data);
                result.BinaryData = GZipHelper.CompressString(json);
                result = QnrResultDao.Save(result);
                // Metadata is saved without waiting, so this method returns before that write ends
                // and its failures never reach the caller.
                SaveMetadataAsync(result.Id, json);

                return new OperationResultDto
                {
                    Id = attch.Id,
                    Result = OperationResultDto.OpResult.OK
                };
            }

            // An activity without any result gives Fail without messages, and no file operation
            // takes place.
            return new OperationResultDto
            {
                Result = OperationResultDto.OpResult.Fail
            };
        }

        [Transaction]
        public OperationResultDto UpdateResultLink(Guid actid, IList<ResultLinkDto> links)
        {
            var act = ActivityDao.Find(actid);
            if (act == null)
            {
                throw new ApplicationException(SR.ExActivityNotFound);
            }

            if (act.Results.Count > 0)
            {
                var result = act.Results.FirstOrDefault(x => x.Flag == Core.Domain.ObjectState.Active) ?? act.Results[0];
                var data = Result.DeserializeResult(result);
                // The given links replace the whole list. A null argument clears it to an empty
                // list instead of keeping the old links.
                data.Links = links;
                if (data.Links == null)
                {
                    data.Links = new List<ResultLinkDto>();
                }

                var json = Result.SerializeResult(data);
                result.BinaryData = GZipHelper.CompressString(json);
                result = QnrResultDao.Save(result);
                SaveMetadataAsync(result.Id, json);

                // On success, the Id returned is the activity id, not the result id.
                return new OperationResultDto
                {
                    Id = act.Id,
                    Result = OperationResultDto.OpResult.OK
                };
            }

            return new OperationResultDto
            {
                Result = OperationResultDto.OpResult.Fail
            };
        }

        /// <summary>
        /// Task.Run puts the save on the thread pool without being awaited. Every exception is
        /// caught and logged with the result id, so none goes unobserved. The parameter receives
        /// the serialized JSON payload.
        /// </summary>
        private void SaveMetadataAsync(Guid qnrId, string xml) => Task.Run(() =>
        {
            try
            {
                ActivityDao.SaveQnrResultMetadata(qnrId, xml);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Unable to save metadata for {QnrId}", qnrId);
            }
        });

        [Transaction]
        public OperationResultDto UpdateAttachment(Guid actid, AttachmentDto attch)
        {
            var act = ActivityDao.Find(actid);
            if (act == null)
            {
                throw new ApplicationException(SR.ExActivityNotFound);
            }

            // These attachments are separate attachment and binary-data records linked to the
            // activity, not entries in a result payload.
            switch (attch.Status)
            {
                case AttachmentStatus.New:
                case AttachmentStatus.Unknown:
                    try
                    {
                        // The binary data is saved first so the new attachment can reference the
                        // persisted entity. Every attachment created here gets the "EMAIL" type.
                        var data = new BinaryData() { CompressedData = attch.Data, FileName = attch.FileName };
                        data = BinaryDataDao.Save(data);

                        var attachment = new ActivityAttachment()
                        {
                            Activity = act,
                            AttachmentType = "EMAIL",
                            BinaryData = data,
                            Name = attch.FileName
                        };
                        ActivityAttachmentDao.Save(attachment);

                        return new OperationResultDto
                        {
                            Result = OperationResultDto.OpResult.OK
                        };
                    }
                    catch (Exception ex)
                    {
                        // Save failures are logged and returned as Fail with the exception message
                        // rather than thrown.
                        Log.Error("ActivityAttachment ADD error: " + ex.Message);
                        return new OperationResultDto
                        {
                            Result = OperationResultDto.OpResult.Fail,
                            ErrorMessages = new List<string>() { ex.Message }
                        };
                    }

                case AttachmentStatus.Updated:

                    var dAttach = ActivityAttachmentDao.Find(attch.Id);

                    // A missing attachment and one belonging to another activity both return the
                    // same not-found message.
                    if (dAttach == null)
                    {
                        return new OperationResultDto
                        {
                            Result = OperationResultDto.OpResult.Fail,
                            ErrorMessages = new List<string>() { $"ActivityAttachment with id {attch.Id} not found!" }
                        };
                    }

                    if (dAttach.Activity.Id != actid)
                    {
                        return new OperationResultDto
                        {
                            Result = OperationResultDto.OpResult.Fail,
                            ErrorMessages = new List<string>() { $"ActivityAttachment with id {attch.Id} not found!" }
                        };
                    }

                    try
                    {
                        // Only the name can change here, and an empty FileName keeps the current
                        // name. The file data is not touched.
                        if (!string.IsNullOrEmpty(attch.FileName))
                        {
                            dAttach.Name = attch.FileName;
                        }

                        ActivityAttachmentDao.Save(dAttach);

                        return new OperationResultDto
                        {
                            Result = OperationResultDto.OpResult.OK
                        };
                    }
                    catch (Exception ex)
                    {
                        Log.Error("ActivityAttachment UPDATE error: " + ex.Message);
                        return new OperationResultDto
                        {
                            Result = OperationResultDto.OpResult.Fail,
                            ErrorMessages = new List<string>() { ex.Message }
                        };
                    }
                case AttachmentStatus.Deleted:

                    try
                    {
                        // The ownership check applies only when the attachment is found.
                        var dAttch = ActivityAttachmentDao.Find(attch.Id);

                        if (dAttch != null && dAttch.Activity.Id != actid)
                        {
                            return new OperationResultDto
                            {
                                Result = OperationResultDto.OpResult.Fail,
                                ErrorMessages = new List<string>() { $"ActivityAttachment with id {attch.Id} not found!" }
                            };
                        }

                        // The binary data is deleted before the attachment record that references
                        // it.
                        BinaryDataDao.Delete(dAttch.BinaryData.Id);
                        ActivityAttachmentDao.Delete(attch.Id);

                        return new OperationResultDto
                        {
                            Result = OperationResultDto.OpResult.OK
                        };
                    }
                    catch (Exception ex)
                    {
                        Log.Error("ActivityAttachment DELETE error: " + ex.Message);
                        return new OperationResultDto
                        {
                            Result = OperationResultDto.OpResult.Fail,
                            ErrorMessages = new List<string>() { ex.Message }
                        };
                    }
                // Any other status, such as Renamed, returns Fail without messages and changes
                // nothing.
                default:
                    return new OperationResultDto
                    {
                        Result = OperationResultDto.OpResult.Fail
                    };
            }
        }

        #endregion [ IManageActivityService implementatin methods ]
    }
}
