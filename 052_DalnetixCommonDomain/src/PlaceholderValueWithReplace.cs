namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Trida reprezentujici data pro zastupne symboly sablon vcetne replace hodnoty.
    /// </summary>
    public class PlaceholderValueWithReplace : PlaceholderValue
    {
        /// <summary>
        /// Holds a second placeholder text that is kept alongside the inherited Placeholder and
        /// value.
        /// </summary>
        public virtual string PlaceholderToReplace { get; set; }
    }
}
