/*
 * Checks that the issue search filter survives XML round trips and falls back on bad input, and
 * what an issue clone copies for each link kind.
 */
using System.Xml.Serialization;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Issues.Contract.Dto;

namespace Dalnetix.Tests.IssuesContract;

public class IssueTests
{
    /// <summary>
    /// Reads a search back from raw XML, so tests can also feed hand-written, malformed documents.
    /// </summary>
    private static IssueSearchDto RoundTrip(string xml) =>
        (IssueSearchDto)new XmlSerializer(typeof(IssueSearchDto)).Deserialize(new StringReader(xml));

    [Fact]
    public void Search_survives_the_xml_round_trip_and_open_dates_widen()
    {
        var search = new IssueSearchDto
        {
            InstitutionId = Guid.NewGuid(), IssueNo = "I-7", Types = [Guid.NewGuid()], States = [], Owners = [Guid.NewGuid(), Guid.NewGuid()]
        };
        var writer = new StringWriter();
        new XmlSerializer(typeof(IssueSearchDto)).Serialize(writer, search);

        var read = RoundTrip(writer.ToString());
        Assert.Equal(search.InstitutionId, read.InstitutionId);
        Assert.Equal("I-7", read.IssueNo);
        Assert.Equal(search.Types, read.Types);
        Assert.Equal(search.Owners, read.Owners);
        Assert.Empty(read.States);
        // Dates left unset come back as the widest range, MinValue to MaxValue.
        Assert.Equal((DateTime.MinValue, DateTime.MaxValue), (read.DateFrom, read.DateTo));

        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // Month-first culture: 5 January must not come back as 1 May.
        System.Globalization.CultureInfo.CurrentCulture = new("en-US");
        try
        {
            writer = new StringWriter();
            new XmlSerializer(typeof(IssueSearchDto)).Serialize(writer, new IssueSearchDto { DateFrom = new(2024, 1, 5), DateTo = new(2024, 12, 31), Types = [], States = [], Owners = [] });
            read = RoundTrip(writer.ToString());
            Assert.Equal((new DateTime(2024, 1, 5), new DateTime(2024, 12, 31)), (read.DateFrom, read.DateTo));
        }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void A_bad_entry_empties_its_list_and_missing_fields_fall_back()
    {
        // An empty institution-id element and an Owners list where one of two entries is not a
        // Guid.
        var read = RoundTrip($"<IssueSearchDto><institution-id></institution-id><Owners><Owner>{Guid.NewGuid()}</Owner><Owner>x</Owner></Owners></IssueSearchDto>");

        Assert.Null(read.InstitutionId);
        // A single bad entry empties the whole list, not just that entry.
        Assert.Empty(read.Owners);
        Assert.Equal("", read.InvoiceNo);
    }

    [Fact]
    public void Clone_copies_links_by_kind_but_not_number_or_comments()
    {
        var institution = new InstitutionDto();
        var issue = new IssueDto
        {
            IssueNumber = "I-1", Description = "d", Comments = [new IssueCommentDto()],
            Links = [new IssueInstitutionLinkDto { Institution = institution }, new IssueTOrderLinkDto { TOrderId = Guid.NewGuid() }, new IssueLinkDto()]
        };

        // The clone keeps the description, gets no number and no comments; each link kind is
        // handled separately.
        var clone = issue.Clone();

        Assert.Equal(("d", null), (clone.Description, clone.IssueNumber));
        Assert.Empty(clone.Comments);
        // An institution link points at the same institution object.
        Assert.Same(institution, Assert.IsType<IssueInstitutionLinkDto>(clone.Links[0]).Institution);
        Assert.Equal(((IssueTOrderLinkDto)issue.Links[1]).TOrderId, Assert.IsType<IssueTOrderLinkDto>(clone.Links[1]).TOrderId);
        // A transfer-order link becomes a new object with the same order id.
        Assert.NotSame(issue.Links[1], clone.Links[1]);
        // A plain base link has no copy rule and becomes null in the clone.
        Assert.Null(clone.Links[2]);
        Assert.Empty(new IssueDto().Clone().Links);
    }
}
