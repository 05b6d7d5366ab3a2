/*
 * Describes one column of a tracking configuration on top of a search-config field: its kind,
 * group, value type, equation, formatting and summary settings, plus a bit set of attributes.
 * Attributes is a plain int tested bit by bit through IsAttributed, and the km and fuel
 * convenience flags build on that test. The nested comparer orders fields by ColumnPositionIndex
 * and puts unpositioned ones last. The nested FormatInfo holds optional font and color settings,
 * which ExplicitAppearanceExists inspects and GetColorFromString turns into System.Drawing colors.
 */
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values.SearchConfig;
using TelsaVio.Core.Values;

namespace dalnetix.Core.Values.Tracking
{
    public class TrackingConfigFieldVO : SearchConfigFieldVO
    {
        /// <summary>
        /// Each member is a single bit, so several can be combined in Attributes. The three written
        /// in decimal continue the sequence as 0x80000, 0x100000 and 0x200000.
        /// </summary>
        public enum AttributesEnum
        {
            BusinessKM = 0x1,
            PrivateKM = 0x2,
            Fuel = 0x4,
            Payment = 0x8,
            ExpenseAmount = 0x10,
            Diet = 0x20,
            NonExportable = 0x40,
            MealTicket = 0x80,
            ExportAsInteger = 0x100,
            SpecificNumber1 = 0x200,
            SpecificNumber2 = 0x400,
            NavigationByPlanner = 0x800,
            ShowInToolbar = 0x1000,
            SpecificNumber3 = 0x2000,
            SpecificNumber4 = 0x4000,
            SpecificNumber5 = 0x8000,
            SpecificNumber6 = 0x10000,
            KMOutsideCity = 0x20000,
            KMInCity = 0x40000,
            BECAUSEOF_CONSUMPTION_OVER_AVERAGE = 524288,
            BECAUSEOF_CONSUMPTION_OVER_AVERAGE_2 = 1048576,
            PRICE = 2097152,
            CalculatableMastableByUser = 0x400000,
            AlwaysVisibleInAllExports = 0x800000,
            CheckAsOneInExport = 0x1000000,
            NavigationSortKey = 0x2000000
        }

        public enum TrackingFieldTypeEnum
        {
            TRACK,
            TF,
            CALC,
            UNKNOWN,
            TT_String,
            TT_Value,
            Statistics
        }

        /// <summary>
        /// The values are powers of two, laid out like bit flags.
        /// </summary>
        public enum CustomSummaryEnum
        {
            Default = 1,
            NonNullCount = 2,
            TrueCount = 4,
            Sum = 8,
        }

        public enum GroupEnum
        {
            entry,
            stat,
            unknown,
            DAYS,
            TF_Header,
            main
        }

        public enum ValueTypeEnum
        {
            WholeNumber,
            DecimalNumber,
            String,
            Date,
            Time,
            Double,
            Unknown,
            Bool,
            List
        }

		private bool _showSummary;

		/// <summary>
		/// Kind, group and value type start at their unknown members until set. The list fields
		/// start as empty lists, so their getters return non-null unless a caller assigns null.
		/// </summary>
		private TrackingFieldTypeEnum _trackingFieldType = TrackingFieldTypeEnum.UNKNOWN;
        private GroupEnum _group = GroupEnum.unknown;
        private ValueTypeEnum _valueType = ValueTypeEnum.Unknown;
        private string _equation = "";
        private bool _showFormula = true;
        private List<string> _expenseTypes = new List<string>();

        private bool _saveCalcValue;

        private FormatInfo _format;
        private CustomSummaryEnum _customSummary = CustomSummaryEnum.Default;
        private List<string> _dropdownColumns = new List<string>();
        private string _columnFormat = "";
        private string _defaultProfileKey = "";
        private List<string> _CarUserPeriodProfilesFUEL = new List<string>();
        private List<string> _CarUserPeriodProfilesPHM = new List<string>();

        public TrackingConfigFieldVO()
            : base()
        {
        }

        /// <summary>
        /// It has no initializer, so it is null until assigned, unlike the other list properties.
        /// </summary>
        public List<string> ListOfAvailableValues { get; set; }

        public List<string> DropdownColumns { get => _dropdownColumns; set => _dropdownColumns = value; }


        public List<string> CarUserPeriodProfilesPHM { get => _CarUserPeriodProfilesPHM; set => _CarUserPeriodProfilesPHM = value; }
        public List<string> CarUserPeriodProfilesFUEL { get => _CarUserPeriodProfilesFUEL; set => _CarUserPeriodProfilesFUEL = value; }

        public FormatInfo Format { get => _format; set => _format = value; }
        public bool SaveCalcValue { get => _saveCalcValue; set => _saveCalcValue = value; }
        public CustomSummaryEnum CustomSummary { get => _customSummary; set => _customSummary = value; }
        public string ColumnFormat { get => _columnFormat; set => _columnFormat = value; }
        public List<string> ExpenseTypes { get => _expenseTypes; set => _expenseTypes = value; }

        /// <summary>
        /// Bit set of AttributesEnum values, read through IsAttributed.
        /// </summary>
        public int Attributes { get; set; }

        /// <summary>
        /// True when either the business or the private km bit is set.
        /// </summary>
        public bool IsKmCalculatingField { get { return IsAttributed(AttributesEnum.BusinessKM) || IsAttributed(AttributesEnum.PrivateKM); } }
        /// <summary>
        /// True only when every bit of attr is set. With Attributes = 0x5 (BusinessKM and Fuel),
        /// IsAttributed(Fuel) gives 5 &amp; 4 = 4, which is true, while IsAttributed(PrivateKM)
        /// gives 5 &amp; 2 = 0, which is false. Passing a combined value requires all of its bits.
        /// </summary>
        public bool IsAttributed(AttributesEnum attr)
        {
            return (Attributes & (int)attr) == (int)attr;
        }

        public bool IsBusinessKmCalculatingField { get { return IsAttributed(AttributesEnum.BusinessKM); } }
        public bool IsPrivateKmCalculatingField { get { return IsAttributed(AttributesEnum.PrivateKM); } }
        public bool IsFuelCalculatingField { get { return IsAttributed(AttributesEnum.Fuel); } }

        public TrackingFieldTypeEnum TrackingFieldType { get => _trackingFieldType; set => _trackingFieldType = value; }
        public GroupEnum TrackingGroup { get => _group; set => _group = value; }


        public string Equation { get => _equation; set => _equation = value; }
        public ValueTypeEnum ValueType { get => _valueType; set => _valueType = value; }

        /// <summary>
        /// Sorts fields by ColumnPositionIndex in ascending order, treating -1 as unpositioned and
        /// placing such fields after all positioned ones. Indices 3, -1, 1 sort as 1, 3, -1.
        /// </summary>
        public class FieldSortColumnPositionIndexComparer : IComparer<TrackingConfigFieldVO>
        {
            public int Compare(TrackingConfigFieldVO f1, TrackingConfigFieldVO f2)
            {
                int ret = f1.ColumnPositionIndex;
                int other = f2.ColumnPositionIndex;

                // The exclusive or is true only when exactly one side is -1. When both are -1, the
                // plain comparison below returns 0.
                if ((ret == -1) ^ (other == -1))
                {
                    // one is -1, other not, enable those not unpositioned to be before
                    if (ret != -1)
                        return -1;
                    else
                        return 1;
                }
                // now no issues, sort in usual way
                return ret.CompareTo(other);
            }
        }






        public object TRACKValue { get; set; }
        public string RuntimeEquation { get; set; }


        public bool ShowFormula { get => _showFormula; set => _showFormula = value; }
        public bool ShowSummary { get => _showSummary; set => _showSummary = value; }


        /// <summary>
        /// True when Format exists and any setting differs from its unset state, which is a blank
        /// font name or color and a null size or style flag. A null string in FontName, ForeColor
        /// or BackColor is not blank by this test and therefore counts as explicit.
        /// </summary>
        public bool ExplicitAppearanceExists
        {
            get
            {
                if (Format != null)
                {
                    if (Format.FontName == "" &&
                            Format.FontSize == null &&
                                Format.FontAsItalic == null &&
                                    Format.FontAsBold == null &&
                                        Format.FontAsUnderline == null &&
                                            Format.ForeColor == "" &&
                                                Format.BackColor == "")

                        return false;
                    else
                        return true;
                }
                return false;


            }
        }

        public string DefaultProfileKey { get => _defaultProfileKey; set => _defaultProfileKey = value; }

        /// <summary>
        /// Optional appearance settings. The strings start blank and the nullable size and style
        /// flags start null, meaning not specified.
        /// </summary>
        public class FormatInfo
        {

            private string _fontName = "";
            private string _foreColor = "";
            private string _backColor = "";
            private float? _fontSize;
            private bool? _fontAsBold;
            private bool? _fontAsItalic;
            private bool? _fontAsUnderline;

            public string FontName
            {
                get { return _fontName; }
                set { _fontName = value; }
            }

            public float? FontSize
            {
                get { return _fontSize; }
                set { _fontSize = value; }
            }

            public bool? FontAsBold
            {
                get { return _fontAsBold; }
                set { _fontAsBold = value; }
            }

            public bool? FontAsItalic
            {
                get { return _fontAsItalic; }
                set { _fontAsItalic = value; }
            }

            public bool? FontAsUnderline
            {
                get { return _fontAsUnderline; }
                set { _fontAsUnderline = value; }
            }

            public string ForeColor
            {
                get { return _foreColor; }
                set { _foreColor = value; }
            }

            public string BackColor
            {
                get { return _backColor; }
                set { _backColor = value; }
            }

            /// <summary>
            /// Converts "#RRGGBB" by parsing each pair as hex, so "#FF8000" gives r=255, g=128,
            /// b=0, and any other string goes to Color.FromName. Null returns a fully transparent
            /// black. Non-hex digits after the "#" in a seven-character string make Convert.ToInt32
            /// throw a FormatException.
            /// </summary>
            public static System.Drawing.Color GetColorFromString(string input)
            {
                System.Drawing.Color ret = System.Drawing.Color.FromArgb(0, 0, 0, 0);

                if (input == null)
                    return ret;

                if (input.StartsWith("#") && input.Length == 7)
                {
                    var r = System.Convert.ToInt32(input.Substring(1, 2), 16);
                    var g = System.Convert.ToInt32(input.Substring(3, 2), 16);
                    var b = System.Convert.ToInt32(input.Substring(5, 2), 16);

                    ret = System.Drawing.Color.FromArgb(r, g, b);
                }
                else
                {
                    ret = System.Drawing.Color.FromName(input);
                }

                return ret;
            }
        }


    }
}
