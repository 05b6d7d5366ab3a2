/*
 * Wraps one universal-profile item whose value is held as a single string. Typed views such as
 * BoolValue, DoubleValue, IntValue, DateValue and MultiSelectValue convert that string on each
 * read and write back through Value, which sets IsDirty and raises PropertyChanged. Binary bytes
 * and BinaryId are kept alongside, and IsBinaryIdSet is true when an id is known but Binary is
 * null.
 */
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Common.Service.Contract.Dto.UP;
using System;

using System.Collections.Generic;
using System.Linq;

namespace welvolor.dalnetix.Client.Win.App.GrossToNet.ViewModels
{
    public class UniversalProfileViewModel : BaseViewModel
    {
        public UniversalProfileViewModel(UpItemDto pUpItem, string pValue, Guid pId, Guid? pBinaryId, bool pIsEditable)
        {
            UpItem = pUpItem;
            // The constructor sets the field, not Value, so a new instance starts with IsDirty
            // false and raises no change event.
            _value = pValue;
            Id = pId;
            BinaryId = pBinaryId;
            IsEditable = pIsEditable;
        }
        private string _value;

        public bool IsDirty { get; set; }
        public bool IsEditable { get; set; }
        public Guid Id { get; set; }
        public UpItemDto UpItem { get; set; }
        public string FilePath { get; set; }
        public string Value
        {
            get { return _value; }
            set
            {
                // IsDirty reflects only the latest assignment: setting a value equal to the
                // current one makes it false again.
                IsDirty = _value != value;
                _value = value;
                RaisePropertyChanged("Value");
            }
        }

        public bool IsReadOnly { get; internal set; }

        // UP typy
        public bool BoolValue
        {
            // Only the exact text "1" reads as true; null or any other text is false.
            get { return Value == "1"; }
            set { Value = value == true ? "1" : "0"; }
        }

        public double DoubleValue
        {
            get
            {
                if (Value == null) return 0;
                var parsedValue = 0D;
                // Commas become dots and parsing uses the invariant culture, so "3,5" reads as
                // 3.5. Unparsable text yields 0.
                if (double.TryParse(Value.Replace(',', '.'), System.Globalization.NumberStyles.Any,
                System.Globalization.CultureInfo.InvariantCulture, out parsedValue)) return parsedValue;
                return 0;
            }
            set
            {
                // The current-culture text has commas turned into dots, so 3.5 is stored as "3.5"
                // even where the culture writes "3,5".
                Value = value.ToString().Replace(',', '.');
            }
        }

        public int IntValue
        {
            get
            {
                if (Value == null) return 0;
                var parsedValue = 0;
                if (int.TryParse(Value.Replace(',', '.'), System.Globalization.NumberStyles.Any,
                System.Globalization.CultureInfo.InvariantCulture, out parsedValue))
                    return parsedValue;
                return 0;
            }
            set
            {
                Value = value.ToString().Replace(',', '.');
            }
        }

        public DateTime? DateValue
        {
            get
            {
                DateTime result;
                // Null or unparsable text gives null. Writes use the yyyy-MM-dd form.
                if (DateTime.TryParse(Value, out result))
                    return result;
                else
                    return null;
            }
            set { Value = value == null ? null : value.Value.ToString("yyyy-MM-dd"); }
        }

        public Dictionary<string, object> MultiValueList
        {
            get
            {
                return UpItem.ListValues.ToDictionary(x => x, x => (object)x);
            }
        }

        public Dictionary<string, object> MultiSelectValue
        {
            get
            {
                if (Value == null)
                    return new Dictionary<string, object>();

                // Keeps only ListValues entries that also appear in the pipe-split Value. For
                // example, "a|x" with list values a and b gives just a.
                return UpItem.ListValues.Where(x => Value.Split('|').Contains(x)).ToDictionary(x => x, x => (object)x);
            }

            set
            {
                // Only the keys are stored, joined by "|", so {a, b} becomes "a|b".
                Value = string.Join("|", value.Select(x => x.Key).ToList());
            }
        }

        public byte[] Binary { get; set; }

        private Guid? _binaryId { get; set; }
        public Guid? BinaryId
        {
            get { return _binaryId; }
            set
            {
                _binaryId = value;
                // IsBinaryIdSet depends on BinaryId, so its bindings are refreshed here.
                RaisePropertyChanged("IsBinaryIdSet");
            }
        }
        public bool IsBinaryIdSet { get { return BinaryId.HasValue && Binary == null; } }

        public bool MarkForDelete { get; set; }
    }
}
