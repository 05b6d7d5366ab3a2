/*
 * Checks two form DTO behaviours: a group's TypedClone copies the field list and the field objects
 * but shares their value lists, and FormFieldValueDto equality depends only on its ids.
 */
using PRIVONOR.Eforms.Contract.Dto;

namespace Dalnetix.Tests.EformsContract;

public class FormFieldTests
{
    [Fact]
    public void Group_clone_gets_its_own_field_copies()
    {
        var items = new List<FormValueListItemDto> { new("a", "1") };
        var group = new FormFieldGroupDto { Fields = [new FormFieldDto { Key = "k", ValueList = items }] };

        var clone = group.TypedClone();
        clone.Fields[0].Key = "changed";
        clone.Fields.Add(new FormFieldDto());

        // Renaming a field and adding one in the clone leaves the original group with its single,
        // unchanged field.
        Assert.Equal("k", Assert.Single(group.Fields).Key);
        // The value list is shared with the original, not copied.
        Assert.Same(items, clone.Fields[0].ValueList);
    }

    [Fact]
    public void Values_are_equal_by_value_field_and_group()
    {
        var (id, valueId, group) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        var value = new FormFieldValueDto { Id = id, ValueId = valueId, GroupId = group, Value = "x" };

        // A different Value does not matter; Id, ValueId and GroupId decide equality.
        Assert.Equal(value, new FormFieldValueDto { Id = id, ValueId = valueId, GroupId = group, Value = "y" });
        Assert.NotEqual(value, new FormFieldValueDto { Id = id, ValueId = valueId, GroupId = Guid.NewGuid() });
        // A FormFieldDto with matching ids is not equal to a value DTO.
        Assert.False(value.Equals(new FormFieldDto { Id = id, GroupId = group }));
    }
}
