/*
 * Tests update requests: how a request's person and institution data are stored as XML, how notes
 * are added, how ManageUpdateRequestService processes requests on its own, and how public business
 * registries are looked up. Each processing test gets fresh fakes from the Service helper, whose
 * DAO hands out a stored request and returns saved ones. The outcome of AutoProcess is checked
 * through the calls those fakes recorded. The constructor registers the request types in the
 * shared test locator before every test.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dto;
using Dalnetix.Tests.Fakes;
using Dalnetix.UpdateRequest.Dao.Contract;
using Dalnetix.UpdateRequest.Service;
using Dalnetix.UpdateRequest.Service.Contract.Dto;
using Dalnetix.UpdateRequest.Service.Contract.ET;
using Dalnetix.UpdateRequest.Service.Dto.Helper;
using Dalnetix.UpdateRequest.Service.Helpers;
using Dalnetix.UpdateRequest.Service.PublicRegistry;
using Dalnetix.UpdateRequest.Service.Settings;
using Dalnetix.ModuleSettings;
using System.Xml.Linq;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;
using Dalnetix.Validation.Service.Contract.Exception;
using Request = Dalnetix.UpdateRequest.Dao.Contract.Domain.UpdateRequest;

namespace Dalnetix.Tests.UpdateRequestService;

/// <summary>
/// xUnit does not run tests of one collection in parallel, so registrations in the shared locator
/// do not clash with other classes in this collection.
/// </summary>
[Collection("Locator")]
public class UpdateRequestTests
{
    private static readonly Guid PersonType = Guid.NewGuid();

    /// <summary>
    /// One of the three types carries the PersonType id that the Request helper assigns, so built
    /// requests refer to a registered type.
    /// </summary>
    public UpdateRequestTests() =>
        TestLocator.Register(new UpdateRequestTypes
        {
            Cache = new DictCache(),
            DataAdapter = new ListAdapter<DramerexTypeDto>(
                new DramerexTypeDto { Id = PersonType, Key = "PERSONUPDREQ" },
                new DramerexTypeDto { Id = Guid.NewGuid(), Key = "NEWPERSNEWINSTUPDREQ" },
                new DramerexTypeDto { Id = Guid.NewGuid(), Key = "INSTUPDREQ" })
        });

    private static PersonCompleteDto Person(string first) => new() { Id = Guid.NewGuid(), FirstName = first, LastName = "Novák" };
    private static InstitutionCompleteDto Institution(string name) => new() { Id = Guid.NewGuid(), Name = name };

    [Fact]
    public void A_person_request_is_stored_as_xml_and_read_back()
    {
        var dto = new UpdateRequestDto { ReqActKey = ReqActKey.ModifPersParam, OriginalPerson = Person("Jan"), UpdatedPerson = Person("Jana") };

        // The request is serialized to XML and read back through Create, the same way a stored
        // request is read.
        var read = UprSerializationHelper.Create(new Request { ReqActKey = ReqActKey.ModifPersParam, Data = UprSerializationHelper.SerializeUpdateRequest(dto) });

        Assert.Equal((dto.OriginalPerson.Id, "Jan"), (read.OriginalPerson.Id, read.OriginalPerson.FirstName));
        Assert.Equal((dto.UpdatedPerson.Id, "Jana", "Novák"), (read.UpdatedPerson.Id, read.UpdatedPerson.FirstName, read.UpdatedPerson.LastName));
        // middle-name is always written, so a missing one comes back empty
        Assert.Equal("", read.UpdatedPerson.MiddleName);
        Assert.Null(read.OriginalInstitution);
        // Create gives Instructions for this key, while AutoProcess returns Person for the same
        // key, as the processing test checks.
        Assert.Equal(UprType.Instructions, read.UprType);
    }

    [Fact]
    public void Workplace_deletion_has_no_payload_and_unknown_actions_are_refused()
    {
        // A workplace deletion serializes to no payload and reads back as null. MissingSales
        // cannot be serialized, and stored data under NewPersNewInst cannot be read back; both
        // throw NotSupportedException.
        Assert.Null(UprSerializationHelper.SerializeUpdateRequest(new UpdateRequestDto { ReqActKey = ReqActKey.DeleteWpl }));
        Assert.Null(UprSerializationHelper.Create(new Request { ReqActKey = ReqActKey.DeleteWpl }));
        Assert.Throws<NotSupportedException>(() => UprSerializationHelper.SerializeUpdateRequest(new UpdateRequestDto { ReqActKey = ReqActKey.MissingSales }));
        Assert.Throws<NotSupportedException>(() => UprSerializationHelper.Create(new Request { ReqActKey = ReqActKey.NewPersNewInst, Data = "<update-request/>" }));
        // searching a stored workplace deletion, or an unknown id, finds nothing to show
        Assert.Null(Service(() => null, ("Find", _ => new Request { ReqActKey = ReqActKey.DeleteWpl })).Service.SearchUpdateRequest(Guid.NewGuid()));
        Assert.Null(Service(() => null, ("Find", _ => null)).Service.SearchUpdateRequest(Guid.NewGuid()));
    }

    [Fact]
    public void A_duplicity_keeps_the_original_first_and_a_deletion_carries_both_kinds_of_record()
    {
        var dup = new UpdateRequestDto { ReqActKey = ReqActKey.DuplicityInst, OriginalInstitution = Institution("Die"), UpdatedInstitution = Institution("Live") };
        // The chain institution is given only an id and a name.
        dup.UpdatedInstitution.ChainInstitution = new InstitutionDto { Id = Guid.NewGuid(), Name = "Chain" };
        var read = UprSerializationHelper.Create(new Request { ReqActKey = ReqActKey.DuplicityInst, Data = UprSerializationHelper.SerializeUpdateRequest(dup) });
        Assert.Equal(("Die", "Live"), (read.OriginalInstitution.Name, read.UpdatedInstitution.Name));
        // a chain provider saved without an address is read back without one
        Assert.Equal(("Chain", null), (read.UpdatedInstitution.ChainInstitution.Name, read.UpdatedInstitution.ChainInstitution.Address));
        Assert.Equal(dup.OriginalInstitution.Id, read.OriginalInstitution.Id);
        // No profiles were set, and an empty list comes back rather than null.
        Assert.Empty(read.UpdatedInstitution.Profiles);

        var del = new UpdateRequestDto { ReqActKey = ReqActKey.DeletePers, OriginalPerson = Person("Jan"), OriginalInstitution = Institution("Clinic") };
        read = UprSerializationHelper.Create(new Request { ReqActKey = ReqActKey.DeletePers, Data = UprSerializationHelper.SerializeUpdateRequest(del) });
        Assert.Equal(("Jan", "Clinic"), (read.OriginalPerson.FirstName, read.OriginalInstitution.Name));
        // A person deletion carries the original person and institution but no updated person.
        Assert.Null(read.UpdatedPerson);
    }

    [Fact]
    public void The_latest_note_goes_on_top()
    {
        var dto = new UpdateRequestDto();
        dto.AppendNote("first");
        Assert.Equal("first", dto.Note);
        dto.AppendNote("{0}: OK", 2);
        // Extra arguments are formatted into the note, and the newest note goes before the older
        // one, on its own line.
        Assert.Equal("2: OK" + Environment.NewLine + "first", dto.Note);
    }

    /// <summary>
    /// Each call builds new fakes, so recorded calls start empty. Find returns a stored request
    /// with a fresh id, Save returns the request it gets, the contact service's Save returns its
    /// argument, and every Validate call runs the given delegate, which may also throw. Extra DAO
    /// handlers are passed after these defaults.
    /// </summary>
    private static (ManageUpdateRequestService Service, IUpdateRequestDao Dao, IManageContactDetailService Contacts) Service(Func<ValidationResultsDto> validate, params (string, Func<object[], object>)[] dao)
    {
        var stored = new Request { Id = Guid.NewGuid() };
        var d = Fake.Of<IUpdateRequestDao>([("Find", _ => stored), ("Save", a => a[0]), .. dao]);
        var contacts = Fake.Of<IManageContactDetailService>(("Save", a => a[0]));
        var service = new ManageUpdateRequestService
        {
            UpdateRequestDao = d,
            ContactDetailService = contacts,
            ValidationService = Fake.Of<IValidationService>(("Validate", _ => validate())),
        };
        return (service, d, contacts);
    }

    /// <summary>
    /// A person request that changes Jan into Jana under the registered person type, New unless
    /// told otherwise.
    /// </summary>
    private static UpdateRequestDto Request(ReqActKey key, ReqStatus status = ReqStatus.New) => new()
    {
        Id = Guid.NewGuid(),
        ReqActKey = key,
        ReqStatus = status,
        UpdReqType = new DramerexTypeDto { Id = PersonType },
        OriginalPerson = Person("Jan"),
        UpdatedPerson = Person("Jana"),
    };

    [Fact]
    public void A_new_request_that_passes_validation_is_processed_closed_and_saved()
    {
        var (service, dao, contacts) = Service(() => new ValidationResultsDto(ValidationResult.OK));
        var dto = Request(ReqActKey.ModifPersParam);

        var result = service.AutoProcess(dto);

        // Passing validation saves the updated person through the contact service exactly once.
        Assert.Equal(("Save", dto.UpdatedPerson), (Fake.Get(contacts).Calls.Single().Name, Fake.Get(contacts).Calls.Single().Args[0]));
        var saved = (Request)Fake.Get(dao).Calls.Single(c => c.Name == "Save").Args[0];
        // The stored request is finished, closed with 1 and linked to the saved person's id, with
        // RefBeType 10.
        Assert.Equal((ReqStatus.Finished, 1, dto.UpdatedPerson.Id, 10), (saved.ReqStatus, saved.Closed, saved.RefBe, saved.RefBeType));
        Assert.EndsWith(": OK", saved.Note);
        Assert.Equal((ReqStatus.Finished, UprType.Person, "Jana"), (result.ReqStatus, result.UprType, result.UpdatedPerson.FirstName));
    }

    [Fact]
    public void Requests_not_new_or_not_validated_are_left_alone()
    {
        var (service, dao, contacts) = Service(() => new ValidationResultsDto(ValidationResult.OK));
        var done = Request(ReqActKey.ModifPersParam, ReqStatus.Accept);
        // A request that is already accepted comes back as the same instance.
        Assert.Same(done, service.AutoProcess(done));

        (service, dao, contacts) = Service(() => new ValidationResultsDto(ValidationResult.Fail));
        // A failed validation leaves the request New.
        Assert.Equal(ReqStatus.New, service.AutoProcess(Request(ReqActKey.ModifPersParam)).ReqStatus);

        (service, dao, contacts) = Service(() => throw new NoValidatorFoundException());
        // Without a validator, a request waiting for server processing keeps that status.
        Assert.Equal(ReqStatus.NeedServerProcessing, service.AutoProcess(Request(ReqActKey.ModifPersParam, ReqStatus.NeedServerProcessing)).ReqStatus);

        (service, dao, contacts) = Service(() => throw new InvalidOperationException("validator broken"));
        // Any other validation error stops processing: the request stays New, and the last service
        // made no contact or DAO calls.
        Assert.Equal(ReqStatus.New, service.AutoProcess(Request(ReqActKey.ModifPersParam)).ReqStatus);
        Assert.Empty(Fake.Get(contacts).Calls);
        Assert.Empty(Fake.Get(dao).Calls);
    }

    [Fact]
    public void A_new_person_gets_new_ids_and_a_failed_save_keeps_the_request_open()
    {
        var (service, dao, contacts) = Service(() => new ValidationResultsDto(ValidationResult.OK));
        var dto = Request(ReqActKey.NewPers);
        dto.UpdatedPerson.Workplace = new WorkplaceCompleteDto { Id = Guid.NewGuid() };

        service.AutoProcess(dto);

        var person = (PersonCompleteDto)Fake.Get(contacts).Calls.Single().Args[0];
        // A new person reaches the contact service with empty ids for itself and its workplace.
        Assert.Equal((Guid.Empty, Guid.Empty), (person.Id, person.Workplace.Id));

        var failing = Fake.Of<IManageContactDetailService>(("Save", _ => throw new InvalidOperationException("db down")));
        (service, dao, _) = Service(() => new ValidationResultsDto(ValidationResult.OK));
        // Validation passes here, and only the contact save fails.
        service.ContactDetailService = failing;
        var kept = service.AutoProcess(Request(ReqActKey.ModifPersParam));
        var saved = (Request)Fake.Get(dao).Calls.Single(c => c.Name == "Save").Args[0];
        // After the failed save the request is still stored, but it stays New and not closed, with
        // 0.
        Assert.Equal((ReqStatus.New, 0), (saved.ReqStatus, saved.Closed));
        Assert.Equal(ReqStatus.New, kept.ReqStatus);
    }

    [Fact]
    public void Merging_institutions_that_both_have_a_vdl_is_noted_and_not_done()
    {
        var live = new Institution { Vdl = 1 };
        var die = new Institution { Vdl = 2 };
        var (service, dao, _) = Service(() => new ValidationResultsDto(ValidationResult.OK));
        var dto = Request(ReqActKey.DuplicityInst);
        dto.OriginalInstitution = Institution("Die");
        dto.UpdatedInstitution = Institution("Live");
        // Find returns live for the updated institution's id and die for any other id.
        service.InstitutionDao = Fake.Of<IInstitutionDao>(("Find", a => (Guid)a[0] == dto.UpdatedInstitution.Id ? live : die));

        service.AutoProcess(dto);

        Assert.DoesNotContain(Fake.Get(dao).Calls, c => c.Name == "MergeInstitutions");
        var saved = (Request)Fake.Get(dao).Calls.Single(c => c.Name == "Save").Args[0];
        // Both VDLs are written into the note, no merge takes place and the request stays New.
        Assert.Contains("not implemented for institutions with VDLs: live 1 and die 2", saved.Note);
        Assert.Equal(ReqStatus.New, saved.ReqStatus);

        // With only one institution holding a VDL, the merge goes ahead.
        live.Vdl = null;
        (service, dao, _) = Service(() => new ValidationResultsDto(ValidationResult.OK));
        service.InstitutionDao = Fake.Of<IInstitutionDao>(("Find", a => (Guid)a[0] == dto.UpdatedInstitution.Id ? live : die));
        // The same dto is reused, so its status is set back to New before the second run.
        dto.ReqStatus = ReqStatus.New;
        service.AutoProcess(dto);
        var merge = Fake.Get(dao).Calls.Single(c => c.Name == "MergeInstitutions");
        // MergeInstitutions gets the updated institution's id first and the original's second.
        Assert.Equal((dto.UpdatedInstitution.Id, dto.OriginalInstitution.Id), ((Guid)merge.Args[0], (Guid)merge.Args[1]));
    }

    [Fact]
    public void Public_registries_link_and_refuse_short_numbers_without_asking_the_register()
    {
        // An eight-digit number gives a link to the registry's page and a six-digit number gives
        // none.
        Assert.Equal("https://ares.gov.cz/ekonomicke-subjekty?ico=27074358", new CzAres().GetWebUrl("27074358"));
        Assert.Null(new CzAres().GetWebUrl("123456"));
        Assert.Equal("https://finstat.sk/35757442", new SkFinstat().GetWebUrl("35757442"));
        // A missing number gives no link either.
        Assert.Null(new SkFinstat().GetWebUrl(null));

        // .Result waits for each task. A short or missing number fails before any lookup, with a
        // single error message.
        var cz = new CzAres().GetData("12345").Result;
        var sk = new SkFinstat().GetData(null).Result;
        Assert.Equal((OperationResultDto.OpResult.Fail, "Neplatné IČ"), (cz.Result, cz.ErrorMessages.Single()));
        Assert.Equal((OperationResultDto.OpResult.Fail, "Neplatné IČ"), (sk.Result, sk.ErrorMessages.Single()));
    }

    /// <summary>
    /// Builds the factory over a settings provider whose DAO returns the given XML for every key,
    /// with a cache fake that has no handlers.
    /// </summary>
    private static PublicRegistryFactory Factory(string settingXml) => new(new UrSettingsProvider
    {
        Cache = Fake.Of<ISettingsCache>(),
        ModuleSettingDao = Fake.Of<IModuleSettingDao>(("GetSettingByKey", _ => new ModuleSetting { Data = XDocument.Parse(settingXml) })),
    });

    [Fact]
    public void The_registry_named_in_the_settings_is_taken_from_the_locator()
    {
        var ares = new CzAres();
        TestLocator.Register("AresRegistry", ares);

        // The public-registry-object element names the locator entry to return, and without that
        // element Get gives null.
        Assert.Same(ares, Factory("<s><public-registry-object>AresRegistry</public-registry-object></s>").Get());
        Assert.Null(Factory("<s/>").Get());
        // a name the locator does not know is logged, not thrown
        Assert.Null(Factory("<s><public-registry-object>NoSuchRegistry</public-registry-object></s>").Get());
    }
}
