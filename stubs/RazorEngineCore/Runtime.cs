// Stands in for the run-time binder that RazorEngineCore's dynamic Model relies on (package not
// served): member access, indexers, method calls and operators resolved by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RazorEngineCore;

internal static class Runtime
{
    /// <summary>
    /// Marks a ?. or ?[ chain that met null; ChainExpr turns it into null.
    /// </summary>
    public static readonly object ShortCircuit = new();

    private const BindingFlags Instance = BindingFlags.Public | BindingFlags.Instance;
    private const BindingFlags Static = BindingFlags.Public | BindingFlags.Static;

    /// <summary>
    /// A value usable as data: a name that is neither a variable nor a type is an error here.
    /// </summary>
    public static object Value(object value)
    {
        return value switch
        {
            NamespaceRef ns => throw new InvalidOperationException($"The name '{ns.Name}' does not exist in the current context"),
            TypeRef t => throw new InvalidOperationException($"'{t.Type.Name}' is a type, which is not valid here"),
            _ => value
        };
    }

    public static bool ToBool(object value)
    {
        return Value(value) is bool b
            ? b
            : throw new InvalidCastException($"Cannot convert '{value ?? "null"}' to bool");
    }

    public static object GetMember(object target, string name)
    {
        if (target is TypeRef typeRef)
        {
            var type = typeRef.Type;
            var staticProperty = type.GetProperty(name, Static);
            if (staticProperty != null)
                return staticProperty.GetValue(null);
            var staticField = type.GetField(name, Static);
            if (staticField != null)
                return staticField.GetValue(null);
            var nested = type.GetNestedType(name, BindingFlags.Public);
            if (nested != null)
                return new TypeRef(nested);
            throw new MissingMemberException(type.Name, name);
        }
        target = Value(target);
        if (target == null)
            throw new NullReferenceException($"Cannot read '{name}' of null");
        var property = target.GetType().GetProperties(Instance)
            .FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
        if (property != null)
            return property.GetValue(target);
        var field = target.GetType().GetField(name, Instance);
        if (field != null)
            return field.GetValue(target);
        if (target is IDictionary<string, object> bag && bag.TryGetValue(name, out var item))
            return item;
        throw new MissingMemberException(target.GetType().Name, name);
    }

    public static object Index(object target, object[] args)
    {
        if (target == null)
            throw new NullReferenceException("Cannot index null");
        if (target is Array array)
            return array.GetValue(args.Select(a => Convert.ToInt64(a)).ToArray());
        var indexers = target.GetType().GetProperties(Instance)
            .Where(p => p.GetIndexParameters().Length == args.Length)
            .Select(p => (Method: (MethodBase)p.GetGetMethod(), Property: p))
            .Where(x => x.Method != null)
            .ToList();
        var chosen = Choose(indexers.Select(x => x.Method), args, out var converted);
        if (chosen == null)
            throw new MissingMemberException(target.GetType().Name, "this[]");
        return ((MethodInfo)chosen).Invoke(target, converted);
    }

    public static object Invoke(TypeResolver types, object target, string name, object[] args)
    {
        if (target is TypeRef typeRef)
        {
            var statics = typeRef.Type.GetMethods(Static).Where(m => m.Name == name);
            var method = Choose(statics, args, out var converted);
            if (method == null)
                throw new MissingMethodException(typeRef.Type.Name, name);
            return method.Invoke(null, converted);
        }
        if (target == null)
            throw new NullReferenceException($"Cannot call '{name}' on null");
        var instance = Choose(target.GetType().GetMethods(Instance).Where(m => m.Name == name), args, out var instanceArgs);
        if (instance != null)
            return instance.Invoke(target, instanceArgs);

        // extension methods: the target becomes the first argument
        var withTarget = args.Prepend(target).ToArray();
        var extensions = types.ExtensionMethods(name).Select(m => Close(m, target)).Where(m => m != null);
        var extension = Choose(extensions, withTarget, out var extensionArgs);
        if (extension == null)
            throw new MissingMethodException(target.GetType().Name, name);
        return extension.Invoke(null, extensionArgs);
    }

    /// <summary>
    /// Closes a generic extension method whose first parameter is IEnumerable&lt;T&gt; over the
    /// target's element type; other generic methods cannot be inferred here.
    /// </summary>
    private static MethodInfo Close(MethodInfo method, object target)
    {
        if (!method.IsGenericMethodDefinition)
            return method;
        if (method.GetGenericArguments().Length != 1)
            return null;
        var first = method.GetParameters()[0].ParameterType;
        if (!first.IsGenericType || first.GetGenericTypeDefinition() != typeof(IEnumerable<>))
            return null;
        var enumerable = target.GetType().GetInterfaces().Prepend(target.GetType())
            .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
        return enumerable == null ? null : method.MakeGenericMethod(enumerable.GetGenericArguments()[0]);
    }

    /// <summary>
    /// Picks the overload whose parameters take the arguments best (exact type over a base type
    /// over a numeric conversion); trailing optional parameters take their defaults.
    /// </summary>
    private static MethodBase Choose(IEnumerable<MethodBase> candidates, object[] args, out object[] converted)
    {
        MethodBase best = null;
        converted = null;
        var bestScore = -1;
        foreach (var method in candidates)
        {
            if (method.IsGenericMethodDefinition)
                continue;
            var parameters = method.GetParameters();
            if (parameters.Length < args.Length || parameters.Skip(args.Length).Any(p => !p.IsOptional))
                continue;
            var values = new object[parameters.Length];
            var score = 0;
            for (var i = 0; i < parameters.Length && score >= 0; i++)
            {
                if (i >= args.Length)
                {
                    values[i] = parameters[i].DefaultValue;
                    continue;
                }
                var s = Fit(args[i], parameters[i].ParameterType, out values[i]);
                score = s < 0 ? -1 : score + s;
            }
            if (score > bestScore)
            {
                best = method;
                bestScore = score;
                converted = values;
            }
        }
        return best;
    }

    private static int Fit(object arg, Type type, out object value)
    {
        value = arg;
        if (arg == null)
            return !type.IsValueType || Nullable.GetUnderlyingType(type) != null ? 1 : -1;
        var target = Nullable.GetUnderlyingType(type) ?? type;
        if (arg.GetType() == target)
            return 3;
        if (target.IsInstanceOfType(arg))
            return 2;
        if (IsNumeric(arg) && IsNumericType(target))
        {
            value = Convert.ChangeType(arg, target);
            return 1;
        }
        return -1;
    }

    public static object Negate(object value)
    {
        return value switch
        {
            int i => -i,
            long l => -l,
            double d => -d,
            float f => -f,
            decimal m => -m,
            _ => throw new InvalidOperationException($"Operator '-' cannot be applied to '{value ?? "null"}'")
        };
    }

    public static object Binary(string op, object left, object right)
    {
        switch (op)
        {
            case "==":
                return AreEqual(left, right);
            case "!=":
                return !AreEqual(left, right);
            case "+" when left is string || right is string:
                return string.Concat(left, right);
        }
        if (IsNumeric(left) && IsNumeric(right))
            return Arithmetic(op, left, right);
        if (op is "<" or ">" or "<=" or ">=" && left is IComparable comparable && right != null && left.GetType() == right.GetType())
            return Compare(op, comparable.CompareTo(right));
        throw new InvalidOperationException($"Operator '{op}' cannot be applied to '{left ?? "null"}' and '{right ?? "null"}'");
    }

    private static bool AreEqual(object left, object right)
    {
        if (IsNumeric(left) && IsNumeric(right))
            return (bool)Arithmetic("==", left, right);
        return Equals(left, right);
    }

    private static object Arithmetic(string op, object left, object right)
    {
        if (left is decimal || right is decimal)
        {
            decimal a = Convert.ToDecimal(left), b = Convert.ToDecimal(right);
            return op switch
            {
                "+" => a + b, "-" => a - b, "*" => a * b, "/" => a / b, "%" => a % b, "==" => a == b,
                _ => Compare(op, a.CompareTo(b))
            };
        }
        if (left is double || left is float || right is double || right is float)
        {
            double a = Convert.ToDouble(left), b = Convert.ToDouble(right);
            return op switch
            {
                "+" => a + b, "-" => a - b, "*" => a * b, "/" => a / b, "%" => a % b, "==" => a == b,
                _ => Compare(op, a.CompareTo(b))
            };
        }
        long x = Convert.ToInt64(left), y = Convert.ToInt64(right);
        object result = op switch
        {
            "+" => x + y, "-" => x - y, "*" => x * y, "/" => x / y, "%" => x % y, "==" => x == y,
            _ => Compare(op, x.CompareTo(y))
        };
        // int with int stays int, as in C#
        return result is long l && left is not long && right is not long ? (object)(int)l : result;
    }

    private static bool Compare(string op, int order)
    {
        return op switch
        {
            "<" => order < 0,
            ">" => order > 0,
            "<=" => order <= 0,
            ">=" => order >= 0,
            _ => throw new InvalidOperationException($"Unknown operator '{op}'")
        };
    }

    private static bool IsNumeric(object value) => value != null && IsNumericType(value.GetType());

    private static bool IsNumericType(Type type)
    {
        return type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte)
               || type == typeof(decimal) || type == typeof(double) || type == typeof(float);
    }
}
