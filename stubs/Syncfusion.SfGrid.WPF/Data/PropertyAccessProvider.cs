// Stand-in for Syncfusion.Data (Syncfusion.Data.WPF): reads a named value of a record, a column of a
// data row view or a (dotted) property of an object.
using System;
using System.ComponentModel;
using System.Data;

namespace Syncfusion.Data;

public interface IPropertyAccessProvider
{
    object GetValue(object record, string propertyName);

    void SetValue(object record, string propertyName, object value);
}

public class PropertyAccessProvider : IPropertyAccessProvider
{
    internal static readonly PropertyAccessProvider Default = new();

    /// <summary>The value, or null when the record has no such column or property.</summary>
    public object GetValue(object record, string propertyName)
    {
        if (record == null || string.IsNullOrEmpty(propertyName))
        {
            return null;
        }
        if (record is DataRowView view)
        {
            return view.DataView.Table?.Columns.Contains(propertyName) == true ? view[propertyName] : null;
        }
        if (record is DataRow row)
        {
            return row.Table.Columns.Contains(propertyName) ? row[propertyName] : null;
        }
        object current = record;
        foreach (var part in propertyName.Split('.'))
        {
            if (current == null)
            {
                return null;
            }
            var property = TypeDescriptor.GetProperties(current).Find(part, false);
            if (property == null)
            {
                return null;
            }
            current = property.GetValue(current);
        }
        return current;
    }

    public void SetValue(object record, string propertyName, object value)
    {
        if (record is DataRowView view)
        {
            view[propertyName] = value ?? DBNull.Value;
            return;
        }
        var dot = propertyName.LastIndexOf('.');
        var owner = dot < 0 ? record : GetValue(record, propertyName.Substring(0, dot));
        var property = owner == null ? null : TypeDescriptor.GetProperties(owner).Find(propertyName.Substring(dot + 1), false);
        if (property == null || property.IsReadOnly)
        {
            return;
        }
        if (value != null && !property.PropertyType.IsInstanceOfType(value))
        {
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            value = Convert.ChangeType(value, type, System.Globalization.CultureInfo.CurrentCulture);
        }
        property.SetValue(owner, value);
    }

    /// <summary>The descriptor of a named column or property of the record, null when there is none.</summary>
    internal static PropertyDescriptor Descriptor(object record, string propertyName)
    {
        return record == null || string.IsNullOrEmpty(propertyName) || propertyName.Contains('.')
            ? null
            : TypeDescriptor.GetProperties(record).Find(propertyName, false);
    }
}
