/*
 * Plain translation row: a key, its translated value, and the language matched against two-letter
 * culture names.
 */
namespace Dalnetix.Resources
{
    public class TranslationDto
    {
        public virtual string Key { get; set; }

        public virtual string Value { get; set; }

        public virtual string Language { get; set; }
    }
}
