/*
 * Checks that Converter reads the id, parent id and custom field values from objects that share
 * only member names with a contract: private records and even an anonymous type work, so lookup
 * goes by member name, not by a common type.
 */
using Dalnetix.Contract.Service.Contract.Validation;

namespace Dalnetix.Tests.ContractContract;

public class ConverterTests
{
    /// <summary>
    /// These records mirror the member names Converter reads.
    /// </summary>
    private record Field(string Key);
    private record FieldValue(Field COField, string Value);
    private record Values(Guid Id, Values ParentContract, Guid ParentContractId);
    private record Co(Values Values, List<FieldValue> CustomFields);

    [Fact]
    public void Contract_values_are_read_from_any_contract_shaped_object()
    {
        Guid id = Guid.NewGuid(), parent = Guid.NewGuid(), scalar = Guid.NewGuid();
        var co = new Co(new Values(id, new Values(parent, null, Guid.Empty), scalar), [new(null, "skip"), new(new Field("amount"), "100")]);

        Assert.Equal(id, Converter.GetId(co));
        Assert.Equal(parent, Converter.GetParentId(co));
        // With ParentContract null, the scalar ParentContractId is used instead.
        Assert.Equal(scalar, Converter.GetParentId(co with { Values = new Values(id, null, scalar) }));
        Assert.Equal(parent, Converter.GetParentId(new { Values = new { Id = id, ParentContract = new { Id = parent } } }));
        Assert.Equal("100", Converter.GetValue(co, "amount"));
        // Key matching is case-sensitive, and the value with a null field is skipped without
        // error.
        Assert.Null(Converter.GetValue(co, "Amount"));
        // An object without those members yields Guid.Empty.
        Assert.Equal(Guid.Empty, Converter.GetId(new object()));
    }
}
