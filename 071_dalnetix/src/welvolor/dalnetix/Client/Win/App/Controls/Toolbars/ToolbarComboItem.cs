namespace welvolor.dalnetix.Client.Win.App.Controls.Toolbars
{
    /// <summary>
    /// A combo entry's caption and its value as separate members. <see cref="ToString"/>
    /// is the caption; the value is what <c>ToolbarItem.SelectedValue</c> reports back.
    /// </summary>
    public class ToolbarComboItem
    {
        /// <summary>
        /// IsHighlighted is fixed at creation, while the value and text can still change.
        /// </summary>
        public ToolbarComboItem(object value, string text, bool isHighlighted = false)
        {
            Value = value;
            Text = text;
            IsHighlighted = isHighlighted;
        }

        public object Value { get; set; }

        public string Text { get; set; }

        public bool IsHighlighted { get; }

        /// <summary>
        /// Lets a combo display the caption without a display member path.
        /// </summary>
        public override string ToString() => Text;
    }
}
