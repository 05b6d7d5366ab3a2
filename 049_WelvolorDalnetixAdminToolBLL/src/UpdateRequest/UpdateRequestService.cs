/*
 * Static service behind an admin tool for update requests and for the institutions, persons,
 * workplaces and institution units they touch; every storage access goes through BO and DAO
 * classes. Many methods log the action under the login from LoggedUser, load a BO by id, change
 * its Values and save with that same user; deletes and person saves queue a change message on the
 * bus that is sent only when the transaction completes. SavePerson is the longest path: it
 * resolves or creates the person, hands off to SaveWorkplace, which can create the institution
 * through SaveInstitution and a unit through SaveInstitutionUnit, then saves dynamic profiles and
 * publishes one PersonChangedMessage. The Convert helpers turn a DramerexType or District into a
 * stored item, looking it up by Id when that is set and by Key otherwise.
 */
using Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.SearchObjects;
using TelsaVio.Data.Sql;
using Welvolor.SalesDataProcessor.Service.Factory;
using Dalnetix.TOrder.Service.Contract;
using dalnetix.Communication.Synchronization;
using Dalnetix.Common.Dao.Hibernate;
using Dalnetix.Common.Service.Contract.Bus;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Templates;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.RPE.Providers;
using Welvolor.SalesDataProcessor.Service;
using PRIVONOR.Core.Messaging;
using dalnetix.Core.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.CyclePlan.Contract;
using Welvolor.Dalnetix.AdminTool.VO.UpdateRequest;
using Newtonsoft.Json;
using Serilog;
using Dalnetix.Core;
using UpdateRequestVO = TelsaVio.Core.Values.UpdateRequestVO;

namespace Welvolor.Dalnetix.AdminTool.BLL.UpdateRequest
{
    using Institution = Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService.Institution;
    using Address = Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService.Address;

    public static class UpdateRequestService
    {
        /// <summary>
        /// Default page size for UpdateRequestList, and also the fixed threshold that decides
        /// whether unprocessed requests are added to the search result.
        /// </summary>
        public const int MaxResults = 50;

        /// <summary>
        /// Static logger tagged with this class as its source context, shared by all methods.
        /// </summary>
        static readonly ILogger Log = Serilog.Log.ForContext(typeof(UpdateRequestService));

        /// <summary>
        /// Returns logged user instance.
        /// </summary>
        public static UserVO LoggedUser
        {
            get
            {
                // Recomputed on every read, so one method call can resolve the user several times.
                // The web identity is tried first; if it throws, the security service's current
                // user is used; if that also throws, or there is no current user, login stays
                // null. Either way the result is prefixed, so a null login yields just "SL_".
                string login;
                // AspNet
                try
                {
                    login = UserIdentity.GetUserName();
                }
                catch (Exception e)
                {
                    // SL server won't provide login name this way
                    // SL
                    try
                    {
                        login = ServiceLocator.Locator.Get<ISecurityService>("SecurityService").CurrentUser?.Login;
                    }
                    catch (Exception ex2)
                    {
                        Log.Warning("Can't get logged user for SL server");
                        login = null;
                    }
                }

                return new UserVO { LoginName = "SL_" + login };
            }
        }

        /// <summary>
        /// Get filtered list of update requests
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        public static List<VO.UpdateRequestService.UpdateRequest> UpdateRequestList(VO.UpdateRequestService.UpdateRequestSearch search, int maxResults = MaxResults)
        {
            // Converts the search DTO to its VO and queries by date and status. When
            // UnprocessedOnly is set and the first query returned fewer than the MaxResults
            // constant (whatever maxResults is passed), the same VO is rerun with status
            // NotProcessed and those rows are appended. Example: 30 rows plus 40 unprocessed gives
            // 70 fetched, 50 returned, and the first item's TotalCountRecord is 70.
            Log.Information("UR Search performed by {User}", LoggedUser.LoginName);
            var searchVO = search.ToVO();
            var data = UpdateRequestBO.findAllForDateAndStatus(searchVO);

            // return unprocessed requests
            if (search.UnprocessedOnly && data.Count < MaxResults)
            {
                // also get unprocessed
                searchVO.Status = UpdateRequestVO.UpdateRequestStatus.NotProcessed;
                // Reuses searchVO, so the date filter stays the same and only the status changes.
                data.AddRange(UpdateRequestBO.findAllForDateAndStatus(searchVO));
            }

            // TotalCountRecord is taken from data before truncation, so it reports every fetched
            // row, not just the returned page.
            var list = data.Take(maxResults).Select(UpdateRequestServiceParser.Create).ToList();
            // Add Total count to first item
            if (list.Count > 0)
                list[0].TotalCountRecord = data.Count;
            return list;
        }

        /// <summary>
        /// Get instance of institution 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Institution GetInstitution(Guid id)
        {
            // Returns null when the institution cannot be loaded; otherwise loadChain runs before
            // the conversion so the DTO is built from the loaded chain.
            InstitutionBO boInst = new InstitutionBO(id);
            if (boInst.ensureLoaded())
            {
                boInst.loadChain();
                return boInst.Values.ToInstitution();
            }
            return null;
        }

        /// <summary>
        /// Submits note to update request
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="note"></param>
        public static void SubmitNote(Guid requestId, string note)
        {
            Log.Information("Submitting note ID: '{0}' performed by user: {1}", requestId, LoggedUser.LoginName);

            // The BO starts with only the id and find loads the stored request. A missing id
            // throws ArgumentOutOfRangeException before anything is saved. The given note replaces
            // the stored one entirely; AppendNote is the helper that builds accumulated text.
            UpdateRequestImplBO bo = new UpdateRequestImplBO { Values = new UpdateRequestVO(requestId) };
            if (!bo.find())
            {
                throw new ArgumentOutOfRangeException("requestId", requestId, "Request not found");
            }

            bo.Values.Note = note;
            bo.save(LoggedUser, true);
        }

        /// <summary>
        /// Returns old note with added new line with current date and new note
        /// </summary>
        /// <param name="previousNote"></param>
        /// <param name="note"></param>
        /// <returns></returns>
        public static string AppendNote(string previousNote, string note)
        {
            // Prefixes the new note with the current local time in the culture's short "g" format.
            // A null or empty previous note gets no newline, so the result is just "time: note";
            // otherwise e.g. "A" becomes "A\ntime: B".
            if (!string.IsNullOrEmpty(previousNote))
                previousNote += "\n";
            return previousNote + string.Format("{0:g}: {1}", DateTime.Now, note);
        }


        /// <summary>
        /// Changes status of update request
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="status"></param>
        public static void ChangeStatus(Guid requestId, VO.UpdateRequest.UpdateRequestStatus status)
        {
            Log.Information("Changing request status ID: '{0}' performed by user: {1}", requestId, LoggedUser.LoginName);

            // A missing request throws a plain Exception. The DTO status is mapped onto the VO
            // enum by ConvertEnum, and the change is written with saveStatus rather than a full
            // save.
            var bo = new UpdateRequestImplBO { Values = new UpdateRequestVO(requestId) };
            if (!bo.find())
            {
                throw new Exception($"Request id: '{requestId}' not found.");
            }

            bo.Values.Status = UpdateRequestServiceConverters.ConvertEnum<UpdateRequestVO.UpdateRequestStatus, VO.UpdateRequest.UpdateRequestStatus>(status);
            // Only Completed and Rejected close the request and stamp DateClosed. Any other status
            // leaves Closed and DateClosed as they were.
            if (status == VO.UpdateRequest.UpdateRequestStatus.Completed || status == VO.UpdateRequest.UpdateRequestStatus.Rejected)
            {
                bo.Values.DateClosed = DateTime.Now;
                bo.Values.Closed = true;
            }
            bo.saveStatus(LoggedUser, true);
        }

        /// <summary>
        /// Merges institutionToDie into institutionToLive, institutionToDie is deleted.
        /// </summary>
        /// <param name="institutionToLive"></param>
        /// <param name="institutionToDie"></param>
        /// <returns></returns>
        public static Institution MergeInstitution(Guid institutionToLive, Guid institutionToDie, bool preserveDeletedIdNo1 = false)
        {
            // Loads both institutions. When both carry a VDL value, the merge runs on sales data
            // only: report files' parsed VDL and client sales data are updated, passing the
            // surviving VDL first. Otherwise the BO's own MergeWith is used. Either way, the
            // survivor's Values are then replaced by a fresh VO and reloaded, so the returned DTO
            // reflects the merged state rather than the values read before the merge.
            Log.Information("Merging institution ID: '{0}' into ID: '{1}' performed by user: {2}", institutionToDie, institutionToLive, LoggedUser.LoginName);

            var updatedVo = new InstitutionBO(institutionToLive);
            var deletedVo = new InstitutionBO(institutionToDie);
            deletedVo.ensureLoaded();
            updatedVo.ensureLoaded();

            if (deletedVo.Values.VDL.HasValue 
                && updatedVo.Values.VDL.HasValue)
            {
                Log.Information("Merging VDL {0} to VDL {1}", deletedVo.Values.VDL.Value, updatedVo.Values.VDL.Value);

                // The report-file DAO runs on a session obtained from SdpSessionManager.
                var rfdao = new ReportFileDao(SdpSessionManager.Instance.GetSession());
                rfdao.UpdateParsedVdl(updatedVo.Values.VDL.Value, deletedVo.Values.VDL.Value);

                ClientSalesDataFileBO.MergeInstitutionWithSalesData(updatedVo.Values.VDL.Value, deletedVo.Values.VDL.Value, preserveDeletedIdNo1);
            }
            else
            {
                updatedVo.MergeWith(new InstitutionVO(institutionToDie), preserveDeletedIdNo1);
            }

            updatedVo.Values = new InstitutionVO(institutionToLive);
            updatedVo.ensureLoaded();
            return updatedVo.Values.ToInstitution();
        }

        /// <summary>
        /// Deletes institution by marking address as SET INACTIVE (zrušeno)
        /// </summary>
        /// <param name="institutionId"></param>
        public static void DeleteInstitution(Guid institutionId)
        {
            // A soft delete: the institution's address is marked inactive and saved, and the row
            // is kept. A missing institution throws ArgumentOutOfRangeException first. The change
            // message is queued until the transaction completes, and the related workplaces are
            // then removed through the BO.
            Log.Information("Deleting institution ID: '{0}' performed by user: {1}", institutionId, LoggedUser.LoginName);

            var bo = new InstitutionBO(institutionId);
            if (!bo.ensureLoaded())
                throw new ArgumentOutOfRangeException("institutionId", "Institution doesn't exists! Probably was deleted due to another request.");

            bo.Values.Address.Active = false;
            new AddressBO(bo.Values.Address).save(LoggedUser);

            ServiceLocator.Locator.Get<IMessageBusManager>("BusManager").Bus.PublishWhenTransactionCompletes(new InstitutionChangedMessage() { Id = institutionId.ToString() });

            // Delete all related workplaces
            bo.DeleteWorkplaces(LoggedUser);
        }

        /// <summary>
        /// Deletes person or all workplaces by marking their address as SET INACTIVE (zrušeno)
        /// </summary>
        /// <param name="personId"></param>
        public static void DeletePerson(Guid personId, Guid? workplaceId)
        {
            Log.Information("Deleting person ID: '{0}', workplace ID: '{1}' performed by user: {2}", personId, workplaceId, LoggedUser.LoginName);

            // With a workplace id, only that workplace's address is deactivated. Without one,
            // every workplace returned for the person gets its address deactivated. The person
            // record itself is not changed, and PersonChangedMessage is published in both cases.
            if (workplaceId != null)
            {
                WorkplaceBO wpl = new WorkplaceBO((Guid)workplaceId);
                wpl.ensureLoaded(false, false, true, false);
                wpl.Values.Address.Active = false;
                new AddressBO(wpl.Values.Address).save(LoggedUser);
            }
            else
            {
                // Set inactive in all workplaces
                PersonBO perBO = new PersonBO(personId);
                var wpls = perBO.ListAllWorkplaces(false);
                foreach (var wpl in wpls)
                {
                    var wplBO = new AddressBO(wpl.Address);
                    // The address is loaded through its own BO before Active is cleared, so the
                    // save writes the loaded address values with only that flag changed.
                    wplBO.ensureLoaded();
                    wplBO.Values.Active = false;
                    wplBO.save(LoggedUser);
                }
            }
            ServiceLocator.Locator.Get<IMessageBusManager>("BusManager").Bus.PublishWhenTransactionCompletes(new PersonChangedMessage() { Id = personId.ToString() });
        }

        /// <summary>
        /// Return instance of person
        /// </summary>
        /// <param name="personId"></param>
        /// <param name="workplaceId"></param>
        /// <returns></returns>
        public static Person GetPerson(Guid personId, Guid workplaceId)
        {
            Log.Information("Getting person ID: '{0}' with workplace ID: '{1}' performed by user: {2}", personId, workplaceId, LoggedUser.LoginName);

            // Loads the person together with the given workplace and converts both into the Person
            // DTO.
            var bo = new PersonBO(personId, workplaceId);
            bo.ensureLoaded(true, true, false);
            return bo.ToPerson();
        }

        /// <summary>
        /// Merges personToDie into personToLive, personToDie is deleted.
        /// </summary>
        /// <param name="personToLive"></param>
        /// <param name="personToDie"></param>
        /// <returns></returns>
        public static Person MergePerson(Guid personToLive, Guid personToDie)
        {
            Log.Information("Merging person ID: '{0}' into ID: '{1}' performed by user: {2}", personToDie, personToLive, LoggedUser.LoginName);
            // MergeWith runs on the surviving person; the BO is then loaded so the returned DTO
            // shows the merged result.
            var bo = new PersonBO(personToLive);
            bo.MergeWith(new PersonVO(personToDie));
            bo.ensureLoaded(true, true, false);
            return bo.ToPerson();
        }

        /// <summary>
        /// Merges workplaceToDie into workplaceToLive, workplaceToDie is deleted.
        /// </summary>
        /// <param name="workplaceToLive"></param>
        /// <param name="workplaceToDie"></param>
        /// <returns></returns>
        public static Workplace MergeWorkplace(Guid workplaceToLive, Guid workplaceToDie)
        {
            Log.Information("Merging workplace ID: '{0}' into ID: '{1}' performed by user: {2}", workplaceToLive, workplaceToDie, LoggedUser.LoginName);
            // Same pattern as MergePerson: merge into the surviving workplace, then load it with
            // its related data for the returned DTO.
            var bo = new WorkplaceBO(workplaceToLive);
            bo.MergeWith(new WorkplaceVO(workplaceToDie));
            bo.ensureLoaded(false, true, true, true);
            return bo.Values.ToWorkplace();
        }

        /// <summary>
        /// Sets workplace as primary
        /// </summary>
        /// <param name="workplaceId"></param>
        public static void SetPrimaryWorkplace(Guid workplaceId)
        {
            Log.Information("Setting primary workplace ID: '{0}' performed by user {1}", workplaceId, LoggedUser.LoginName);

            // The BO is built from the id only; setPrimary does the loading and the reordering.
            var bo = new WorkplaceBO(workplaceId);
            bo.setPrimary(LoggedUser);
        }

        /// <summary>
        /// Returns district list
        /// </summary>
        /// <returns></returns>
        public static List<District> DistrictList()
        {
            // Maps the districts from GeoUnitBO to District DTOs; ToList materialises the query
            // before it is returned.
            var list = GeoUnitBO.GetDistrictsList().Select(UpdateRequestServiceConverters.ToDistrict);
            return list.ToList();
        }

        /// <summary>
        /// Returns list of institution types (DRAMEREX)
        /// </summary>
        /// <returns></returns>
        public static List<DramerexType> InstitutionTypeList()
        {
            // Institution types come from the generic TypeBO for InstitutionTypeVO and map to
            // DramerexType.
            var list = new TypeBO<InstitutionTypeVO>().List().Select(UpdateRequestServiceConverters.ToDramerexType);
            return list.ToList();
        }

        /// <summary>
        /// Returns list of position types for workplaces(DRAMEREX)
        /// </summary>
        /// <returns></returns>
        public static List<DramerexType> PositionList()
        {
            var list = new PositionBO().List().Select(UpdateRequestServiceConverters.ToDramerexType);
            return list.ToList();
        }

        /// <summary>
        /// Returns list of specializations (DRAMEREX)
        /// </summary>
        /// <returns></returns>
        public static List<DramerexType> SpecializationList()
        {
            // getList returns an untyped list, so Cast is needed before mapping each
            // SpecializationVO.
            var list = new SpecializationBO().getList().Cast<SpecializationVO>().Select(UpdateRequestServiceConverters.ToDramerexType);
            return list.ToList();
        }

        /// <summary>
        /// Returns list of personTypes (DRAMEREX)
        /// </summary>
        /// <returns></returns>
        public static List<DramerexType> PersonTypeList()
        {
            var list = new TypeBO<PersonTypeVO>().List().Select(UpdateRequestServiceConverters.ToDramerexType);
            return list.ToList();
        }

        /// <summary>
        /// Save person
        /// </summary>
        /// <param name="person"></param>
        public static Person SavePerson(Person person, Guid? updateRequestId)
        {
            // Builds the BO from the person id and the workplace id, using Guid.Empty when there
            // is no workplace. If loading fails and Idno1 is given, the person is looked up by
            // IdNo; when found, the workplace with a matching workplace Idno1 is reused if one
            // exists. A person not found this way is treated as new. The returned person is
            // reloaded with the BO's final ids, which can differ from the incoming ones after an
            // IdNo match.
            Log.Information("Saving person ID: '{0}', workplace ID: '{1}' performed by user: {2}", person.Id, person.Workplace?.Id, LoggedUser.LoginName);

            var bo = new PersonBO(person.Id, person.Workplace?.Id ?? Guid.Empty);

            if (!bo.ensureLoaded(true, true, false)) // person or workplace not exist
            {
                var personExists = false;
                // person exists with new workplace
                if (!string.IsNullOrWhiteSpace(person.Idno1))
                {
                    bo.Values.IdNo1 = person.Idno1;
                    bo.Workplace.Values.IdNo1 = person.Workplace?.Idno1;
                    personExists = bo.findByIdNo();

                    if (personExists)
                    {
                        if (!string.IsNullOrWhiteSpace(person.Workplace?.Idno1))
                        {
                            // Compares IdNo1 exactly and takes the first match; if nothing
                            // matches, the workplace values set above stay as they are.
                            var workplace = bo.ListAllWorkplaces(true).FirstOrDefault(w => w.IdNo1 == person.Workplace.Idno1);
                            if (workplace != null)
                                bo.Workplace.Values = workplace;
                        }
                    }
                }

                // complete new workplace person
                if (!personExists)
                {
                    // A new person gets a generated IdNo1, and the workplace is linked to the new
                    // person values. A non-blank incoming Idno1 then overwrites the generated one
                    // below: for Idno1 "X" with no match, the generated value is replaced by "X".
                    bo.Values.IdNo1 = bo.Values.getUniqueId();
                    bo.Workplace.Values.Person = bo.Values;
                }
            }

            // Identifiers are copied only when non-blank, so an empty field never clears a stored
            // number. The name, birth date, type and gender fields are always copied, nulls
            // included.
            if (!string.IsNullOrWhiteSpace(person.Idno1))
                bo.Values.IdNo1 = person.Idno1;
            if (!string.IsNullOrWhiteSpace(person.Idno2))
                bo.Values.IdNo2 = person.Idno2;
            bo.Values.FirstName = person.FirstName;
            bo.Values.MiddleName = person.MiddleName;
            bo.Values.LastName = person.LastName;
            bo.Values.TitleAfter = person.TitleAfter;
            bo.Values.TitleBefore = person.TitleBefore;
            bo.Values.BirthDate = person.BirthDate;
            bo.Values.Type = ConvertDramerexType<PersonTypeVO>(person.Type);
            bo.Values.Gender = UpdateRequestServiceConverters.ConvertEnum<PersonVO.PersonGender, VO.UpdateRequestService.PersonGender>(person.Gender);
            bo.Values.PDAgree = person.DoNotSynchronize;

            // The message carries the incoming person.Id; SaveWorkplace may also fill its
            // Workplaces list before it is published below.
            var busMsg = new PersonChangedMessage { Id = person.Id.ToString() };
            if (person.Workplace != null)
                SaveWorkplace(person.Workplace, bo, updateRequestId, busMsg);
            else
                bo.save(LoggedUser);

            if (person.DynProfiles != null)
            {
                // Profile values are written against the incoming person.Id.
                SaveProfiles(person.DynProfiles, person.Id);
            }

            ServiceLocator.Locator.Get<IMessageBusManager>("BusManager").Bus.PublishWhenTransactionCompletes(busMsg);
            return GetPerson(bo.Values.Id, bo.Workplace.Values.Id);
        }

        /// <summary>
        /// Saves dynamic fields 
        /// </summary>
        /// <param name="profiles">List of values</param>
        /// <param name="owner">person/wpl/inst Id</param>
        private static void SaveProfiles(List<DynFldItemVO.ItemValue> profiles, Guid owner)
        {
            // One BO instance is reused for every item. Items with a null Value are skipped. Each
            // saved item is changed in place: its owner id is set, and it is attached as the value
            // of its own DynFldItem.
            DynFldItemBO bo = new DynFldItemBO();
            foreach (var item in profiles)
            {
                if (item.Value != null)
                {
                    item.Owner.Id = owner;
                    // id owner reference required, DynProfiles dont have Owner reference...
                    item.DynFldItem.Value = item;
                    bo.Values = item.DynFldItem;
                    bo.SaveValue(LoggedUser, false);
                }
            }
        }

        /// <summary>
        /// Fills the person's workplace from the DTO and saves, in this order: address, person,
        /// primary ordering, unit, workplace. Creates the institution and the unit when no existing
        /// one can be found.
        /// </summary>
        private static void SaveWorkplace(Workplace workplace, PersonBO bo, Guid? updateRequestId, PersonChangedMessage busMsg)
        {

            // A workplace with no address gets a new business address with a generated IdNo1 and
            // is forced to be primary.
            if (bo.Workplace.Values.Address == null)
            {
                bo.Workplace.Values.Address = new AddressVO
                {
                    IdNo1 = bo.Values.getUniqueId(),
                    Type = AddressTypeSL.GetBusinessAddress()
                };
                workplace.IsPrimary = true;
            }

            bo.Workplace.Values.Specialization1 = ConvertSpecialization(workplace.Specialization1);

            // When Specialization1 resolves to null, the default specialization id from the module
            // settings is used, but only if the setting exists and its id is not Guid.Empty.
            if (bo.Workplace.Values.Specialization1 is null)
            {
                var settings = new UpdateRequestModuleSetting();
                var settingsBo = new ModuleSettingBO(settings);
                if (settingsBo.FindByKey(settings.SettingsKey))
                {
                    if (settings.ApiDefaultSpecializationId != Guid.Empty)
                    {
                        bo.Workplace.Values.Specialization1 = SpecializationSL.Instance.getItemById(settings.ApiDefaultSpecializationId);
                    }
                }
            }

            bo.Workplace.Values.Specialization2 = ConvertSpecialization(workplace.Specialization2);
            bo.Workplace.Values.Specialization3 = ConvertSpecialization(workplace.Specialization3);
            bo.Workplace.Values.Position = ConvertPosition(workplace.Position);
            bo.Workplace.Values.Position2 = ConvertPosition(workplace.Position2);
            bo.Workplace.Values.Position3 = ConvertPosition(workplace.Position3);
            bo.Workplace.Values.Position4 = ConvertPosition(workplace.Position4);
            bo.Workplace.Values.Position5 = ConvertPosition(workplace.Position5);
            // Copies the DTO address fields onto the workplace's address VO before the institution
            // and district are resolved.
            UpdateRequestServiceConverters.UpdateAddress(bo.Workplace.Values.Address, workplace.Address);

            if (!string.IsNullOrWhiteSpace(workplace.Idno1))
                bo.Workplace.Values.IdNo1 = workplace.Idno1;

            // The institution is found by id first, then by Idno1. If both fail, it is created
            // with a clone of the workplace address under a new address id, with no request note
            // and custom validations on, and its DTO id is then used.
            var institutionBO = new InstitutionBO(workplace.Institution.Id);
            institutionBO.Values.IdNo1 = workplace.Institution.Idno1;

            // Create institution, in case it doesn't exist
            if (!institutionBO.ensureLoaded() && !institutionBO.findByIdno())
            {
                workplace.Institution.Address = workplace.Address.Clone();
                workplace.Institution.Address.Id = Guid.NewGuid();

                SaveInstitution(workplace.Institution, null, updateRequestId, false);
                institutionBO.Values.Id = workplace.Institution.Id;
            }

            bo.Workplace.Values.Institution = institutionBO.Values;
            // workplace.Address.District must resolve to a district, because Parish is read from
            // the resolved unit's name.
            bo.Workplace.Values.Address.GeoUnit = ConvertGeounit(workplace.Address.District);
            bo.Workplace.Values.Address.Parish = bo.Workplace.Values.Address.GeoUnit.GeoUnitName;

            // The address is saved before the person and the workplace, which refer to it.
            new AddressBO(bo.Workplace.Values.Address).save(LoggedUser);
            bo.save(LoggedUser);

            if (bo.Workplace.Values.Person == null)
                bo.Workplace.Values.Person = bo.Values;

            // Only for an already loaded person whose workplace is new, or whose requested primary
            // flag differs from the stored one. The primary target gets the highest Primary value
            // among the person's workplaces, otherwise the lowest: with values 1, 2, 3, primary
            // yields 4 and non-primary yields 0. A person with no workplaces gets 1.
            if (bo.IsLoaded && (!bo.Workplace.Values.IsLoaded || workplace.IsPrimary != bo.Workplace.IsPrimary()))
            {
                var wpls = bo.ListAllWorkplaces(true);

                // The bus message lists the ids of workplaces with flag "A" plus this workplace,
                // with duplicates removed by Union.
                busMsg.Workplaces = wpls.Where(wpl => wpl.Flag == "A").Select(wpl => wpl.Id).Union(new []{workplace.Id}).ToArray(); // partial update, another wpls props unchanged
                if (!wpls.Any())
                    bo.Workplace.Values.Primary = 1;
                else
                    bo.Workplace.Values.Primary = workplace.IsPrimary ? wpls.Max(w => w.Primary) + 1 : wpls.Min(w => w.Primary) - 1;
            }

            // Runs only when a unit with a non-empty name is given. The unit is matched first by
            // id, then by name within the same institution. When none matches, a new unit is
            // created with a new id, the workplace address and the institution.
            if (workplace.InstitutionUnit != null && !string.IsNullOrEmpty(workplace.InstitutionUnit.Name))
            {
                var dao = ServiceLocator.Locator.Get<IInstitutionUnitDao>("InstitutionUnitDao");
                var units = dao.GetUnitsByInstitutionId(workplace.Institution.Id);
                var unit = units.FirstOrDefault(x => x.Id == workplace.InstitutionUnit.Id);
                if (unit == null) // Try to find by name
                    unit = units.FirstOrDefault(x => x.Name == workplace.InstitutionUnit.Name && x.Institution.Id == workplace.Institution.Id);
                    
                Guid unitId;
                if(unit == null)
                {
                    unitId = Guid.NewGuid();
                    SaveInstitutionUnit(new InstitutionUnit()
                    {
                        Id = unitId,
                        Name = workplace.InstitutionUnit.Name,
                        Address = workplace.Address,
                        Institution = institutionBO.Values.ToInstitution()
                    });
                }
                else
                    unitId = unit.Id;                    
          
                // The BO is built from the unit id, and its Values are attached to the workplace.
                var boUnit = new InstitutionUnitBO(unitId);
                bo.Workplace.Values.InstitutionUnit = boUnit.Values;
            }

            bo.Workplace.save(LoggedUser);
        }

        /// <summary>
        /// A null input gives null. A non-empty Id is looked up by id, otherwise by Key; a DTO with
        /// Id Guid.Empty and a key is resolved by that key.
        /// </summary>
        private static SpecializationVO ConvertSpecialization(DramerexType spec)
        {
            if (spec == null)
                return null;

            if (spec.Id != Guid.Empty)
                return SpecializationSL.Instance.getItemById(spec.Id);
            return SpecializationSL.Instance.GetItemByKey(spec.Key);
        }

        private static PositionVO ConvertPosition(DramerexType pos)
        {
            if (pos == null)
                return null;

            if (pos.Id != Guid.Empty)
                return PositionSL.Instance.getItemById(pos.Id);
            return PositionSL.Instance.getItemByKey(pos.Key);
        }

        /// <summary>
        /// Same Id-then-key rule for districts; the key is passed as the district's Idno.
        /// </summary>
        public static GeoUnitVO ConvertGeounit(District geo)
        {
            if (geo == null)
                return null;

            if (geo.Id != Guid.Empty)
                return GeoUnitSL.Instance.getDistrictById(geo.Id);
            return GeoUnitSL.Instance.GetDistrictByIdno(geo.Key);
        }

        /// <summary>
        /// Generic over the TypeVO subtype, so one helper serves every DRAMEREX type group through
        /// DramerexTypeSL of that type.
        /// </summary>
        public static T ConvertDramerexType<T>(DramerexType type) where T : TypeVO, new()
        {
            if (type == null)
                return null;

            if (type.Id != Guid.Empty)
                return DramerexTypeSL<T>.Instance.GetItemById(type.Id);
            return DramerexTypeSL<T>.Instance.GetItemByKey(type.Key);
        }

        /// <summary>
        /// Save Institution
        /// </summary>
        /// <param name="institution"></param>
        /// <returns></returns>
        public static string SaveInstitution(Institution institution, string requestNote, Guid? updateRequestId = null, bool skipCustomValidations = false)
        {
            // Delegates validation and saving to SaveChangesFromUpdateRequests, which returns an
            // error string. Dynamic profiles are saved only when that result is null, and the
            // error, if any, is handed back to the caller.
            Log.Information("Saving institution {Id} performed by user {Login}", institution.Id, LoggedUser.LoginName);

            var err = institution.SaveChangesFromUpdateRequests(LoggedUser, requestNote, updateRequestId, null, skipCustomValidations);

            if (err == null && institution.DynProfiles != null)
            {
                SaveProfiles(institution.DynProfiles, institution.Id);
            }

            return err;
        }

        /// <summary>
        /// Update all workplaces addresses 
        /// </summary>
        /// <param name="institutionId"></param>
        public static void UpdateWorkplaceAddresses(Guid institutionId)
        {
            // Copies the institution's address onto the address of every workplace linked to it. A
            // missing institution is logged as a warning and nothing changes.
            var institutionVo = new InstitutionBO(institutionId);
            if (!institutionVo.find())
            {
                Log.Warning("Wpls addresses can't be updated, source institution id: '{0}' doesn't exist.", institutionId);
                return;
            }
            var institutionAddress = institutionVo.Values.Address;

            Log.Information("Changing workplace addresses linked to institution id: '{0}'", institutionId);
            var workplaces = WorkplaceBO.ListByIds(null, institutionId, null);
            foreach (var workplace in workplaces)
            {
                // The nested initializer assigns into the existing Values object the BO wraps,
                // rather than replacing it. Only the listed fields are overwritten; the address
                // type and IdNo1 are kept.
                var wplAddress = new AddressBO(workplace.Address)
                {
                    Values = {
                    AddressLine1 = institutionAddress.AddressLine1,
                    City = institutionAddress.City,
                    Zip = institutionAddress.Zip,
                    Parish = institutionAddress.Parish,
                    GeoUnit = institutionAddress.GeoUnit,
                    Active = institutionAddress.Active,
                    Location = institutionAddress.Location
                    }
                };
                wplAddress.save(LoggedUser);
            }
        }

        /// <summary>
        /// Loads institution and person change logs for the date range. Type columns holding a GUID
        /// are rewritten in place to the type's display name, so the DTOs show readable values;
        /// values that are not GUIDs are left unchanged.
        /// </summary>
        public static List<ChangeLogOverviewDto> ListChangesForInstAndPersByDate(DateTime from, DateTime to)
        {
            var logIns = ChangeLogBO.GetLogInstitutionByDate(from, to);
            var logPer = ChangeLogBO.GetLogPersonByDate(from, to);

            var ret = new List<ChangeLogOverviewDto>();

            foreach (var log in logIns)
            {
                foreach (var col in log.ChangedColumns)
                {
                    if (col.ColumnName == "ID_0023_INSTTYPE")
                    {
                        Guid val;
                        if (Guid.TryParse(col.CurrentValue, out val))
                        {
                            col.CurrentValue = TypeDO.Instance.find(val, TypeVO.TypeGroup.Institutions).DisplayName;
                        }

                        if (Guid.TryParse(col.OriginalValue, out val))
                        {
                            col.OriginalValue = TypeDO.Instance.find(val, TypeVO.TypeGroup.Institutions).DisplayName;
                        }
                    }
                }
            }

            foreach (var log in logPer)
            {
                foreach (var col in log.ChangedColumns)
                {
                    if (col.ColumnName == "ID_0023_PERSTYPE")
                    {
                        Guid val;
                        if (Guid.TryParse(col.CurrentValue, out val))
                        {
                            col.CurrentValue = TypeDO.Instance.find(val, TypeVO.TypeGroup.Persons).DisplayName;
                        }

                        if (Guid.TryParse(col.OriginalValue, out val))
                        {
                            col.OriginalValue = TypeDO.Instance.find(val, TypeVO.TypeGroup.Persons).DisplayName;
                        }
                    }
                }
            }

            // Institutions are added first, sorted newest first, then persons, also newest first,
            // so the list is grouped by kind rather than sorted across both.
            ret.AddRange(
                    logIns.OrderByDescending(l => l.ChangeDate).Select(l => new ChangeLogOverviewDto
                    {
                        Id = l.Id,
                        Type = "Institution",
                        IdNo1 = l.IdNo1,
                        PrintName = l.PrintName,
                        ChangeUser = l.ChangeUser,
                        ChangeDate = l.ChangeDate,
                        ChangeType = l.ChangeType.ToString(),
                        ChangedColumns = l.ChangedColumns.Select(c => new ChangeLogColumnDto
                        {
                            Id = c.Id,
                            ColumnName = c.ColumnName,
                            CurrentValue = c.CurrentValue,
                            OriginalValue = c.OriginalValue
                        }).ToList()
                    }).ToList()
                );


            // Person entries do not set IdNo1.
            ret.AddRange(
                    logPer.OrderByDescending(l => l.ChangeDate).Select(l => new ChangeLogOverviewDto
                    {
                        Id = l.Id,
                        Type = "Person",
                        PrintName = l.PrintName,
                        ChangeUser = l.ChangeUser,
                        ChangeDate = l.ChangeDate,
                        ChangeType = l.ChangeType.ToString(),
                        ChangedColumns = l.ChangedColumns.Select(c => new ChangeLogColumnDto
                        {
                            Id = c.Id,
                            ColumnName = c.ColumnName,
                            CurrentValue = c.CurrentValue,
                            OriginalValue = c.OriginalValue
                        }).ToList()
                    })
                );

            return ret;
        }

        /// <summary>
        /// Save institution unit
        /// </summary>
        /// <param name="unit"></param>
        public static void SaveInstitutionUnit(InstitutionUnit unit)
        {
            // A unit that cannot be loaded gets defaults: the type with key "SECTION", or the
            // first listed type if that lookup returns null, a generated IdNo1, and a new business
            // address. The key lookup is async and is waited on with Result.
            var bo = new InstitutionUnitBO(unit.Id);

            if (!bo.ensureLoaded(true))
            {
                // set defaults if is new(default setters can't be used /bees search for right ids by names/)
                bo.Values.Type = TypeBO<InstitutionUnitTypeVO>.FindByKeyAsync("SECTION").Result ?? new TypeBO<InstitutionUnitTypeVO>().List().FirstOrDefault();
                bo.Values.Institution = new InstitutionVO();
                bo.Values.IdNo1 = new PersonVO().getUniqueId();
                bo.Values.Address = new AddressVO();
                bo.Values.Address.Type = AddressTypeSL.GetBusinessAddress();
            }

            // This replaces the placeholder institution set for new units, so every unit ends up
            // linked to unit.Institution.Id.
            bo.Values.Institution = new InstitutionVO(unit.Institution.Id);
            bo.Values.InstUnitName = unit.Name;
            UpdateRequestServiceConverters.UpdateAddress(bo.Values.Address, unit.Address);
            // unit.Address.District must be set and found by id, because Parish is copied from the
            // district's name. The address is then saved before the unit, as in SaveWorkplace.
            bo.Values.Address.GeoUnit = GeoUnitSL.Instance.getDistrictById(unit.Address.District.Id);
            bo.Values.Address.Parish = bo.Values.Address.GeoUnit.GeoUnitName;
            new AddressBO(bo.Values.Address).save(LoggedUser);

            bo.save(LoggedUser);
        }
    }
}
