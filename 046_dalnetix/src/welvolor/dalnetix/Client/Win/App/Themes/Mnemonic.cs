using System.Text;

namespace welvolor.dalnetix.Client.Win.App.Themes
{
    /// <summary>
    /// Converts the ampersand mnemonics of resource texts. A doubled ampersand is an escaped
    /// ampersand and is kept as a single one (&quot;this&amp;&amp;that&quot; becomes
    /// &quot;this&amp;that&quot;). For WPF a single ampersand becomes the underscore and an
    /// underscore in the text is doubled, so it stays visible instead of turning the following
    /// character into the access key. <see cref="Strip"/> drops the mnemonic.
    /// </summary>
    public static class Mnemonic
    {
        /// <summary>
        /// "&amp;File" becomes "_File", and "a_b" becomes "a__b".
        /// </summary>
        public static string ToWpf(string text)
        {
            return Convert(text, "_");
        }

        /// <summary>
        /// "&amp;File" becomes "File", and "a&amp;&amp;b" becomes "a&amp;b".
        /// </summary>
        public static string Strip(string text)
        {
            return Convert(text, "");
        }

        private static string Convert(string text, string accessKeyMark)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // One extra character of room; doubled underscores can still make the builder grow.
            var builder = new StringBuilder(text.Length + 1);
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (c == '&')
                {
                    // A doubled ampersand is checked first, so "&&" always becomes a literal
                    // ampersand and never an access key.
                    if (i + 1 < text.Length && text[i + 1] == '&')
                    {
                        builder.Append('&');
                        i++;
                    }
                    else if (accessKeyMark.Length > 0 && i + 1 < text.Length)
                    {
                        builder.Append(accessKeyMark);
                    }
                }
                else if (c == '_' && accessKeyMark.Length > 0)
                {
                    // Only when converting for WPF; Strip keeps underscores as they are.
                    builder.Append("__");
                }
                else
                {
                    builder.Append(c);
                }
            }

            return builder.ToString();
        }
    }
}
