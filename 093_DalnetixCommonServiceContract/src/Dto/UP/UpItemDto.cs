/*
 * Describes a configurable item: name, key, order, value type, list choices, default value and
 * editability. The two MapEnum overloads translate between stored type keys and UpItemEnum. Known
 * keys survive a round trip. Unknown text falls back to Text, and enum members without a key map
 * to an empty string.
 */
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto.UP
{
    public class UpItemDto : ObjectWithIdDto
    {
        public string Name { get; set; }
        public string Key { get; set; }
        public int Order { get; set; }
        public UpItemEnum TypeKey { get; set; }
        public List<string> ListValues { get; set; }
        public string DefaultValue { get; set; }
        public bool Editable { get; set; }

        /// <summary>
        /// Matching is case-sensitive, and only "html" is lowercase. So "HTML", an unknown key or
        /// null all return Text, the same as "STRING".
        /// </summary>
        public static UpItemEnum MapEnum(string key)
        {
            switch (key)
            {
                case "BINARY":
                    return UpItemEnum.Binary;
                case "BOOLEAN":
                    return UpItemEnum.Boolean;
                case "DATE":
                    return UpItemEnum.Date;
                // The "DOUBLE" key maps to Decimal, and the reverse overload maps Decimal back to
                // "DOUBLE".
                case "DOUBLE":
                    return UpItemEnum.Decimal;
                case "CHECKLIST":
                    return UpItemEnum.CheckList;
                case "INTEGER":
                    return UpItemEnum.Integer;
                case "LIST":
                    return UpItemEnum.List;
                case "STRING":
                    return UpItemEnum.Text;
                case "TIMESPAN":
                    return UpItemEnum.TimeSpan;
                case "html":
                    return UpItemEnum.Html;
            }
            return UpItemEnum.Text;
        }

        /// <summary>
        /// Other and StringMulti have no key and hit the default, returning "". Passing that "" to
        /// the string overload yields Text, so StringMulti does not round-trip.
        /// </summary>
        public static string MapEnum(UpItemEnum en)
        {
            switch (en)
            {
                case UpItemEnum.Binary:
                    return "BINARY";
                case UpItemEnum.Boolean:
                    return "BOOLEAN";
                case UpItemEnum.Date:
                    return "DATE";
                case UpItemEnum.Decimal:
                    return "DOUBLE";
                case UpItemEnum.CheckList:
                    return "CHECKLIST";
                case UpItemEnum.Integer:
                    return "INTEGER";
                case UpItemEnum.List:
                    return "LIST";
                case UpItemEnum.Text:
                    return "STRING";
                case UpItemEnum.TimeSpan:
                    return "TIMESPAN";
                case UpItemEnum.Html:
                    return "html";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Other is 0, so a new UpItemDto has TypeKey Other until it is set.
        /// </summary>
        public enum UpItemEnum
        {
            Other,
            Binary,
            Boolean,
            Date,
            Decimal,
            CheckList,
            Integer,
            List,
            Text,
            TimeSpan,
            Html,
            StringMulti,
        }
    }
}
