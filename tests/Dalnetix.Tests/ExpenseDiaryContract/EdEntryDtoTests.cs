/*
 * Checks how an expense-diary entry merges its cost-centre list with its single cost centre into a
 * "; "-joined name and an id list, and that reading these leaves the stored list as it was.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.ExpenseDiary.Service.Contract.Dto;

namespace Dalnetix.Tests.ExpenseDiaryContract;

public class EdEntryDtoTests
{
    [Fact]
    public void Cost_centres_merge_the_list_with_the_single_one_once()
    {
        CostCenterDto a = new() { Id = Guid.NewGuid(), Name = "A" }, b = new() { Id = Guid.NewGuid(), Name = "B" };

        var entry = new EdEntryDto { CostCenters = [a], CostCenter = b };
        Assert.Equal("A; B", entry.CostCenterName);
        Assert.Equal([a.Id, b.Id], entry.CostCenterIds);

        // The single centre reuses a's id, so it is not added a second time and the name stays "A;
        // B".
        entry = new EdEntryDto { CostCenters = [a, b], CostCenter = new CostCenterDto { Id = a.Id, Name = "A" } };
        Assert.Equal("A; B", entry.CostCenterName);

        // With neither a list nor a single centre, the name is empty and so is the id list.
        Assert.Equal("", new EdEntryDto().CostCenterName);
        Assert.Empty(new EdEntryDto().CostCenterIds);
        Assert.Equal("B", new EdEntryDto { CostCenter = b }.CostCenterName);
    }

    [Fact]
    public void Reading_the_cost_centres_leaves_the_entry_list_unchanged()
    {
        CostCenterDto a = new() { Id = Guid.NewGuid(), Name = "A" }, b = new() { Id = Guid.NewGuid(), Name = "B" };

        var entry = new EdEntryDto { CostCenters = [a], CostCenter = b };
        Assert.Equal("A; B", entry.CostCenterName);
        // Building the merged name does not add b to CostCenters.
        Assert.Equal([a], entry.CostCenters);
    }
}
