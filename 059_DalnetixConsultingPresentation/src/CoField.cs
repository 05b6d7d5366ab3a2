/*
 * Wraps one contract field value for data binding, keeping its content as a single string and
 * exposing typed views of it. The constructor picks a field kind from the field definition, and
 * the first read of FormattedValue may replace that kind by probing the text. The string, double,
 * date and integer setters each rewrite the shared text, persist it through Save and publish a
 * recalculation event. Setting Value directly only raises change notifications. Validation through
 * IDataErrorInfo parses the text according to the current kind.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using ReactiveUI;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Core.Objects;
using dalnetix.Core.Values;
using TelsaVio.Client.Win.Base.Services;

namespace Dalnetix.Consulting.Presentation
{
    public class CoField : BaseViewModel, IDataErrorInfo
    {
        private readonly UserProfileItemVO userProfileItemVO;
        private readonly CoFieldValueVO coFieldValueVO;

        public CoFieldValueVO CoFieldValueVO
        {
            get { return coFieldValueVO; }
        }

        public bool IsList
        {
            // True only when a field value object exists and its field definition offers at least
            // one list item; with a null value object it is false rather than throwing.
            get { return CoFieldValueVO != null && CoFieldValueVO.COField.ValueListItems.Any(); }
        }

        private bool isReadOnly;

        public enum FieldType
        {
            Interger,
            Double,
            String,
            DateTime,
            MissingCoValue
        }

        public CoField(UserProfileItemVO userProfileItemVO, CoFieldValueVO coFieldValueVO, bool isReadOnly)
        {
            this.userProfileItemVO = userProfileItemVO;
            this.coFieldValueVO = coFieldValueVO;
            // String is the fallback: definition types other than integer, double and date leave
            // it in place, and a null value object switches it to MissingCoValue below.
            Type = FieldType.String;
            IsReadOnly = isReadOnly;
            if (this.coFieldValueVO != null)
            {
                // Assigning through the property raises change notifications but does not call
                // Save, so building a field never writes back.
                Value = coFieldValueVO.Value;
                switch (this.coFieldValueVO.COField.Type)
                {
                    case "integer":
                        Type = FieldType.Interger;
                        break;
                    case "double":
                        Type = FieldType.Double;
                        break;
                    case "date":
                        Type = FieldType.DateTime;
                        break;
                }
            }
            else
                Type = FieldType.MissingCoValue;
        }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                if (isReadOnly == value)
                    return;
                this.RaiseAndSetIfChanged(ref isReadOnly, value);
                this.RaisePropertyChanged("IsReadOnly");
            }
        }

        public string UpItemKey
        {
            get
            {
                if (userProfileItemVO != null)
                    return userProfileItemVO.Key;
                return string.Empty;
            }
        }

        public string Name
        {
            get { return userProfileItemVO.Name; }
        }

        private readonly List<string> valueList = new List<string>();

        private string value;

        public string Value
        {
            get
            {
                // Null and empty both read as an empty string, so bindings never see null.
                if (string.IsNullOrEmpty(value))
                    return string.Empty;
                return value;
            }
            set
            {
                // The comparison uses the raw field, so switching between null and empty still
                // counts as a change. Every derived view is notified because each is computed from
                // this one string.
                if (this.value != value)
                {
                    this.value = value;
                    RaisePropertyChanged("FormattedValue");
                    RaisePropertyChanged("StringValue");
                    RaisePropertyChanged("DoubleValue");
                    RaisePropertyChanged("DateValue");
                    RaisePropertyChanged("IntValue");
                    base.RaisePropertyChanged("Value");
                }
            }
        }

        private bool determinedType;

        public string FormattedValue
        {
            get
            {
                if (string.IsNullOrEmpty(Value))
                    return string.Empty;
                // Kind detection runs once per instance, on the first read with non-empty text,
                // and later edits to Value do not repeat it. Double is tried first, so a whole
                // number such as 42 is classed Double, not Interger, and the probe overrides the
                // kind chosen in the constructor.
                if (!determinedType)
                {
                    determinedType = true;
                    double resultD;
                    int resultI;
                    DateTime resultT;
                    if (double.TryParse(Value, out resultD))
                        Type = FieldType.Double;
                    else if (int.TryParse(Value, out resultI))
                        Type = FieldType.Interger;
                    else if (DateTime.TryParse(Value, out resultT))
                        Type = FieldType.DateTime;
                }
                // Integer and double both use the #,0 pattern in the current culture, so decimals
                // are rounded away: 1234.6 shows as 1,235 where comma is the group separator.
                // String and MissingCoValue fall through and return the raw text.
                switch (Type)
                {
                    case FieldType.DateTime:
                        // A date kind whose text does not parse shows as empty rather than as the
                        // raw text.
                        if (DateValue != null)
                            return DateValue.Value.ToString("dd.MM.yyyy");
                        else
                            return string.Empty;
                    case FieldType.Interger:
                        if (IntValue != null)
                            return IntValue.Value.ToString("#,0");
                        else
                            return string.Empty;
                    case FieldType.Double:
                        if (DoubleValue != null)
                            return DoubleValue.Value.ToString("#,0");
                        else
                            return string.Empty;
                }
                return Value;
            }
        }

        public string StringValue
        {
            get { return Value; }
            set
            {
                // Save runs only when the text actually changes; assigning the same text neither
                // writes nor triggers a recalculation.
                if (string.Equals(StringValue, value))
                    return;
                Value = value;
                Save();
                RaisePropertyChanged("StringValue");
            }
        }

        public double? DoubleValue
        {
            get
            {
				// Parses with the current culture first and falls back to invariant culture with
				// NumberStyles.Any, so text stored by the setter below, which uses invariant
				// formatting, can still be read when the current culture rejects it.
				if(double.TryParse(value, out var doubleVal) || double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out doubleVal))
                    return doubleVal;
                return null;
            }
            set
            {
                if (DoubleValue == value)
                    return;
                // The empty format string gives the general numeric form in invariant culture, for
                // example 1.5 with a period whatever the user's culture; null clears the text.
                if (value != null)
                    Value = value.Value.ToString("", CultureInfo.InvariantCulture);
                else
                    Value = string.Empty;
                // Persisting comes after Value is updated, because Save copies Value into the
                // value object.
                Save();
                RaisePropertyChanged("FormattedValue");
                RaisePropertyChanged("DoubleValue");
            }
        }

        public DateTime? DateValue
        {
            get
            {
                DateTime result;
                // Reads with the current culture; the setter stores the yyyy-MM-dd form.
                if (DateTime.TryParse(value, out result))
                    return result;
                return null;
            }
            set
            {
                if (DateValue == value)
                    return;
                if (value != null)
                    Value = value.Value.ToString("yyyy-MM-dd");
                else
                    Value = string.Empty;
                Save();
                RaisePropertyChanged("FormattedValue");
                RaisePropertyChanged("DateValue");
            }
        }

        public int? IntValue
        {
            get
            {
                int result;
                // Unlike DoubleValue, no invariant fallback is tried, so text such as 1.5 yields
                // null.
                if (int.TryParse(value, out result))
                    return result;
                return null;
            }
            set
            {
                if (IntValue == value)
                    return;
                if (value != null)
                    Value = value.Value.ToString("", CultureInfo.InvariantCulture);
                else
                    Value = string.Empty;
                Save();
                RaisePropertyChanged("FormattedValue");
                RaisePropertyChanged("IntValue");
            }
        }

        public UserProfileItemVO UserProfileItemVO
        {
            get { return userProfileItemVO; }
        }

        private FieldType type;

        public FieldType Type
        {
            get { return type; }
            set
            {
                if (type == value)
                    return;
                type = value;
                RaisePropertyChanged("FormattedValue");
                RaisePropertyChanged("Type");
            }
        }

        public List<string> ValueList
        {
            get { return valueList; }
        }

        /// <summary>
        /// Needs a non-null value object, since its Value is overwritten first. The value is then
        /// saved with the data owner's values from the application session, and a recalculation is
        /// published to listeners with a null argument.
        /// </summary>
        private void Save()
        {
            coFieldValueVO.Value = Value;
            CoFieldBO.SaveValue(coFieldValueVO, AppSession.Instance.DataOwnerUser.Values);

            NotifyCalculationRefresh();
        }

        private static void NotifyCalculationRefresh()
        {
            EventManager.Instance.PublishRecalculate(null);
        }

        private bool isSelected;

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value)
                    return;
                this.RaiseAndSetIfChanged(ref isSelected, value);
                this.RaisePropertyChanged("IsSelected");
            }
        }

        #region IDataErrorInfo Members

        public string Error
        {
            // No object-level error is reported; validation is per property through the indexer.
            get { return null; }
        }

        public string this[string columnName]
        {
            get
            {
                string result = null;
                // Empty text is always valid, and only the Value column is checked; other column
                // names get null.
                if (string.IsNullOrEmpty(value))
                    return null;
                if (columnName == "Value")
                {
                    // Each check uses the current culture with no invariant fallback, so invariant
                    // text that DoubleValue accepts may still be reported here. String and
                    // MissingCoValue kinds are never flagged.
                    switch (Type)
                    {
                        case FieldType.Double:
                            double rd;
                            if (!double.TryParse(value, NumberStyles.Any, Thread.CurrentThread.CurrentCulture, out rd))
                                result = "Nesprávná hodnota";
                            break;
                        case FieldType.Interger:
                            int ri;
                            if (!int.TryParse(value, NumberStyles.Any, Thread.CurrentThread.CurrentCulture, out ri))
                                result = "Nesprávná hodnota";
                            break;
                        case FieldType.DateTime:
                            DateTime dt;
                            if (!DateTime.TryParse(value, Thread.CurrentThread.CurrentCulture, DateTimeStyles.AssumeLocal, out dt))
                                result = "Nesprávná hodnota";
                            break;
                    }
                }
                return result;
            }
        }

        #endregion IDataErrorInfo Members
    }
}
