/*
 * Holds search text, page, offsets, sort column and filters for a list query; nullable members
 * keep an omitted value apart from zero or false.
 */
namespace WebClient.Mobile.Common.Models.Search
{
    public class FilteredListQuery
    {
        public string search { get; set; }
        public int? page { get; set; }
        public int? personoffset { get; set; }
        public int? instoffset { get; set; }
        public string sortcolumn { get; set; }
        public bool? targetgroup { get; set; }
        public bool? primary { get; set; }
        public int? pagesize { get; set; }
    }
}
