/*
 * Checks FormDecisionTree on a two-level JSON tree. Each node names a form field as its condition,
 * follows the child whose key equals that field's value, and ends at a result string.
 */
using PRIVONOR.Eforms;
using PRIVONOR.Eforms.Contract.Dto;

namespace Dalnetix.Tests.Eforms;

public class FormDecisionTreeTests
{
    /// <summary>
    /// The "*" under Amount matches any value, including a missing Amount field, while the top
    /// level has no "*".
    /// </summary>
    private const string Json = """
        { "condition": "TargetType", "children": {
            "person": { "condition": "Amount", "children": { "high": { "result": "MANAGER" }, "*": { "result": "REP" } } },
            "institution": { "result": "KAM" } } }
        """;

    private static FormDto Form(params (string Key, string Value)[] values) =>
        new() { Values = values.Select(v => new FormFieldValueDto { Key = v.Key, Value = v.Value }).ToList() };

    [Fact]
    public void Form_values_walk_the_tree_to_a_result()
    {
        var tree = new FormDecisionTree();
        tree.LoadFromJson(Json);

        Assert.Equal("MANAGER", tree.Evaluate(Form(("TargetType", "person"), ("Amount", "high"))));
        Assert.Equal("KAM", tree.Evaluate(Form(("TargetType", "institution"))));
    }

    [Fact]
    public void Star_is_the_fallback_and_no_branch_gives_null()
    {
        var tree = new FormDecisionTree();
        tree.LoadFromJson(Json);

        Assert.Equal("REP", tree.Evaluate(Form(("TargetType", "person"))));
        // With no "*" at the top level, an unknown TargetType yields null.
        Assert.Null(tree.Evaluate(Form(("TargetType", "pharmacy"))));
        // Empty JSON loads nothing, and LoadFromJson returns null in that case.
        Assert.Null(new FormDecisionTree().LoadFromJson(""));
        // Evaluating before any tree is loaded throws, instead of returning null.
        Assert.Throws<InvalidOperationException>(() => new FormDecisionTree().Evaluate(Form()));
    }
}
