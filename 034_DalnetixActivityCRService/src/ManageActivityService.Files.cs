/*
 * Links activities to presentation files and records visits to them. UpdateFile branches on the
 * DTO's status to create, update or delete an ActivityFile and returns details of the linked
 * presentation. UpdateFilePreview resolves the same presentation without saving anything. GetFile
 * builds an Updated DTO with a bumped access count and fresh timestamps. It passes that DTO back
 * through UpdateFile inside a user scope for the activity's owner, then reports the visited link.
 * LogRedirectedFile and LogRedirectedUrl only find a record and hand its id to GetFile.
 */
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Server;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Serilog;
using Spring.Transaction.Interceptor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Dalnetix.ActivityCR.Service
{
    public partial class ManageActivityService : IManageActivityService
    {
        /// <summary>
        /// Status picks the path. New and Unknown create a record, Updated copies access data and
        /// ResourceId onto the stored record, and Removed deletes by Id. Any other status returns
        /// Fail with no messages. In the create path a missing activity or presentation throws,
        /// while DAO failures inside the try blocks are logged and returned as Fail carrying the
        /// exception message.
        /// </summary>
        [Transaction]
        public OperationResultDto<PresentationDto> UpdateFile(ActivityFileDto actFile)
        {
            switch (actFile.Status)
            {
                case ActivityFileDto.ActivityFileStatus.New:
                case ActivityFileDto.ActivityFileStatus.Unknown:
                    {
                        Activity activity = ActivityDao.Find(actFile.ActivityId, false);
                        if (activity == null)
                        {
                            throw new ApplicationException(SR.ExActivityNotFound);
                        }
                        // The presentation is found in two steps. CLMService maps the incoming id
                        // to an app DTO, and that DTO's own ClmPresentationId is then loaded as
                        // the entity. Either lookup returning null throws.
                        ClmAppDto CLM = CLMService.GetClm(actFile.ClmPresentationId, false);
                        if (CLM == null)
                        {
                            throw new ApplicationException("CLMPresentation not found");
                        }
                        CLMPresentation clm = CLMPresentationDao.Find(CLM.ClmPresentationId, false);
                        if (clm == null)
                        {
                            throw new ApplicationException("CLMPresentation not found");
                        }
                        try
                        {
                            // The result Id is the new ActivityFile's id, while Data describes the
                            // linked presentation.
                            ActivityFile actFileNew = ActivityFileDao.Save(new ActivityFile
                            {
                                Activity = activity,
                                ClmPresentation = clm,
                                ResourceId = actFile.ResourceId,
                            });
                            return new OperationResultDto<PresentationDto>
                            {
                                Result = OperationResultDto.OpResult.OK,
                                Id = actFileNew.Id,
                                Data = new PresentationDto
                                {
                                    Id = clm.Id,
                                    Url = clm.Url,
                                    Name = clm.Name,
                                }
                            };
                        }
                        catch (Exception ex)
                        {
                            Log.Error("ActivityFile ADD error: " + ex.Message);
                            return new OperationResultDto<PresentationDto>
                            {
                                Result = OperationResultDto.OpResult.Fail,
                                ErrorMessages = new List<string> { ex.Message }
                            };
                        }
                    }
                case ActivityFileDto.ActivityFileStatus.Updated:
                    try
                    {
                        // A missing record gives a Fail result rather than an exception, unlike
                        // the create path.
                        ActivityFile actFile2 = ActivityFileDao.Find(actFile.Id, false);
                        if (actFile2 == null)
                        {
                            return new OperationResultDto<PresentationDto>
                            {
                                Result = OperationResultDto.OpResult.Fail,
                                ErrorMessages = new List<string> { $"ActivityFile {actFile.Id} not fount." }
                            };
                        }
                        // Access fields are copied exactly as sent, so the caller supplies the
                        // already-incremented count and timestamps, as GetFile does.
                        actFile2.AccessCount = actFile.AccessCount;
                        actFile2.AccessFirst = actFile.AccessFirst;
                        actFile2.AccessLast = actFile.AccessLast;
                        actFile2.ResourceId = actFile.ResourceId;
                        ActivityFile actFileNew2 = ActivityFileDao.Save(actFile2);
                        // The cached activity detail, keyed by "ActivityDetail_" plus the activity
                        // id, is dropped after the save so that later reads rebuild it with the
                        // new access data.
                        UserCacheService.Remove("ActivityDetail_" + actFile.ActivityId);
                        return new OperationResultDto<PresentationDto>
                        {
                            Result = OperationResultDto.OpResult.OK,
                            Id = actFileNew2.Id,
                            Data = new PresentationDto
                            {
                                Id = actFile2.ClmPresentation.Id,
                                Url = actFile2.ClmPresentation.Url,
                                Name = actFile2.ClmPresentation.Name,
                            }
                        };
                    }
                    catch (Exception ex)
                    {
                        Log.Error("ActivityFile UPDATE error: " + ex.Message);
                        return new OperationResultDto<PresentationDto>
                        {
                            Result = OperationResultDto.OpResult.Fail,
                            ErrorMessages = new List<string> { ex.Message }
                        };
                    }

                case ActivityFileDto.ActivityFileStatus.Removed:
                    try
                    {
                        // Only the ActivityFile id is used; the OK result carries no Id or Data.
                        ActivityFileDao.Delete(actFile.Id);
                        return new OperationResultDto<PresentationDto>
                        {
                            Result = OperationResultDto.OpResult.OK,
                        };
                    }
                    catch (Exception ex)
                    {
                        Log.Error("ActivityFile DELETE error: " + ex.Message);
                        return new OperationResultDto<PresentationDto>
                        {
                            Result = OperationResultDto.OpResult.Fail,
                            ErrorMessages = new List<string> { ex.Message }
                        };
                    }
                default:
                    return new OperationResultDto<PresentationDto>
                    {
                        Result = OperationResultDto.OpResult.Fail,
                    };
            }
        }

        /// <summary>
        /// Performs the same two-step presentation lookup as UpdateFile's create path, but saves
        /// nothing and fills only Url and Name. Any status other than New or Unknown gives Fail
        /// with one message.
        /// </summary>
        public OperationResultDto<PresentationDto> UpdateFilePreview(ActivityFileDto actFile)
        {
            if (actFile.Status == ActivityFileDto.ActivityFileStatus.New || actFile.Status == ActivityFileDto.ActivityFileStatus.Unknown)
            {
                ClmAppDto CLM = CLMService.GetClm(actFile.ClmPresentationId, false);
                if (CLM == null)
                {
                    throw new ApplicationException("CLMPresentation not found");
                }
                CLMPresentation clm = CLMPresentationDao.Find(CLM.ClmPresentationId, false);
                if (clm == null)
                {
                    throw new ApplicationException("CLMPresentation not found");
                }
                return new OperationResultDto<PresentationDto>
                {
                    Result = OperationResultDto.OpResult.OK,
                    Data = new PresentationDto
                    {
                        Url = clm.Url,
                        Name = clm.Name,
                    }
                };
            }
            return new OperationResultDto<PresentationDto>
            {
                Result = OperationResultDto.OpResult.Fail,
                ErrorMessages = { "Only ActivityFileStatus.New is supported." },
            };
        }

        public ActivityFileDto GetFile(Guid actFileID, string callUrl)
        {
            ActivityFile actFile = ActivityFileDao.Find(actFileID, false);

            // An unknown id returns null before any access data, cache or link reporting is
            // touched.
            if (actFile == null)
            {
                return null;
            }
            DateTime now = DateTime.Now;
            // The result is marked Updated so that passing it to UpdateFile takes the save branch.
            // The ??= also writes now into the entity when AccessFirst was null. For example, a
            // record with count 3 and no first access yields count 4, with AccessFirst and
            // AccessLast both set to now. On the next visit AccessFirst keeps that value and only
            // AccessLast moves.
            ActivityFileDto result = new()
            {
                Id = actFile.Id,
                ActivityId = actFile.Activity.Id,
                ClmPresentationId = actFile.ClmPresentation.Id,
                Status = ActivityFileDto.ActivityFileStatus.Updated,
                AccessFirst = actFile.AccessFirst ??= now,
                AccessLast = now,
                AccessCount = actFile.AccessCount + 1,
                ResourceId = actFile.ResourceId,
            };
            // The activity is loaded again by id to reach its Owner, whose UserDto defines the
            // scope below.
            Activity act = ActivityDao.Find(actFile.Activity.Id, false);
            UserDto user = act.Owner.CreateDto();
            // Sets the shared static factory before opening the scope, so the scope is created by
            // this service's UserScopeFactory. UpdateFile runs inside it as the owner. Its result
            // is ignored, so a failed save still returns the DTO.
            BaseUserScopeFactory.Factory = UserScopeFactory;
            using (BaseUserScopeFactory.Factory.CreateScope(user))
            {
                UpdateFile(result);
            }

            // Blocks on the async visit report with no cancellation, after the access update has
            // run.
            CLMShareService.ClmLinkVisited(callUrl, CancellationToken.None).GetAwaiter().GetResult();
            return result;
        }

        public ActivityFileDto LogRedirectedFile(Guid activityId, string callUrl)
        {
            // Picks the first file of the activity whose ResourceId is null or empty. Which record
            // that is depends on the order FindByActivityId returns. No match returns null.
            ActivityFile actFile = ActivityFileDao.FindByActivityId(activityId).FirstOrDefault(x => string.IsNullOrEmpty(x.ResourceId));
            if (actFile != null)
            {
                return GetFile(actFile.Id, callUrl);
            }
            return null;
        }

        public ActivityFileDto LogRedirectedUrl(Guid attId, string callUrl)
        {
            // attId is looked up as an ActivityFile id. If a record exists, GetFile loads it again
            // and does the logging; otherwise null is returned.
            ActivityFile actFile = ActivityFileDao.Find(attId, false);
            if (actFile != null)
            {
                return GetFile(actFile.Id, callUrl);
            }
            return null;
        }
    }
}
