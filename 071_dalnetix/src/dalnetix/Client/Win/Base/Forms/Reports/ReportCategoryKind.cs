/*
 * Three report categories, Favourites, Recent and Group, with Favourites at zero.
 */
namespace dalnetix.Client.Win.Base.Forms.Reports;

public enum ReportCategoryKind
{
    Favourites,

    Recent,

    Group
}
