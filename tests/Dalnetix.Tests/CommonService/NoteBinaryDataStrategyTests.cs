/*
 * Checks that searching note attachments for a user whose rights come through data owners hands
 * the attachment DAO a DataOwnerInfo filter. That filter names the current user as watcher and the
 * role registered under "All.Note.ViewAttachments". Fakes record every call, so the test reads the
 * filter straight from the DAO's recorded Search call.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.FileStorage;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Tests.Fakes;

namespace Dalnetix.Tests.CommonService;

public class NoteBinaryDataStrategyTests
{
    [Fact]
    public void Note_attachments_of_a_user_with_data_owner_rights_are_searched_through_his_owners()
    {
        var role = new RoleDto { Id = Guid.NewGuid(), Name = "All.Note.ViewAttachments" };
        // Register also clears any Roles instance the table type cached earlier, so the single
        // role from this list adapter is the one read next.
        TestLocator.Register(new Dalnetix.Security.Service.Contract.ET.Roles { Cache = new DictCache(), DataAdapter = new ListAdapter<RoleDto>(role) });
        var user = Guid.NewGuid();
        var dao = Fake.Of<INoteAttachmentDao>(("Search", _ => new List<NoteAttachment>()));
        var strategy = new NoteBinaryDataStrategy(dao)
        {
            SecurityService = Fake.Of<ISecurityService>(("get_CurrentUser", _ => new UserDto { Id = user }), ("EnsureRightsAreEvaluated", _ => true)),
            BinaryDataDao = Fake.Of<IBinaryDataDao>(("SearchByIds", _ => new List<Dalnetix.Common.Domain.BinaryData>()))
        };

        strategy.Search(new FileSearchDto { RelatedEntityId = Guid.NewGuid() });

        // Args[1] is the second argument of the recorded call; Single fails the test unless Search
        // ran exactly once.
        var filter = Assert.IsType<DataOwnerInfo>(Fake.Get(dao).Calls.Single(c => c.Name == "Search").Args[1]);
        Assert.Equal((user, role.Id), (filter.Watcher, filter.GetRole()));
    }
}
