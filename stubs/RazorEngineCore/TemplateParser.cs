// Stands in for the Razor parser inside RazorEngineCore (package not served): splits a template
// into markup and code and builds the Node tree that RazorEngineCompiledTemplate runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace RazorEngineCore;

internal sealed class TemplateParser
{
    private static readonly HashSet<string> VoidElements = new(StringComparer.OrdinalIgnoreCase)
        { "area", "base", "br", "col", "embed", "hr", "img", "input", "link", "meta", "param", "source", "track", "wbr" };

    private static readonly Regex ForeachHead = new(@"^\s*[\w.<>\[\],?]+\s+(?<name>[A-Za-z_]\w*)\s+in\s+(?<source>.+)$", RegexOptions.Singleline);

    private static readonly Regex Assignment = new(@"^\s*(?:(?<type>[\w.<>\[\]?]+)\s+)?(?<name>[A-Za-z_]\w*)\s*=(?!=)(?<value>.+)$", RegexOptions.Singleline);

    private readonly string _s;
    private readonly int _end;
    private readonly List<string> _usings;
    private int _p;

    private TemplateParser(string s, int start, int end, List<string> usings)
    {
        _s = s;
        _p = start;
        _end = end;
        _usings = usings;
    }

    /// <summary>
    /// Parses a whole template; its @using lines are added to usings.
    /// </summary>
    public static List<Node> Parse(string template, List<string> usings) =>
        new TemplateParser(template, 0, template.Length, usings).ParseMarkup();

    private TemplateParser Sub(int start, int end) => new(_s, start, end, _usings);

    private char At(int i) => i >= 0 && i < _end ? _s[i] : '\0';

    private static bool IsIdentStart(char c) => char.IsLetter(c) || c == '_';

    private static bool IsIdentChar(char c) => char.IsLetterOrDigit(c) || c == '_';

    private InvalidOperationException Error(string message)
    {
        var line = 1 + _s.Take(Math.Min(_p, _s.Length)).Count(c => c == '\n');
        return new InvalidOperationException($"Template error at line {line}: {message}");
    }

    private string WordAt(int i)
    {
        var start = i;
        while (IsIdentChar(At(i)))
            i++;
        return _s[start..i];
    }

    /// <summary>
    /// Markup: text written as is, with @ starting code.
    /// </summary>
    private List<Node> ParseMarkup()
    {
        var nodes = new List<Node>();
        var text = new StringBuilder();

        void Flush()
        {
            if (text.Length > 0)
                nodes.Add(new TextNode(text.ToString()));
            text.Clear();
        }

        // A statement alone on its line takes its line's indentation and line break with it.
        void StartStatement()
        {
            var lineStart = _s.LastIndexOf('\n', Math.Max(_p - 1, 0)) + 1;
            if (_p > 0 && _s[lineStart.._p].All(c => c == ' ' || c == '\t'))
                text.Length -= Math.Min(text.Length, _p - lineStart);
            Flush();
        }

        while (_p < _end)
        {
            var c = _s[_p];
            var next = At(_p + 1);
            if (c != '@')
            {
                text.Append(c);
                _p++;
            }
            else if (next == '@')
            {
                text.Append('@');
                _p += 2;
            }
            else if (next == '*')
            {
                SkipComment();
            }
            else if (IsIdentChar(At(_p - 1)) && IsIdentChar(next))
            {
                // an e-mail address
                text.Append('@');
                _p++;
            }
            else if (next == '(')
            {
                Flush();
                var close = FindClose(_p + 1);
                nodes.Add(new WriteNode(ExprParser.Parse(_s[(_p + 2)..close])));
                _p = close + 1;
            }
            else if (next == '{')
            {
                // a top-level code block shares the template's variables, as Razor's does
                StartStatement();
                _p += 2;
                nodes.AddRange(ParseCode());
                SkipLineEnd();
            }
            else if (IsIdentStart(next))
            {
                var word = WordAt(_p + 1);
                if (word is "if" or "foreach")
                {
                    StartStatement();
                    _p++;
                    nodes.Add(ParseStatement());
                    SkipLineEnd();
                }
                else if (word is "using" or "model" or "inherits")
                {
                    StartStatement();
                    var eol = LineEnd(_p);
                    if (word == "using")
                        _usings.Add(_s[(_p + 6)..eol].Trim().TrimEnd(';').Trim());
                    _p = eol;
                    SkipLineEnd();
                }
                else
                {
                    Flush();
                    var end = ScanImplicit(_p + 1);
                    nodes.Add(new WriteNode(ExprParser.Parse(_s[(_p + 1)..end])));
                    _p = end;
                }
            }
            else
            {
                text.Append('@');
                _p++;
            }
        }
        Flush();
        return nodes;
    }

    /// <summary>
    /// Code: statements up to the '}' that closes the block (consumed). Markup inside code is an
    /// HTML element, a &lt;text&gt; element or an @: line.
    /// </summary>
    private List<Node> ParseCode()
    {
        var nodes = new List<Node>();
        while (true)
        {
            SkipWhiteSpace();
            if (_p >= _end)
                throw Error("'}' expected");
            var c = _s[_p];
            var next = At(_p + 1);
            if (c == '}')
            {
                _p++;
                return nodes;
            }
            if (c == '<')
            {
                nodes.AddRange(ParseElement());
            }
            else if (c == '@' && next == ':')
            {
                var eol = LineEnd(_p);
                eol = At(eol) == '\r' ? eol + 2 : eol + 1;
                nodes.AddRange(Sub(_p + 2, Math.Min(eol, _end)).ParseMarkup());
                _p = Math.Min(eol, _end);
            }
            else if (c == '@' && next == '*')
            {
                SkipComment();
            }
            else if (c == '@' && next == '{' || c == '{')
            {
                _p += c == '@' ? 2 : 1;
                nodes.Add(new BlockNode(ParseCode()));
            }
            else if (c == '@' && WordAt(_p + 1) is "if" or "foreach")
            {
                _p++;
                nodes.Add(ParseStatement());
            }
            else if (c == '@')
            {
                var end = next == '(' ? FindClose(_p + 1) + 1 : ScanImplicit(_p + 1);
                nodes.AddRange(Sub(_p, end).ParseMarkup());
                _p = end;
            }
            else if (WordAt(_p) is "if" or "foreach")
            {
                nodes.Add(ParseStatement());
            }
            else
            {
                nodes.Add(ParseSimpleStatement());
            }
        }
    }

    private Node ParseStatement()
    {
        var word = WordAt(_p);
        _p += word.Length;
        if (word == "foreach")
        {
            var head = ParenContent();
            var match = ForeachHead.Match(head);
            if (!match.Success)
                throw Error($"bad foreach '{head}'");
            var source = ExprParser.Parse(match.Groups["source"].Value);
            return new ForeachNode(match.Groups["name"].Value, source, ParseBody());
        }

        var branches = new List<(Expr, List<Node>)>();
        List<Node> elseBody = null;
        while (true)
        {
            var condition = ExprParser.Parse(ParenContent());
            branches.Add((condition, ParseBody()));
            var save = _p;
            SkipWhiteSpace();
            if (WordAt(_p) != "else")
            {
                _p = save;
                break;
            }
            _p += 4;
            SkipWhiteSpace();
            if (WordAt(_p) == "if")
            {
                _p += 2;
                continue;
            }
            elseBody = ParseBody();
            break;
        }
        return new IfNode(branches, elseBody);
    }

    private Node ParseSimpleStatement()
    {
        var start = _p;
        var depth = 0;
        while (true)
        {
            if (_p >= _end)
                throw Error("';' expected");
            var c = _s[_p];
            if (c == '"' || c == '\'')
                _p = SkipLiteral(_p);
            else if (c is '(' or '[' or '{')
                depth++;
            else if (c is ')' or ']' or '}')
            {
                if (--depth < 0)
                    throw Error("';' expected");
            }
            else if (c == ';' && depth == 0)
                break;
            _p++;
        }
        var statement = _s[start.._p];
        _p++;
        var match = Assignment.Match(statement);
        if (!match.Success)
            return new EvalNode(ExprParser.Parse(statement));
        var value = ExprParser.Parse(match.Groups["value"].Value);
        return match.Groups["type"].Success
            ? new DeclareNode(match.Groups["name"].Value, value)
            : new AssignNode(match.Groups["name"].Value, value);
    }

    private string ParenContent()
    {
        SkipWhiteSpace();
        if (At(_p) != '(')
            throw Error("'(' expected");
        var close = FindClose(_p);
        var content = _s[(_p + 1)..close];
        _p = close + 1;
        return content;
    }

    private List<Node> ParseBody()
    {
        SkipWhiteSpace();
        if (At(_p) != '{')
            throw Error("'{' expected");
        _p++;
        return ParseCode();
    }

    /// <summary>
    /// An element in code, with its indentation and line break when it stands on its own line;
    /// a &lt;text&gt; element gives only its content.
    /// </summary>
    private List<Node> ParseElement()
    {
        if (string.CompareOrdinal(_s, _p, "<text>", 0, 6) == 0)
        {
            var close = _s.IndexOf("</text>", _p, _end - _p, StringComparison.Ordinal);
            if (close < 0)
                throw Error("<text> not closed");
            var content = Sub(_p + 6, close).ParseMarkup();
            _p = close + 7;
            var lineEnd = _p;
            SkipLineEnd();
            if (_p > lineEnd)
                content.Add(new TextNode(_s[lineEnd.._p]));
            return content;
        }
        var lineStart = _s.LastIndexOf('\n', Math.Max(_p - 1, 0)) + 1;
        var start = _s[lineStart.._p].All(c => c == ' ' || c == '\t') ? lineStart : _p;
        var end = ElementEnd(_p);
        var after = end;
        while (At(after) == ' ' || At(after) == '\t')
            after++;
        if (At(after) == '\r' && At(after + 1) == '\n')
            end = after + 2;
        else if (At(after) == '\n')
            end = after + 1;
        var nodes = Sub(start, end).ParseMarkup();
        _p = end;
        return nodes;
    }

    private int ElementEnd(int p)
    {
        var name = TagName(p + 1);
        if (name.Length == 0)
            throw Error("element name expected after '<'");
        var tagEnd = TagEnd(p);
        if (_s[tagEnd - 1] == '/' || VoidElements.Contains(name))
            return tagEnd + 1;
        var depth = 1;
        var i = tagEnd + 1;
        while (true)
        {
            var lt = _s.IndexOf('<', i, _end - i);
            if (lt < 0)
                throw Error($"<{name}> not closed");
            if (At(lt + 1) == '/' && string.Equals(TagName(lt + 2), name, StringComparison.OrdinalIgnoreCase))
            {
                i = TagEnd(lt) + 1;
                if (--depth == 0)
                    return i;
            }
            else if (string.Equals(TagName(lt + 1), name, StringComparison.OrdinalIgnoreCase))
            {
                var end = TagEnd(lt);
                if (_s[end - 1] != '/')
                    depth++;
                i = end + 1;
            }
            else
            {
                i = lt + 1;
            }
        }
    }

    private string TagName(int i)
    {
        var start = i;
        while (char.IsLetterOrDigit(At(i)) || At(i) == '-' || At(i) == ':')
            i++;
        return _s[start..i];
    }

    /// <summary>
    /// Index of the '>' ending the tag that starts at p, skipping quoted attribute values.
    /// </summary>
    private int TagEnd(int p)
    {
        for (var i = p; i < _end; i++)
        {
            if (_s[i] is '"' or '\'')
            {
                var close = _s.IndexOf(_s[i], i + 1, _end - i - 1);
                if (close < 0)
                    break;
                i = close;
            }
            else if (_s[i] == '>')
            {
                return i;
            }
        }
        throw Error("'>' expected");
    }

    /// <summary>
    /// End of an implicit expression: a name followed by .name, ?.name, [..] and (..) parts.
    /// </summary>
    private int ScanImplicit(int i)
    {
        i += WordAt(i).Length;
        while (true)
        {
            if (At(i) == '.' && IsIdentStart(At(i + 1)))
                i += 1 + WordAt(i + 1).Length;
            else if (At(i) == '?' && At(i + 1) == '.' && IsIdentStart(At(i + 2)))
                i += 2 + WordAt(i + 2).Length;
            else if (At(i) is '[' or '(')
                i = FindClose(i) + 1;
            else if (At(i) == '?' && At(i + 1) == '[')
                i = FindClose(i + 1) + 1;
            else
                return i;
        }
    }

    /// <summary>
    /// Index of the bracket closing the one at open, skipping string and character literals.
    /// </summary>
    private int FindClose(int open)
    {
        var depth = 0;
        for (var i = open; i < _end; i++)
        {
            var c = _s[i];
            if (c is '"' or '\'')
                i = SkipLiteral(i);
            else if (c is '(' or '[' or '{')
                depth++;
            else if (c is ')' or ']' or '}' && --depth == 0)
                return i;
        }
        _p = open;
        throw Error($"'{_s[open]}' not closed");
    }

    /// <summary>
    /// Index of the quote closing the literal that starts at i.
    /// </summary>
    private int SkipLiteral(int i)
    {
        var quote = _s[i];
        var verbatim = quote == '"' && At(i - 1) == '@';
        for (var j = i + 1; j < _end; j++)
        {
            if (_s[j] == '\\' && !verbatim)
                j++;
            else if (_s[j] == quote)
            {
                if (verbatim && At(j + 1) == '"')
                    j++;
                else
                    return j;
            }
        }
        _p = i;
        throw Error("unterminated literal");
    }

    private void SkipComment()
    {
        var close = _s.IndexOf("*@", _p + 2, _end - _p - 2, StringComparison.Ordinal);
        if (close < 0)
            throw Error("'@*' comment not closed");
        _p = close + 2;
    }

    private void SkipWhiteSpace()
    {
        while (_p < _end && char.IsWhiteSpace(_s[_p]))
            _p++;
    }

    /// <summary>
    /// Skips the rest of the line when only blanks are left on it.
    /// </summary>
    private void SkipLineEnd()
    {
        var i = _p;
        while (At(i) == ' ' || At(i) == '\t')
            i++;
        if (At(i) == '\r' && At(i + 1) == '\n')
            _p = i + 2;
        else if (At(i) == '\n')
            _p = i + 1;
        else if (i >= _end)
            _p = i;
    }

    private int LineEnd(int i)
    {
        var eol = _s.IndexOf('\n', i, _end - i);
        if (eol < 0)
            return _end;
        return eol > 0 && _s[eol - 1] == '\r' ? eol - 1 : eol;
    }
}
