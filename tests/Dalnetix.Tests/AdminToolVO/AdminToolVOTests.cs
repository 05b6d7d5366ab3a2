/*
 * Checks behaviour of admin-tool value objects in memory with no database: derived keys and names,
 * date-range overlap, filtering of a profile tree, splitting an address line, and what Clone
 * copies and rebinds. Each test builds its objects directly and asserts on the properties computed
 * from them, mostly checking that a clone owns its child objects and that changes to it do not
 * reach the source.
 */
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.G2N;
using Welvolor.Dalnetix.AdminTool.VO.HPManager;
using Welvolor.Dalnetix.AdminTool.VO.MobileReport;
using Welvolor.Dalnetix.AdminTool.VO.Periods;
using Welvolor.Dalnetix.AdminTool.VO.ProfilesEditor;
using Welvolor.Dalnetix.AdminTool.VO.ReportManagement;
using Welvolor.Dalnetix.AdminTool.VO.SalesData;
using Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService;

namespace Dalnetix.Tests.AdminToolVO;

public class AdminToolVOTests
{
    [Fact]
    public void Period_key_is_the_name_without_czech_accents_in_upper_case()
    {
        // "Čtvrtý den q1" loses its accents, has spaces turned into underscores and is
        // upper-cased, giving "CTVRTY_DEN_Q1"; a null name gives a null key.
        Assert.Equal("CTVRTY_DEN_Q1", new PeriodVO { Name = "Čtvrtý den q1" }.Key);
        Assert.Null(new PeriodVO().Key);
    }

    [Fact]
    public void Date_ranges_that_touch_intersect_and_open_ends_reach_everything()
    {
        // 31 January is used both as the end of one range and as the start of another, to test
        // ranges that only touch.
        var jan = new DateTime(2024, 1, 31);

        // 1–31 January and an open-ended range from 31 January share that day, so touching ends
        // count as intersecting.
        Assert.True(BEVO.AreDateRangesIntersecting(new DateTime(2024, 1, 1), jan, jan, null));
        // A range open at the start and ending 31 January does not reach a range starting 1
        // February.
        Assert.False(BEVO.AreDateRangesIntersecting(null, jan, jan.AddDays(1), null));
        // A range open at both ends intersects the single day 31 January.
        Assert.True(BEVO.AreDateRangesIntersecting(null, null, jan, jan));
    }

    [Fact]
    public void Batch_name_lists_each_changed_object_once_in_first_seen_order()
    {
        var batch = new BatchVO();
        // "Translation" is added twice, to check how each name handles duplicates.
        foreach (var key in new[] { "Translation", "Group", "Translation" })
            batch.Requests.Add(new RequestVO { ObjectLocalizableKey = key, DisplayName = "x" });

        // AutoName is today's short date, a space, then the distinct keys joined by ", " in the
        // order first seen.
        Assert.Equal(DateTime.Today.ToShortDateString() + " Translation, Group", batch.AutoName);
        // AutoNote lists every request, duplicates included, as key, " - : ", display name, joined
        // by ", ".
        Assert.Equal("Translation - : x, Group - : x, Translation - : x", batch.AutoNote);
    }

    [Fact]
    public void Filtered_profile_tree_keeps_a_middle_group_whose_child_group_matches()
    {
        var root = new DFGroupVO { Name = "Root" };
        var middle = new DFGroupVO { Name = "Middle", ParentId = root.Id };
        var child = new DFGroupVO { Name = "Child", ParentId = middle.Id };
        var item = new DFItemVO { Name = "Weight", GroupId = child.Id };

        // "weig" matches the item "Weight" with a different case and lies only under Child; Middle
        // has no matching item itself but stays under Root because its child group matches.
        DFGroupVO.HierarchizeFilter(new List<DFGroupVO> { root, middle, child }, new List<DFItemVO> { item }, "weig");

        Assert.Same(middle, Assert.Single(root.ChildGroups));
        Assert.Same(child, Assert.Single(middle.ChildGroups));
    }

    [Fact]
    public void Address_street_edit_and_new_line_keep_street_and_house_number_in_step()
    {
        var address = new Address { Line = "Long Street 12" };
        // Renaming the street keeps the trailing house number: "Long Street 12" becomes "Short
        // Road 12".
        address.StreetName = "Short Road";
        Assert.Equal("Short Road 12", address.Line);

        Assert.Equal("12", address.HouseNo);
        // Only the last token becomes the house number ("1"), so the "21" inside "Block 21" stays
        // in the street name.
        address.Line = "Block 21 1";
        Assert.Equal("1", address.HouseNo);
        Assert.Equal("Block 21", address.StreetName);
    }

    [Fact]
    public void Template_copy_without_id_gets_an_empty_note_and_leaves_the_source_note()
    {
        var template = new G2NTemplateVO { Note = "approved by sales" };

        // Cloning without the id blanks the copy's note, while cloning with the id keeps it, and
        // neither changes the source.
        var copy = (G2NTemplateVO)template.Clone(false);

        Assert.Equal("approved by sales", template.Note);
        Assert.Equal(string.Empty, copy.Note);
        Assert.Equal("approved by sales", ((G2NTemplateVO)template.Clone(true)).Note);
    }

    [Fact]
    public void Layout_copy_window_key_change_leaves_the_source_window()
    {
        var layout = new HPLayoutVO();
        layout.LayoutDefinition.Windows.Add(new HPLayoutVO.Layout.Window { Type = new Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO { Key = "NEWS" } });

        var copy = (HPLayoutVO)layout.Clone(false);
        // The window type was set through Type.Key and is read back as WindowTypeKey; the source
        // still reads "NEWS", so the copy holds windows of its own.
        copy.LayoutDefinition.Windows[0].WindowTypeKey = "TASKS";

        Assert.Equal("NEWS", layout.LayoutDefinition.Windows[0].WindowTypeKey);
    }

    [Fact]
    public void Customer_copy_has_its_own_links_bound_to_the_copy()
    {
        var customer = new MRCustomerVO { Links = new List<MRLinkVO>() };
        customer.Links.Add(new MRLinkVO { CustomerId = customer.Id, Path = "/sales" });

        var copy = (MRCustomerVO)customer.Clone(false);
        // Adding to the copy's list leaves the source with one link, so the list is not shared;
        // the copied link keeps its Path but points at the copy's Id.
        copy.Links.Add(new MRLinkVO { CustomerId = copy.Id });

        Assert.Single(customer.Links);
        Assert.Equal(copy.Id, copy.Links[0].CustomerId);
        Assert.Equal("/sales", copy.Links[0].Path);
    }

    [Fact]
    public void Report_group_copy_items_belong_to_the_copy()
    {
        var group = new ReportGroupVO();
        group.ReportGroupItems.Add(new ReportGroupItemVO { ReportGroupId = group.Id });

        var copy = (ReportGroupVO)group.Clone(false);

        // Items in the copy point at the copy's Id, while the source's items keep the source's Id.
        Assert.Equal(copy.Id, copy.ReportGroupItems[0].ReportGroupId);
        Assert.Equal(group.Id, group.ReportGroupItems[0].ReportGroupId);
    }

    [Fact]
    public void Manufacturer_id_is_the_same_through_the_base_class()
    {
        var id = Guid.NewGuid();
        // The id passed to the constructor must be the one seen through a BEVO reference and the
        // one RpeUtil.GetObjectId reads; two freshly made manufacturers are not equal.
        BEVO manufacturer = new ManufacturerVO(id);

        Assert.Equal(id, manufacturer.Id);
        Assert.False(new ManufacturerVO().Equals(new ManufacturerVO()));
        Assert.Equal(id, Welvolor.Dalnetix.AdminTool.RPE.Util.RpeUtil.GetObjectId(manufacturer));
    }

    [Fact]
    public void A_geo_unit_relation_cloned_without_its_id_gets_a_relation_id_of_its_own()
    {
        var relation = new Welvolor.Dalnetix.AdminTool.VO.GeoUnits.GeoUnitRelationsVO(Guid.NewGuid()) { ParentGeoUnitId = Guid.NewGuid() };
        // Cloning without the id gives the copy a different RelationId but keeps ParentGeoUnitId.
        var copy = (Welvolor.Dalnetix.AdminTool.VO.GeoUnits.GeoUnitRelationsVO)relation.Clone(false);

        Assert.NotEqual(relation.RelationId, copy.RelationId);
        Assert.Equal(relation.ParentGeoUnitId, copy.ParentGeoUnitId);
    }
}
