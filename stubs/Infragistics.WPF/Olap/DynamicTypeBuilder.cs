// Stand-in for Infragistics for WPF (Infragistics.Olap.FlatData): builds, at run time, a class with
// one public read-write property for each property description, so rows of a table can be handed
// to a flat data source as objects.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace Infragistics.Olap.FlatData;

public class DynamicTypePropertyInfo
{
    public string? PropertyName { get; set; }
    public Type? PropertyType { get; set; }
}

public class DynamicTypeBuilder
{
    public string DynamicAssemblyName { get; set; } = "DynamicAssembly";
    public string DynamicTypeName { get; set; } = "DynamicType";

    public Type GenerateType(IList<DynamicTypePropertyInfo> properties)
    {
        var assembly = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName(DynamicAssemblyName), AssemblyBuilderAccess.Run);
        var module = assembly.DefineDynamicModule(DynamicAssemblyName);
        var type = module.DefineType(DynamicTypeName, TypeAttributes.Public | TypeAttributes.Class);

        foreach (var property in properties)
        {
            var name = property.PropertyName ?? throw new ArgumentException("A property has no name.", nameof(properties));
            var propertyType = property.PropertyType ?? typeof(object);
            var field = type.DefineField("_" + name, propertyType, FieldAttributes.Private);
            var builder = type.DefineProperty(name, PropertyAttributes.None, propertyType, null);
            const MethodAttributes accessor = MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig;

            var getter = type.DefineMethod("get_" + name, accessor, propertyType, Type.EmptyTypes);
            var il = getter.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, field);
            il.Emit(OpCodes.Ret);
            builder.SetGetMethod(getter);

            var setter = type.DefineMethod("set_" + name, accessor, null, new[] { propertyType });
            il = setter.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Stfld, field);
            il.Emit(OpCodes.Ret);
            builder.SetSetMethod(setter);
        }

        return type.CreateType();
    }
}
