using System;
using System.Reflection;
using Dalnetix.Core.ServiceLocator;

namespace WinClient.Core;

/// <summary>
/// Marks a field or property of a form or control that is filled with the registered object of
/// the given name; <see cref="InjectObject"/> does the filling, usually right after
/// InitializeComponent.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class SpringObjectAttribute : Attribute
{
    public SpringObjectAttribute(string objectName)
    {
        ObjectName = objectName;
    }

    /// <summary>Name of the object in the application context.</summary>
    public string ObjectName { get; }

    /// <summary>
    /// Sets every field and writable property of <paramref name="target"/> (declared on its type or
    /// any base type) that carries the attribute to the object registered under its name. Members
    /// that already hold a value are left alone, and nothing is done in the designer (no locator).
    /// </summary>
    public static void InjectObject(object target)
    {
        if (target == null || Locator.Resolver == null)
            return;

        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                   BindingFlags.DeclaredOnly;

        for (var type = target.GetType(); type != null && type != typeof(object); type = type.BaseType)
        {
            foreach (var field in type.GetFields(flags))
            {
                var attribute = field.GetCustomAttribute<SpringObjectAttribute>();
                if (attribute == null || field.GetValue(target) != null)
                    continue;
                field.SetValue(target, Locator.Get<object>(attribute.ObjectName));
            }

            foreach (var property in type.GetProperties(flags))
            {
                var attribute = property.GetCustomAttribute<SpringObjectAttribute>();
                if (attribute == null || !property.CanWrite || property.GetIndexParameters().Length > 0)
                    continue;
                if (property.CanRead && property.GetValue(target) != null)
                    continue;
                property.SetValue(target, Locator.Get<object>(attribute.ObjectName));
            }
        }
    }
}
