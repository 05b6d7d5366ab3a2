/*
 * Five grid summary kinds: Sum, Average, Min, Max and Count, with Sum at zero.
 */
namespace welvolor.dalnetix.Client.Win.App.Controls;

public enum SfGridSummaryKind
{
    Sum,
    Average,
    Min,
    Max,
    Count
}
