/*
 * Picks a result string, such as a form type key, by walking a tree loaded from JSON against the
 * values of an eForm. Each inner node names a field in Condition and maps that field's values to
 * child nodes, while a leaf carries Result. LoadFromJson must run before Evaluate, and PrintTree
 * writes the structure to the console.
 */
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.EnumerationTables;
using System.Text.Json;

namespace PRIVONOR.Eforms;

/// <summary>
/// Knoten eines Entscheidungsbaums.
/// Auf Grund der Feldwerte eines eForms wird ein Ergebnis ermittelt.
/// </summary>
public class FormDecisionNode
{
    public string Condition { get; set; } // e.g. "TargetType"
    public Dictionary<string, FormDecisionNode> Children { get; set; } = new();
    public string Result { get; set; } // only at leaf

    /// <summary>
    /// A non-null Result ends the walk even if children exist. Otherwise the field value picks a
    /// child by exact, case-sensitive key, falling back to the "*" child; with neither, the walk
    /// returns null. For example, Condition TargetType with children Person and * sends Person to
    /// the first child and any other or missing value to *.
    /// </summary>
    public string Evaluate(Func<string, string> getValue)
    {
        // If leaf node
        if (Result != null)
            return Result;
        // Evaluate the condition
        var value = getValue(Condition);
        // Find matching child
        if (value != null && Children.TryGetValue(value, out var child))
        {
            return child.Evaluate(getValue);
        }
        if (Children.TryGetValue("*", out var lastChild))
        {
            return lastChild.Evaluate(getValue);
        }
        return null; // no match
    }
}

public class FormDecisionTree
{
    private FormDecisionNode _root;

    /// <summary>
    /// Property names match case-insensitively; null or empty JSON returns null and leaves any
    /// earlier root in place.
    /// </summary>
    public FormDecisionNode LoadFromJson(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }
        _root = JsonSerializer.Deserialize<FormDecisionNode>(json,
            new JsonSerializerOptions { PropertyNameCaseInsensitive = true });

        return _root;
    }

    public string Evaluate(Func<string, string> getValue)
    {
        if (_root == null)
            throw new InvalidOperationException("Tree not initialized");

        return _root.Evaluate(getValue);
    }

    /// <summary>
    /// Later entries with the same key overwrite earlier ones, and a condition field absent from
    /// the form reads as null.
    /// </summary>
    public string Evaluate(FormDto dto)
    {
        var context = new Dictionary<string, string>();
        foreach (var value in dto.Values)
        {
            context[value.Key] = value.Value;
        }

        return Evaluate(key =>
        {
            if (context.TryGetValue(key, out var val))
            {
                return val;
            }
            return null;
        });
    }

    public void PrintTree()
    {
        PrintNode(_root, 0);
    }

    private void PrintNode(FormDecisionNode node, int indent)
    {
        string pad = new string(' ', indent * 2);

        if (node.Result != null)
        {
            Console.WriteLine(pad + "Result: " + node.Result);
            return;
        }

        Console.WriteLine(pad + "Condition: " + node.Condition);

        foreach (var kvp in node.Children)
        {
            Console.WriteLine(pad + "  Value: " + kvp.Key);
            PrintNode(kvp.Value, indent + 1);
        }
    }

}
