using System;
using System.Collections.Generic;

namespace dalnetix.Client.Presentation.HomePage
{
    /// <summary>
    /// A grid track size: absolute pixels, a percentage of the page, or a track that
    /// shrinks to its content.
    /// </summary>
    public readonly record struct HomeSize(double Value, HomeSizeUnit Unit)
    {
        /// <summary>
        /// Absolute values are pixels, Percent values are percentages of the page; Auto carries no
        /// value.
        /// </summary>
        public static HomeSize Absolute(double pixels) => new(pixels, HomeSizeUnit.Absolute);

        public static HomeSize Percent(double percent) => new(percent, HomeSizeUnit.Percent);

        public static HomeSize Auto => new(0, HomeSizeUnit.Auto);
    }

    /// <summary>
    /// Placement of a section in the responsive grid: a top-left cell plus a row/column span.
    /// </summary>
    public sealed record HomeSectionPlacement(HomeSectionKind Kind, int Row, int Column, int RowSpan = 1, int ColumnSpan = 1);

    /// <summary>
    /// The responsive grid layout of the home page: column and row tracks, the placement of
    /// every section and optional section captions. <see cref="Default"/> has 3 columns
    /// (30/50/20%), an absolute 110px header row and 5 percent rows.
    /// </summary>
    public sealed class HomeLayout
    {
        public HomeLayout(IReadOnlyList<HomeSize> columns, IReadOnlyList<HomeSize> rows, IReadOnlyList<HomeSectionPlacement> sections, IReadOnlyDictionary<HomeSectionKind, string> captions = null)
        {
            // Null inputs become empty collections, so consumers never need null checks on the
            // tracks or placements.
            Columns = columns ?? Array.Empty<HomeSize>();
            Rows = rows ?? Array.Empty<HomeSize>();
            Sections = sections ?? Array.Empty<HomeSectionPlacement>();
            Captions = captions ?? new Dictionary<HomeSectionKind, string>();
        }

        public IReadOnlyList<HomeSize> Columns { get; }
        public IReadOnlyList<HomeSize> Rows { get; }
        public IReadOnlyList<HomeSectionPlacement> Sections { get; }

        /// <summary>
        /// Section captions; kinds with no caption keep the built-in localized ones.
        /// </summary>
        public IReadOnlyDictionary<HomeSectionKind, string> Captions { get; }

        /// <summary>
        /// The section kind named by a type key, or <c>null</c> for unknown type keys.
        /// </summary>
        public static HomeSectionKind? KindFromTypeKey(string typeKey)
        {
            // Matching is case sensitive; an unknown key yields null rather than a default kind. A
            // numeric string parses too, even when it names no defined kind.
            return Enum.TryParse(typeKey, ignoreCase: false, out HomeSectionKind kind) ? kind : default(HomeSectionKind?);
        }

        /// <summary>
        /// Rows: 110px header, then 21+21+34+21+3 = 100% of the remaining percent rows.
        /// </summary>
        public static HomeLayout Default { get; } = new HomeLayout(
            columns: [HomeSize.Percent(30), HomeSize.Percent(50), HomeSize.Percent(20)],
            rows: [HomeSize.Absolute(110), HomeSize.Percent(21), HomeSize.Percent(21), HomeSize.Percent(34), HomeSize.Percent(21), HomeSize.Percent(3)],
            sections:
            [
                new HomeSectionPlacement(HomeSectionKind.Header,         Row: 0, Column: 0, RowSpan: 1, ColumnSpan: 3),
                new HomeSectionPlacement(HomeSectionKind.Reports,        Row: 1, Column: 0, RowSpan: 1, ColumnSpan: 1),
                new HomeSectionPlacement(HomeSectionKind.OnlineReports,  Row: 1, Column: 1, RowSpan: 1, ColumnSpan: 1),
                new HomeSectionPlacement(HomeSectionKind.Activities,     Row: 1, Column: 2, RowSpan: 4, ColumnSpan: 1),
                new HomeSectionPlacement(HomeSectionKind.Seminars,       Row: 2, Column: 0, RowSpan: 1, ColumnSpan: 1),
                new HomeSectionPlacement(HomeSectionKind.SystemInfo,     Row: 2, Column: 1, RowSpan: 2, ColumnSpan: 1),
                new HomeSectionPlacement(HomeSectionKind.News,           Row: 3, Column: 0, RowSpan: 1, ColumnSpan: 1),
                new HomeSectionPlacement(HomeSectionKind.ImportantInfo,  Row: 4, Column: 0, RowSpan: 1, ColumnSpan: 1),
                new HomeSectionPlacement(HomeSectionKind.Notifications,  Row: 4, Column: 1, RowSpan: 1, ColumnSpan: 1),
                new HomeSectionPlacement(HomeSectionKind.Dashboard,      Row: 5, Column: 0, RowSpan: 1, ColumnSpan: 3),
            ]);
    }
}
