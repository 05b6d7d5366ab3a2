/*
 * Two whole-string patterns, generated at build time by GeneratedRegex, that check text as an
 * email address or as an http, https, ftp or ftps URL.
 */
using System.Text.RegularExpressions;

namespace Welvolor.Dalnetix.AdminTool.VO.Common
{
    /// <summary>
    /// Regulär expressions that are used in client AdminTool
    /// </summary>
    public static partial class Regexes
    {

        /// <summary>
        /// The local part is either quoted or starts and ends with a letter or digit with no two
        /// dots in a row; the domain is a bracketed dotted-number address or dotted labels.
        /// </summary>
        [GeneratedRegex(@"^(?(\"")(\"".+?\""@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,6}))$")]
        public static partial Regex Email();

        /// <summary>
        /// The host must start and end with a letter or digit, and the trailing path part is
        /// optional.
        /// </summary>
        [GeneratedRegex(@"^(ht|f)tp(s?)\:\/\/[0-9a-zA-Z]([-.\w]*[0-9a-zA-Z])*(:(0-9)*)*(\/?)([a-zA-Z0-9\-\.\?\,\'\/\\\+&amp;%\$#_]*)?$")]
        public static partial Regex Url();
    }
}
