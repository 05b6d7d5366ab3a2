/*
 * Exercises several value objects: filtered copies of a relation graph, gathering data-check items
 * under a new root, inclusive validity bounds, the round trip of an update-request action key, a
 * deserialized contract search, a search config's group registration, and a planner time stored
 * under another culture. Each test builds its input inline. Only the culture test touches shared
 * state, and it restores that state in finally.
 */
using System.Globalization;
using System.Xml.Linq;
using Dalnetix.WinClient.DataCheck.Value;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.RelationMap;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Core.Values.SearchObjects;

namespace Dalnetix.Tests.CoreValues;

public class CoreValuesTests
{
    /// <summary>
    /// Builds a distributor node with the given relation and one connection per target, so a tree
    /// can be written as nested calls.
    /// </summary>
    private static GeneralNodeDto Node(string name, RelationType relation, params GeneralNodeDto[] targets)
    {
        var node = new DistributorNodeDto(Guid.NewGuid(), name) { Relation = relation };
        foreach (var target in targets)
            node.Connections.Add(new RelationshipDto { Target = target });
        return node;
    }

    [Fact]
    public void Filtered_copy_keeps_matching_connections_down_to_the_level()
    {
        var deep = Node("Deep", RelationType.Chain);
        var root = Node("Root", RelationType.None,
            Node("Alpha", RelationType.Chain, deep),
            Node("Beta", RelationType.Employee));

        // Three filters run over one tree. The first has no label, no relation type and depth 5;
        // the second has a Chain or Catchment mask and depth 1; the third has the label fragment
        // "Bet" with all types.
        var all = root.CreateFilteredCopy(null, RelationType.None, 5);
        var chain = root.CreateFilteredCopy("", RelationType.Chain | RelationType.Catchment, 1);
        var byLabel = root.CreateFilteredCopy("Bet", RelationType.All, 5);

        Assert.Equal(2, all.Connections.Count);
        // The unfiltered copy keeps Deep two levels down, while depth 1 keeps Alpha for its Chain
        // relation but cuts off Alpha's own connection to Deep.
        Assert.Equal("Deep", all.Connections[0].Target.Connections.Single().Target.Label);
        Assert.Equal("Alpha", chain.Connections.Single().Target.Label);
        Assert.Empty(chain.Connections.Single().Target.Connections);
        Assert.Equal("Beta", byLabel.Connections.Single().Target.Label);
        // A level of 0 drops every connection even when all relation types are allowed.
        Assert.Empty(root.CreateFilteredCopy(null, RelationType.All, 0).Connections);
        // The unfiltered copy compares equal to its source under the node's own equality.
        Assert.Equal(root, all);
    }

    [Fact]
    public void Check_data_gathers_the_items_under_a_new_data_root()
    {
        // The assertion counts only the i elements directly under the returned root.
        string xml = DataCheckRunItemDto.CreateXmlData(
            "<XML_DATA><DATA_0187><data><i a=\"1\"/><i a=\"2\"/><x/></data></DATA_0187></XML_DATA>");

        Assert.Equal(2, System.Xml.Linq.XDocument.Parse(xml).Root.Elements("i").Count());
        // Null input gives an empty string rather than an XML document.
        Assert.Equal("", DataCheckRunItemDto.CreateXmlData(null));
    }

    [Fact]
    public void Validity_bounds_are_inclusive_and_min_max_are_open()
    {
        var vo = new TypeVO { ValidFrom = new DateTime(2024, 1, 1), ValidTo = new DateTime(2024, 12, 31) };

        // ValidTo itself still counts as valid and the following day does not; a TypeVO with
        // neither bound set accepts the current time.
        Assert.True(vo.IsValidInclusive(new DateTime(2024, 12, 31)));
        Assert.False(vo.IsValidInclusive(new DateTime(2025, 1, 1)));
        Assert.True(new TypeVO().IsValidInclusive(DateTime.Now));
    }

    [Fact]
    public void A_delete_request_reads_back_as_delete_from_its_action_key()
    {
        var request = new UpdateRequestVO { Action = UpdateRequestVO.UpdateRequestAction.Delete };

        // ActionKey turns the enum into its key and MapReqActionKey turns that key back into
        // Delete.
        Assert.Equal(UpdateRequestVO.UpdateRequestAction.Delete, UpdateRequestVO.MapReqActionKey(request.ActionKey));
    }

    [Fact]
    public void Saved_contract_search_brings_back_the_owners_org_units()
    {
        var search = XElement.Parse("<ContractSearch><Owners><UserVO><Id>" + Guid.NewGuid() + "</Id><UserName>rep</UserName><Person><Id>" +
                                    Guid.NewGuid() + "</Id><SortName>Rep</SortName><OrgUnits><BEOrgUnitVO><Id>" + Guid.NewGuid() +
                                    "</Id><OrgUnit><Id>" + Guid.NewGuid() + "</Id><OrgUnitName>North</OrgUnitName></OrgUnit></BEOrgUnitVO>" +
                                    "</OrgUnits></Person></UserVO></Owners></ContractSearch>").Deserialize<ContractSearchVO>();

        // The XML nests owner, person, org-unit link and org unit; the person's
        // OrgUnits_DisplayName then shows the org unit's name.
        Assert.Equal("North", search.Owners.Single().Person.OrgUnits_DisplayName);
    }

    [Fact]
    public void The_first_territory_field_registers_its_group_once()
    {
        var config = new SearchConfigVO();
        var field = new SearchConfigTMFieldVO(config);

        // Only constructing the field against the config registers the field's own group there:
        // one group, the same instance.
        Assert.Same(field.Group, Assert.Single(config.Groups));
    }

    [Fact]
    public void A_planner_time_stored_under_a_local_culture_reads_back_unchanged()
    {
        var prior = CultureInfo.CurrentCulture;
        // Under sk-SK the time must read back as the same DateTime it was set to; CurrentCulture
        // is per thread, so the prior one is put back in finally for later tests.
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("sk-SK");
        try
        {
            var setting = new PlannerModuleSetting { ActivityTimeRangeTimeMorningStart = new DateTime(2024, 3, 15, 8, 30, 0) };

            Assert.Equal(new DateTime(2024, 3, 15, 8, 30, 0), setting.ActivityTimeRangeTimeMorningStart);
        }
        finally
        {
            CultureInfo.CurrentCulture = prior;
        }
    }
}
