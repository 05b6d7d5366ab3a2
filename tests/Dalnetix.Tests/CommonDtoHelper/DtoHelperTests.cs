/*
 * Tests the DTO helper extensions: MIME lookup by file extension, mapping form rights to
 * read/write flags, and choosing a person's address among workplaces. It also covers building a
 * user DTO from its details and a complete person DTO from contact information. All domain objects
 * are built in memory, so each assertion checks only the mapping code.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.Tests.CommonDtoHelper;

public class DtoHelperTests
{
    [Fact]
    public void Mime_type_comes_from_the_last_dot_of_the_path()
    {
        // The extension is taken after the last dot, ignoring case, so '.PDF' maps like '.pdf'. An
        // unrecognised tail such as 'b/c' from 'a.b/c' gives octet-stream, and a path with no dot
        // or only a space gives null.
        Assert.Equal("application/pdf", AttachmentExt.GetMimeTypeForFileExtension("docs/scan.PDF"));
        Assert.Equal("application/octet-stream", AttachmentExt.GetMimeTypeForFileExtension("a.b/c"));
        Assert.Null(AttachmentExt.GetMimeTypeForFileExtension("README"));
        Assert.Null(AttachmentExt.GetMimeTypeForFileExtension(" "));
    }

    [Fact]
    public void Form_right_maps_read_and_write_bits_for_org_units_only()
    {
        var orgUnit = new OrgUnit().BeTypeNumber;
        // Right 6 sets both the read and the write bit, and right 2 only the read bit. The same
        // right on a user rather than an org unit maps to null.
        var both = new DfRight { RelatedType = orgUnit, Right = 6 }.CreateDto();
        var read = new DfRight { RelatedType = orgUnit, Right = 2 }.CreateDto();
        Assert.True(both.CanRead && both.CanWrite);
        Assert.True(read.CanRead && !read.CanWrite);
        Assert.Null(new DfRight { RelatedType = new User().BeTypeNumber, Right = 6 }.CreateDto());
    }

    [Fact]
    public void Person_address_prefers_the_workplace_with_the_institution_address_type()
    {
        // Local factory for a workplace whose address type key and name are both typeKey.
        Workplace Wp(string typeKey, string city) => new() { Address = new Address { AddressType = new DramerexType(Guid.NewGuid(), typeKey, typeKey), City = city } };
        var person = new Person { Workplaces = [Wp("HOMEADDR", "Home"), Wp("INSTADDR", "Clinic")] };
        var dto = new PersonSimpleDto();

        // INSTADDR wins even though it comes second. Without it the home address is used rather
        // than POST_PLACE, and an empty list clears Address to null.
        dto.FillAddress(person);
        Assert.Equal("Clinic", dto.Address.City);

        person.Workplaces = [Wp("HOMEADDR", "Home"), Wp("POST_PLACE", "Post")];
        dto.FillAddress(person);
        Assert.Equal("Home", dto.Address.City);

        person.Workplaces = [];
        dto.FillAddress(person);
        Assert.Null(dto.Address);
    }

    [Fact]
    public void User_dto_takes_start_date_from_the_first_detail_and_empty_person_id_without_person()
    {
        var start = new DateTime(2024, 3, 1);
        // StartDate and PersonalNo come from the first detail only. With no Person, PersonId is
        // Guid.Empty and Name is null, and an empty Details list leaves StartDate null.
        var dto = new User { Login = "jd", Details = [new UserDetail { StartDate = start, PersonalNo = "7" }, new UserDetail { PersonalNo = "8" }] }.CreateDto();
        Assert.Equal((start, "7", Guid.Empty, (string)null), (dto.StartDate, dto.PersonalNo, dto.PersonId, dto.Name));
        Assert.Null(new User { Details = [] }.CreateDto().StartDate);
    }

    [Fact]
    public void Complete_person_takes_at_most_three_specializations()
    {
        // Four specializations are supplied, but only the first three land in Spec1 to Spec3, in
        // order. With just one, Spec2 stays null.
        var specs = Enumerable.Range(0, 4).Select(_ => new OrderedKeyNameWithExtIdDto { Id = Guid.NewGuid() }).ToList();
        var info = new ContactInformationDto { Person = new PersonSimpleDto { Id = Guid.NewGuid() }, Specializations = specs };

        var dto = info.CreatePersonCompleteDto();
        Assert.Equal(new[] { specs[0].Id, specs[1].Id, specs[2].Id }, new[] { dto.Workplace.Spec1.Id, dto.Workplace.Spec2.Id, dto.Workplace.Spec3.Id });

        info.Specializations = specs.Take(1).ToList();
        dto = info.CreatePersonCompleteDto();
        Assert.Null(dto.Workplace.Spec2);
    }
}
