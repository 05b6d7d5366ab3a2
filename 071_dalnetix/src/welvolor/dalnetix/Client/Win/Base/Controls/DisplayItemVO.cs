namespace welvolor.dalnetix.Client.Win.Base.Controls
{
    /// <summary>
    /// One option of a <see cref="MultiSelectTextEditor"/>: the object offered (VM), the text shown for it (DM)
    /// and whether it is checked. The property names are the grid's column keys.
    /// </summary>
    public class DisplayItemVO
    {
        public bool Checked { get; set; }

        public string DM { get; set; }

        public object VM { get; set; }
    }
}
