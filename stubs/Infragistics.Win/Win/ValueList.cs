// Stand-in for Infragistics.Win.ValueList / ValueListItem (Infragistics Windows Forms): a list of
// value/display-text pairs that editors and grid columns pick from.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win
{
    public class ValueListItem
    {
        public ValueListItem() { }
        public ValueListItem(object dataValue) { DataValue = dataValue; }
        public ValueListItem(object dataValue, string displayText) { DataValue = dataValue; DisplayText = displayText; }
        public object DataValue { get; set; }
        public string DisplayText { get; set; }
        public override string ToString() => DisplayText ?? DataValue?.ToString() ?? string.Empty;
    }

    public class ValueList
    {
        public ValueList() { }
        public ValueList(int key) { }
        public string Key { get; set; }
    }
}
