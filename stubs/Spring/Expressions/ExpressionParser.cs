// Stand-in for the Spring.NET expression grammar (Spring.Expressions): parser and evaluator for the forms the
// parts use: property paths, indexers, method calls, static calls on registered types (long.Parse, Math.Round),
// #variables and #this, literals and {lists}, arithmetic, comparisons, and/or/not, in, matches, ?:,
// assignment, and collection selection ?{ }, first ^{ }, last ${ }, projection !{ } with sum/count/max/min/
// average/distinct/nonNull.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Spring.Core.TypeResolution;

namespace Spring.Expressions
{
    internal sealed class EvalContext
    {
        public EvalContext(object root, IDictionary<string, object> variables)
        {
            Root = root;
            Variables = variables ?? new Dictionary<string, object>();
        }

        public object Root { get; }

        public IDictionary<string, object> Variables { get; }
    }

    internal abstract class Node
    {
        public abstract object Eval(EvalContext ctx, object current);

        public virtual void Assign(EvalContext ctx, object current, object value)
        {
            throw new InvalidOperationException($"Cannot assign to '{GetType().Name}'.");
        }
    }

    internal sealed class ExpressionParser
    {
        private readonly string _text;
        private int _pos;

        public ExpressionParser(string text)
        {
            _text = text ?? throw new ArgumentNullException(nameof(text));
        }

        public Node ParseAll()
        {
            var node = ParseExpression();
            SkipWs();
            if (_pos < _text.Length)
                throw Error($"Unexpected '{_text[_pos]}'");
            return node;
        }

        private FormatException Error(string message) => new($"{message} at position {_pos} in expression '{_text}'.");

        private void SkipWs()
        {
            while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos])) _pos++;
        }

        private bool Peek(string token)
        {
            SkipWs();
            return string.CompareOrdinal(_text, _pos, token, 0, token.Length) == 0;
        }

        private bool Accept(string token)
        {
            if (!Peek(token)) return false;
            _pos += token.Length;
            return true;
        }

        private void Expect(string token)
        {
            if (!Accept(token)) throw Error($"'{token}' expected");
        }

        private bool AcceptWord(string word)
        {
            SkipWs();
            if (_pos + word.Length > _text.Length) return false;
            if (string.Compare(_text, _pos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
            var end = _pos + word.Length;
            if (end < _text.Length && (char.IsLetterOrDigit(_text[end]) || _text[end] == '_')) return false;
            _pos = end;
            return true;
        }

        private Node ParseExpression()
        {
            var left = ParseTernary();
            SkipWs();
            if (Peek("=") && !Peek("=="))
            {
                _pos++;
                return new AssignNode(left, ParseExpression());
            }
            return left;
        }

        private Node ParseTernary()
        {
            var cond = ParseOr();
            if (Accept("?"))
            {
                var whenTrue = ParseExpression();
                Expect(":");
                var whenFalse = ParseExpression();
                return new TernaryNode(cond, whenTrue, whenFalse);
            }
            return cond;
        }

        private Node ParseOr()
        {
            var left = ParseAnd();
            while (Accept("||") || AcceptWord("or"))
                left = new LogicalNode(left, ParseAnd(), false);
            return left;
        }

        private Node ParseAnd()
        {
            var left = ParseRelational();
            while (Accept("&&") || AcceptWord("and"))
                left = new LogicalNode(left, ParseRelational(), true);
            return left;
        }

        private Node ParseRelational()
        {
            var left = ParseAdditive();
            foreach (var op in new[] { "==", "!=", "<=", ">=", "<", ">" })
                if (Accept(op))
                    return new BinaryNode(op, left, ParseAdditive());
            // Of Spring.NET's word operators, only in and matches are read here. like, between and
            // is are not read, so "a like b" stops after a, and ParseAll rejects the rest.
            if (AcceptWord("in")) return new BinaryNode("in", left, ParseAdditive());
            if (AcceptWord("matches")) return new BinaryNode("matches", left, ParseAdditive());
            return left;
        }

        private Node ParseAdditive()
        {
            var left = ParseMultiplicative();
            while (true)
            {
                if (Accept("+")) left = new BinaryNode("+", left, ParseMultiplicative());
                else if (Accept("-")) left = new BinaryNode("-", left, ParseMultiplicative());
                else return left;
            }
        }

        private Node ParseMultiplicative()
        {
            var left = ParseUnary();
            while (true)
            {
                // Spring.NET also reads ^ as a power operator, and this stub does not. In "2 ^ 3"
                // the ^ ends the operand, and ParseAll throws on it.
                if (Accept("*")) left = new BinaryNode("*", left, ParseUnary());
                else if (Accept("/")) left = new BinaryNode("/", left, ParseUnary());
                else if (Accept("%")) left = new BinaryNode("%", left, ParseUnary());
                else return left;
            }
        }

        private Node ParseUnary()
        {
            if (Accept("!") || AcceptWord("not")) return new NotNode(ParseUnary());
            if (Accept("-")) return new NegateNode(ParseUnary());
            if (Accept("+")) return ParseUnary();
            return ParsePostfix(ParsePrimary());
        }

        private Node ParsePrimary()
        {
            SkipWs();
            if (_pos >= _text.Length) throw Error("Unexpected end");
            var c = _text[_pos];
            if (c == '(')
            {
                _pos++;
                var inner = ParseExpression();
                Expect(")");
                return inner;
            }
            if (c == '\'') return new LiteralNode(ReadString());
            if (char.IsDigit(c)) return new LiteralNode(ReadNumber());
            if (c == '{')
            {
                _pos++;
                var items = new List<Node>();
                if (!Accept("}"))
                {
                    do items.Add(ParseExpression()); while (Accept(","));
                    Expect("}");
                }
                return new ListNode(items);
            }
            // Only #name is read after #, so Spring.NET's #{key: value} dictionary initializer
            // gives an "Identifier expected" error here.
            if (c == '#')
            {
                _pos++;
                var name = ReadIdentifier();
                return new VariableNode(name);
            }
            if (AcceptWord("true")) return new LiteralNode(true);
            if (AcceptWord("false")) return new LiteralNode(false);
            if (AcceptWord("null")) return new LiteralNode(null);
            if (Peek("T(") )
            {
                _pos += 2;
                var start = _pos;
                while (_pos < _text.Length && _text[_pos] != ')') _pos++;
                var typeName = _text.Substring(start, _pos - start).Trim();
                Expect(")");
                return new TypeNode(typeName);
            }
            // Any other start is read as a member name, so Spring.NET's new constructor
            // expressions and @(name) object references do not parse in this stub. "new
            // DateTime(...)" reads new as a property and then fails on DateTime, and @ fails as a
            // missing identifier.
            return ParseMember(true);
        }

        private Node ParseMember(bool first)
        {
            var name = ReadIdentifier();
            if (Accept("("))
                return new MethodNode(name, ParseArguments());
            return new PropertyNode(name, first);
        }

        private List<Node> ParseArguments()
        {
            var args = new List<Node>();
            if (Accept(")")) return args;
            do args.Add(ParseExpression()); while (Accept(","));
            Expect(")");
            return args;
        }

        private Node ParsePostfix(Node target)
        {
            while (true)
            {
                if (Accept("["))
                {
                    var index = ParseExpression();
                    Expect("]");
                    target = new ChainNode(target, new IndexNode(index));
                }
                else if (Peek(".") && !IsNumberAhead())
                {
                    _pos++;
                    if (Accept("?{")) target = new ChainNode(target, CollectionOp('?'));
                    else if (Accept("^{")) target = new ChainNode(target, CollectionOp('^'));
                    else if (Accept("${")) target = new ChainNode(target, CollectionOp('$'));
                    else if (Accept("!{")) target = new ChainNode(target, CollectionOp('!'));
                    else target = new ChainNode(target, ParseMember(false));
                }
                else return target;
            }
        }

        private bool IsNumberAhead() => _pos + 1 < _text.Length && char.IsDigit(_text[_pos + 1]);

        private Node CollectionOp(char kind)
        {
            var body = ParseExpression();
            Expect("}");
            return new CollectionNode(kind, body);
        }

        private string ReadIdentifier()
        {
            SkipWs();
            var start = _pos;
            while (_pos < _text.Length && (char.IsLetterOrDigit(_text[_pos]) || _text[_pos] == '_')) _pos++;
            if (start == _pos) throw Error("Identifier expected");
            return _text.Substring(start, _pos - start);
        }

        private string ReadString()
        {
            var sb = new StringBuilder();
            _pos++;
            while (true)
            {
                if (_pos >= _text.Length) throw Error("Unterminated string");
                var ch = _text[_pos++];
                if (ch == '\'')
                {
                    if (_pos < _text.Length && _text[_pos] == '\'') { sb.Append('\''); _pos++; continue; }
                    return sb.ToString();
                }
                sb.Append(ch);
            }
        }

        private object ReadNumber()
        {
            var start = _pos;
            while (_pos < _text.Length && char.IsDigit(_text[_pos])) _pos++;
            var isReal = false;
            if (_pos + 1 < _text.Length && _text[_pos] == '.' && char.IsDigit(_text[_pos + 1]))
            {
                isReal = true;
                _pos++;
                while (_pos < _text.Length && char.IsDigit(_text[_pos])) _pos++;
            }
            var s = _text.Substring(start, _pos - start);
            if (_pos < _text.Length && (_text[_pos] == 'm' || _text[_pos] == 'M'))
            {
                _pos++;
                return decimal.Parse(s, CultureInfo.InvariantCulture);
            }
            if (isReal) return double.Parse(s, CultureInfo.InvariantCulture);
            return int.TryParse(s, NumberStyles.None, CultureInfo.InvariantCulture, out var i) ? i : long.Parse(s, CultureInfo.InvariantCulture);
        }
    }

    internal sealed class LiteralNode(object value) : Node
    {
        public override object Eval(EvalContext ctx, object current) => value;
    }

    internal sealed class ListNode(List<Node> items) : Node
    {
        public override object Eval(EvalContext ctx, object current) => items.Select(i => i.Eval(ctx, ctx.Root)).ToList();
    }

    internal sealed class VariableNode(string name) : Node
    {
        public override object Eval(EvalContext ctx, object current)
        {
            if (name == "this") return current;
            if (name == "root") return ctx.Root;
            return ctx.Variables.TryGetValue(name, out var v) ? v : null;
        }

        public override void Assign(EvalContext ctx, object current, object value) => ctx.Variables[name] = value;
    }

    internal sealed class TypeNode(string typeName) : Node
    {
        public override object Eval(EvalContext ctx, object current) =>
            TypeRegistry.ResolveType(typeName) ?? throw new TypeLoadException($"Type '{typeName}' could not be resolved.");
    }

    /// <summary>Evaluates the tail against the value of the head.</summary>
    internal sealed class ChainNode(Node head, Node tail) : Node
    {
        public override object Eval(EvalContext ctx, object current)
        {
            var target = head.Eval(ctx, current);
            return target == null ? null : tail.Eval(ctx, target);
        }

        public override void Assign(EvalContext ctx, object current, object value)
        {
            var target = head.Eval(ctx, current) ?? throw new NullReferenceException("Cannot assign through a null value.");
            tail.Assign(ctx, target, value);
        }
    }

    internal sealed class PropertyNode(string name, bool first) : Node
    {
        public override object Eval(EvalContext ctx, object current)
        {
            if (current != null && Reflect.TryGetMember(current, name, out var value)) return value;
            if (first)
            {
                var type = TypeRegistry.ResolveType(name);
                if (type != null) return type;
            }
            if (current == null) return null;
            throw new InvalidOperationException($"'{name}' is not a property or field of type '{Reflect.TypeOf(current).FullName}'.");
        }

        public override void Assign(EvalContext ctx, object current, object value) => Reflect.SetMember(current, name, value);
    }

    internal sealed class IndexNode(Node index) : Node
    {
        public override object Eval(EvalContext ctx, object current) => Reflect.GetIndexed(current, index.Eval(ctx, ctx.Root));

        public override void Assign(EvalContext ctx, object current, object value) => Reflect.SetIndexed(current, index.Eval(ctx, ctx.Root), value);
    }

    internal sealed class MethodNode(string name, List<Node> args) : Node
    {
        public override object Eval(EvalContext ctx, object current)
        {
            var values = args.Select(a => a.Eval(ctx, ctx.Root)).ToArray();
            if (current is IEnumerable items && !(current is string) && args.Count == 0 && Collections.TryProcess(name, items, out var processed))
                return processed;
            if (current == null)
                throw new NullReferenceException($"Method '{name}' called on a null value.");
            return Reflect.Invoke(current, name, values);
        }
    }

    internal sealed class CollectionNode(char kind, Node body) : Node
    {
        public override object Eval(EvalContext ctx, object current)
        {
            if (current is not IEnumerable items) throw new InvalidOperationException("Selection and projection need a collection.");
            var list = items.Cast<object>();
            switch (kind)
            {
                case '!':
                    return list.Select(i => body.Eval(ctx, i)).ToList();
                case '?':
                    return list.Where(i => Ops.ToBool(body.Eval(ctx, i))).ToList();
                case '^':
                    return list.FirstOrDefault(i => Ops.ToBool(body.Eval(ctx, i)));
                default:
                    return list.LastOrDefault(i => Ops.ToBool(body.Eval(ctx, i)));
            }
        }
    }

    internal sealed class AssignNode(Node target, Node value) : Node
    {
        public override object Eval(EvalContext ctx, object current)
        {
            var v = value.Eval(ctx, current);
            target.Assign(ctx, current, v);
            return v;
        }
    }

    internal sealed class TernaryNode(Node cond, Node whenTrue, Node whenFalse) : Node
    {
        public override object Eval(EvalContext ctx, object current) =>
            Ops.ToBool(cond.Eval(ctx, current)) ? whenTrue.Eval(ctx, current) : whenFalse.Eval(ctx, current);
    }

    internal sealed class LogicalNode(Node left, Node right, bool isAnd) : Node
    {
        public override object Eval(EvalContext ctx, object current)
        {
            var l = Ops.ToBool(left.Eval(ctx, current));
            if (isAnd ? !l : l) return l;
            return Ops.ToBool(right.Eval(ctx, current));
        }
    }

    internal sealed class NotNode(Node operand) : Node
    {
        public override object Eval(EvalContext ctx, object current) => !Ops.ToBool(operand.Eval(ctx, current));
    }

    internal sealed class NegateNode(Node operand) : Node
    {
        public override object Eval(EvalContext ctx, object current) => Ops.Arithmetic("-", 0, operand.Eval(ctx, current));
    }

    internal sealed class BinaryNode(string op, Node left, Node right) : Node
    {
        public override object Eval(EvalContext ctx, object current)
        {
            var l = left.Eval(ctx, current);
            var r = right.Eval(ctx, current);
            switch (op)
            {
                case "==": return Ops.AreEqual(l, r);
                case "!=": return !Ops.AreEqual(l, r);
                case "<": return Ops.Compare(l, r) < 0;
                case "<=": return Ops.Compare(l, r) <= 0;
                case ">": return Ops.Compare(l, r) > 0;
                case ">=": return Ops.Compare(l, r) >= 0;
                case "in": return r is IEnumerable set && set.Cast<object>().Any(i => Ops.AreEqual(l, i));
                case "matches": return l != null && Regex.IsMatch(Convert.ToString(l, CultureInfo.InvariantCulture)!, Convert.ToString(r, CultureInfo.InvariantCulture)!);
                default: return Ops.Arithmetic(op, l, r);
            }
        }
    }

    internal static class Ops
    {
        public static bool ToBool(object value) => value != null && (value is bool b ? b : Convert.ToBoolean(value, CultureInfo.InvariantCulture));

        public static bool IsNumericType(Type t) => t.IsPrimitive && t != typeof(bool) && t != typeof(char) && t != typeof(IntPtr) && t != typeof(UIntPtr) || t == typeof(decimal);

        public static bool IsNumber(object v) => v is byte or sbyte or short or ushort or int or uint or long or ulong or float or double or decimal;

        public static bool AreEqual(object l, object r)
        {
            if (l == null || r == null) return l == null && r == null;
            if (IsNumber(l) && IsNumber(r)) return Compare(l, r) == 0;
            if (l is Enum && r is string rs) return string.Equals(l.ToString(), rs, StringComparison.Ordinal);
            if (r is Enum && l is string ls) return string.Equals(r.ToString(), ls, StringComparison.Ordinal);
            return l.Equals(r);
        }

        public static int Compare(object l, object r)
        {
            if (l == null || r == null) return l == null ? (r == null ? 0 : -1) : 1;
            if (IsNumber(l) && IsNumber(r))
            {
                if (l is double or float || r is double or float)
                    return Convert.ToDouble(l, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(r, CultureInfo.InvariantCulture));
                return Convert.ToDecimal(l, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(r, CultureInfo.InvariantCulture));
            }
            if (l is IComparable c)
                return c.CompareTo(l.GetType() == r.GetType() ? r : Convert.ChangeType(r, l.GetType(), CultureInfo.InvariantCulture));
            throw new InvalidOperationException($"Cannot compare '{l.GetType().Name}' with '{r.GetType().Name}'.");
        }

        public static object Arithmetic(string op, object l, object r)
        {
            if (op == "+" && (l is string || r is string))
                return Convert.ToString(l, CultureInfo.InvariantCulture) + Convert.ToString(r, CultureInfo.InvariantCulture);
            if (l == null || r == null) return null;
            if (l is DateTime dt && r is TimeSpan ts) return op == "-" ? dt - ts : dt + ts;
            if (l is DateTime d1 && r is DateTime d2 && op == "-") return d1 - d2;
            if (l is decimal || r is decimal)
            {
                decimal a = Convert.ToDecimal(l, CultureInfo.InvariantCulture), b = Convert.ToDecimal(r, CultureInfo.InvariantCulture);
                return op switch { "+" => a + b, "-" => a - b, "*" => a * b, "/" => a / b, _ => a % b };
            }
            if (l is double or float || r is double or float)
            {
                double a = Convert.ToDouble(l, CultureInfo.InvariantCulture), b = Convert.ToDouble(r, CultureInfo.InvariantCulture);
                return op switch { "+" => a + b, "-" => a - b, "*" => a * b, "/" => a / b, _ => a % b };
            }
            if (l is long or ulong or uint || r is long or ulong or uint)
            {
                long a = Convert.ToInt64(l, CultureInfo.InvariantCulture), b = Convert.ToInt64(r, CultureInfo.InvariantCulture);
                return op switch { "+" => a + b, "-" => a - b, "*" => a * b, "/" => a / b, _ => a % b };
            }
            int x = Convert.ToInt32(l, CultureInfo.InvariantCulture), y = Convert.ToInt32(r, CultureInfo.InvariantCulture);
            return op switch { "+" => x + y, "-" => x - y, "*" => x * y, "/" => x / y, _ => x % y };
        }
    }

    internal static class Collections
    {
        public static bool TryProcess(string name, IEnumerable items, out object result)
        {
            var list = items.Cast<object>().ToList();
            switch (name)
            {
                case "count":
                    result = list.Count;
                    return true;
                case "sum":
                    result = list.Where(i => i != null).Aggregate((object)0, (acc, i) => Ops.Arithmetic("+", acc, i));
                    return true;
                case "average":
                    var values = list.Where(i => i != null).ToList();
                    result = values.Count == 0 ? null : Ops.Arithmetic("/", values.Aggregate((object)0, (acc, i) => Ops.Arithmetic("+", acc, i)), values.Count);
                    return true;
                case "max":
                    result = list.Where(i => i != null).Aggregate((object)null, (acc, i) => acc == null || Ops.Compare(i, acc) > 0 ? i : acc);
                    return true;
                case "min":
                    result = list.Where(i => i != null).Aggregate((object)null, (acc, i) => acc == null || Ops.Compare(i, acc) < 0 ? i : acc);
                    return true;
                case "distinct":
                    result = list.Distinct().ToList();
                    return true;
                case "nonNull":
                    result = list.Where(i => i != null).ToList();
                    return true;
                // Spring.NET also has the sort, orderBy, reverse and convert collection
                // processors. Here those names return false, so MethodNode looks for a method of
                // that name on the collection instead.
                default:
                    result = null;
                    return false;
            }
        }
    }

    /// <summary>Member access by name on an object, or on a type for static members.</summary>
    internal static class Reflect
    {
        private const BindingFlags Instance = BindingFlags.Public | BindingFlags.Instance;
        private const BindingFlags Static = BindingFlags.Public | BindingFlags.Static;

        public static Type TypeOf(object target) => target as Type ?? target.GetType();

        private static BindingFlags FlagsFor(object target) => (target is Type ? Static : Instance) | BindingFlags.FlattenHierarchy;

        private static MemberInfo FindMember(Type type, string name, BindingFlags flags)
        {
            return (MemberInfo)type.GetProperty(name, flags) ?? type.GetField(name, flags)
                ?? (MemberInfo)type.GetProperty(name, flags | BindingFlags.IgnoreCase) ?? type.GetField(name, flags | BindingFlags.IgnoreCase);
        }

        public static bool TryGetMember(object target, string name, out object value)
        {
            var instance = target is Type ? null : target;
            switch (FindMember(TypeOf(target), name, FlagsFor(target)))
            {
                case PropertyInfo p when p.GetIndexParameters().Length == 0:
                    value = p.GetValue(instance);
                    return true;
                case FieldInfo f:
                    value = f.GetValue(instance);
                    return true;
            }
            if (target is IDictionary dict && dict.Contains(name))
            {
                value = dict[name];
                return true;
            }
            value = null;
            return false;
        }

        public static void SetMember(object target, string name, object value)
        {
            var instance = target is Type ? null : target;
            switch (FindMember(TypeOf(target), name, FlagsFor(target)))
            {
                case PropertyInfo p when p.CanWrite:
                    p.SetValue(instance, ConvertTo(value, p.PropertyType));
                    return;
                case FieldInfo f:
                    f.SetValue(instance, ConvertTo(value, f.FieldType));
                    return;
            }
            if (target is IDictionary dict)
            {
                dict[name] = value;
                return;
            }
            throw new InvalidOperationException($"'{name}' is not a writable property or field of type '{TypeOf(target).FullName}'.");
        }

        public static object GetIndexed(object target, object index)
        {
            switch (target)
            {
                case null: return null;
                case string s: return s[Convert.ToInt32(index, CultureInfo.InvariantCulture)];
                case IDictionary d: return d.Contains(index) ? d[index] : null;
                case IList l: return l[Convert.ToInt32(index, CultureInfo.InvariantCulture)];
            }
            var indexer = target.GetType().GetProperties(Instance).FirstOrDefault(p => p.GetIndexParameters().Length == 1);
            if (indexer != null)
                return indexer.GetValue(target, new[] { ConvertTo(index, indexer.GetIndexParameters()[0].ParameterType) });
            if (target is IEnumerable e) return e.Cast<object>().ElementAt(Convert.ToInt32(index, CultureInfo.InvariantCulture));
            throw new InvalidOperationException($"Type '{target.GetType().FullName}' cannot be indexed.");
        }

        public static void SetIndexed(object target, object index, object value)
        {
            switch (target)
            {
                case IDictionary d:
                    d[index] = value;
                    return;
                case IList l:
                    l[Convert.ToInt32(index, CultureInfo.InvariantCulture)] = value;
                    return;
            }
            var indexer = target.GetType().GetProperties(Instance).FirstOrDefault(p => p.GetIndexParameters().Length == 1 && p.CanWrite)
                ?? throw new InvalidOperationException($"Type '{target.GetType().FullName}' cannot be indexed.");
            indexer.SetValue(target, ConvertTo(value, indexer.PropertyType), new[] { ConvertTo(index, indexer.GetIndexParameters()[0].ParameterType) });
        }

        public static object Invoke(object target, string name, object[] args)
        {
            var type = TypeOf(target);
            var candidates = type.GetMethods(FlagsFor(target))
                .Where(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase) && !m.ContainsGenericParameters && m.GetParameters().Length == args.Length)
                .Select(m => (Method: m, Score: Score(m.GetParameters(), args)))
                .Where(c => c.Score >= 0)
                .OrderByDescending(c => c.Score)
                .ThenBy(c => c.Method.Name == name ? 0 : 1)
                .ToList();
            if (candidates.Count == 0)
                throw new MissingMethodException(type.FullName, name);
            var method = candidates[0].Method;
            var parameters = method.GetParameters();
            var converted = args.Select((a, i) => ConvertTo(a, parameters[i].ParameterType)).ToArray();
            try
            {
                return method.Invoke(target is Type ? null : target, converted);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        private static int Score(ParameterInfo[] parameters, object[] args)
        {
            var score = 0;
            for (var i = 0; i < args.Length; i++)
            {
                var pt = parameters[i].ParameterType;
                var a = args[i];
                if (a == null) score += !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null ? 1 : -1000;
                else if (a.GetType() == pt) score += 3;
                else if (pt.IsInstanceOfType(a)) score += 2;
                else if (Ops.IsNumber(a) && Ops.IsNumericType(Nullable.GetUnderlyingType(pt) ?? pt)) score += 0;
                else if (a is string && pt.IsEnum) score += 0;
                else return -1;
            }
            return score;
        }

        public static object ConvertTo(object value, Type type)
        {
            if (value == null) return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsEnum) return value is string s ? Enum.Parse(target, s) : Enum.ToObject(target, value);
            if (target == typeof(Guid)) return value is Guid ? value : Guid.Parse(value.ToString()!);
            if (target == typeof(string)) return Convert.ToString(value, CultureInfo.InvariantCulture);
            if (value is IConvertible) return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            return value;
        }
    }
}
