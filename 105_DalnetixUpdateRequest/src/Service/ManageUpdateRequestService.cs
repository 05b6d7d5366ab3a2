/*
 * Lists, loads, saves and auto-processes update requests, moving data between the persisted
 * request entity and UpdateRequestDto, whose changed data is stored serialized in the entity's
 * Data field. SubmitUpdateRequest stamps the current user as owner and calls SaveUpdateRequest,
 * then optionally AutoProcess. AutoProcess validates eligibility, clears ids through FixRequest,
 * applies the requested action and saves the request again through SaveUpdateRequest. After every
 * load or save, CompleteUpdateRequest copies the stored columns back onto the DTO. Collaborators
 * are public settable properties and must be assigned before the methods that use them run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using PRIVONOR.Configuration;
using Welvolor.Dalnetix.AdminTool.BLL;
using Welvolor.Dalnetix.AdminTool.BLL.UpdateRequest;
using Welvolor.Dalnetix.AdminTool.VO;
using welvolor.dalnetix.Core.Objects;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.UpdateRequest.Dao.Contract;
using Dalnetix.UpdateRequest.Service.Contract;
using Dalnetix.UpdateRequest.Service.Contract.Dto;
using Dalnetix.UpdateRequest.Service.Contract.ET;
using Dalnetix.UpdateRequest.Service.Helpers;
using Dalnetix.UpdateRequest.Service.Dto.Helper;
using Dalnetix.Validation.Service.Contract;
using Serilog;
using Spring.Transaction.Interceptor;

namespace Dalnetix.UpdateRequest.Service
{
    public class ManageUpdateRequestService : IManageUpdateRequestService
    {
        /// <summary>
        /// Static context logger shared by all instances; AutoProcess writes two of its debug
        /// messages to the global Serilog.Log instead.
        /// </summary>
        private static readonly ILogger log = Serilog.Log.ForContext<ManageUpdateRequestService>();

        public IUpdateRequestDao UpdateRequestDao { get; set; }
        public IPersonDao PersonDao { get; set; }
        public IInstitutionDao InstitutionDao { get; set; }
        public IWorkplaceDao WorkplaceDao { get; set; }
        public IAddressDao AddressDao { get; set; }
        public ICityDao CityDao { get; set; }
        public IStreetDao StreetDao { get; set; }

        public ISecurityService SecurityService { get; set; }
        public IValidationService ValidationService { get; set; }
        
        public IManageContactDetailService ContactDetailService { get; set; }

        /// <summary>
        /// Never throws: on any serialization exception it returns a placeholder carrying the
        /// exception message, so log calls in AutoProcess cannot fail because of the payload.
        /// </summary>
        private static string SerializeForLog(UpdateRequestDto dto)
        {
            try
            {
                return UprSerializationHelper.SerializeUpdateRequest(dto);
            }
            catch (Exception ex)
            {
                // serialization may fail
                return "<serialization failed: " + ex.Message + ">";
            }
        }

        [TransactionAttribute]
        public PagedDataDto<UpdateRequestDto> FilteredList(UpdateRequestSearchFilterDto search, PagingInfoDto pi,
            SortingInfoDto si)
        {
            // search, pi and si are dereferenced directly and must be non-null; the DAO returns
            // one page of entities plus the total count across all pages.
            var filtered = UpdateRequestDao.SearchWithPaging(search.DateFrom, search.DateTo, search.OwnerId,
                pi.PageIndex, pi.PageSize, si.SortingColumn, si.SortDirection);
            var data = new List<UpdateRequestDto>();
            foreach (Dalnetix.UpdateRequest.Dao.Contract.Domain.UpdateRequest upr in filtered.CurrentData)
            {
                UpdateRequestDto uprdto = UprSerializationHelper.Create(upr);
                // Entities for which Create returns null are skipped, so a page can hold fewer
                // items than PageSize while TotalItems still counts them.
                if (uprdto != null)
                {
                    CompleteUpdateRequest(uprdto, upr);
                    data.Add(uprdto);
                }
            }
            return new PagedDataDto<UpdateRequestDto>(data, filtered.TotalItems);
        }

        [TransactionAttribute]
        public UpdateRequestDto SearchUpdateRequest(Guid id)
        {
            // An unknown id gives a null entity, and the method then returns null instead of
            // throwing.
            Dalnetix.UpdateRequest.Dao.Contract.Domain.UpdateRequest upr = UpdateRequestDao.Find(id);
            // Create's result is checked for null here, as in FilteredList, and so is Find's.
            UpdateRequestDto uprdto = upr != null ? UprSerializationHelper.Create(upr) : null;
            if (uprdto != null)
            {
                CompleteUpdateRequest(uprdto, upr);
            }
            return uprdto;
        }

        [TransactionAttribute]
        public UpdateRequestDto SubmitUpdateRequest(UpdateRequestDto uprdto)
        {
            // The single-argument overload always runs auto-processing after saving.
            return SubmitUpdateRequest(uprdto, true);
        }

        [TransactionAttribute]
        public UpdateRequestDto SubmitUpdateRequest(UpdateRequestDto uprdto, bool autoProcess)
        {
            // Any owner already on the DTO is overwritten; SecurityService.CurrentUser must be
            // non-null.
            uprdto.Owner = SecurityService.CurrentUser.Id;
            
            // Saving first means the request is stored before processing; AutoProcess saves again
            // with its result.
            uprdto = SaveUpdateRequest(uprdto);

            if (autoProcess)
            {
                uprdto = AutoProcess(uprdto);
            }
            
            return uprdto;
        }

        [TransactionAttribute]
        public UpdateRequestDto SaveUpdateRequest(UpdateRequestDto uprdto)
        {
            // save properties
            Dalnetix.UpdateRequest.Dao.Contract.Domain.UpdateRequest upr;
            // A non-empty id must refer to a stored request, because the result of Find is used
            // without a null check.
            if (uprdto.Id != Guid.Empty)
            {
                upr = UpdateRequestDao.Find(uprdto.Id);
            }
            else
            {
                upr = new Dalnetix.UpdateRequest.Dao.Contract.Domain.UpdateRequest();
            }

            upr.Id = uprdto.Id;
            upr.Note = uprdto.Note;
            upr.OpNote = uprdto.OpNote;
            upr.Owner = uprdto.Owner;
            upr.ReqActKey = uprdto.ReqActKey;
            upr.ReqStatus = uprdto.ReqStatus;
            // UpdReqType must be non-null; only its Id is carried to the entity.
            upr.UpdReqType = new DramerexType(uprdto.UpdReqType.Id);
            upr.DateCreated = uprdto.DateCreated;
            // ServerTime is taken from the DTO's DateCreated, not from the server clock.
            upr.ServerTime = uprdto.DateCreated;
            upr.DateClosed = uprdto.DateClosed;

            // Person actions link the request to UpdatedPerson's id with type code 10, so
            // UpdatedPerson must be non-null for these keys.
            switch (upr.ReqActKey)
            {
                case ReqActKey.ModifPersParam:
                case ReqActKey.DeletePers:
                case ReqActKey.NewPers:
                case ReqActKey.Modify:
                case ReqActKey.Activation:
                case ReqActKey.Personnumberchange:
                case ReqActKey.ModifPersNewInst:
                case ReqActKey.DuplicityPers:
                    upr.RefBe = uprdto.UpdatedPerson.Id;
                    upr.RefBeType = 10;
                    break;
            }
            // Institution actions link to UpdatedInstitution. Keys in neither switch, such as
            // NewPersNewInst, leave RefBe and RefBeType as they were: defaults on a new entity,
            // stored values on an existing one.
            switch (upr.ReqActKey)
            {
                case ReqActKey.ModifInstParam:
                case ReqActKey.DeleteInst:
                case ReqActKey.NewInst:
                case ReqActKey.DuplicityInst:
                    upr.RefBe = uprdto.UpdatedInstitution.Id;
                    upr.RefBeType = (int)BeTypes.Institution;
                    break;
            }
            
            // serialize changed data
            upr.Data = UprSerializationHelper.SerializeUpdateRequest(uprdto);
            upr.Closed = uprdto.Closed;

            // Save update request
            upr = UpdateRequestDao.Save(upr);
            // The result is rebuilt from the entity returned by Save instead of the input DTO, so
            // the caller gets the persisted state.
            uprdto = UprSerializationHelper.Create(upr);
            CompleteUpdateRequest(uprdto, upr);
            return uprdto;
        }

        [TransactionAttribute]
        public IList<CityDto> SearchCities(Guid orgUnitId)
        {
            // Only Id and Name are copied into each CityDto.
            return CityDao.GetCities(orgUnitId)
                .Select(c => new CityDto()
                             {
                                 Id = c.Id,
                                 Name = c.Name,
                             })
                .ToList();
        }

        [TransactionAttribute]
        public IList<StreetDto> SearchStreets(Guid cityId)
        {
            // Only Id, Name and Zip are copied into each StreetDto.
            return StreetDao.GetStreets(cityId)
                .Select(s => new StreetDto()
                             {
                                 Id = s.Id,
                                 Name = s.Name,
                                 Zip = s.Zip
                             })
                .ToList();
        }

        [TransactionAttribute]
        public UpdateRequestDto AutoProcess(UpdateRequestDto dto)
        {
            // step 1: checks

            if (dto.ReqStatus != ReqStatus.New && dto.ReqStatus != ReqStatus.NeedServerProcessing)
            {
                // Only New and NeedServerProcessing requests are processed; any other status
                // returns the DTO unchanged and unsaved.
                Serilog.Log.Debug("Update request id: '{0}' is not in state for server auto processing", dto.Id);
                return dto;
            }

            try
            {
                // The "URAutoProcess" validation decides eligibility; any result other than OK
                // skips processing, and nothing is saved.
                if (ValidationService.Validate(dto, "URAutoProcess").Result != Validation.Service.Contract.Dto.ValidationResult.OK)
                {
                    Serilog.Log.Debug("Update request id: '{0}' didn't qualified to auto processing", dto.Id);
                    return dto;
                }
            }
            catch (Dalnetix.Validation.Service.Contract.Exception.NoValidatorFoundException)
            {
                // disabled, but it's not an error
                log.Debug("Auto processing not configured");
                // No validator for this key means auto-processing is switched off; the DTO is
                // returned unsaved.
                return dto;
            }
            catch (Exception e)
            {
                log.Error(e,
                    "Check if request id: '{0}' is suitable for auto processing failed", dto.Id);
                // A failing check is logged and the request is returned unsaved, so its status
                // still allows a later attempt.
                return dto;
            }

            // step 2: do

            string requestForLog = SerializeForLog(dto);
            // The log copy is taken before FixRequest so failure logs show the ids as received.
            FixRequest(dto);
            bool success = true;

            try
            {
                // Each action must find its required parts on the DTO (for example
                // OriginalInstitution.Address for DeleteInst); a null there throws and lands in
                // the catch below.
                switch (dto.ReqActKey)
                {
                    case ReqActKey.DeleteInst:
                        ContactDetailService.DeactivateAddress(dto.OriginalInstitution.Address.Id, dto.OriginalInstitution.Id);
                        break;
                    case ReqActKey.DeletePers:
                        ContactDetailService.DeactivatePerson(dto.OriginalPerson.Id);
                        break;
                    case ReqActKey.ModifPersParam:
                    case ReqActKey.Modify:
                    case ReqActKey.Personnumberchange:
                        ContactDetailService.Save(dto.UpdatedPerson, true);
                        break;
                    case ReqActKey.ModifPersNewInst:
                        // The saved institution returned by the service replaces the DTO's one
                        // before the person is saved, so the person refers to the stored
                        // institution.
                        dto.UpdatedPerson.Institution = ContactDetailService.Save(dto.UpdatedPerson.Institution);
                        ContactDetailService.Save(dto.UpdatedPerson, true);
                        break;
                    case ReqActKey.ModifInstParam:
                    case ReqActKey.NewInst:
                        ContactDetailService.Save(dto.UpdatedInstitution);
                        break;
                    case ReqActKey.NewPers:
                        ContactDetailService.Save(dto.UpdatedPerson, true);
                        break;
                    case ReqActKey.NewPersNewInst:
                        // Unlike ModifPersNewInst, the new institution is attached to the person's
                        // Workplace, not to the person directly.
                        dto.UpdatedPerson.Workplace.Institution = ContactDetailService.Save(dto.UpdatedInstitution);
                        ContactDetailService.Save(dto.UpdatedPerson, true);
                        break;
                    case ReqActKey.DuplicityPers:
                        // The updated person's id goes first and the original's second;
                        // MergeInstitutions below takes its ids in the same order.
                        UpdateRequestDao.MergePersons(dto.UpdatedPerson.Id, dto.OriginalPerson.Id);
                        break;
                    case ReqActKey.DuplicityInst:
                        Institution upi = InstitutionDao.Find(dto.OriginalInstitution.Id);
                        Institution uoi = InstitutionDao.Find(dto.UpdatedInstitution.Id);
                        // Merge runs only when both institutions exist and at least one has no
                        // Vdl. If both have a Vdl, or either is missing, an error note is added
                        // and success becomes false.
                        if (uoi != null && upi != null && (uoi.Vdl == null || upi.Vdl == null))
                        {
                            UpdateRequestDao.MergeInstitutions(dto.UpdatedInstitution.Id, dto.OriginalInstitution.Id);
                        }
                        else
                        {
                            string error = $"Request id: '{dto.Id}' has qualified for auto processing but its action '{dto.ReqActKey}' is not implemented for institutions with VDLs: live {uoi?.Vdl} and die {upi?.Vdl}";
                            log.Error(error);
                            dto.AppendNote(error);
                            // not thrown, but restart would be useful
                            success = false;
                        }

                        break;
                    default:
                        // Keys handled by no case, such as Activation, end here: the error is
                        // noted on the DTO and the request is not finished.
                        string unimplementedErrorMessage = $"Request id: '{dto.Id}' has qualified for auto processing but its action '{dto.ReqActKey}' is not implemented";
                        log.Error(unimplementedErrorMessage);
                        dto.AppendNote(unimplementedErrorMessage);
                        // not thrown, but restart would be useful
                        success = false;
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception from the action is logged with the payload captured before
                // FixRequest; success becomes false and the request is still saved below.
                log.Error(e,
                    "Processing of request id {Id} ({ReqActKey}, owner {Owner}) failed, request data: {RequestData}",
                    dto.Id, dto.ReqActKey, dto.Owner, requestForLog);
                success = false;
            }

            if (success)
            {
                // step 3: write result
                dto.ReqStatus = ReqStatus.Finished;
                // Only a successful run marks the request Finished and Closed = 1, with DateClosed
                // in UTC and a note stamped with local time in "g" format.
                dto.Closed = 1;
                dto.DateClosed = DateTime.Now.ToUtcDate();
                dto.AppendNote("{0:g}: OK", DateTime.Now);
            }

            // The save runs whether or not processing succeeded, so error notes are persisted
            // while a failed request keeps its earlier status.
            try
            {
                // update request wasn't fully processed, but it's better to save it and try again on next startup
                return SaveUpdateRequest(dto);
            }
            catch (Exception e)
            {
                // most likely the database is down
                log.Error(e, "Saving of request id {Id} ({ReqActKey}, owner {Owner}) after auto processing failed, request will be lost. Request data: {RequestData}", dto.Id, dto.ReqActKey, dto.Owner, requestForLog);
                // don't touch DTO, info about failure is lost, but someone might catch this to determine what to do with clients config
                throw;
            }
        }

        /// <summary>
        /// Clears ids so the parts of a request are saved without their former ids. NewInst needs
        /// UpdatedInstitution.Address non-null. NewPers and NewPersNewInst need Workplace non-null,
        /// while addresses are optional. Modify and Personnumberchange keep the person's id but
        /// clear the workplace and address ids.
        /// </summary>
        private void FixRequest(UpdateRequestDto dto)
        {
            switch (dto.ReqActKey)
            {
                case ReqActKey.NewInst:
                    dto.UpdatedInstitution.Id = Guid.Empty;
                    dto.UpdatedInstitution.Address.Id = Guid.Empty;
                    break;
                case ReqActKey.NewPers:
                case ReqActKey.NewPersNewInst:
                    dto.UpdatedPerson.Id = Guid.Empty;
                    dto.UpdatedPerson.Workplace.Id = Guid.Empty;
                    if (dto.UpdatedPerson.Workplace.Address != null)
                    {
                        dto.UpdatedPerson.Workplace.Address.Id = Guid.Empty;
                    }
                    if (dto.UpdatedPerson.Address != null)
                    {
                        dto.UpdatedPerson.Address.Id = Guid.Empty;
                    }
                    break;
                case ReqActKey.Modify:
                case ReqActKey.Personnumberchange:
                    dto.UpdatedPerson.Workplace.Id = Guid.Empty;
                    if (dto.UpdatedPerson.Workplace.Address != null)
                    {
                        dto.UpdatedPerson.Workplace.Address.Id = Guid.Empty;
                    }
                    if (dto.UpdatedPerson.Address != null)
                    {
                        dto.UpdatedPerson.Address.Id = Guid.Empty;
                    }
                    break;
                default:
                    // others can be left alone
                    break;
            }
        }

        /// <summary>
        /// Loads the institution and builds a before-change copy by putting the old Ico and IBAN
        /// onto a clone of its current values. Each flag sends its own notification using the
        /// update-request module settings; with both false, only loading happens.
        /// </summary>
        public void NotifyInstitutionChanged(Guid institutionId, string oldIco, string oldIban, bool notifyEmail, bool notifyOracle)
        {
            InstitutionBO institution = new InstitutionBO(institutionId);
            institution.ensureLoaded();
            // Cloning first keeps institution.Values at the current state, so the notification
            // gets both the old and the new values.
            InstitutionVO oldValues = institution.Values.Clone();
            oldValues.Ico = oldIco;
            oldValues.IBAN = oldIban;
            welvolor.dalnetix.Core.Values.ModuleSettings.UpdateRequestModuleSetting moduleSetting = ModuleSettingBO.Load<welvolor.dalnetix.Core.Values.ModuleSettings.UpdateRequestModuleSetting>();
            if (notifyEmail)
            {
                UpdateRequestServiceConverters.SendEmailNotification(institution, oldValues, null, null, false, AppConfiguration.IsProduction, moduleSetting, null);
            }
            if (notifyOracle)
            {
                // This notification gets the current institution values plus the old Ico passed on
                // its own.
                UpdateRequestServiceConverters.SendToOracle(UpdateRequestServiceConverters.ToInstitution(institution.Values), null, oldIco, moduleSetting);
            }
        }

        /// <summary>
        /// Overwrites the DTO's header fields with the stored columns, so values restored from the
        /// serialized data cannot override what the database holds. Requires upr.UpdReqType to be
        /// non-null.
        /// </summary>
        private void CompleteUpdateRequest(UpdateRequestDto uprdto, Dalnetix.UpdateRequest.Dao.Contract.Domain.UpdateRequest upr)
        {
            // process other properties - not saved from UR but retrieved from database
            uprdto.DateCreated = upr.DateCreated;
            uprdto.DateClosed = upr.DateClosed;
            uprdto.Id = upr.Id;
            uprdto.Note = upr.Note;
            uprdto.OpNote = upr.OpNote;
            uprdto.Owner = upr.Owner;
            uprdto.ReqActKey = upr.ReqActKey;
            uprdto.ReqStatus = upr.ReqStatus;
            uprdto.UpdReqType = new DramerexTypeDto { Id = upr.UpdReqType.Id, Name = upr.UpdReqType.Name, Key = upr.UpdReqType.Key };
            uprdto.ServerTime = upr.ServerTime;
            uprdto.Closed = upr.Closed;
            // UprType is Person when the type id equals PersonUpr or NewPersInstUpr; any other id,
            // including an unknown one, gives Institution.
            uprdto.UprType = uprdto.UpdReqType.Id == UpdateRequestTypes.PersonUpr.Id
                             || uprdto.UpdReqType.Id == UpdateRequestTypes.NewPersInstUpr.Id
                             ? UprType.Person
                             : UprType.Institution;
        }

    }
}
