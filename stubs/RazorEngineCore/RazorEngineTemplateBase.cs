// Stands in for RazorEngineCore's RazorEngineTemplateBase (package not served): the base class of
// every compiled template, with the members the Razor compiler's generated code calls. Output is
// written as is, not HTML-encoded, as in the real library.
using System.Text;
using System.Threading.Tasks;

namespace RazorEngineCore;

public abstract class RazorEngineTemplateBase
{
    private readonly StringBuilder _output = new();
    private string _attributeSuffix;

    public dynamic Model { get; set; }

    public void WriteLiteral(string literal = null)
    {
        _output.Append(literal);
    }

    public void Write(object obj = null)
    {
        _output.Append(obj);
    }

    public void BeginWriteAttribute(string name, string prefix, int prefixOffset, string suffix, int suffixOffset, int attributeValuesCount)
    {
        _attributeSuffix = suffix;
        _output.Append(prefix);
    }

    public void WriteAttributeValue(string prefix, int prefixOffset, object value, int valueOffset, int valueLength, bool isLiteral)
    {
        _output.Append(prefix);
        _output.Append(value);
    }

    public void EndWriteAttribute()
    {
        _output.Append(_attributeSuffix);
        _attributeSuffix = null;
    }

    public virtual Task ExecuteAsync()
    {
        return Task.CompletedTask;
    }

    internal string Result()
    {
        return _output.ToString();
    }
}
