using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Serilog.Core;
using Serilog.Debugging;
using Serilog.Events;

namespace PRIVONOR.Configuration.Serilog;

/// <summary>
/// Destructures DTOs so Serilog logs their public properties instead of only
/// their <c>ToString()</c> value.
/// </summary>
public class DestructuringPolicy : IDestructuringPolicy
{
    /// <summary>
    /// Converts supported DTO values into structured Serilog values.
    /// </summary>
    /// <param name="value">The value being destructured.</param>
    /// <param name="propertyValueFactory">Factory used to create Serilog property values.</param>
    /// <param name="result">The converted Serilog value when conversion succeeds.</param>
    /// <returns>true when <paramref name="value"/> was converted; otherwise, false.</returns>
    public bool TryDestructure(object value, ILogEventPropertyValueFactory propertyValueFactory, out LogEventPropertyValue? result)
    {
        return TryConvertDto(value, propertyValueFactory, out result);
    }

    bool TryConvertDto(object value, ILogEventPropertyValueFactory propertyValueFactory, out LogEventPropertyValue? result)
    {
        var valueType = value.GetType();
        var typeName = valueType.Name;

        var isDto = Isdto(valueType);
        // A generic type still carrying open parameters is treated as a DTO when one of its type
        // arguments is a DTO type.
        if (!isDto && valueType.ContainsGenericParameters)
        {
            foreach (var argument in valueType.GetGenericArguments())
            {
                isDto = Isdto(argument);
                if (isDto) break;
            }
        }

        if (isDto)
        {
            // The StructureValue is tagged with the short type name, without namespace or generic
            // arguments.
            result = new StructureValue(GetProperties(value, propertyValueFactory), typeName);
            return true;
        }

        result = null;
        return false;
    }

    /// <summary>
    /// Names are matched by substring of the full name anywhere in the hierarchy, so any type whose
    /// name contains one of these strings counts.
    /// </summary>
    static bool Isdto(Type valueType) => GetClassHierarchy(valueType).Any(x => x.FullName != null && (x.FullName.Contains("ObjectWithIdDto") || x.FullName.Contains("BaseResultDto") || x.FullName.Contains("AuditInfoBaseDto")));

    /// <summary>
    /// Returns the inheritance chain for a type, starting with the type itself and
    /// continuing through its base types.
    /// </summary>
    /// <param name="type">The type whose hierarchy should be enumerated.</param>
    /// <returns>The type followed by each successive base type.</returns>
    public static IEnumerable<Type> GetClassHierarchy(Type? type)
    {
        while (type != null)
        {
            yield return type;
            type = type.BaseType;
        }
    }

    IEnumerable<LogEventProperty> GetProperties(object value, ILogEventPropertyValueFactory factory)
    {
        // Public instance properties across the type hierarchy, one per name.
        foreach (var p in value.GetType().GetPropertiesRecursive())
        {
            object? propertyValue;
            try
            {
                propertyValue = p.GetValue(value);
            }
            catch (TargetParameterCountException)
            {
                SelfLog.WriteLine("The property accessor {0} is a non-default indexer", p);
                continue;
            }
            catch (TargetInvocationException ex)
            {
                SelfLog.WriteLine("The property accessor {0} threw exception: {1}", p, ex);
                // A getter that throws aborts destructuring of the whole value; the cause is
                // written to the self-log first.
                throw;
            }
            catch (NotSupportedException)
            {
                SelfLog.WriteLine("The property accessor {0} is not supported via Reflection API", p);
                throw;
            }

            // Null-valued properties are left out instead of being logged as null.
            if (propertyValue != null)
            {
                // destructureObjects is true, so nested values are destructured too, up to the
                // configured depth.
                yield return new LogEventProperty(p.Name, factory.CreatePropertyValue(propertyValue, true));
            }
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static bool IsCompilerGeneratedType(Type type)
    {
        var typeInfo = type.GetTypeInfo();
        var name = type.Name;

        return typeInfo.IsGenericType
            && typeInfo.IsSealed
            && type.Namespace == null
            && (name[0] == '<' || (name.Length > 2 && name[0] == 'V' && name[1] == 'B' && name[2] == '$'));
    }
}
