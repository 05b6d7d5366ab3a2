/*
 * Defines a change-log entry, one column and property with its new value, and the contracts a
 * logged object implements to produce entries for updates, inserts and deletes, plus one that
 * gives a value its display text.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Core.Dto
{
    public class ChangeLogElement
    {
        public ChangeLogElement()
        {
        }
        public ChangeLogElement(string columnName, string propertyName, object newValue)
        {
            ColumnName = columnName;
            PropertyName = propertyName;
            NewValue = newValue;
        }
        public string ColumnName { get; set; }
        public string PropertyName { get; set; }
        public object NewValue { get; set; }
    }


    public interface IChangeLogValueProvider
    {
        string GetDisplayValue();

    }

    public interface IChangeLogObject
    {
        Int32 BeTypeNumber { get; }
        Guid Id { get; }
        List<ChangeLogElement> GetChangeLogs();
        List<ChangeLogElement> GetInsertLogs();
        List<ChangeLogElement> GetDeleteLogs();
    }
}
