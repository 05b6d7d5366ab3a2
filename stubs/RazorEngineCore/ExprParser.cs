// Stands in for the C# compiler that RazorEngineCore calls (package not served): tokenizes and
// parses one template expression into an Expr tree.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace RazorEngineCore;

internal sealed class ExprParser
{
    private static readonly string[] Operators =
        ["?.", "?[", "??", "==", "!=", "<=", ">=", "&&", "||", "=>", ".", "[", "]", "(", ")", ",", "!", "<", ">", "+", "-", "*", "/", "%", "?", ":", "="];

    private readonly string _text;
    private readonly List<(char Kind, string Text, object Value)> _tokens = new();
    private int _i;

    private ExprParser(string text)
    {
        _text = text;
        Tokenize();
    }

    public static Expr Parse(string text)
    {
        var parser = new ExprParser(text);
        var expr = parser.ParseConditional();
        if (parser.Peek.Kind != 'E')
            throw parser.Error($"unexpected '{parser.Peek.Text}'");
        return expr;
    }

    private (char Kind, string Text, object Value) Peek => _tokens[_i];

    private InvalidOperationException Error(string message) =>
        new($"Template expression '{_text.Trim()}': {message}");

    private bool Accept(string op)
    {
        if (Peek.Kind != 'O' || Peek.Text != op)
            return false;
        _i++;
        return true;
    }

    private void Expect(string op)
    {
        if (!Accept(op))
            throw Error($"'{op}' expected");
    }

    private Expr ParseConditional()
    {
        var condition = ParseCoalesce();
        if (!Accept("?"))
            return condition;
        var whenTrue = ParseConditional();
        Expect(":");
        return new ConditionalExpr(condition, whenTrue, ParseConditional());
    }

    private Expr ParseCoalesce()
    {
        var left = ParseBinary(0);
        return Accept("??") ? new BinaryExpr("??", left, ParseCoalesce()) : left;
    }

    private static readonly string[][] Levels =
        [["||"], ["&&"], ["==", "!="], ["<", ">", "<=", ">="], ["+", "-"], ["*", "/", "%"]];

    private Expr ParseBinary(int level)
    {
        if (level == Levels.Length)
            return ParseUnary();
        var left = ParseBinary(level + 1);
        while (Peek.Kind == 'O' && Array.IndexOf(Levels[level], Peek.Text) >= 0)
        {
            var op = _tokens[_i++].Text;
            left = new BinaryExpr(op, left, ParseBinary(level + 1));
        }
        return left;
    }

    private Expr ParseUnary()
    {
        if (Accept("!"))
            return new UnaryExpr("!", ParseUnary());
        if (Accept("-"))
            return new UnaryExpr("-", ParseUnary());
        return ParsePostfix();
    }

    private Expr ParsePostfix()
    {
        var expr = ParsePrimary();
        var conditionalChain = false;
        while (true)
        {
            if (Peek.Kind == 'O' && (Peek.Text == "." || Peek.Text == "?."))
            {
                var conditional = _tokens[_i++].Text == "?.";
                conditionalChain |= conditional;
                if (Peek.Kind != 'I')
                    throw Error("member name expected");
                var name = _tokens[_i++].Text;
                expr = Accept("(")
                    ? new CallExpr(expr, name, ParseArguments(")"), conditional)
                    : new MemberExpr(expr, name, conditional);
            }
            else if (Peek.Kind == 'O' && (Peek.Text == "[" || Peek.Text == "?["))
            {
                var conditional = _tokens[_i++].Text == "?[";
                conditionalChain |= conditional;
                expr = new IndexExpr(expr, ParseArguments("]"), conditional);
            }
            else if (Peek.Kind == 'O' && Peek.Text == "(")
            {
                throw Error("only methods of an object or a type can be called");
            }
            else
            {
                return conditionalChain ? new ChainExpr(expr) : expr;
            }
        }
    }

    private List<Expr> ParseArguments(string close)
    {
        var args = new List<Expr>();
        if (Accept(close))
            return args;
        do
        {
            args.Add(ParseConditional());
        } while (Accept(","));
        Expect(close);
        return args;
    }

    private Expr ParsePrimary()
    {
        var token = _tokens[_i++];
        switch (token.Kind)
        {
            case 'L':
                return new ConstExpr(token.Value);
            case 'I':
                switch (token.Text)
                {
                    case "true": return new ConstExpr(true);
                    case "false": return new ConstExpr(false);
                    case "null": return new ConstExpr(null);
                    case "new":
                    case "typeof":
                        throw Error($"'{token.Text}' is not supported");
                    default: return new NameExpr(token.Text);
                }
            case 'O' when token.Text == "(":
                var inner = ParseConditional();
                Expect(")");
                return inner;
            case 'E':
                throw Error("unexpected end");
            default:
                throw Error($"unexpected '{token.Text}'");
        }
    }

    private void Tokenize()
    {
        var s = _text;
        var p = 0;
        while (true)
        {
            while (p < s.Length && char.IsWhiteSpace(s[p]))
                p++;
            if (p >= s.Length)
                break;
            var c = s[p];
            if (char.IsLetter(c) || c == '_')
            {
                var start = p;
                while (p < s.Length && (char.IsLetterOrDigit(s[p]) || s[p] == '_'))
                    p++;
                _tokens.Add(('I', s[start..p], null));
            }
            else if (char.IsDigit(c))
            {
                p = ReadNumber(s, p);
            }
            else if (c == '"' || (c == '@' && p + 1 < s.Length && s[p + 1] == '"'))
            {
                p = ReadString(s, p);
            }
            else if (c == '\'')
            {
                var sb = new StringBuilder();
                p = ReadEscaped(s, p + 1, '\'', sb);
                if (sb.Length != 1)
                    throw Error("bad character literal");
                _tokens.Add(('L', "'", sb[0]));
            }
            else
            {
                var op = Array.Find(Operators, o => string.CompareOrdinal(s, p, o, 0, o.Length) == 0);
                // "?." before a digit is the conditional operator followed by a number
                if (op == "?." && p + 2 < s.Length && char.IsDigit(s[p + 2]))
                    op = "?";
                if (op == null)
                    throw Error($"unexpected character '{c}'");
                if (op == "=>" || op == "=")
                    throw Error($"'{op}' is not supported in an expression");
                _tokens.Add(('O', op, null));
                p += op.Length;
            }
        }
        _tokens.Add(('E', "end", null));
    }

    private int ReadNumber(string s, int p)
    {
        var start = p;
        while (p < s.Length && char.IsDigit(s[p]))
            p++;
        var isReal = p + 1 < s.Length && s[p] == '.' && char.IsDigit(s[p + 1]);
        if (isReal)
        {
            p++;
            while (p < s.Length && char.IsDigit(s[p]))
                p++;
        }
        var digits = s[start..p];
        var suffix = p < s.Length ? char.ToLowerInvariant(s[p]) : '\0';
        object value;
        switch (suffix)
        {
            case 'm': value = decimal.Parse(digits, CultureInfo.InvariantCulture); p++; break;
            case 'd': value = double.Parse(digits, CultureInfo.InvariantCulture); p++; break;
            case 'f': value = float.Parse(digits, CultureInfo.InvariantCulture); p++; break;
            case 'l': value = long.Parse(digits, CultureInfo.InvariantCulture); p++; break;
            default:
                if (isReal)
                    value = double.Parse(digits, CultureInfo.InvariantCulture);
                else if (int.TryParse(digits, NumberStyles.None, CultureInfo.InvariantCulture, out var i))
                    value = i;
                else
                    value = long.Parse(digits, CultureInfo.InvariantCulture);
                break;
        }
        _tokens.Add(('L', digits, value));
        return p;
    }

    private int ReadString(string s, int p)
    {
        var sb = new StringBuilder();
        if (s[p] == '@')
        {
            // verbatim string: "" stands for one quote
            p += 2;
            while (true)
            {
                if (p >= s.Length)
                    throw Error("unterminated string");
                if (s[p] == '"')
                {
                    if (p + 1 < s.Length && s[p + 1] == '"')
                    {
                        sb.Append('"');
                        p += 2;
                        continue;
                    }
                    p++;
                    break;
                }
                sb.Append(s[p++]);
            }
        }
        else
        {
            p = ReadEscaped(s, p + 1, '"', sb);
        }
        _tokens.Add(('L', "\"", sb.ToString()));
        return p;
    }

    private int ReadEscaped(string s, int p, char quote, StringBuilder sb)
    {
        while (true)
        {
            if (p >= s.Length)
                throw Error("unterminated literal");
            var c = s[p++];
            if (c == quote)
                return p;
            if (c != '\\')
            {
                sb.Append(c);
                continue;
            }
            if (p >= s.Length)
                throw Error("unterminated literal");
            var e = s[p++];
            sb.Append(e switch
            {
                'n' => '\n',
                'r' => '\r',
                't' => '\t',
                '0' => '\0',
                '\\' or '"' or '\'' => e,
                _ => throw Error($"unknown escape '\\{e}'")
            });
        }
    }
}
