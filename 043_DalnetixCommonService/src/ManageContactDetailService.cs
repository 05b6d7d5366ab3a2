/*
 * Reads and writes contact data for persons, institutions, workplaces and addresses, along with
 * their dynamic profile values, contact hours, citizenships, catchment links and attachments. DAOs
 * and services are injected as settable properties. Methods marked with Spring's
 * TransactionAttribute run in a transaction, and change messages go to the bus through
 * PublishWhenTransactionCompletes. The person and institution saves share PopulateAddress,
 * SaveDfValues and SaveWorkplace: the main entity is saved first so its Id exists, and then
 * profile values, addresses and the workplace are written against that Id. LinkCatchment,
 * DeleteLinked and SaveAddressForPerson catch exceptions, log them and return them as Fail results
 * with the exception message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.EnumerationTables;
using PRIVONOR.Core.Messaging;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Bus;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.Dto.UP;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Serilog;
using Spring.Transaction;
using Spring.Transaction.Interceptor;
using Dalnetix.TrackingDiary.Service.Contract.ET;
using System.Globalization;
using Dalnetix.Validation.Service.Contract;
using NetTopologySuite.Geometries;
using Spring.Util;


namespace Dalnetix.Common.Service
{
    /// <summary>
    /// Most save methods load the entity by Id. When the Id is Guid.Empty or no entity is found,
    /// they build a new entity and fill it from the dto.
    /// </summary>
    public class ManageContactDetailService: IManageContactDetailService
    {
        /// <summary>
        /// Class-scoped logger used for caught exceptions and for warnings in GetUserHomeAddress.
        /// SaveDfValues writes to the global Serilog logger instead.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(ManageContactDetailService));

        /// <summary>
        /// Key of the address type given to a workplace address when the dto has no type.
        /// SavePersonAndInstitution sets it unconditionally, for both the new institution and the
        /// workplace.
        /// </summary>
        private const string AddressTypeKey = "INSTADDR";
        /// <summary>
        /// Role that SearchLinkedTargets checks, for each result's user, to decide whether the link
        /// can be deleted.
        /// </summary>
        private const string WinClientCatchmentAdminRole = "WinClient.Catchment.Admin";

        public IContactHourDao ContactHourDao { get; set; }
        public IPersonDao PersonDao { get; set; }
        public IWorkplaceDao WorkplaceDao { get; set; }
        public IInstitutionDao InstitutionDao { get; set; }
        public IAddressDao AddressDao { get; set; }
        public IPeriodDao PeriodDao { get; set; }
        public ICatchmentPharmacyDao CatchmentPharmacyDao { get; set; }
        public ICitizenshipDao CitizenshipDao { get; set; }
        public ISecurityService SecurityService { get; set; }
        public IMaintainDynamicValuesService MaintainDynamicValuesService { get; set; }
        public IUniversalProfilesService UniversalProfilesService { get; set; }
        public Dalnetix.Validation.Service.Contract.IValidationService ValidationService { get; set; }
        public IMessageBusManager MessageBusManager { get; set; }
        public IPersonSearchService PersonSearchService { get; set; }
        public Dalnetix.Common.Dao.Hibernate.IInstitutionUnitDao InstitutionUnitDao { get; set; }
        public IDramerexTypeDao DramerexTypeDao { get; set; }
        public Dalnetix.Common.Service.Contract.Settings.ITargetGroupSettings TargetGroupSettings { get; set; }
        public Cache.Service.Contract.ICacheService CacheService { get; set; }
        public BaseLinkedTargetProvider<LinkedTargetSearchResDto, CatchmentPharmacy, LinkedTargetSearchParam> LinkedTargetProvider { get; set; }

        public virtual IResolver Resolver { get; set; }

        /// <summary>
        /// Resolved from Resolver on every access rather than injected, so Resolver must be set
        /// before UpdateAttachment runs.
        /// </summary>
        public IFileManagerService FileManagerService
        {
            get { return Resolver.Resolve<IFileManagerService>(); }
        }

        public IGeoUnitTreeDao GeoUnitTreeDao { get; set; }
        public IDfItemDao DfItemDao { get; set; }
        public IDfValueDao DfValueDao { get; set; }

        /// <summary>
        /// Read-only. Maps every workplace matching the optional person, institution and address
        /// filters to a person dto. Null filters are passed to WorkplaceDao.Find unchanged.
        /// </summary>
        [TransactionAttribute(ReadOnly = true)]
        public IList<PersonSimpleDto> List(Guid? personId = null, Guid? institutionId = null, Guid? addressId = null)
        {
            var wpList = WorkplaceDao.Find(personId, institutionId, addressId);
            var result = new List<PersonSimpleDto>(wpList.Count);
            foreach (var wpl in wpList)
            {
                var dto = wpl.CreateDto();
                result.Add(dto);
            }
            return result;
        }

        /// <summary>
        /// RequiresNew runs this in its own transaction rather than joining the caller's. The
        /// result is cached per user for one minute. A null result is never cached, so a user
        /// without a target group reaches the settings on every call.
        /// </summary>
        [TransactionAttribute(TransactionPropagation.RequiresNew)]
        public DFItemValueWithPeriodTypeDto GetActiveTg(Guid? userid)
        {
            // A null userid falls back to the current user, so the cache key always holds a
            // concrete id.
            userid ??= SecurityService.CurrentUser.Id;
            var cacheKey = $"ActiveTgForUser_{userid}";

            var cachedItem = CacheService.Get<DFItemValueWithPeriodTypeDto>(cacheKey);

            if (cachedItem == null)
            {
                var tg = TargetGroupSettings.GetSettings(userid);
                // No configured target group returns null. This covers an empty setting and one
                // that parses to Guid.Empty. A non-empty string that is not a Guid makes
                // Guid.Parse throw.
                if (string.IsNullOrEmpty(tg) || Guid.Parse(tg) == Guid.Empty)
                {
                    return null;
                }
                Guid targetGroup = new Guid(tg);
                // Reads the dynamic value of the target-group item with no owner object. Its
                // fields are then copied into the returned dto.
                var dto = MaintainDynamicValuesService.GetValue(null, targetGroup, false);
                var retDto = new DFItemValueWithPeriodTypeDto();
                dto.PopulateDto(retDto);
                // The period type key is added only when the value is tied to a period. The period
                // must then exist, since its PeriodType is read.
                if (dto.PeriodId.HasValue)
                {
                    var period = PeriodDao.Find(dto.PeriodId.Value, false);
                    retDto.PeriodTypeKey = period.PeriodType.Key;
                }

                // The expiry is one minute from the current local time.
                CacheService.Add(retDto, cacheKey, new DateTimeOffset(DateTime.Now.AddMinutes(1)));
                return retDto;
            }
            return cachedItem;
        }

        /// <summary>
        /// Merges the incoming contact hours into those stored for workplace wksid. Each dto is
        /// matched by Id, or else by day and order. The match decides whether a row is created,
        /// updated or deleted, and the method returns the stored state after the merge.
        /// </summary>
        [TransactionAttribute]
        public IList<ContactHoursDto> SaveContactHours(List<ContactHoursDto> chdto, Guid wksid)
        {
            IList<ContactHour> ch = ContactHourDao.FindByOwner(wksid); // aktuální ContactHours pro zadaný Workplace z dtb
            foreach (ContactHoursDto x in chdto)
            {
                ContactHour currentchitem = FindCurrentContactHour(ch, x); // aktuální ContactHour daného dne a pořadí pracoviště
                if (currentchitem == null)
                {
                    // A new row is written only when TimeFrom differs from TimeTo or both nullable
                    // times are given. An entry with equal times and no nullable values creates
                    // nothing. Nullable times take precedence over From and To, new rows are never
                    // primary, and Order becomes Seq.
                    if (x.TimeFrom != x.TimeTo || (x.FromNullable != null && x.ToNullable != null))
                    {
                        // nastavím přijatá data na Workplace, ContactHourDao ukládá do dtb, nastavuje hodnoty neuvedené v dto
                        ContactHourDao.Save(new ContactHour
                        {
                            Day = (short)x.Day,
                            From = PrepareContactHourItem(x.FromNullable ?? x.From),
                            To = PrepareContactHourItem(x.ToNullable ?? x.To),
                            Owner = wksid,
                            IsPrimary = false,
                            Seq = (short)x.Order
                        });
                    }
                }
                else
                {
                    // The incoming times are normalised the same way as stored ones, so the
                    // comparisons below compare time of day only.
                    DateTime From = PrepareContactHourItem(x.FromNullable ?? x.From);
                    DateTime To = PrepareContactHourItem(x.ToNullable ?? x.To);
                    // The stored row is updated when the interval is non-empty, or when a supplied
                    // nullable time differs from the stored one.
                    if (x.TimeFrom != x.TimeTo || (x.FromNullable != null && currentchitem.From != From) || (x.ToNullable != null && currentchitem.To != To))
                    {
                        // uložení hodnot do stávající ContactHour
                        currentchitem.From = From;
                        currentchitem.To = To;
                        ContactHourDao.Save(currentchitem);
                    }
                    else
                    {
                        // An empty interval with no nullable times means the slot was cleared, so
                        // the row is deleted. An empty interval whose supplied nullable times
                        // equal the stored ones leaves the row untouched.
                        if (x.FromNullable == null && x.ToNullable == null)
                        {
                            ContactHourDao.Delete(currentchitem);
                        }
                    }
                }
            }
            // vracím aktuální hodnoty pro zadaný Workplace z dtb
            return ContactHourDao.FindByOwner(wksid).Select(x => x.CreateDto()).ToList();
        }

        /// <summary>
        /// Prefers a match on Id. When the dto Id is empty or not among the stored rows, it takes
        /// the first row with the same Day and a Seq equal to Order. This lets a dto with an
        /// unknown Id still update an existing slot.
        /// </summary>
        private static ContactHour FindCurrentContactHour(IList<ContactHour> currentch, ContactHoursDto ch)
        {
            if (ch.Id != Guid.Empty)
            {
                var one = currentch.FirstOrDefault(x => x.Id == ch.Id);
                if (one != null)
                {
                    return one;
                }
            }
            return currentch.FirstOrDefault(x => x.Day == ch.Day && x.Seq == ch.Order);
        }

        /// <summary>
        /// Unspecified values go through ToUtcKind first, then every value goes through ToUtc. Only
        /// the hour and minute of the result are kept, placed on 1 January 1900 with seconds
        /// dropped. For example, 14:37:59 becomes 1900-01-01 14:37:00 when no shift applies.
        /// </summary>
        private DateTime PrepareContactHourItem(DateTime date)
        {
            var tmp = (date.Kind == DateTimeKind.Unspecified ? date.ToUtcKind() : date).ToUtc();
            return new DateTime(1900, 1, 1, tmp.Hour, tmp.Minute, 0).ToUtcKind();
        }

        /// <summary>
        /// Creates or updates an institution and its address. It loads by Id when one is given,
        /// otherwise starts a new institution with an empty address.
        /// </summary>
        [TransactionAttribute]
        public InstitutionDto Save(InstitutionDto dto)
        {
            Institution ins = null;
            if (dto.Id != Guid.Empty)
            {
                ins = InstitutionDao.Find(dto.Id, false);
            }

            if (ins == null)
            {
                ins = new Institution { Address = new Address() };
            }
            else
            {
                // Reloads the stored address, so an existing institution must have one.
                ins.Address = AddressDao.Find(ins.Address.Id, false);
            }

            ins.Name = dto.Name;
            // Print and sort names fall back to Name when not supplied.
            ins.PrintName = dto.PrintName ?? dto.Name;
            ins.SortName = dto.SortName ?? dto.Name;
            // The type id comes from the nested type dto when present, otherwise from
            // InstitutionTypeId.
            ins.InstitutionType = new DramerexType(dto.InstitutionType?.Id ?? dto.InstitutionTypeId);
            ins.Idno2 = dto.Idno2; // MPJŠ
            ins.Idno3 = dto.Idno3; // RPJŠ
            ins.Ico = dto.Ico;
            ins.Dic = dto.Dic;
            ins.IBAN = dto.IBAN;
            // pokud se jedná o novou instituci generuj nové číslo

            if (ins.Idno1 == null)
            {
                // Idno1 is set only once. An existing value is kept; otherwise it comes from the
                // dto or is generated.
                ins.Idno1 = dto.Idno1 ?? Dalnetix.Core.Domain.BaseObject.GetNewIdno();
            }

            // The address is saved before the institution so the institution refers to the
            // persisted address.
            PopulateAddress(ins.Address, dto.Address);
            ins.Address = AddressDao.Save(ins.Address);
            ins = InstitutionDao.Save(ins);
            // Profile values are stored against the institution Id, which for a new institution
            // exists only after the save above.
            SaveDfValues(dto.Profiles, ins.Id);
            // Only updates of an existing institution publish a change message.
            if (dto.Id != Guid.Empty)
                MessageBusManager.Bus.PublishWhenTransactionCompletes(new InstitutionChangedMessage() { Id = dto.Id.ToString() });
            // The returned dto is rebuilt from the saved entity, so it carries the generated Id
            // and Idno1.
            dto = ins.CreateDto();
            dto.Address = ins.Address.CreateDto();
            return dto;
        }

        /// <summary>
        /// Returns the ids of the workplaces linking the person to the institution.
        /// </summary>
        public IList<Guid> GetWorkplaces(Guid personId, Guid institutuinId)
        {
            return WorkplaceDao.PersonInstitutionFindWorkplace(personId, institutuinId).Select(w => w.Id).ToList();

        }

        /// <summary>
        /// Copies dto fields onto an address entity, including its Id. dto.GeoUnit must not be
        /// null, since both its Name and Id are read. The address type is the dto's when set, else
        /// the entity's existing one, else the Company type.
        /// </summary>
        private void PopulateAddress(Address address, AddressDto dto)
        {
            address.Id = dto.Id;
            address.Line1 = dto.Line1;
            address.Parish = dto.GeoUnit.Name;
            address.GeoUnit = new GeoUnit { Id = dto.GeoUnit.Id };
            address.City = dto.City;
            address.PhoneWork1 = dto.PhoneWork1;
            address.PhoneWork2 = dto.PhoneWork2;
            address.PhoneWork3 = dto.PhoneWork3;
            address.PhoneCell = dto.PhoneCell;
            address.EmailWork = dto.EmailWork;
            address.Zip = dto.Zip;

            if (dto.AddressTypeId != Guid.Empty)
            {
                address.AddressType = new DramerexType(dto.AddressTypeId);
            }
            else if (address.AddressType == null || address.AddressType.Id == Guid.Empty)
            {
                address.AddressType = new DramerexType(AddressTypes.ET.FindByEnum(AddressTypes.AddressTypeEnum.Company).Id);
            }

            address.EmailHome = dto.EmailHome;
            address.IsActive = dto.IsActive;
            // Print name defaults to "Line1, City" and sort name to "City, Line1". For example,
            // Elm 5 in Springfield gives "Elm 5, Springfield" and "Springfield, Elm 5".
            address.PrintName = dto.PrintName ?? String.Format("{0}, {1}", dto.Line1, dto.City);
            address.SortName = dto.SortName ?? String.Format("{0}, {1}", dto.City, dto.Line1);

            // A missing country clears any stored country.
            if (dto.CountryId != null)
            {
                address.Country = new GeoUnit { Id = dto.CountryId.Value };
            }
            else
            {
                address.Country = null;
            }
            // Location is set only when both coordinates are given; otherwise any existing
            // location stays. Point takes longitude as X and latitude as Y, in SRID 4326 (WGS 84).
            if (dto.Latitude != null && dto.Longitude != null)
            {
                address.Location = new Point((double)dto.Longitude.Value, (double)dto.Latitude.Value)
                {
                    SRID = 4326
                };
            }
        }

        /// <summary>
        /// Creates or updates a person and stores the person's profile values and citizenships. By
        /// default it also saves the workplace. The returned dto is built from the saved entities,
        /// not from the input.
        /// </summary>
        [TransactionAttribute]
        public PersonSimpleDto Save(PersonSimpleDto dto, bool saveWpl = true)
        {
            // A complete dto carries its workplace data nested. It is copied onto the flat fields
            // that SaveWorkplace reads. PersonType and Workplace must not be null on this path.
            if (dto is PersonCompleteDto complDto)
            {
                dto.PersonTypeId = complDto.PersonType.Id;
                dto.Institution = complDto.Workplace.Institution;

                dto.WorkplaceId = complDto.Workplace.Id;
                dto.Position = complDto.Workplace.Position;
                // Specialization is replaced only for a Spec1 with a non-empty id.
                if (complDto.Workplace.Spec1 != null && complDto.Workplace.Spec1.Id != Guid.Empty)
                {
                    dto.Specialization = new OrderedKeyNameWithExtIdDto
                    {
                        Id = complDto.Workplace.Spec1.Id
                    };
                }
            }

            Person p = null;
            if (dto.Id != Guid.Empty)
            {
                p = PersonDao.Find(dto.Id, false);
            }

            if (p == null)
            {
                p = new Person();
                
            }
            
            
                p.FirstName = dto.FirstName;
                p.LastName = dto.LastName;

                p.PersonType = new DramerexType(dto.PersonTypeId);

                p.BirthDate = dto.BirthDate;
                p.Ico = dto.Ico;
                p.BirthNumber = dto.BirthNumber;

                p.Gender = dto.Gender;
                p.Title1 = dto.Title1;
                p.Title2 = dto.Title2;


                // Sort name is "Last, First". Print name adds titles only when they are non-empty.
                // For example, Title1 "Dr." and Title2 "PhD" give "Dr. First Last, PhD".
                p.SortName = p.LastName + ", " + p.FirstName;
                p.PrintName = string.Format("{2}{0} {1}{3}", p.FirstName, p.LastName, string.IsNullOrEmpty(p.Title1) ? "" : p.Title1 + " ",
                    string.IsNullOrEmpty(p.Title2) ? "" : ", " + p.Title2);

                // Idno1 is set only once: from the dto, otherwise "MOB_" followed by the hex hash
                // code of a new Guid.
                if (p.Idno1 == null)
                    p.Idno1 = dto.Idno1 ?? ("MOB_" + Guid.NewGuid().GetHashCode().ToString("X"));
            

            // The person is saved before profile values and citizenships so that a new person has
            // an Id.
            p = PersonDao.Save(p);
            SaveDfValues(dto.Profiles, p.Id);
            // Only updates of an existing person publish a change message.
            if (dto.Id != Guid.Empty)
                MessageBusManager.Bus.PublishWhenTransactionCompletes(new PersonChangedMessage() { Id = dto.Id.ToString() });

            var citizenship = new List<CitizenshipDto>();
            // citizenship
            var personCit = CitizenshipDao.GetByPerson(dto.Id).ToList();
            // Citizenships are looked up by dto.Id, so a new person, whose dto Id is empty, finds
            // none here. A stored citizenship is deleted only when the dto sends a list that lacks
            // its country. A null list leaves every stored citizenship untouched.
            foreach (var cit in personCit)
            {
                if (dto.Citizenship != null && !dto.Citizenship.Any(x => x.GeoUnitId == cit.GeoUnit.Id))
                {
                    CitizenshipDao.Delete(cit);
                }
            }
            // Countries not yet stored are saved and returned with their new ids. Already stored
            // ones are returned as sent. The returned list therefore holds exactly the countries
            // in the dto.
            if (dto.Citizenship != null)
            {
                foreach (var newCit in dto.Citizenship)
                {
                    if (!personCit.Any(x => x.GeoUnit.Id == newCit.GeoUnitId))
                    {
                        var citEntity = CitizenshipDao.Save(new Dalnetix.Common.Domain.Citizenship
                        {
                            Person = p,
                            GeoUnit = new GeoUnit { Id = newCit.GeoUnitId }
                        });
                        citizenship.Add(new CitizenshipDto { Id = citEntity.Id, GeoUnitId = citEntity.GeoUnit.Id, PersonId = citEntity.Person.Id });
                    }
                    else
                    {
                        citizenship.Add(newCit);
                    }
                }
            }

            // ret keeps the caller's dto for SaveWorkplace, while dto is replaced by one built
            // from the saved person.
            var ret = dto;
            dto = p.CreateDto<PersonSimpleDto>();
            dto.Citizenship = citizenship;

            // With saveWpl, the caller's dto is given the person's Id and passed to SaveWorkplace.
            // The workplace id, address, position and institution it returns are copied onto the
            // result.
            if (saveWpl)
            {
                ret.Id = p.Id;
                // uloz i instituci a workplace pokud existují
                ret = SaveWorkplace(ret);
                dto.WorkplaceId = ret.WorkplaceId;
                dto.Address = ret.Address;
                dto.Position = ret.Position;
                dto.Institution = ret.Institution;
            }

            // When the position is the CHILD position type, a fixed dynamic item is given the
            // value Student for this person.
            var student = EnumerationTables.AbstractEnumerationTable<PositionTypes, OrderedKeyNameDto>.ET.FindByKey("CHILD");
            if (dto.Position != null && student != null && student.Id == dto.Position.Id)
            {
                var dfValue = new DFValueDto()
                {
                    ItemId = Guid.Parse("28F5931F-0DB8-4575-B34E-AA52892EF961"),
                    RelatedObject = p.Id,
                    Value = "Student"
                };
                MaintainDynamicValuesService.SaveValue(dfValue);
            }

            return dto;
        }

        /// <summary>
        /// Writes each profile value for owner ownerId. The item is looked up by the dto's Id among
        /// the items from DfItemDao.List(true). An existing value of that item for the owner is
        /// updated; otherwise a new one is created. Unknown ids are logged and skipped. profList
        /// must not be null.
        /// </summary>
        public List<DfValue> SaveDfValues(IList<DFValueDto> profList, Guid ownerId)
        {
            var results = new List<DfValue>();
            var profl = DfItemDao.List(true);
            var oldProfVal = DfValueDao.FindValue(relatedobject: ownerId);
            foreach (DFValueDto prof in profList)
            {

                var profile = profl.FirstOrDefault(p => p.Id == prof.Id);
                if (profile == null)
                {
                    Serilog.Log.Warning($"Recieved unknown profile key {ownerId}");
                }
                else
                {
                    // If the owner has several values for the same item, only the first is
                    // updated.
                    var profValue = oldProfVal.FirstOrDefault(v => v.DfItem.Id == profile.Id);
                    if (profValue == null)
                    {
                        profValue = new DfValue();
                        profValue.DfItem = profile;
                        profValue.Owner = ownerId;
                    }
                    profValue.Value = prof.Value;
                    results.Add(DfValueDao.Save(profValue));
                }
            }

            return results;
        }

        /// <summary>
        /// Mobile: create new person
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        [TransactionAttribute]
        public PersonSimpleDto SavePersonAndInstitution(PersonSimpleDto dto)
        {
            // Creates or updates a person. When the institution has no Id, it also creates a new
            // institution with its own address. The two are then linked through SaveWorkplace.
            // dto.Address and dto.Institution must not be null.
            Person per = null;
            if (dto.Id != Guid.Empty)
            {
                per = PersonDao.Find(dto.Id, false);
            }

            if (per == null)
            {
                per = new Person();
            }

            per.FirstName = dto.FirstName;
            per.LastName = dto.LastName;
            per.PersonType = new DramerexType(dto.PersonTypeId);
            per.BirthDate = dto.BirthDate;
            per.BirthNumber = dto.BirthNumber;
            per.Gender = dto.Gender;
            per.SortName = per.LastName + ", " + per.FirstName;
            // The print name here carries no titles, unlike the one built in Save.
            per.PrintName = per.FirstName + " " + per.LastName;
            per.Ico = dto.Ico;
            // An existing Idno1 is kept; otherwise a new one is generated.
            per.Idno1 = per.Idno1 ?? Dalnetix.Core.Domain.BaseObject.GetNewIdno();
            per.Title1 = dto.Title1;
            per.Title2 = dto.Title2;
            per = PersonDao.Save(per);
            // The address type is always overwritten with INSTADDR before the address is used
            // below.
            dto.Address.AddressTypeId = AddressTypes.ET.FindByKey(AddressTypeKey).Id;
            var ret = dto;

            // A new institution gets an address built from dto.Address. The same dto.Address is
            // used again for the workplace in SaveWorkplace.
            if (dto.Institution.Id == Guid.Empty)
            {
                var add = new Address();
                PopulateAddress(add, dto.Address);
                add = AddressDao.Save(add);

                var newins = new Institution
                {
                    Name = dto.Institution.Name,
                    PrintName = dto.Institution.Name,
                    SortName = dto.Institution.Name,
                    InstitutionType = new DramerexType(dto.Institution.InstitutionTypeId),
                    Address = add,
                    Idno1 = Dalnetix.Core.Domain.BaseObject.GetNewIdno()
                };
                // The institution dto is rebuilt from the saved entity, with its address attached.
                ret.Institution = InstitutionDao.Save(newins).CreateDto();
                ret.Institution.Address = add.CreateDto();
            }

            // SaveWorkplace reads the person Id from the dto, so it must be set first.
            ret.Id = per.Id;
            ret = SaveWorkplace(ret);
            return ret;
        }

        /// <summary>
        /// Deletes every workplace linking the person and the institution, then publishes a person
        /// change. The bus manager is taken from the service locator by name rather than from the
        /// injected property.
        /// </summary>
        public void DeleteWorkplaces(Guid personId, Guid institutionId)
        {
            foreach (var w in WorkplaceDao.PersonInstitutionFindWorkplace(personId, institutionId))
            {
                WorkplaceDao.Delete(w);
            }

            ServiceLocator.Locator.Get<IMessageBusManager>("BusManager").Bus.PublishWhenTransactionCompletes(new PersonChangedMessage { Id = personId.ToString() });
        }

        /// <summary>
        /// Creates or updates the workplace of person dto.Id at dto.Institution, writing its
        /// address, position and specializations. For complete dtos it also writes the institution
        /// unit. Returns a dto rebuilt from the saved workplace, the institution and the
        /// institution's address. dto.Address and dto.Institution must not be null.
        /// </summary>
        private PersonSimpleDto SaveWorkplace(PersonSimpleDto dto, bool isPrimary = true)
        {
            Workplace wpl = null;
            if (dto.WorkplaceId.HasValue && dto.WorkplaceId != Guid.Empty)
            {
                wpl = WorkplaceDao.Find(dto.WorkplaceId.Value, false);
            }

            if (wpl == null)
            {
                wpl = new Workplace { Person = new Person { Id = dto.Id }, Address = new Address() };
            }

            // Primary is a rank set only while it is 0, as on a new workplace. A primary workplace
            // gets one above the person's highest rank; otherwise it gets one below the lowest.
            // With no workplaces both cases give 1. With ranks 1 and 3, primary gives 4 and
            // non-primary gives 0.
            if (wpl.Primary == 0)
            {
                // current primary
                var primList = WorkplaceDao.PersonFindWithWorkplace(dto.Id);
                wpl.Primary = isPrimary ? (primList.Max(wplp => (int?)wplp.Primary) + 1 ?? 1) : (primList.Min(wplp => (int?)wplp.Primary) - 1 ?? 1);
            }

            // A missing address type becomes INSTADDR. Otherwise PopulateAddress would keep the
            // existing type or fall back to Company.
            if (dto.Address.AddressTypeId == Guid.Empty)
            {
                dto.Address.AddressTypeId = AddressTypes.ET.FindByKey(AddressTypeKey).Id;
            }

            PopulateAddress(wpl.Address, dto.Address);
            wpl.Address = AddressDao.Save(wpl.Address);
            // The institution is referenced by Id only and is reloaded after the save.
            wpl.Institution = new Institution(dto.Institution.Id);

            // Position and Spec1 change only when provided. Null keeps the current values.
            if (dto.Position != null)
            {
                wpl.Position = new Common.Domain.Position
                {
                    Id = dto.Position.Id,
                    Sorder = dto.Position.Sorder
                };
            }

            if (dto.Specialization != null)
            {
                wpl.Spec1 = new Specialization
                {
                    Id = dto.Specialization.Id
                };
            }

            // Spec2 and Spec3 are set only for non-empty ids and are never cleared here.
            if (dto is PersonCompleteDto persComplete && persComplete.Workplace != null)
            {
                if (persComplete.Workplace.Spec2 != null && persComplete.Workplace.Spec2.Id != Guid.Empty)
                    wpl.Spec2 = new Specialization { Id = persComplete.Workplace.Spec2.Id };

                if (persComplete.Workplace.Spec3 != null && persComplete.Workplace.Spec3.Id != Guid.Empty)
                    wpl.Spec3 = new Specialization { Id = persComplete.Workplace.Spec3.Id };

                // works for new, not-modified instiotuns
                if (persComplete.Workplace.InstitutionUnit != null && !String.IsNullOrEmpty(persComplete.Workplace.InstitutionUnit.Name))
                {
                    // The unit is found by Id, then by name within the institution. Failing both,
                    // a new SECTION unit is created that shares the workplace address and
                    // institution.
                    var units = InstitutionUnitDao.GetUnitsByInstitutionId(persComplete.Workplace.Institution.Id);
                    var one = units.FirstOrDefault(x => x.Id == persComplete.Workplace.InstitutionUnit.Id);
                    if (one == null)
                        one = units.FirstOrDefault(x => x.Name == persComplete.Workplace.InstitutionUnit.Name && x.Institution.Id == persComplete.Workplace.Institution.Id);
                    if (one == null)
                    {
                        var id = Guid.NewGuid();
                        // Idno1 is required, so it is filled with "APP_" plus the hash code of the
                        // current time joined with the new id.
                        one = new InstitutionUnit()
                        {
                            Id = id,
                            Name = persComplete.Workplace.InstitutionUnit.Name,
                            InstitutionUnitType = DramerexTypeDao.FindByKey("SECTION"),
                            Address = wpl.Address,
                            Institution = wpl.Institution,
                            // neni null constraint
                            Idno1 = $"APP_{(DateTime.Now.ToString() + id.ToString()).GetHashCode()}"
                        };

                        one = InstitutionUnitDao.Save(one);
                    }

                    wpl.InstUnit = one;
                }
            }

            wpl = WorkplaceDao.Save(wpl);
            // Reloads the full institution so its dto and address can be built. The institution
            // must have an address.
            wpl.Institution = InstitutionDao.Find(wpl.Institution.Id, false);
            dto = wpl.CreateDto();
            dto.Institution = wpl.Institution.CreateDto();
            dto.Institution.Address = AddressDao.Find(wpl.Institution.Address.Id, false).CreateDto();
            // Position is returned as a type dto with the Key and Name of the stored position.
            if (wpl.Position != null)
            {
                dto.Position = new DramerexTypeDto
                {
                    Id = wpl.Position.Id,
                    Key = wpl.Position.Key,
                    Name = wpl.Position.Name
                };
            }

            return dto;
        }

        /// <summary>
        /// Read-only search through the linked-target provider. A result can be deleted when its
        /// UserId is the current user, or when IsAuthorized with the admin role and that UserId
        /// returns true. Results are sorted by SortName.
        /// </summary>
        [TransactionAttribute(ReadOnly = true)]
        public IList<LinkedTargetSearchResDto> SearchLinkedTargets(LinkedTargetSearchParam p)
        {
            var res = LinkedTargetProvider.GetData(p);

            foreach(var item in res)
            {
                bool isOwner = item.UserId == SecurityService.CurrentUser.Id;
                bool isAdmin = SecurityService.IsAuthorized(WinClientCatchmentAdminRole, item.UserId);
                item.CanBeDeleted = isOwner | isAdmin;
            }

            return res.OrderBy(x => x.SortName).ToList();
        }

        /// <summary>
        /// Links a person or institution to a cooperative person or institution for a user, with an
        /// optional product group and relation type. A link already valid today returns OK without
        /// changes. With validate, the CanCreateRelation rule must pass; otherwise its messages
        /// come back in a Fail result.
        /// </summary>
        public OperationResultDto LinkCatchment(Guid? personId, Guid? institutionId, Guid? cooperativePersonId,
            Guid? cooperativeInstitutionId, Guid? userId, Guid? productGroupId, string relationTypeKey, bool validate = false)
        {
            try
            {
                userId ??= SecurityService.CurrentUser.Id;

                // If FindByKey yields null for an unknown key, ct.Id below throws, and the catch
                // turns that into a Fail result.
                var ct = CatchmentPharmacyTypes.ET.FindByKey(relationTypeKey);
                // pokud existuje, nic nechci provádět
                if (CatchmentPharmacyDao.CatchmentPharmaciesList(personId, institutionId, cooperativePersonId, cooperativeInstitutionId,
                    userId, productGroupId, DateTime.Today, relationTypeKey).Any())
                    return new OperationResultDto { Result = OperationResultDto.OpResult.OK };

                if (validate)
                {
                    var req = new RelatedEntityDto { PersonId = personId,
                        InstitutionId = institutionId,
                        CooperativePersonId = cooperativePersonId,
                        CooperativeInstitutionId = cooperativeInstitutionId};

                    var valRes = ValidationService.Validate(req, "CanCreateRelation", new Dictionary<string, object>());

                    if (valRes.Result != Validation.Service.Contract.Dto.ValidationResult.OK)
                    {
                        var result = new OperationResultDto
                        {
                            Result = OperationResultDto.OpResult.Fail
                        };

                        foreach (var msg in valRes.GetResolvedMessages())
                        {
                            result.ErrorMessages.Add(msg);
                        }

                        return result;
                    }
                }

                var ent = new CatchmentPharmacy
                {
                    Type = new DramerexType(ct.Id)
                };

                // Only the supplied ids are set. References are built from ids without loading the
                // entities.
                if (personId.HasValue)
                {
                    ent.Person = new Person() { Id = personId.Value };
                }

                if (institutionId.HasValue)
                {
                    ent.Institution = new Institution(institutionId.Value);
                }

                if (cooperativePersonId.HasValue)
                {
                    ent.CooperativePerson = new Person() { Id = cooperativePersonId.Value };
                }

                if (cooperativeInstitutionId.HasValue)
                {
                    ent.CooperativeInstitution = new Institution(cooperativeInstitutionId.Value);
                }

                if (productGroupId.HasValue)
                {
                    ent.ProductGroup = new ProductGroup(productGroupId.Value);
                }

                // userId cannot be null here, since it fell back to the current user above.
                ent.User = new User(userId.Value);

                CatchmentPharmacyDao.Save(ent);

            }
            catch (Exception ex)
            {
                Log.Error(ex, ex.Message);
                return new OperationResultDto
                {
                    ErrorMessages = new[] { ex.Message },
                    Result = OperationResultDto.OpResult.Fail
                };
            }

            return new OperationResultDto
            {
                Result = OperationResultDto.OpResult.OK
            };
        }

        /// <summary>
        /// Deletes a catchment link by id. Any exception is logged and returned as a Fail result.
        /// </summary>
        public OperationResultDto DeleteLinked(Guid id)
        {
            try
            {
                CatchmentPharmacyDao.Delete(id);
            }
            catch (Exception ex)
            {
                Log.Error(ex, ex.Message);
                return new OperationResultDto
                {
                    Result = OperationResultDto.OpResult.Fail,
                    ErrorMessages = new[] { ex.Message }
                };
            }

            return new OperationResultDto
            {
                Result = OperationResultDto.OpResult.OK
            };
        }

        /// <summary>
        /// old mobile, not used by current world
        /// </summary>
        /// <param name="person"></param>
        /// <param name="isPrimary"></param>
        /// <returns></returns>
        [TransactionAttribute]
        public OperationResultDto<AddressDto> SaveAddressForPerson(PersonSimpleDto person, bool isPrimary = true)
        {
            // These checks require a person Id, either an institution Id or a workplace Id, and an
            // address. They run before the try, so their failures are not returned as Fail
            // results.
            AssertUtils.IsTrue(person.Id != Guid.Empty, "Person Id missing");
            AssertUtils.IsTrue((person.Institution != null && person.Institution.Id != Guid.Empty) || person.WorkplaceId.HasValue, "Institution Id missing");
            AssertUtils.ArgumentNotNull(person.Address, "address");
            try
            {
                // Without a workplace Id, the first workplace matching person, institution and
                // address is reused. If none matches, SaveWorkplace creates a new one.
                // person.Institution must be set on this path.
                if (!person.WorkplaceId.HasValue)
                {
                    var list = WorkplaceDao.Find(person.Id, person.Institution.Id, person.Address.Id);
                    if (list != null && list.Any())
                    {
                        person.WorkplaceId = list[0].Id;
                    }
                }
                // isPrimary decides the rank of a new workplace. The returned address is the one
                // saved on the workplace.
                person = SaveWorkplace(person, isPrimary);
                return new OperationResultDto<AddressDto>()
                {
                    Result = OperationResultDto.OpResult.OK,
                    Data = person.Address
                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, ex.Message);
                return new OperationResultDto<AddressDto>()
                {
                    ErrorMessages = new[] { ex.Message },
                    Result = OperationResultDto.OpResult.Fail
                };
            }
        }

        /// <summary>
        /// Returns the cooperative person of each link valid today for the person or institution
        /// and user; each link must have a cooperative person. Each dto gets the address of the
        /// first workplace with a Company address. Failing that, it gets the first workplace's
        /// address, or null when there are no workplaces.
        /// </summary>
        [TransactionAttribute]
        public IList<PersonSimpleDto> SearchCooperativePersons(Guid? personId, Guid? instiId, Guid? userid, string relationTypeKey)
        {
            var resultSet = CatchmentPharmacyDao.CatchmentPharmaciesList(personId, instiId, null, null, userid,
                null, DateTime.Today, relationTypeKey);
            IList<PersonSimpleDto> result = new List<PersonSimpleDto>();
            foreach (var item in resultSet)
            {
                var coop = item.CooperativePerson.CreateDto();
                coop.Address = item.CooperativePerson.Workplaces != null && item.CooperativePerson.Workplaces.Count > 0 ?
                    item.CooperativePerson.Workplaces.Any(x => x.Address != null && x.Address.AddressType != null && x.Address.AddressType.Key == Dalnetix.Common.Service.Contract.ET.AddressTypes.MapEnum(Dalnetix.Common.Service.Contract.ET.AddressTypes.AddressTypeEnum.Company)) ?
                        item.CooperativePerson.Workplaces.First(x => x.Address != null && x.Address.AddressType != null && x.Address.AddressType.Key == Dalnetix.Common.Service.Contract.ET.AddressTypes.MapEnum(Dalnetix.Common.Service.Contract.ET.AddressTypes.AddressTypeEnum.Company)).Address.CreateDto() : item.CooperativePerson.Workplaces[0].Address.CreateDto() : null;
                result.Add(coop);
            }
            return result;
        }

        /// <summary>
        /// Updates contact fields, street and city of an existing address. Returns null when the
        /// address does not exist.
        /// </summary>
        [TransactionAttribute]
        public AddressDto SaveContactInfo(AddressDto address)
        {
            var a = AddressDao.Find(address.Id, false);
            if (a == null)
            {
                return null;
            }

            a.EmailHome = address.EmailHome;
            a.EmailWork = address.EmailWork;
            a.PhoneCell = address.PhoneCell;
            a.PhoneHome = address.PhoneHome;
            a.PhoneWork1 = address.PhoneWork1;
            a.PhoneWork2 = address.PhoneWork2;
            a.PhoneWork3 = address.PhoneWork3;
            a.FaxWork = address.FaxWork;
            a.Zip = address.Zip;
            a.Line1 = address.Line1;
            a.City = address.City;

            // When "Line1, City" differs from the stored print name, ignoring case, the location
            // and its manual-resolve status are cleared. For example, "elm 5, springfield" against
            // a stored "Elm 5, Springfield" keeps them, while "Elm 7, Springfield" clears them.
            if (!String.Equals(address.Line1 + ", " + address.City, a.PrintName, StringComparison.CurrentCultureIgnoreCase))
            {
                a.ManualLocationResolve = null;
                a.Location = null;
            }

            a.PrintName = address.Line1 + ", " + address.City;
            a.SortName = address.City + ", " + address.Line1;

            a = AddressDao.Save(a);
            return a.CreateDto();
        }

        /// <summary>
        /// Replaces the address's geo unit and passes the previous unit id, or Guid.Empty when
        /// there was none, to AddressDao.Save. Returns null when the address does not exist.
        /// </summary>
        [TransactionAttribute]
        public AddressDto ChangeDistrict(AddressDto address)
        {
            var a = AddressDao.Find(address.Id, false);
            if (a == null)
            {
                return null;
            }
            var oldGeoId = a.GeoUnit?.Id ?? Guid.Empty;
            a.GeoUnit = new GeoUnit { Id = address.GeoUnit.Id, Name = address.GeoUnit.Name };
            a = AddressDao.Save(a, oldGeoId);

            return a.CreateDto();
        }

        /// <summary>
        /// Deactivates one address and publishes an institution change. A null institutionId gives
        /// an empty Id string in the message.
        /// </summary>
        [TransactionAttribute]
        public void DeactivateAddress(Guid addressId, Guid? institutionId)
        {
            AddressDao.Deactivate(new[] { addressId });
            MessageBusManager.Bus.PublishWhenTransactionCompletes(new InstitutionChangedMessage() { Id = institutionId.ToString() });
        }

        /// <summary>
        /// Deactivates the addresses of the person's primary workplaces. It then publishes a person
        /// change that lists those workplace ids.
        /// </summary>
        [TransactionAttribute]
        public void DeactivatePerson(Guid personId)
        {
            var wpls = WorkplaceDao.PersonFindWithWorkplace(personId, primaryonly: true);
            var addresIds = wpls.Select(w => w.Address.Id).ToArray();
            AddressDao.Deactivate(addresIds);
            var workplaces = wpls.Select(w => w.Id).ToArray();
            MessageBusManager.Bus.PublishWhenTransactionCompletes(new PersonChangedMessage { Id = personId.ToString(), Workplaces = workplaces });
        }

        /// <summary>
        /// Sets the manual location status. Nothing clears the location; any other status stores
        /// the point, with longitude as X and latitude as Y in SRID 4326. The address must exist.
        /// </summary>
        [TransactionAttribute]
        public AddressDto SaveAddressLocation(Guid addressId, double longitude, double latitude,
            ManualLocationResolveStatus status = ManualLocationResolveStatus.Resolved)
        {
            var add = AddressDao.Find(addressId, false);
            add.ManualLocationResolve = status;

            if (status == ManualLocationResolveStatus.Nothing)
            {
                add.Location = null;
            }
            else
            {
                var geom = new Point(longitude, latitude) { SRID = 4326 };
                add.Location = geom;
            }

            add = AddressDao.Save(add);
            return add.CreateDto();
        }

        /// <summary>
        /// Reads the default-route coordinates stored for a user's car in universal profiles. It
        /// returns null when there is no valid car, no DEFAULT_ROUTE_FROM_TO item, or a value that
        /// is not two numbers. The value has the form "latitude|longitude" in invariant culture, so
        /// "50.08|14.42" gives latitude 50.08 and longitude 14.42.
        /// </summary>
        [TransactionAttribute]
        public virtual GeoCoordinatesDto? GetUserHomeAddress(Guid? userid, Guid? carid)
        {
            userid ??= SecurityService.CurrentUser.Id;
            GeoCoordinatesDto? addressGeo = null;
            if (!carid.HasValue)
            {
                var now = DateTime.UtcNow;
                // Without carid, the first car of the user valid now is used. A missing ValidFrom
                // or ValidTo counts as open, and spare cars are skipped.
                var firstCar = UserCars.ET[userid.Value]
                    .FirstOrDefault(x => (x.ValidTo == null || x.ValidTo >= now) && (x.ValidFrom == null || x.ValidFrom <= now) && x.IsSpareCar == 0);
                if (firstCar != null)
                {
                    carid = firstCar.Id;
                }
                else
                {
                    Log.Warning("User userid {0}, has no valid car", userid);
                    return addressGeo;
                }
            }

            var up = UniversalProfilesService
                .GetItems(carid, UpGroupTypes.Car.Id)
                .ToList() // to reset query (inc default route may by somehow cached), increases access
                .FirstOrDefault(x => x.Item.Key == "DEFAULT_ROUTE_FROM_TO");
            if (up == null)
            {
                Log.Warning("User userid {0} and car {1} has no valid upitem as default route", userid, carid);
                return addressGeo;
            }

            // A null value also ends with null, but without a warning.
            var res = up.Value?.Split('|');

                if (res != null)
                {
                    if (res.Length != 2)
                    {
                        Log.Warning("User userid {0} and car {1} upvalue {2} has invalid value", userid, carid, up.Id);
                        return addressGeo;
                    }

                    // Latitude comes first in the stored value, unlike Point, which takes
                    // longitude first.
                    if (!double.TryParse(res[0], NumberStyles.Number, CultureInfo.InvariantCulture, out var latitude))
                    {
                        Log.Warning("User userid {0} and car {1} upvalue {2} can not parse latitude", userid, carid, up.Id);
                        return addressGeo;
                    }

                    if (!double.TryParse(res[1], NumberStyles.Number, CultureInfo.InvariantCulture, out var longitude))
                    {
                        Log.Warning("User userid {0} and car {1} upvalue {2} can not parse longitude", userid, carid, up.Id);                        
                        return addressGeo;
                    }
                    addressGeo = new GeoCoordinatesDto(latitude,longitude);
                }

            return addressGeo;
        }

        [TransactionAttribute]
        public void DeleteMailAddresses(Guid personId)
        {
            // Deletes each of the person's workplaces whose address has the E_MAIL type, together
            // with that address. The search does not restrict to the target group, and its results
            // are copied to a list before anything is deleted.
            var typeId = AddressTypes.ET.FindByEnum(AddressTypes.AddressTypeEnum.E_MAIL).Id;
            foreach (var wpl in PersonSearchService.Search(new PersonSearchFilterDto { PersonId = personId, TargetGroupOnly = false }, null, null).CurrentData
                .Where(wpl => wpl.Address.AddressTypeId == typeId).ToList())
                {
                    Log.Debug("Deleting workplace ID: " + wpl.Id.ToString());
                    WorkplaceDao.Delete(wpl.WorkplaceId.Value);

                    Log.Debug("Deleting address ID: " + wpl.Address.Id.ToString());
                    AddressDao.Delete(wpl.Address.Id);
                }
        }

        /// <summary>
        /// Returns the name of the parent geo unit, or null when none is found.
        /// </summary>
        public string? GetParentGeounitName(Guid geounitId)
        {
            return GeoUnitTreeDao.GetParentGeounit(geounitId, null, false)?.Name;
        }

        /// <summary>
        /// Applies an attachment change to the file store for target. New or Unknown stores a new
        /// file and writes its id back onto attch. Updated overwrites by id, Deleted removes the
        /// file and Renamed renames it. Any other status changes nothing, and the result is OK with
        /// the attachment id.
        /// </summary>
        [TransactionAttribute]
        public OperationResultDto UpdateAttachment(Guid target, AttachmentDto attch)
        {
            var info = new FileInfoDto()
            {
                RelatedId = target,
                Filename = attch.Name
            };

            if (attch.Status == AttachmentStatus.New || attch.Status == AttachmentStatus.Unknown)
            {
                var file = FileManagerService.Store(null, attch.Name, attch.Data, info);
                attch.Id = file.Id;
            }
            else if (attch.Status == AttachmentStatus.Updated)
            {
                FileManagerService.Store(attch.Id, attch.Name, attch.Data, info);
            }
            else if (attch.Status == AttachmentStatus.Deleted)
            {
                FileManagerService.DeleteFile(attch.Id, info);
            }
            else if (attch.Status == AttachmentStatus.Renamed)
            {
                FileManagerService.Rename(attch.Id, attch.Name);
            }

            return new OperationResultDto { Id = attch.Id, Result = OperationResultDto.OpResult.OK };
        }
    }
}
